using UnityEngine;
using System.Collections;

/// <summary>
/// The game's ad scheduler over the Admob and Heyzap sources. A placement shows an interstitial
/// only when the remote configuration allows it and enough real time has passed since the last ad;
/// the source alternates, Admob for consecutiveAdmobRegularAds ads, then Heyzap for
/// consecutiveHeyzapRegularAds. While driving, an ad comes every timeBetween321Ads seconds after a
/// 3, 2, 1 countdown on the "ad coming" panel.
/// </summary>
public class Ads : MonoBehaviour
{
	private const int COUNTDOWN_SECONDS = 3;

	public Admob_Universal admobUniversal;
	public Heyzap_Controller heyzapController;

	[HideInInspector]
	public UIPanel PnAdsComing;
	[HideInInspector]
	public UILabel LbTime;

	[HideInInspector]
	public float lastTimeAds;
	[HideInInspector]
	public bool disabledAds;
	/// <summary>
	/// True while Admob's turn; the remote configuration says which source starts.
	/// </summary>
	[HideInInspector]
	public bool admobAdActive = true;

	private int consecutiveAds;
	private bool timedAdsEnabled;
	private float counterStart;
	private Coroutine countdown;

	private RemoteConfiguration config
	{
		get { return Manager.Instance.remoteConfiguration; }
	}

	public void Init()
	{
		admobUniversal.Init();
		heyzapController.Init();
		RestartCounter();
	}

	/// <summary>
	/// Starts the timed ads of the driving screen.
	/// </summary>
	public void EnableAds()
	{
		timedAdsEnabled = true;
		RestartCounter();
	}

	/// <summary>
	/// A challenge runs without timed ads.
	/// </summary>
	public void DisableAdsFromChallange()
	{
		timedAdsEnabled = false;
		CancelPnMsg();
	}

	/// <summary>
	/// After remove-ads is bought nothing is shown again.
	/// </summary>
	public void DisableAllAds()
	{
		disabledAds = true;
		timedAdsEnabled = false;
		CancelPnMsg();
		admobUniversal.DisableAds();
	}

	public void ShowBanner()
	{
		if (!disabledAds)
		{
			admobUniversal.ShowBanner();
		}
	}

	public void HideBanner()
	{
		admobUniversal.HideBanner();
	}

	public void RestartCounter()
	{
		counterStart = Time.realtimeSinceStartup;
	}

	public void CancelPnMsg()
	{
		if (countdown != null)
		{
			StopCoroutine(countdown);
			countdown = null;
		}
		if (PnAdsComing != null)
		{
			NGUITools.SetActive(PnAdsComing.gameObject, false);
		}
	}

	/// <summary>
	/// Shows an interstitial at a placement. A timed ad (after the countdown) waits
	/// timeBetween321Ads, any other timeBetweenRegularAds, since the last ad.
	/// </summary>
	public void ShowAdmobOrHeyzap(bool timed, bool admobPlacement, bool globalPlacement)
	{
		ShowAdmobOrHeyzap(timed ? config.timeBetween321Ads : config.timeBetweenRegularAds, admobPlacement, globalPlacement);
	}

	/// <summary>
	/// Shows an interstitial at a placement that waits its own seconds since the last ad.
	/// </summary>
	public void ShowAdmobOrHeyzap(float wait, bool admobPlacement, bool globalPlacement)
	{
		if (disabledAds || !globalPlacement)
		{
			return;
		}
		if (lastTimeAds > 0 && Time.realtimeSinceStartup - lastTimeAds < wait)
		{
			return;
		}
		if (admobPlacement && admobAdActive && admobUniversal.IsAdmobAdLoaded())
		{
			admobUniversal.ShowIntersitialAd();
			NextTurn(config.consecutiveAdmobRegularAds);
		}
		else if (heyzapController.GetHeyzapInterstitialReady())
		{
			heyzapController.ShowHeyzapInterstitial();
			if (!admobAdActive)
			{
				NextTurn(config.consecutiveHeyzapRegularAds);
			}
		}
		else
		{
			return;
		}
		lastTimeAds = Time.realtimeSinceStartup;
	}

	private void NextTurn(int consecutiveMax)
	{
		consecutiveAds++;
		if (consecutiveAds >= consecutiveMax)
		{
			consecutiveAds = 0;
			admobAdActive = !admobAdActive;
		}
	}

	void Update()
	{
		if (!timedAdsEnabled || disabledAds || countdown != null || Manager.Instance.paused || !config.globalAdplacement321)
		{
			return;
		}
		if (Time.realtimeSinceStartup - counterStart >= config.timeBetween321Ads)
		{
			countdown = StartCoroutine(CountdownAndShow());
		}
	}

	private IEnumerator CountdownAndShow()
	{
		if (PnAdsComing != null)
		{
			NGUITools.SetActive(PnAdsComing.gameObject, true);
		}
		for (int second = COUNTDOWN_SECONDS; second > 0; second--)
		{
			if (LbTime != null)
			{
				LbTime.text = second.ToString();
			}
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1));
		}
		if (PnAdsComing != null)
		{
			NGUITools.SetActive(PnAdsComing.gameObject, false);
		}
		countdown = null;
		RestartCounter();
		ShowAdmobOrHeyzap(true, true, config.globalAdplacement321);
	}
}
