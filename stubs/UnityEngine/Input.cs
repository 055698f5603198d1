// Stand-in for the Unity engine (UnityEngine): Input, answering what the host set. Not the real engine; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
		LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		// key or button -> (held, frame of the last change as the game sees it)
		struct Press { public bool down; public int frame; }
		static readonly Dictionary<string, Press> buttons = new Dictionary<string, Press>();
		internal static Vector3 accel, mousePos;
		internal static Touch[] touchList = new Touch[0];

		internal static void Reset()
		{
			axes.Clear(); buttons.Clear();
			accel = Vector3.zero; mousePos = Vector3.zero; touchList = new Touch[0];
		}

		static void Set(string name, bool down)
		{
			Press p;
			buttons.TryGetValue(name, out p);
			if (p.down == down) return;
			// Set between frames: the change is seen by the next frame.
			buttons[name] = new Press { down = down, frame = Host.inFrame ? Time.frameCount : Time.frameCount + 1 };
		}
		internal static void SetButton(string name, bool down) { Set("button:" + name, down); }
		internal static void SetKey(KeyCode key, bool down) { Set("key:" + key, down); }
		static bool Held(string name) { Press p; return buttons.TryGetValue(name, out p) && p.down; }
		static bool Changed(string name, bool down)
		{
			Press p;
			return buttons.TryGetValue(name, out p) && p.down == down && p.frame == Time.frameCount;
		}

		/// <summary>
		/// An axis the host never set reads 0 here, where Unity throws an ArgumentException for an
		/// axis missing from the Input Manager. The value also comes back exactly as the host
		/// stored it, with none of the smoothing Unity's GetAxis applies, so GetAxisRaw gives the
		/// same number.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		/// <summary>
		/// A button the host never set reads as not held here, where Unity throws an
		/// ArgumentException for a button missing from the Input Manager.
		/// </summary>
		public static bool GetButton(string buttonName) { return Held("button:" + buttonName); }
		public static bool GetButtonDown(string buttonName) { return Changed("button:" + buttonName, true); }
		public static bool GetButtonUp(string buttonName) { return Changed("button:" + buttonName, false); }
		public static bool GetKey(KeyCode key) { return Held("key:" + key); }
		public static bool GetKeyDown(KeyCode key) { return Changed("key:" + key, true); }
		public static bool GetKeyUp(KeyCode key) { return Changed("key:" + key, false); }
		// Unity's key names: "a", "1", "left shift", "escape", "up", "mouse 0", ...
		static KeyCode KeyByName(string name)
		{
			switch ((name ?? "").ToLowerInvariant())
			{
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
				case "return": return KeyCode.Return;
				case "tab": return KeyCode.Tab;
				case "backspace": return KeyCode.Backspace;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "mouse 0": return KeyCode.Mouse0;
				case "mouse 1": return KeyCode.Mouse1;
				case "mouse 2": return KeyCode.Mouse2;
			}
			if (name.Length == 1 && char.IsLetterOrDigit(name[0])) return (KeyCode)char.ToLowerInvariant(name[0]);
			// Only the names in the switch and single letters or digits are known here, so other
			// names Unity accepts, such as "f1", throw this exception.
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
		public static bool GetKey(string name) { return GetKey(KeyByName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyByName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyByName(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static bool anyKey { get { foreach (Press p in buttons.Values) if (p.down) return true; return false; } }
		public static Vector3 acceleration { get { return accel; } }
		public static Vector3 mousePosition { get { return mousePos; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool multiTouchEnabled { get; set; }
	}
}
