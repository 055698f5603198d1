/*
 * Holds inspector-set ad unit IDs and app and zone IDs for Google Play and Amazon builds, plus an
 * Ads reference; it has no logic.
 */
using UnityEngine;

public class AdsConfigurator : MonoBehaviour {

	public Ads ads;
	
	public string BannerAdUnitIdGooglePlay;
	public string InterstitialAdUnitIdGooglePlay;
	
	public string BannerAdUnitIdAmazon;
	public string InterstitialAdUnitIdAmazon;
	
	public string AdcolonyGooglePlayAppId;
	public string AdcolonyGooglePlayZoneId;
	
	public string AdcolonyAmazonAppId;
	public string AdcolonyAmazonZoneId;
}
