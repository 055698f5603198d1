/*
 * Wraps the shared AmazonAds.current object. Init turns on test mode in debug builds and preloads
 * an interstitial. Text messages from the ad plugin, routed through OnAdEvent, mark an ad as
 * loaded or report that it was dismissed. Every show attempt requests the next ad.
 */
using UnityEngine;
using System;

public class AmazonAdsSource : MonoBehaviour {
	
	public AmazonAds amazonAds;
	
	public void Init () {
		AmazonAds.current.testMode = Debug.isDebugBuild;
		AmazonAds.current.Init();
		AmazonAds.current.RequestInterstitial();
	}
	
	public bool CanShowAd(){
		return AmazonAds.current.interstitialLoaded;
	}
	
	/// <summary>
	/// Returns whether an ad was actually shown. A new request is sent even when none was loaded,
	/// so a failed load is retried on the next call.
	/// </summary>
	public bool ShowInterstitial(){
		bool result = AmazonAds.current.interstitialLoaded;
		
		if (result)		AmazonAds.current.ShowInterstitial();
		AmazonAds.current.RequestInterstitial();
		
		return result;
	}
	
	void OnAmazonInterstitialLoaded()
    {
        if (Debug.isDebugBuild) Debug.Log("AmazonAds: Interstitial Loaded");
		AmazonAds.current.interstitialLoaded = true;
	}

	void OnAmazonInterstitialFailed() {

	}

	void OnAmazonInterstitialDismissed()
    {
        if (Debug.isDebugBuild) Debug.Log("AmazonAds: Interstitial Dismissed");
        Manager.Instance.AdsEnded();
    }
		
	/// <summary>
	/// Messages must match exactly, including case; any other string is ignored.
	/// </summary>
	public void OnAdEvent(String strMessage) {
		if (strMessage == "amazon-interstitial-yes")	OnAmazonInterstitialLoaded();
		if (strMessage == "amazon-interstitial-no") 	OnAmazonInterstitialFailed();
		if (strMessage == "amazon-interstitial-dismiss")OnAmazonInterstitialDismissed();
	}
}
