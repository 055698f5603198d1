// Shared helper of the stand-ins in stubs/ (not a library of its own): puts every library stand-in back to its first state, for the host's reset between tests. See README.
using System;

internal static class StandInsReset
{
	/// <summary>Forgets what the library stand-ins keep in static state (the engine's own state is the host's).</summary>
	internal static void ResetAll()
	{
		PhotonServer.Reset();
		StandInNextFrame.Reset();
		Unibill.Unibiller.Reset();
		FB.Reset();
		GooglePlayGames.PlayGamesPlatform.Reset();
		Heyzap.HZInterstitialAd.Reset();
		Heyzap.HZIncentivizedAd.Reset();
		NativeToolkit.Reset();
		Amplitude.Reset();
		EasyTouch.Reset();
		UICamera.Reset();
	}
}
