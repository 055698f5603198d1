using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GoogleMobileAds.Api;

public class Admob_Universal : MonoBehaviour {
	
	#if UNITY_ANDROID
 	public static string ADMOB_BANNER_ID = "ca-app-pub-0000000000000000/0000000000";
	public static string ADMOB_INTERSTITIAL_ID = "ca-app-pub-0000000000000000/0000000001";
    #endif

    #if UNITY_IPHONE
	public static string ADMOB_BANNER_ID = "ca-app-pub-0000000000000000/0000000002";
	public static string ADMOB_INTERSTITIAL_ID = "ca-app-pub-0000000000000000/0000000003";
    #endif

    static bool _instanceFound;
	public bool debug = true;
	[HideInInspector]
	public bool intersitialLoaded = false;

	private bool initialized = false;
	public InterstitialAd interstitial;
	public BannerView bannerView;

	public bool admobFromPauseFlag = false;
	
	public bool handleOnAdBannerFailedToLoadFlag = false;
	public bool handleOnAdBannerLoadedFlag = false;
	public bool handeOnAdInterstitialClosedFlag = false;

	private bool bannerWasSuccesfullyLoaded = false;
	
	public void Init()
    {
        RequestBanner();
        RequestInterstitial();
    }

    public void RequestBanner()
    {
        if (!MySingleton<Manager>.Instance.ads.disabledAds && MySingleton<Manager>.Instance.remoteConfiguration.globalBanner)
        {
            if (bannerView != null) bannerView.Destroy();
            bannerView = new BannerView(ADMOB_BANNER_ID,
                                        AdSize.SmartBanner,
                                        AdPosition.Bottom);
            AdRequest.Builder builder = new AdRequest.Builder();
            AdRequest request = builder.Build();

            bannerView.LoadAd(request);

            this.bannerView.OnAdFailedToLoad += this.HandleOnAdBannerFailedToLoad;
            this.bannerView.OnAdLoaded += this.HandleOnAdBannerLoaded;
        }
    }

    public void RequestInterstitial()
    {
        if (!MySingleton<Manager>.Instance.ads.disabledAds)
        {
            interstitial = new InterstitialAd(ADMOB_INTERSTITIAL_ID);

            AdRequest.Builder builder = new AdRequest.Builder();
            AdRequest request = builder.Build();

            interstitial.LoadAd(request);

            this.interstitial.OnAdFailedToLoad += this.HandleOnAdInterstitialFailedToLoad;
            this.interstitial.OnAdLoaded += this.HandleOnAdInterstitialLoaded;
            this.interstitial.OnAdOpening += this.HandleOnAdInterstitialShow;
            this.interstitial.OnAdClosed += this.HandeOnAdInterstitialClosed;
        }
    }

	public bool IsAdmobAdLoaded() {
		return interstitial != null && interstitial.IsLoaded();
	}

	public void ShowIntersitialAd() {
		if (MySingleton<Manager>.Instance.ads.disabledAds) return;

		MySingleton<Manager>.Instance.admobFromPause = MySingleton<Manager>.Instance.adsFromPause;

		if (MySingleton<Manager>.Instance.admobInterstitialIsReady){
			_ShowAdmobInterstitial();
		}
		else{
			
			if (!SettingsManager.GetStarterPackBoughtOrEnded() && MySingleton<Manager>.Instance.adsFromPause){
				MySingleton<Manager>.Instance.starterPackPanelIsActive = true;
				if (MySingleton<Manager>.Instance.guiGameLogic.pnStarterPack) NGUITools.SetActive(MySingleton<Manager>.Instance.guiGameLogic.pnStarterPack.gameObject, true);
				
				MySingleton<Manager>.Instance.guiGameLogic.backButton.function = GUIGameButton.GameButtonFunction.CloseStartingPackPopup;
				MySingleton<Manager>.Instance.starterPopUpAlreadySeen = true;
			}
		}
		
		RequestInterstitial();
	}
	
	private void _ShowAdmobInterstitial(){
		
		if (interstitial != null && interstitial.IsLoaded()){
			
			if (MySingleton<Manager>.Instance.admobFromPause && MySingleton<Manager>.Instance.guiGameLogic && MySingleton<Manager>.Instance.guiGameLogic.pnPause){
				NGUITools.SetActive(MySingleton<Manager>.Instance.guiGameLogic.pnPause.gameObject, false);
				StartCoroutine(SecurityPnPauseEnabled());
			}
			
			if (MySingleton<Manager>.Instance.admobFromMenu && MySingleton<Manager>.Instance.guiMenuLogic && MySingleton<Manager>.Instance.guiMenuLogic.pnSelectCar){
                NGUITools.SetActive(MySingleton<Manager>.Instance.guiMenuLogic.pnSelectCar.gameObject, false);      
				StartCoroutine(SecurityPnGarajeEnabled());
			}
           

			interstitial.Show();
			
		}
	}
	
