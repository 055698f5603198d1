/*
 * Connects the game's Manager to Heyzap interstitial and incentivized video ads. The display
 * listeners turn SDK state strings into Manager.AdsStart and AdsEnded calls. The reward listener
 * also fetches a new video after a hide or a failed fetch, and on a complete result it fills the
 * Task stored by ShowVideoReward. A coroutine that restarts itself checks availability every two
 * seconds and tells the current GUI logic when it changes.
 */
using UnityEngine;
using System.Collections;
using Heyzap;

public class Heyzap_Controller : MonoBehaviour {

	private const string HEYZAP_PUBLISHER_ID = "YOUR_HEYZAP_PUBLISHER_ID"; 

	/// <summary>
	/// Delay in seconds between availability checks, passed to CoroutineUtil.WaitForRealSeconds.
	/// </summary>
	private const float VIDEO_AVAILABILITY_CHECK_TIME = 2f;

	/// <summary>
	/// Set by ShowVideoReward and read without a check by OnVideoRewardComplete, so a video must be
	/// shown before a complete result arrives.
	/// </summary>
	private Task videoTask;
	
	/// <summary>
	/// Last availability sent to the GUI, starting false; each check compares against it so the GUI
	/// hears only changes.
	/// </summary>
	public bool currentVideoAvailableStatus;

	public void Init()
	{
		EventSubscriptionsForInterstitials();
		EventSubscriptionsForRewards();
		Loadincentivizedvideo();
	}

	/// <summary>
	/// Gets the status of the heyzap interstitial. If an interstitial is downloaded and available.
	/// </summary>
	/// <returns><c>true</c>, if heyzap interstitial is ready, <c>false</c> otherwise.</returns>
	public bool GetHeyzapInterstitialReady()
	{
		return HZInterstitialAd.IsAvailable ();
	}

	/// <summary>
	/// Shows an Heyzap interstitial.
	/// </summary>
	public void ShowHeyzapInterstitial()
	{
		// Disabled ads return before any SDK call, even when an interstitial is loaded.
		if(Manager.Instance.ads.disabledAds)
			return;

		if(HZInterstitialAd.IsAvailable ()) { 
			HZInterstitialAd.Show ();	    //This call is used to show the interstitial ad
		}
	}

    /// <summary>
	/// Updates the rewarded events status.
	/// This method should run only if there is any panel of the game with the rewarded button.
	/// </summary>
    private void EventSubscriptionsForRewards()
    {
		// The branches are independent ifs, but each state string matches at most one of them, and
		// every state is logged.
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show"))
			{	
				Manager.Instance.AdsStart();
			}
			// Fetching again after the video closes lets a later check report a new video as
			// available.
			if (adState.Equals("hide"))
			{	
				Manager.Instance.AdsEnded();

				Loadincentivizedvideo();
			}
			if (adState.Equals("click"))
			{		
			}
			if (adState.Equals("failed"))
			{				
				Manager.Instance.AdsEnded();
			}
			if (adState.Equals("available")) 
			{				
				
			}
			// Each failed fetch schedules another delayed fetch, with no retry limit.
			if (adState.Equals("fetch_failed"))
			{				
				Loadincentivizedvideo();
			}	
			// Both results end the ad for the Manager, but only a complete result grants the
			// reward.
			if (adState.Equals("incentivized_result_complete"))
			{	
				Manager.Instance.AdsEnded();

				OnVideoRewardComplete(true);
			}
			if (adState.Equals("incentivized_result_incomplete"))
			{		
				Manager.Instance.AdsEnded();

				OnVideoRewardComplete(false);
			}
			Debug.Log("Heyzap Rewarded :" + adState.ToString());
		};
		HZIncentivizedAd.SetDisplayListener(listener);

		// Each call starts a separate checking chain.
		StartCoroutine(UpdateVideoAvailableStatus());
    }

    /// <summary>
    /// Updates the interstitial events status.
	/// This method should run always because the interstitials can appear on anytime
    /// </summary>
	private void EventSubscriptionsForInterstitials()
	{
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show"))
			{	
				Manager.Instance.AdsStart();
			}
			if (adState.Equals("hide"))
			{	
				Manager.Instance.AdsEnded();
			}
			if (adState.Equals("click"))
			{		
			}
			if (adState.Equals("failed"))
			{				
			}
			if (adState.Equals("available")) 
			{				
				
			}
			if (adState.Equals("fetch_failed"))
			{				
			}		
			Debug.Log("Heyzap Interstitial :" + adState.ToString());
		};
		HZInterstitialAd.SetDisplayListener(listener);
	}

	/// <summary>
	/// Updates the status of the video availability and notifies the current GUI logic when it changes.
	/// </summary>
	IEnumerator UpdateVideoAvailableStatus()
	{
		// Example: stored false and SDK now true sends true to the GUI once; later checks that
		// still return true send nothing.
		bool newStatus = IsVideoRewardAvailable();
		
		if(newStatus != currentVideoAvailableStatus)
		{
			currentVideoAvailableStatus = newStatus;
			
			// Unity's object test skips a null or destroyed GUI logic, but the stored status is
			// still updated.
			if(Manager.Instance.guiCurrentLogic)
			{
				Manager.Instance.guiCurrentLogic.OnVideoRewardsAvailabilityChanged(currentVideoAvailableStatus);
			}
		}
		
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(VIDEO_AVAILABILITY_CHECK_TIME));
		
		// Starting a fresh coroutine after each wait repeats the check until this object's
		// coroutines stop.
		StartCoroutine(UpdateVideoAvailableStatus());
	}

	/// <summary>
	/// Processes the Heyzap video reward complete event.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	private void OnVideoRewardComplete(bool success)
	{
		if (success)
		{
			videoTask.SetProgress(1.0f);
			
			Manager.Instance.guiCurrentLogic.OnVideoRewardsFinished(videoTask);
		}
	}

	/// <summary>
	/// Gets the status of the video reward.
	/// </summary>
	/// <returns><c>true</c>, if video reward is available, <c>false</c> otherwise.</returns>
	public bool IsVideoRewardAvailable()
	{
		if(HZIncentivizedAd.IsAvailable())
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Shows a Heyzap video reward
	/// </summary>
	public void ShowVideoReward (Task task) {
		videoTask = task;

		// Show the ad:
		HZIncentivizedAd.Show();	    //This call is used to show the INCENTIVIZED ad
	}		

	/// <summary>
	/// Loads a Heyzap incentivized video ( rewarded video ).
	/// </summary>
	public void Loadincentivizedvideo()
	{
		StartCoroutine(DoLoadincentivizedvideo());
	}

	IEnumerator DoLoadincentivizedvideo()
	{
		// The short wait moves the fetch out of the listener callback that requested it.
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.02f));
		
		HZIncentivizedAd.Fetch();
	}
}
