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
        if (!Manager.Instance.ads.disabledAds && Manager.Instance.remoteConfiguration.globalBanner)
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
        if (!Manager.Instance.ads.disabledAds)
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
		if (Manager.Instance.ads.disabledAds) return;

		Manager.Instance.admobFromPause = Manager.Instance.adsFromPause;

		if (Manager.Instance.admobInterstitialIsReady){
			_ShowAdmobInterstitial();
		}
		else{
			
			if (!SettingsManager.GetStarterPackBoughtOrEnded() && Manager.Instance.adsFromPause){
				Manager.Instance.starterPackPanelIsActive = true;
				if (Manager.Instance.guiGameLogic.pnStarterPack) NGUITools.SetActive(Manager.Instance.guiGameLogic.pnStarterPack.gameObject, true);
				
				Manager.Instance.guiGameLogic.backButton.function = GUIGameButton.GameButtonFunction.CloseStartingPackPopup;
				Manager.Instance.starterPopUpAlreadySeen = true;
			}
		}
		
		RequestInterstitial();
	}
	
	private void _ShowAdmobInterstitial(){
		
		if (interstitial != null && interstitial.IsLoaded()){
			
			if (Manager.Instance.admobFromPause && Manager.Instance.guiGameLogic && Manager.Instance.guiGameLogic.pnPause){
				NGUITools.SetActive(Manager.Instance.guiGameLogic.pnPause.gameObject, false);
				StartCoroutine(SecurityPnPauseEnabled());
			}
			
			if (Manager.Instance.admobFromMenu && Manager.Instance.guiMenuLogic && Manager.Instance.guiMenuLogic.pnSelectCar){
                NGUITools.SetActive(Manager.Instance.guiMenuLogic.pnSelectCar.gameObject, false);      
				StartCoroutine(SecurityPnGarajeEnabled());
			}
           

			interstitial.Show();
			
		}
	}
	
	IEnumerator SecurityPnPauseEnabled()
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(2.0f));
		if (Manager.Instance.paused) NGUITools.SetActive(Manager.Instance.guiGameLogic.pnPause.gameObject, true);
	}

    IEnumerator SecurityPnGarajeEnabled()
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1.0f));
        NGUITools.SetActive(Manager.Instance.guiMenuLogic.pnSelectCar.gameObject, true);
    }

	public void ShowBanner()
	{
		if (Manager.Instance.ads.disabledAds || !Manager.Instance.remoteConfiguration.globalBanner) return;
		StartCoroutine(ShowBannerCoroutine());
	}
	
	IEnumerator ShowBannerCoroutine()
	{
		yield return CoroutineUtil.WaitForRealSeconds(0);
		
		if(!Manager.Instance.ads.disabledAds){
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
        Manager.Instance.AdsStart();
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
        if (Manager.Instance.admobFromPause)
        {
            if (Manager.Instance.guiGameLogic && Manager.Instance.guiGameLogic.pnPause)
            {
                
                NGUITools.SetActive(Manager.Instance.guiGameLogic.pnPause.gameObject, true);
            }

            Manager.Instance.admobFromPause = false;
        }

        if (Manager.Instance.admobFromMenu)
        {
            if (Manager.Instance.guiMenuLogic && Manager.Instance.guiMenuLogic.pnSelectCar)
            {

                NGUITools.SetActive(Manager.Instance.guiMenuLogic.pnSelectCar.gameObject, true);
            }

            Manager.Instance.admobFromMenu = false;
        }

        Manager.Instance.AdsEnded();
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
