// Stand-in for Amazon Mobile Ads and the Android ad bridge's Java side: an interstitial loads on the next frame after a request and closes at once when shown; the bridge's messages ("amazon-interstitial-yes", "-dismiss") go to OnAdEvent of every script. Not the real SDK; see README.
using System;
using UnityEngine;

public class AmazonAds : MonoBehaviour
{
	static AmazonAds instance;

	public bool testMode;
	public bool interstitialLoaded;
	bool requested;

	public static AmazonAds current
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AmazonAds");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AmazonAds>();
			}
			return instance;
		}
	}

	public void Init() { Debug.Log("AmazonAds: init" + (testMode ? " (test mode)" : "")); }

	public void RequestInterstitial()
	{
		if (requested || interstitialLoaded) return;
		requested = true;
		StandInNextFrame.Later(() =>
		{
			requested = false;
			StandInNextFrame.SendToAll("OnAdEvent", "amazon-interstitial-yes");
		});
	}

	public void ShowInterstitial()
	{
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		Debug.Log("AmazonAds: interstitial shown and closed");
		StandInNextFrame.Later(() => StandInNextFrame.SendToAll("OnAdEvent", "amazon-interstitial-dismiss"));
	}
}
