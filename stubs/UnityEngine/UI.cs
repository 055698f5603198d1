// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): the immediate-mode GUI calls (they draw nothing) and uGUI's Image. Not the real engine; see README.
using System;

namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public class GUIStyleState
	{
		public Color textColor { get; set; }
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		/// <summary>
		/// Always false here, so code that waits on a click never sees one; Unity returns true on
		/// the frame the button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		/// <summary>
		/// Always false here, unlike Unity's GUILayout.Button.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		/// <summary>
		/// There is no clamping here; Unity's Image clamps fillAmount to 0..1.
		/// </summary>
		public float fillAmount { get; set; } = 1f;
	}
}
