/*
 * Drives the ad code through the test host and checks the results in the host log and in engine
 * state. Every AdsTests test boots to the menu with BootWithAds. It then sets remote configuration
 * values or fields on Ads, calls a show method, and counts log lines or reads Time.timeScale,
 * AudioListener.volume and panel state. PaidPurchases edits Unibiller's private purchase table
 * before a boot, and AdRecordingLogic is added under the UI root to collect the ad callbacks.
 * PauseAdTests presses a pause button on the game scene and checks which presses show an ad.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Test code alone makes a purchase paid: the stand-in's store keeps no paid purchase otherwise.
/// </summary>
public static class PaidPurchases
{
	/// <summary>
	/// Writes 1 for the item into Unibiller's private static "purchases" dictionary through
	/// reflection, so code that reads that table afterwards sees the item as bought.
	/// </summary>
	public static void MarkPaid(string itemId)
	{
		FieldInfo purchases = typeof(Unibill.Unibiller).GetField("purchases", BindingFlags.NonPublic | BindingFlags.Static);
		((Dictionary<string, int>)purchases.GetValue(null))[itemId] = 1;
	}
}

/// <summary>
/// A screen that records what the ad sources report to it.
/// </summary>
public class AdRecordingLogic : GUILogic
{
	/// <summary>
	/// Both lists are filled by the overrides below in call order; tests read them after driving
	/// the ads.
	/// </summary>
	public List<Task> videoRewards = new List<Task>();
	public List<bool> availability = new List<bool>();

	public override void OnVideoRewardsFinished(Task task)
	{
		videoRewards.Add(task);
	}

	public override void OnVideoRewardsAvailabilityChanged(bool isAvailable)
	{
		availability.Add(isAvailable);
	}
}

public class AdsTests : HostTest
{
	/// <summary>
	/// Sets COPPA_ALREADY_SHOWED in the protected prefs before booting, boots to the menu, runs
	/// three more steps and returns the manager's Ads instance.
	/// </summary>
	private Ads BootWithAds()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(Manager.COPPA_ALREADY_SHOWED, true);
		BootToMenu();
		Host.Run(3);
		return Manager.Instance.ads;
	}

	/// <summary>
	/// Counts every line in the whole host log that holds both "interstitial" and "shown", so tests
	/// compare a count taken before an action with one taken after.
	/// </summary>
	public static int InterstitialsShown()
	{
		return Host.Log.FindAll(line => line.Contains("interstitial") && line.Contains("shown")).Count;
	}

	[Fact]
	public void PlacementShowsAnInterstitialOnlyWhenAllowedAndAfterTheWait()
	{
		Ads ads = BootWithAds();
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		config.timeBetweenRegularAds = 60;

		// With the last argument false nothing is shown; with it true one interstitial shows. A
		// second call at once is held back by the 60-second gap, and after Host.Run(61, 1f) the
		// next call shows the second one.
		ads.ShowAdmobOrHeyzap(false, true, false);
		Assert.Equal(0, InterstitialsShown());
		ads.ShowAdmobOrHeyzap(false, true, true);
		Assert.Equal(1, InterstitialsShown());
		ads.ShowAdmobOrHeyzap(false, true, true);
		Assert.Equal(1, InterstitialsShown());
		Host.Run(61, 1f);
		ads.ShowAdmobOrHeyzap(false, true, true);
		Assert.Equal(2, InterstitialsShown());
	}

	[Fact]
	public void SourcesAlternateByTheirConsecutiveCounts()
	{
		Ads ads = BootWithAds();
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		// With no time gap and counts of 2 and 1, the sources run AdMob, AdMob, Heyzap, then AdMob
		// twice again. lastTimeAds is zeroed on each turn so that only the counts decide.
		config.timeBetweenRegularAds = 0;
		config.consecutiveAdmobRegularAds = 2;
		config.consecutiveHeyzapRegularAds = 1;
		ads.admobAdActive = true;

		List<string> sources = new List<string>();
		for (int i = 0; i < 5; i++)
		{
			int before = Host.Log.Count;
			ads.lastTimeAds = 0;
			ads.ShowAdmobOrHeyzap(false, true, true);
			// A turn counts as AdMob if any line logged since the turn began starts with "[Log]
			// AdMob"; every other turn is counted as Heyzap.
			sources.Add(Host.Log.FindIndex(before, line => line.StartsWith("[Log] AdMob")) >= 0 ? "admob" : "heyzap");
			Host.Run(2);
		}
		Assert.Equal(new[] { "admob", "admob", "heyzap", "admob", "admob" }, sources);
	}

	[Fact]
	public void GameIsPausedWhileAnAdShowsAndResumedAfter()
	{
		Ads ads = BootWithAds();
		Manager.Instance.remoteConfiguration.timeBetweenRegularAds = 0;
		ads.admobAdActive = true;
		// Showing an ad sets the time scale and audio volume to 0, and one frame later both are
		// back at 1.
		ads.ShowAdmobOrHeyzap(false, true, true);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);

		// While the game is paused and AdMob is inactive, the time scale is still 0 after the
		// show.
		Manager.Instance.paused = true;
		ads.lastTimeAds = 0;
		ads.admobAdActive = false;
		ads.ShowAdmobOrHeyzap(false, true, true);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void CompletedRewardedVideoFillsItsTaskForTheScreen()
	{
		Ads ads = BootWithAds();
		AdRecordingLogic screen = GameObject.Find("UI Root").AddComponent<AdRecordingLogic>();
		// After 70 steps the Heyzap controller reports a rewarded video, and the screen has
		// recorded a true availability change.
		Host.Run(70);
		Assert.True(ads.heyzapController.IsVideoRewardAvailable());
		Assert.Contains(true, screen.availability);

		Task video = new Task(TaskManager.TaskId.WatchVideoForCredits.ToString(), new RewardCredit(75));
		ads.heyzapController.ShowVideoReward(video);
		// Showing the video completes its task and hands that same task object to the screen
		// exactly once.
		Assert.True(video.IsComplete());
		Assert.Same(video, Assert.Single(screen.videoRewards));
	}

	[Fact]
	public void BoughtRemoveAdsTurnsEveryAdOff()
	{
		// The purchase is marked before the boot. The Ads instance then comes up with disabledAds
		// set, and neither an interstitial nor a banner view appears.
		PaidPurchases.MarkPaid("removeads");
		Ads ads = BootWithAds();
		Assert.True(ads.disabledAds);
		ads.lastTimeAds = 0;
		ads.ShowAdmobOrHeyzap(false, true, true);
		ads.ShowBanner();
		Host.Run(3);
		Assert.Equal(0, InterstitialsShown());
		Assert.Null(ads.admobUniversal.bannerView);
	}

	[Fact]
	public void AndroidBridgeRewardRunsItsCallbackOnlyOnSuccess()
	{
		BootWithAds();
		YAdsController bridge = GameObject.Find("AndroidCallUnity").GetComponent<YAdsController>();
		int rewarded = 0;
		// The callback runs once for a "success" result from the Android side; a "fail" result
		// leaves the count at 0.
		YAdsController.ShowVideo(1, "video", () => rewarded++);
		Assert.Contains(Host.Log, line => line.Contains("showRewardVideo"));
		bridge.SendMessage("AndroidSdkResult", "fail");
		Assert.Equal(0, rewarded);
		bridge.SendMessage("AndroidSdkResult", "success");
		Assert.Equal(1, rewarded);
	}

	[Fact]
	public void AmazonInterstitialLoadsShowsAndEndsTheAd()
	{
		BootWithAds();
		AmazonAdsSource amazon = new GameObject("AmazonAds").AddComponent<AmazonAdsSource>();
		// Before Init the source refuses to show. After Init and a few steps it can show, and once
		// the manager has started ads the interstitial shows. When it ends, time runs at scale 1
		// again and lastTimeAds has been set.
		Assert.False(amazon.ShowInterstitial());
		amazon.Init();
		Host.Run(3);
		Assert.True(amazon.CanShowAd());
		Manager.Instance.AdsStart();
		Assert.True(amazon.ShowInterstitial());
		Host.Run(3);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Manager.Instance.ads.lastTimeAds > 0);
	}

	[Fact]
	public void AndroidBridgeAdsKeepThirtySecondsApartWithoutTheirSetting()
	{
		BootWithAds();
		// 240 half-second steps span 120 seconds, so a 30-second gap allows at most 120 / 30 = 4
		// bridge interstitials.
		Host.Run(240, 0.5f);
		Assert.InRange(Host.Log.FindAll(line => line.Contains("showInteractionAD")).Count, 0, 4);
	}

	[Fact]
	public void TimedAdComesAfterTheCountdownWhileDriving()
	{
		Ads ads = BootWithAds();
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		// The panel and its time label are built here and given to Ads before EnableAds starts the
		// 30-second timer.
		config.timeBetween321Ads = 30;
		GameObject panel = new GameObject("pnAds");
		ads.PnAdsComing = panel.AddComponent<UIPanel>();
		panel.SetActive(false);
		ads.LbTime = GameStart.Child(panel, "lbTime").AddComponent<UILabel>();
		ads.EnableAds();

		// After 29 one-second steps the panel is still hidden. By 31 it is up, its label reads "2"
		// and no ad has shown yet. Three more steps hide it again and show exactly one
		// interstitial.
		Host.Run(29, 1f);
		Assert.False(panel.activeSelf);
		Host.Run(2, 1f);
		Assert.True(panel.activeSelf);
		Assert.Equal("2", ads.LbTime.text);
		Assert.Equal(0, InterstitialsShown());
		Host.Run(3, 1f);
		Assert.False(panel.activeSelf);
		Assert.Equal(1, InterstitialsShown());
	}
}

public class PauseAdTests : GameSceneTest
{
	[Fact]
	public void PauseShowsAnAdOnEveryNthPause()
	{
		StartGame();
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		// With timesPausedBeforePauseAd = 2, the four pauses show an ad on the first and third
		// press, giving true, false, true, false. Each press must pause the game, and Resume plus
		// a few steps prepares the next press.
		config.timesPausedBeforePauseAd = 2;
		config.timeBetweenRegularAds = 0;
		GameObject pause = new GameObject("btPause");
		pause.AddComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.Pause;

		List<bool> adShown = new List<bool>();
		for (int i = 0; i < 4; i++)
		{
			int before = Host.Log.Count;
			pause.SendMessage("OnClick");
			adShown.Add(Host.Log.FindIndex(before, line => line.Contains("interstitial") && line.Contains("shown")) >= 0);
			Assert.True(Manager.Instance.paused);
			gui.Resume();
			Host.Run(3);
		}
		Assert.Equal(new[] { true, false, true, false }, adShown);
	}
}
