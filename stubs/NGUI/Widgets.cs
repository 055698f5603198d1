// Stand-in for NGUI (UI toolkit): widgets, panels and the root keep the values code sets; nothing is drawn. Not the real library; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	/// <summary>Anchors all four sides to the target, at its edges.</summary>
	public void SetAnchor(Transform t)
	{
		leftAnchor = new AnchorPoint { target = t, relative = 0f };
		rightAnchor = new AnchorPoint { target = t, relative = 1f };
		bottomAnchor = new AnchorPoint { target = t, relative = 0f };
		topAnchor = new AnchorPoint { target = t, relative = 1f };
	}

	/// <summary>Nothing is laid out here: anchors only keep their values.</summary>
	public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public Vector3 worldCenter { get { return transform.position; } }

	public virtual void MakePixelPerfect() { }
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public bool fixedAspect;
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public string text = "";
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public int maxLineCount;
}

public class UIPanel : UIRect
{
	float panelAlpha = 1f;
	public int depth;

	public override float alpha { get { return panelAlpha; } set { panelAlpha = Mathf.Clamp01(value); } }
}

public class UIRoot : MonoBehaviour
{
}