	IEnumerator SecurityPnPauseEnabled()
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(2.0f));
		if (MySingleton<Manager>.Instance.paused) NGUITools.SetActive(MySingleton<Manager>.Instance.guiGameLogic.pnPause.gameObject, true);
	}

    IEnumerator SecurityPnGarajeEnabled()
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1.0f));
        NGUITools.SetActive(MySingleton<Manager>.Instance.guiMenuLogic.pnSelectCar.gameObject, true);
    }

	public void ShowBanner()
	{
		if (MySingleton<Manager>.Instance.ads.disabledAds || !MySingleton<Manager>.Instance.remoteConfiguration.globalBanner) return;
		StartCoroutine(ShowBannerCoroutine());
	}
	
	IEnumerator ShowBannerCoroutine()
	{
		yield return CoroutineUtil.WaitForRealSeconds(0);
		
		if(!MySingleton<Manager>.Instance.ads.disabledAds){
			if (bannerView != null) {
				bannerView.Show();
			}
		}else {
			if (bannerView != null) {
				bannerView.Destroy();
			}
		}
	}
	
	public void HideBanner() {
		if (bannerView != null) {
			bannerView.Hide();
		}
	}

    public void DisableAds()
    {
        if (bannerView != null)
        {
            HideBanner();
            bannerView.Destroy();
        }

        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }

    #region BANNER CALLBACKS

    public void HandleOnAdBannerFailedToLoad(object sender, EventArgs args)
    {
        handleOnAdBannerFailedToLoadFlag = true;
    }

    public void HandleOnAdBannerLoaded(object sender, EventArgs args)
    {
        handleOnAdBannerLoadedFlag = true;
    }

    #endregion

    #region INTERSTITIAL CALLBACKS

    public void HandleOnAdInterstitialFailedToLoad(object sender, EventArgs args)
    {

    }

    public void HandleOnAdInterstitialLoaded(object sender, EventArgs args)
    {

    }

    public void HandleOnAdInterstitialShow(object sender, EventArgs args)
    {
        MySingleton<Manager>.Instance.AdsStart();
    }

    public void HandeOnAdInterstitialClosed(object sender, EventArgs args)
    {
        handeOnAdInterstitialClosedFlag = true;
    }

    #endregion

    private void Update()
    {
        if (handeOnAdInterstitialClosedFlag)
        {
            handeOnAdInterstitialClosedFlag = false;
            AdmobClosedGuiLogic();
        }

        if (handleOnAdBannerFailedToLoadFlag && !bannerWasSuccesfullyLoaded)
        {
            handleOnAdBannerFailedToLoadFlag = false;
            CancelInvoke("RequestBanner");
            Invoke("RequestBanner", 5);
        }

        if(handleOnAdBannerLoadedFlag)
        {
            CancelInvoke("RequestBanner");
            handleOnAdBannerLoadedFlag = false;
            bannerWasSuccesfullyLoaded = true;
        }

    }

    private void AdmobClosedGuiLogic()
    {
        if (MySingleton<Manager>.Instance.admobFromPause)
        {
            if (MySingleton<Manager>.Instance.guiGameLogic && MySingleton<Manager>.Instance.guiGameLogic.pnPause)
            {
                
                NGUITools.SetActive(MySingleton<Manager>.Instance.guiGameLogic.pnPause.gameObject, true);
            }

            MySingleton<Manager>.Instance.admobFromPause = false;
        }

        if (MySingleton<Manager>.Instance.admobFromMenu)
        {
            if (MySingleton<Manager>.Instance.guiMenuLogic && MySingleton<Manager>.Instance.guiMenuLogic.pnSelectCar)
            {

                NGUITools.SetActive(MySingleton<Manager>.Instance.guiMenuLogic.pnSelectCar.gameObject, true);
            }

            MySingleton<Manager>.Instance.admobFromMenu = false;
        }

        MySingleton<Manager>.Instance.AdsEnded();
    }    

    private void  RetryLoadBanner()
    {
        
        if (!bannerWasSuccesfullyLoaded)
        {
            CancelInvoke("RequestBanner");
            Invoke("RequestBanner", 5);
        }
        
    }	
}
