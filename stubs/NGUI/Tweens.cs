// Stand-in for NGUI (UI toolkit): tweens run from `from` to `to` over `duration` after `delay` in Update, then run onFinished. Not the real library; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }

	public static UITweener current;

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	float amountPerDelta = 1f;
	bool started;
	float delayLeft;

	public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }
	public Direction direction { get { return amountPerDelta < 0f ? Direction.Reverse : Direction.Forward; } }

	float AmountPerDelta
	{
		get
		{
			float step = duration > 0f ? 1f / duration : 1000f;
			return amountPerDelta < 0f ? -step : step;
		}
	}

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			started = true;
			delayLeft = delay;
		}
		if (delayLeft > 0f)
		{
			delayLeft -= delta;
			if (delayLeft > 0f) return;
			delta = -delayLeft;
		}

		factor += AmountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (factor > 1f) factor -= Mathf.Floor(factor);
			if (factor < 0f) factor += Mathf.Ceil(-factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f) { factor = 1f - (factor - 1f); amountPerDelta = -Mathf.Abs(amountPerDelta); }
			else if (factor < 0f) { factor = -factor; amountPerDelta = Mathf.Abs(amountPerDelta); }
		}

		bool finished = style == Style.Once && (factor >= 1f || factor <= 0f);
		factor = Mathf.Clamp01(factor);
		OnUpdate(factor, finished);
		if (finished)
		{
			enabled = false;
			UITweener before = current;
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = before; }
		}
	}

	/// <summary>
	/// Nothing shapes the factor here. NGUI's Sample runs it through the easing method and the
	/// animation curve before OnUpdate.
	/// </summary>
	public void Sample(float f, bool isFinished) { OnUpdate(Mathf.Clamp01(f), isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		amountPerDelta = forward ? Mathf.Abs(amountPerDelta) : -Mathf.Abs(amountPerDelta);
		started = false;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		started = false;
		factor = amountPerDelta < 0f ? 1f : 0f;
		Sample(factor, false);
	}

	public void Toggle()
	{
		amountPerDelta = -amountPerDelta;
		enabled = true;
	}

	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
	public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(onFinished, del); }

	/// <summary>Starts a tween of type T on the object: from its current value, forward, once.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.started = false;
		comp.duration = duration;
		comp.factor = 0f;
		comp.amountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	protected void FinishAtOnce()
	{
		Sample(1f, true);
		enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		if (duration <= 0f) comp.FinishAtOnce();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		if (duration <= 0f) comp.FinishAtOnce();
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) comp.FinishAtOnce();
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		// Only a UIWidget's colour is read and written here, while NGUI's TweenColor can also tint
		// a Light or a renderer's material.
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f) comp.FinishAtOnce();
		return comp;
	}
}

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		Transform t = transform;
		if (from != null)
		{
			t.position = Vector3.Lerp(from.position, to.position, factor);
			t.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
			t.localScale = Vector3.Lerp(from.localScale, to.localScale, factor);
		}
		else
		{
			t.position = to.position;
			t.rotation = to.rotation;
			t.localScale = to.localScale;
		}
	}
}
