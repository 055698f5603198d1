// Stand-in for the Unity engine (UnityEngine): Time, driven by the host's frames. Not the real engine; see README.
using System;

namespace UnityEngine
{
	public static class Time
	{
		static double now, unscaledNow, realNow, fixedNow, levelLoadTime, fixedAccum;
		static float dt, unscaledDt, scale = 1f, fixedDt = 0.02f, maxDt = 1f / 3f;
		static bool inFixed;
		static int frames;

		internal static void Reset()
		{
			now = unscaledNow = realNow = fixedNow = levelLoadTime = fixedAccum = 0;
			dt = unscaledDt = 0; scale = 1f; fixedDt = 0.02f; maxDt = 1f / 3f;
			inFixed = false; frames = 0;
		}

		internal static void BeginFrame(float seconds)
		{
			frames++;
			realNow += seconds;
			unscaledNow += seconds;
			unscaledDt = seconds;
			dt = seconds * scale;
			fixedAccum += Math.Min(dt, maxDt);   // as in Unity, a long frame runs at most maximumDeltaTime of physics steps
		}
		// True while another FixedUpdate step fits in the frame's time.
		internal static bool NextFixedStep()
		{
			if (fixedDt <= 0f || fixedAccum < fixedDt - 1e-6) return false;
			fixedAccum -= fixedDt;
			fixedNow += fixedDt;
			inFixed = true;
			return true;
		}
		internal static void EndFixedSteps()
		{
			inFixed = false;
			now += dt;
		}
		internal static void LevelLoaded() { levelLoadTime = now; }

		public static float time { get { return inFixed ? (float)fixedNow : (float)now; } }
		public static float deltaTime { get { return inFixed ? fixedDt : dt; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get { return unscaledDt; } }
		public static float unscaledTime { get { return (float)unscaledNow; } }
		public static float realtimeSinceStartup { get { return (float)realNow; } }
		public static float fixedTime { get { return (float)fixedNow; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoadTime); } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		public static float fixedDeltaTime { get { return fixedDt; } set { fixedDt = value; } }
		public static float maximumDeltaTime { get { return maxDt; } set { maxDt = value; } }
	}
}
