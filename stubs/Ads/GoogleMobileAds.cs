// Stand-in for the Google Mobile Ads plugin (AdMob): an ad loads on the next frame after it is requested, shows when asked and closes at once. Not the real plugin; see README.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize SmartBanner = new AdSize(0, 0);

		public int Width { get; private set; }
		public int Height { get; private set; }

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		/// <summary>
		/// Never raised here, because every load succeeds; with AdMob a load can fail.
		/// </summary>
		public event EventHandler<EventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		readonly string adUnitId;
		bool loaded;
		bool destroyed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			StandInNextFrame.Later(() =>
			{
				if (destroyed) return;
				loaded = true;
				if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded() { return loaded && !destroyed; }

		public void Show()
		{
			if (!IsLoaded()) return;
			loaded = false;
			Debug.Log("AdMob: interstitial " + adUnitId + " shown and closed");
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			destroyed = true;
			loaded = false;
		}
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdFailedToLoad;

		readonly string adUnitId;
		bool destroyed;

		public bool IsShown { get; private set; }

		/// <summary>
		/// Size and position are ignored and nothing is drawn, whereas AdMob places a banner of
		/// that size at that position.
		/// </summary>
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			StandInNextFrame.Later(() =>
			{
				if (destroyed) return;
				IsShown = true;
				if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
			});
		}

		public void Show() { if (!destroyed) IsShown = true; }
		public void Hide() { IsShown = false; }

		public void Destroy()
		{
			destroyed = true;
			IsShown = false;
		}
	}
}
