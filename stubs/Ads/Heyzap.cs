// Stand-in for the Heyzap SDK (ads): an interstitial is always ready and closes at once when shown; a rewarded video loads when fetched (on the next frame) and completes when shown. Not the real SDK; see README.
using System;
using UnityEngine;

namespace Heyzap
{
	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

		internal static void Reset() { listener = null; }

		public static bool IsAvailable() { return true; }

		public static void Show()
		{
			Debug.Log("Heyzap: interstitial shown and closed");
			Tell("show");
			Tell("hide");
		}

		static void Tell(string state) { if (listener != null) listener(state, "default"); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static AdDisplayListener listener;
		static bool available;

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

		internal static void Reset()
		{
			listener = null;
			available = false;
		}

		public static bool IsAvailable() { return available; }

		public static void Fetch()
		{
			StandInNextFrame.Later(() =>
			{
				available = true;
				Tell("available");
			});
		}

		public static void Show()
		{
			if (!available)
			{
				Tell("failed");
				return;
			}
			available = false;
			Debug.Log("Heyzap: rewarded video shown to the end");
			Tell("show");
			Tell("incentivized_result_complete");
			Tell("hide");
		}

		static void Tell(string state) { if (listener != null) listener(state, "default"); }
	}
}
