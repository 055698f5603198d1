// Stand-in for the Unity engine (UnityEngine): Application, scene loading, Screen, SystemInfo and Debug. Not the real engine; see README.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, Portuguese = 28, Spanish = 34, Unknown = 42 }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float prog;
		public bool isDone { get { return done; } }
		public float progress { get { return prog; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; }
		public AsyncOperation() { allowSceneActivation = true; }
	}

	// Scene builders registered by the host, and the level loads waiting for the end of the frame.
	internal static class Scenes
	{
		class Scene { public int index; public string name; public Action build; }
		class Load { public int index; public string name; public bool additive; public AsyncOperation op; public int frame; }
		static readonly List<Scene> scenes = new List<Scene>();
		static readonly List<Load> loads = new List<Load>();
		internal static int loadedLevel;
		internal static string loadedLevelName = "";

		internal static void Reset() { scenes.Clear(); loads.Clear(); loadedLevel = 0; loadedLevelName = ""; }
		internal static void Register(int index, string name, Action build)
		{
			scenes.RemoveAll(s => s.index == index);
			scenes.Add(new Scene { index = index, name = name, build = build });
		}
		internal static int Count { get { int n = 0; foreach (Scene s in scenes) n = Math.Max(n, s.index + 1); return n; } }
		internal static bool IsLoading { get { return loads.Count > 0; } }

		internal static AsyncOperation Queue(int index, string name, bool additive, bool async)
		{
			Scene found = scenes.Find(s => name != null ? s.name == name : s.index == index);
			if (found != null) { index = found.index; name = found.name; }
			else if (name == null) name = "";
			else index = -1;
			Load l = new Load { index = index, name = name, additive = additive, frame = Time.frameCount };
			if (async) l.op = new AsyncOperation();
			loads.Add(l);
			return l.op;
		}

		internal static void ProcessLoads()
		{
			List<Load> pass = new List<Load>(loads);
			for (int i = 0; i < pass.Count; i++)
			{
				Load l = pass[i];
				if (l.op != null && !l.op.allowSceneActivation) { l.op.prog = 0.9f; continue; }
				loads.Remove(l);
				DoLoad(l);
				if (l.op != null) { l.op.prog = 1f; l.op.done = true; }
				// An additive load asked for while this scene started (Awake, OnEnable, OnLevelWasLoaded)
				// is delivered in this pass, so it is there by the next frame.
				pass.AddRange(loads.FindAll(added => added.additive && !pass.Contains(added)));
			}
		}

		static void DoLoad(Load l)
		{
			Scene scene = scenes.Find(s => s.index == l.index && l.index >= 0);
			if (!l.additive) Engine.DestroySceneObjects();
			loadedLevel = l.index;
			loadedLevelName = l.name;
			Time.LevelLoaded();
			// A level with no registered builder still loads here as an empty scene, and a
			// non-additive load first destroys the current objects; Unity logs an error and loads
			// nothing for a level that is not in the build.
			if (scene == null) Debug.LogWarning("Level '" + l.name + "' (" + l.index + ") has no builder; it loads empty.");
			else
			{
				Engine.BeginHoldBack();
				try { scene.build(); }
				catch (Exception e) { Debug.LogException(e); }
				finally { Engine.EndHoldBack(); }
			}
			Engine.SendToAll("OnLevelWasLoaded", l.index, true);
		}
	}

	public static class Application
	{
		/// <summary>
		/// Fixed to Android in this stub; Unity reports the platform the game is actually running
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string unityVersion { get { return "4.6.9f1"; } }
		public static string version { get { return "1.0"; } }
		public static string bundleIdentifier { get { return "com.game.standin"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }

		/// <summary>
		/// Taken from the GAME_DATA_DIR environment variable or a folder under the user profile,
		/// and created on every read; Unity returns its own per-application data directory.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-standin-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static int loadedLevel { get { return Scenes.loadedLevel; } }
		public static string loadedLevelName { get { return Scenes.loadedLevelName; } }
		public static int levelCount { get { return Scenes.Count; } }
		public static bool isLoadingLevel { get { return Scenes.IsLoading; } }

		public static void LoadLevel(int index) { Scenes.Queue(index, null, false, false); }
		public static void LoadLevel(string name) { Scenes.Queue(-1, name, false, false); }
		public static void LoadLevelAdditive(int index) { Scenes.Queue(index, null, true, false); }
		public static void LoadLevelAdditive(string name) { Scenes.Queue(-1, name, true, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Scenes.Queue(index, null, false, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Scenes.Queue(-1, name, false, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Scenes.Queue(index, null, true, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Scenes.Queue(-1, name, true, true); }

		/// <summary>
		/// Only logs; Unity opens the URL with the system browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// The process keeps running here: Quit sends OnApplicationQuit, saves PlayerPrefs and sets
		/// the host flag, and a later call only logs; Unity ends the player.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			if (Host.quitRequested) return;
			Engine.SendToAll("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			Host.quitRequested = true;
		}
		/// <summary>
		/// No file is written here; Unity saves a PNG of the screen.
		/// </summary>
		public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot: " + filename); }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		static int w = 1280, h = 720;
		internal static void Reset() { w = 1280; h = 720; orientation = ScreenOrientation.LandscapeLeft; sleepTimeout = SleepTimeout.SystemSetting; }
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static float dpi { get { return 320f; } }
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; fullScreen = fullscreen; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class SystemInfo
	{
		/// <summary>
		/// The same fixed string on every run; Unity returns an identifier for the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
		public static string deviceModel { get { return "Stand-in Android device"; } }
		public static string deviceName { get { return "standin"; } }
		public static string operatingSystem { get { return "Android OS 4.4 / API-19"; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static bool supportsAccelerometer { get { return true; } }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		internal static bool debugBuild;
		public static bool isDebugBuild { get { return debugBuild; } }

		static void Write(string level, object message)
		{
			string line = "[" + level + "] " + (message == null ? "Null" : message.ToString());
			lock (Host.log) Host.log.Add(line);
			Console.Out.WriteLine(line);
		}
		public static void Log(object message) { Write("Log", message); }
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
		/// <summary>
		/// Only the exception's first stack frame is logged; Unity logs the whole stack trace.
		/// </summary>
		public static void LogException(Exception exception) { Write("Exception", exception == null ? "Null" : exception.GetType().FullName + ": " + exception.Message + " " + FirstFrame(exception)); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		static string FirstFrame(Exception e)
		{
			string st = e.StackTrace;
			if (string.IsNullOrEmpty(st)) return "";
			int nl = st.IndexOf('\n');
			return "|" + (nl < 0 ? st : st.Substring(0, nl)).Trim();
		}
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}
}
