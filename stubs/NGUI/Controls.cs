// Stand-in for NGUI (UI toolkit): buttons, inputs, sliders, lists and the UI camera. The host sends NGUI's messages (OnClick, OnPress, OnDrag, OnSelect) itself; controls keep their values. Not the real library; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The state of one touch, as the host sets it.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;

	internal static void Reset()
	{
		currentTouch = new MouseOrTouch();
		lastTouchPosition = Vector2.zero;
		hoveredObject = null;
		selectedObject = null;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.gray;
	public Color disabledColor = Color.gray;

	State currentState = State.Normal;
	public State state { get { return currentState; } set { SetState(value, false); } }

	/// <summary>
	/// The widget's color is set at once whatever instant says, while NGUI tweens it over a short
	/// time unless instant is true.
	/// </summary>
	public virtual void SetState(State state, bool instant)
	{
		currentState = state;
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		UIWidget widget = target.GetComponent<UIWidget>();
		if (widget == null) return;
		switch (state)
		{
			case State.Hover: widget.color = hover; break;
			case State.Pressed: widget.color = pressed; break;
			case State.Disabled: widget.color = disabledColor; break;
			default: widget.color = defaultColor; break;
		}
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool buttonEnabled = true;

	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			return c != null ? c.enabled : buttonEnabled;
		}
		set
		{
			buttonEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	protected virtual void OnDragOver()
	{
		if (isEnabled) SetState(State.Pressed, false);
	}

	protected virtual void OnDragOut()
	{
		if (isEnabled) SetState(State.Normal, false);
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	float progress = 1f;

	public float value
	{
		get { return progress; }
		// The setter only clamps, stores and fires onChange, while NGUI's bar also moves its
		// foreground widget and thumb.
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == progress) return;
			progress = v;
			UIProgressBar before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string text = "";

	public string value
	{
		get { return text; }
		set
		{
			string v = value ?? "";
			if (v == text) return;
			text = v;
			if (label != null) label.text = v;
			UIInput before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}

	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	/// <summary>Submits the current text, as the return key does.</summary>
	public void Submit()
	{
		UIInput before = current;
		current = this;
		try { EventDelegate.Execute(onSubmit); }
		finally { current = before; }
	}
}

public class UITextList : MonoBehaviour
{
	public int paragraphHistory = 100;
	public float scrollValue;
	readonly List<string> paragraphs = new List<string>();

	public List<string> lines { get { return paragraphs; } }

	/// <summary>
	/// Each added text is kept as one entry and nothing is drawn, while NGUI's text list also wraps
	/// it into the lines of a label.
	/// </summary>
	public void Add(string text)
	{
		paragraphs.Add(text);
		while (paragraphs.Count > paragraphHistory) paragraphs.RemoveAt(0);
	}

	public void Clear() { paragraphs.Clear(); }
}

/// <summary>
/// Nothing happens on a drag, unlike in NGUI, where the component moves its target.
/// </summary>
public class UIDragObject : MonoBehaviour
{
	public Transform target;
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
