// Stand-in for NGUI (UI toolkit): the grid lays out its active children; scroll views, centering and springs keep simple positions. Not the real library; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	public bool sorted
	{
		get { return sorting == Sorting.Alphabetic; }
		set { sorting = value ? Sorting.Alphabetic : Sorting.None; }
	}

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>The children to lay out: the active ones (all when hideInactive is off), by name when sorted.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		if (sorting == Sorting.Alphabetic)
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal)
			list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical)
			list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	public int GetIndex(Transform t) { return GetChildList().IndexOf(t); }

	public bool RemoveChild(Transform t)
	{
		if (t == null || t.parent != transform) return false;
		t.parent = null;
		return true;
	}

	public void AddChild(Transform t)
	{
		if (t == null) return;
		t.parent = transform;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int place = maxPerLine > 0 ? i % maxPerLine : i;
			float x, y;
			if (arrangement == Arrangement.Horizontal)
			{
				x = place * cellWidth;
				y = -line * cellHeight;
			}
			else
			{
				x = line * cellWidth;
				y = -place * cellHeight;
			}
			Vector3 p = list[i].localPosition;
			list[i].localPosition = new Vector3(x, y, p.z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;

	Vector3 startPosition;
	bool started;

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	void Awake() { Remember(); }

	void Remember()
	{
		if (started) return;
		started = true;
		startPosition = transform.localPosition;
	}

	/// <summary>Moves the content back to where it was when the view started.</summary>
	public void ResetPosition()
	{
		Remember();
		transform.localPosition = startPosition;
	}

	public void MoveRelative(Vector3 relative)
	{
		Remember();
		// Only the transform moves here, while NGUI's UIScrollView also shifts its panel's clip
		// offset the opposite way so the visible window stays where it was.
		transform.localPosition = transform.localPosition + relative;
	}

	/// <summary>No content bounds are measured here, so the content is never out of bounds.</summary>
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical) { return false; }
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	GameObject centered;

	public GameObject centeredObject { get { return centered; } }

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		// Nothing moves here: the object is only recorded and reported. NGUI's UICenterOnChild
		// springs the scroll view's panel to bring the object to the center.
		centered = target.gameObject;
		if (onCenter != null) onCenter(centered);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		float t = Mathf.Clamp01(strength * Time.unscaledDeltaTime);
		Vector3 p = Vector3.Lerp(transform.localPosition, target, t);
		if ((p - target).sqrMagnitude < 0.0001f)
		{
			p = target;
			enabled = false;
		}
		transform.localPosition = p;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>Stand-in for HUD Text's UIFollowTarget: keeps the UI object over a 3D target.</summary>
public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	public bool disableIfInvisible = true;

	UIWidget cachedWidget;
	bool isVisible = true;

	public UIWidget widget
	{
		get
		{
			if (cachedWidget == null) cachedWidget = GetComponent<UIWidget>();
			if (cachedWidget == null) cachedWidget = GetComponentInChildren<UIWidget>();
			return cachedWidget;
		}
	}

	public void SetTarget(Transform t) { target = t; }

	void Update()
	{
		if (target == null) return;
		// This falls back to Camera.main and never looks up uiCamera, so uiCamera must be assigned
		// before anything moves. HUD Text's UIFollowTarget finds both cameras by layer.
		if (gameCamera == null) gameCamera = Camera.main;
		if (gameCamera == null || uiCamera == null) return;

		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		bool visible = pos.z > 0f && pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f;
		if (disableIfInvisible && visible != isVisible)
		{
			isVisible = visible;
			foreach (Transform child in transform) NGUITools.SetActive(child.gameObject, visible);
		}
		if (visible)
		{
			Vector3 world = uiCamera.ViewportToWorldPoint(pos);
			world.z = transform.position.z;
			transform.position = world;
		}
	}
}
