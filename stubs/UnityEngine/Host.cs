// Stand-in for the Unity engine (UnityEngine): the host hook that plays Unity's part (frames, scenes, assets, input) for example/ and tests/. Not the real engine; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static bool inFrame;
		internal static bool quitRequested;
		internal static readonly List<string> log = new List<string>();

		public static bool QuitRequested { get { return quitRequested; } }
		public static List<string> Log { get { return log; } }
		public static bool DebugBuild { get { return Debug.debugBuild; } set { Debug.debugBuild = value; } }

		public static void Reset()
		{
			Engine.ResetAll();
			Scenes.Reset();
			Resources.Reset();
			PlayerPrefs.ResetMemory();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Social.Reset();
			Physics.Reset();
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			log.Clear();
			quitRequested = false;
			inFrame = false;
			Debug.debugBuild = false;
			StandInsReset.ResetAll();
		}

		public static void RegisterScene(int index, string name, Action build) { Scenes.Register(index, name, build); }

		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.assetRoot = true;
			return go;
		}

		public static void RegisterAsset(string path, Object asset) { Resources.Register(path, asset); }

		/// <summary>
		/// Nothing is rendered in this frame, so WaitForEndOfFrame coroutines resume straight after
		/// LateUpdate. Unity resumes them after the frame has been drawn.
		/// </summary>
		public static void Frame(float seconds = 1f / 30f)
		{
			inFrame = true;
			try
			{
				Time.BeginFrame(seconds);
				while (Time.NextFixedStep())
				{
					Engine.RunStarts();
					Engine.CallAll("FixedUpdate");
					Coroutines.Run(Wait.Fixed);
				}
				Time.EndFixedSteps();
				Engine.RunStarts();
				Engine.CallAll("Update");
				Coroutines.RunInvokes();
				Coroutines.Run(Wait.NextFrame);
				Engine.CallAll("LateUpdate");
				Coroutines.Run(Wait.EndOfFrame);
				Scenes.ProcessLoads();
				Engine.ProcessDestroys();
				Engine.Compact();
			}
			finally { inFrame = false; }
		}

		public static void Run(int frames, float seconds = 1f / 30f)
		{
			for (int i = 0; i < frames && !quitRequested; i++) Frame(seconds);
		}

		public static bool RunUntil(Func<bool> done, int maxFrames, float seconds = 1f / 30f)
		{
			if (done()) return true;
			for (int i = 0; i < maxFrames; i++)
			{
				Frame(seconds);
				if (done()) return true;
			}
			return false;
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetButton(string name, bool down) { Input.SetButton(name, down); }
		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetAcceleration(Vector3 a) { Input.accel = a; }
		public static void SetMousePosition(Vector3 p) { Input.mousePos = p; }
		public static void SetTouches(Touch[] touches) { Input.touchList = touches ?? new Touch[0]; }
		public static void SetMouseButton(int button, bool down) { Input.SetKey(KeyCode.Mouse0 + button, down); }

		// Additions: the host's part in app life (Unity sends these to every script).
		public static void SendToAll(string message) { Engine.SendToAll(message, null, false); }
		public static void SendToAll(string message, object value) { Engine.SendToAll(message, value, true); }
	}
}
