// Stand-in for Curvy splines (CurvySpline, CurvySplineSegment, FluffyUnderware.Curvy): a spline takes its child segments in order as control points; FollowSpline moves along them, straight between points. Not the real library; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CurvySpline : MonoBehaviour
{
	bool initialized;

	public bool IsInitialized { get { return initialized; } }

	void OnEnable() { initialized = true; }

	/// <summary>The child CurvySplineSegments, in the children's order.</summary>
	public List<CurvySplineSegment> ControlPoints
	{
		get
		{
			List<CurvySplineSegment> list = new List<CurvySplineSegment>();
			foreach (Transform child in transform)
			{
				CurvySplineSegment s = child.GetComponent<CurvySplineSegment>();
				if (s != null) list.Add(s);
			}
			return list;
		}
	}

	/// <summary>Every control point but the last starts a segment.</summary>
	public List<CurvySplineSegment> Segments
	{
		get
		{
			List<CurvySplineSegment> cps = ControlPoints;
			if (cps.Count > 0) cps.RemoveAt(cps.Count - 1);
			return cps;
		}
	}

	public float Length
	{
		get
		{
			List<CurvySplineSegment> cps = ControlPoints;
			float length = 0f;
			for (int i = 0; i + 1 < cps.Count; i++) length += Vector3.Distance(cps[i].transform.position, cps[i + 1].transform.position);
			return length;
		}
	}
}

public class CurvySplineSegment : MonoBehaviour
{
	public CurvySpline Spline { get { return transform.parent != null ? transform.parent.GetComponent<CurvySpline>() : null; } }

	public int ControlPointIndex { get { CurvySpline s = Spline; return s != null ? s.ControlPoints.IndexOf(this) : -1; } }

	public bool IsLastControlPoint
	{
		get
		{
			CurvySpline s = Spline;
			if (s == null) return true;
			List<CurvySplineSegment> cps = s.ControlPoints;
			return cps.Count > 0 && cps[cps.Count - 1] == this;
		}
	}

	public CurvySplineSegment NextControlPoint
	{
		get
		{
			CurvySpline s = Spline;
			if (s == null) return null;
			List<CurvySplineSegment> cps = s.ControlPoints;
			int i = cps.IndexOf(this);
			return i >= 0 && i + 1 < cps.Count ? cps[i + 1] : null;
		}
	}
}

namespace FluffyUnderware.Curvy
{
	/// <summary>Curvy's inspector label attribute; here it only carries its tooltip.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class LabelAttribute : Attribute
	{
		public string Tooltip { get; set; }
		public LabelAttribute() { }
		public LabelAttribute(string text) { }
	}

	public class FollowSpline : MonoBehaviour
	{
		public enum FollowMode { Relative, AbsolutePrecise }

		public CurvySpline Spline;
		public FollowMode Mode = FollowMode.AbsolutePrecise;
		/// <summary>World units a second in AbsolutePrecise mode; spline lengths (TF) a second in Relative mode.</summary>
		public float Speed;

		float distance;
		CurvySplineSegment segment;
		float segmentF;
		float tf;

		public Transform Transform { get { return transform; } }
		public float CurrentTF { get { return tf; } }
		public CurvySplineSegment CurrentSegment { get { return segment; } }
		public float CurrentSegmentF { get { return segmentF; } }

		void Start() { Initialize(); }

		/// <summary>Puts the follower back at the start of its spline.</summary>
		public void Initialize()
		{
			distance = 0f;
			Refresh();
		}

		void Update()
		{
			if (Spline == null || !Spline.IsInitialized) return;
			float length = Spline.Length;
			distance += Mode == FollowMode.Relative ? Speed * length * Time.deltaTime : Speed * Time.deltaTime;
			distance = Mathf.Clamp(distance, 0f, length);
			Refresh();
		}

		/// <summary>Places the transform at the current distance along the control points, facing along the segment.</summary>
		public virtual void Refresh()
		{
			segment = null;
			segmentF = 0f;
			tf = 0f;
			if (Spline == null) return;
			List<CurvySplineSegment> cps = Spline.ControlPoints;
			if (cps.Count == 0) return;
			if (cps.Count == 1)
			{
				segment = cps[0];
				transform.position = cps[0].transform.position;
				return;
			}
			int segments = cps.Count - 1;
			float left = distance;
			for (int i = 0; i < segments; i++)
			{
				Vector3 a = cps[i].transform.position;
				Vector3 b = cps[i + 1].transform.position;
				float len = Vector3.Distance(a, b);
				bool last = i == segments - 1;
				if (left <= len || last)
				{
					float f = len > 0f ? Mathf.Clamp01(left / len) : 1f;
					segment = cps[i];
					segmentF = f;
					tf = (i + f) / segments;
					// At the very end the follower sits on the last control point.
					if (last && f >= 1f)
					{
						segment = cps[i + 1];
						segmentF = 0f;
						tf = 1f;
					}
					transform.position = Vector3.Lerp(a, b, f);
					if ((b - a).sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(b - a);
					return;
				}
				left -= len;
			}
		}
	}
}
