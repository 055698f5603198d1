/*
 * Tests the Manager singleton and the services and saved settings it sets up on boot. It also
 * covers remote configuration, internet time and reward tasks, with their results read back from
 * PlayerPrefs, ObscuredPrefs and the Host log. Files and time answers come from local servers
 * started by the tests: a folder named by S3_STANDIN_DIR and NtpStandIn.NtpResponder. State such
 * as static events and the responder outlives a single test, so RemoteServicesTests undoes it in
 * Dispose.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ManagerServicesTests : HostTest
{
	[Fact]
	public void SingletonIsTheLiveManagerAndNullOnceDestroyed()
	{
		BootToMenu();
		Manager manager = Manager.Instance;
		Assert.Same(manager, UnityEngine.Object.FindObjectOfType<Manager>());
		UnityEngine.Object.Destroy(manager.gameObject);
		Host.Frame();
		// The comparison uses Unity's object equality, so a destroyed manager reads as null once a
		// frame has passed.
		Assert.True(Manager.Instance == null);
	}

	[Fact]
	public void BootLoadsSettingsTakesServicesAndStartsTheCountdown()
	{
		PlayerPrefs.SetInt("language", (int)SettingsManager.Language.Spanish);
		ObscuredPrefs.SetInt("chgBest_Trial__2Game_Trial_01", 1);
		for (int level = 1; level <= 4; level++)
		{
			// All four radar levels are marked done, but only one trial, so only the radar
			// completion key must appear.
			ObscuredPrefs.SetInt("chgBest_Radar__2Game_Radar_0" + level, 1);
		}
		BootToMenu();
		Manager manager = Manager.Instance;

		Assert.Equal("Spanish", Localization.language);
		Assert.NotNull(manager.timeManager);
		Assert.NotNull(manager.stats);
		Assert.NotNull(manager.facebookManager);
		Assert.Same(manager.billingManager, manager.unibill);
		Assert.NotNull(manager.localChrono);
		Assert.NotNull(manager.chronoEvents);
		// The starter pack countdown must start within 60 of its full length.
		Assert.True(manager.startingTime > SettingsManager.STARTER_PACK_COUNTER - 60);
		Assert.True(ObscuredPrefs.HasKey("AllRadarsCompleted"));
		Assert.False(ObscuredPrefs.HasKey("AllTrialsCompleted"));

		float hourly = manager.taskManager.taskHour.progress;
		Host.Run(60);
		Assert.True(manager.taskManager.taskHour.progress >= hourly + 1);
	}

	[Fact]
	public void VersionOfTheBuildIsStoredAndAnOldOneIsObsolete()
	{
		// Stores a newer version than the build's, which makes the build obsolete.
		SettingsManager.SetNewestVersion(5);
		SettingsManager.SetNewestDateVersion("2026-01-01-00-00");
		BootToMenu();
		Assert.Equal(1, SettingsManager.GetMultiplayerVersion());
		Assert.True(SettingsManager.GetIsObsolete());
		Assert.Null(GameObject.FindGameObjectWithTag("MPVersion"));
	}

	[Fact]
	public void UnknownCarIdFallsBackToTheFirstCarAndNone()
	{
		BootToMenu();
		// An unknown id falls back to index 0 and the name "NONE", and it is logged as an error.
		Assert.Equal(0, Manager.Instance.GetIndexArrayPosFromId(999));
		Assert.Equal("NONE", Manager.Instance.GetCarNameIDFromID(999));
		Assert.Contains(Host.Log, line => line.StartsWith("[Error]") && line.Contains("Ningun coche"));
	}

	[Fact]
	public void MetersDrivenAreSavedAndRaiseTheRemoveAdsOffers()
	{
		BootToMenu();
		StatsManager stats = Manager.Instance.stats;
		stats.IncrementMetersDrove(49000);
		Assert.False(SettingsManager.IsRemoveAdsOffer());
		stats.IncrementMetersDrove(1500);
		// 49,000 meters leave no offer, and 50,500 raise the first one. After that offer is
		// cleared, 70,500 raise the second one.
		Assert.True(SettingsManager.IsRemoveAdsOffer() && SettingsManager.IsFirstRemoveAdsOffer());
		SettingsManager.SetRemoveAdsOffer(false);
		stats.IncrementMetersDrove(20000);
		Assert.True(SettingsManager.IsRemoveAdsOffer() && SettingsManager.IsSecondRemoveAdsOffer());
		stats.SaveDataIntoPlayerPrefs();
		stats.metersDrove = 0;
		stats.DistanceInitData();
		Assert.Equal(70500f, stats.metersDrove);
		// The reloaded 70,500 meters give milestone 70, one per full 1,000.
		Assert.Equal(70, stats.GetDistanceMilestone());
	}

	[Fact]
	public void CollectablesFoundCountAgainstTheCar()
	{
		BootToMenu();
		StatsManager stats = Manager.Instance.stats;
		GameObject carObject = new GameObject("car");
		InfoCar car = carObject.AddComponent<InfoCar>();
		car.collectableType = Collectables.CollectableType.Baylon;
		car.quantity = 3;
		Assert.Equal(3, stats.GetCollectablesRemainingForThisCar(car));
		// Three found items of the car's type, against the car's quantity of 3, count as all
		// collected.
		stats.collectablesCounter[Collectables.CollectableType.Baylon] = new System.Collections.Generic.List<int> { 1, 2, 3 };
		Assert.True(stats.AllCollectedForThisCar(car));
	}
}

public class RemoteServicesTests : HostTest
{
	private int configurationLoads;

	private void CountLoad()
	{
		configurationLoads++;
	}

	/// <summary>
	/// OnRemoteConfigurationLoad is static and the responder runs outside the test, so both are
	/// undone here or they would leak into later tests.
	/// </summary>
	public override void Dispose()
	{
		RemoteConfiguration.OnRemoteConfigurationLoad -= CountLoad;
		NtpStandIn.NtpResponder.Stop();
		base.Dispose();
	}

	[Fact]
	public void RemoteConfigurationIsServedParsedStoredAndAnnounced()
	{
		// The configuration file is a copy of the sample with the ad interval changed from 120 to
		// 77, so a 77 can only come from the served file.
		Environment.SetEnvironmentVariable("S3_STANDIN_DIR", ConfigFolder(SampleConfig().Replace("\"time_between_regular_ads\": 120", "\"time_between_regular_ads\": 77")));
		RemoteConfiguration.OnRemoteConfigurationLoad += CountLoad;
		BootToMenu();
		Host.Run(10);

		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		Assert.Equal(1, configurationLoads);
		Assert.Equal(77, config.timeBetweenRegularAds);
		Assert.Equal(77, ObscuredPrefs.GetInt("CONFIG_time_between_regular_ads"));
		Assert.Equal(new[] { "127.0.0.1" }, Manager.Instance.timeManager.GetTimeServers());
		Assert.Equal(config.startRegularWithAdmob, Manager.Instance.ads.admobAdActive);
	}

	[Fact]
	public void MissingConfigurationFileIsAskedForOnceMoreAfterAMinute()
	{
		Environment.SetEnvironmentVariable("S3_STANDIN_DIR", ConfigFolder(null));
		RemoteConfiguration.OnRemoteConfigurationLoad += CountLoad;
		BootToMenu();
		// Running 150 frames of one second each spans more than a minute. Two log lines mean one
		// retry, and the three default time servers stay in use.
		Host.Run(150, 1f);

		Assert.Equal(0, configurationLoads);
		Assert.Equal(2, Host.Log.FindAll(line => line.StartsWith("[Log] RemoteConfiguration.")).Count);
		Assert.Equal(3, Manager.Instance.timeManager.GetTimeServers().Length);
	}

	[Fact]
	public void InternetTimeComesFromTheTimeServerTheConfigurationNames()
	{
		// The time server is listed twice, yet only one "Son las" line may appear: the first
		// answer ends the search.
		Environment.SetEnvironmentVariable("S3_STANDIN_DIR", ConfigFolder(SampleConfig().Replace("\"127.0.0.1\"", "\"127.0.0.1\", \"127.0.0.1\"")));
		NtpStandIn.NtpResponder.Start();
		BootToMenu();
		TimeManager time = Manager.Instance.timeManager;
		Assert.True(GameStart.RunRealTime(time.HasTimeFromInternet, 10));
		Assert.True(Math.Abs((time.GetTimeFromInternet() - DateTime.UtcNow).TotalSeconds) < 5);
		GameStart.RunRealTime(() => false, 2);
		Assert.Single(Host.Log.FindAll(line => line.StartsWith("[Log] Son las")));
	}

	[Fact]
	public void BucketListingLogsTheBucketsTheServerHolds()
	{
		new GameObject("S3").AddComponent<ServerClientS3>().GetListBuckets();
		Host.Run(2);
		Assert.Contains(Host.Log, line => line.Contains("bucket = default-bucket"));
	}

	[Fact]
	public void SecondLaunchAsksTheStoredTimeServerWithoutAFreshFile()
	{
		NtpStandIn.NtpResponder.Start();
		BootToMenu();
		Assert.True(GameStart.RunRealTime(Manager.Instance.timeManager.HasTimeFromInternet, 10));
		PlayerPrefs.Save();
		// The second boot finds the time server saved from the first, so it gets internet time
		// without loading a fresh configuration.
		Host.Reset();
		RemoteConfiguration.OnRemoteConfigurationLoad += CountLoad;
		BootToMenu();
		Assert.True(GameStart.RunRealTime(Manager.Instance.timeManager.HasTimeFromInternet, 10));
		Assert.Equal(0, configurationLoads);
	}

	[Fact]
	public void SilentTimeServerTimesOutAndLeavesNoInternetTime()
	{
		// Binding UDP port 123 on loopback, where NTP requests would be answered, makes the time
		// server receive requests but never reply.
		using (System.Net.Sockets.UdpClient silent = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 123)))
		{
			BootToMenu();
			Host.Run(300, 0.05f);
			Assert.False(Manager.Instance.timeManager.HasTimeFromInternet());
			Assert.Contains("[Log] ERROR time out expired", Host.Log);
		}
	}
}

/// <summary>
/// A screen that records the tasks finished while it is the current one.
/// </summary>
public class TaskRecordingLogic : GUILogic
{
	public System.Collections.Generic.List<Task> finished = new System.Collections.Generic.List<Task>();

	public override void OnTaskFinished(Task finishedTask)
	{
		finished.Add(finishedTask);
	}
}

public class RewardTaskTests : HostTest
{
	[Fact]
	public void HourlyTaskGrowsIsSavedAndReachesTheScreenWhenComplete()
	{
		BootToMenu();
		TaskManager tasks = Manager.Instance.taskManager;
		TaskRecordingLogic screen = GameObject.Find("UI Root").AddComponent<TaskRecordingLogic>();
		// Starting 3 short of the target, the task must not be complete after 60 frames, but must
		// be complete after 60 more, and reported once to the current screen.
		tasks.taskHour.SetProgress(TaskManager.SECONDS_HOUR_REWARD_TARGET - 3);
		Host.Run(60);
		Assert.False(tasks.taskHour.IsComplete());
		Host.Run(60);
		Assert.True(tasks.taskHour.IsComplete());
		Assert.Same(tasks.taskHour, Assert.Single(screen.finished));

		tasks.SaveAllTasks();
		Task reloaded = new Task(TaskManager.TaskId.keyTaskHourReward.ToString(), TaskManager.SECONDS_HOUR_REWARD_TARGET, null);
		reloaded.Load();
		Assert.True(reloaded.IsComplete());
	}
	[Fact]
	public void DrivingGrowsTheDistanceTaskAndTheMetersDriven()
	{
		BootToMenu();
		GameObject game = new GameObject("GameLogic");
		// Created inactive so GameLogic's own startup does not run; Driving is called directly.
		game.SetActive(false);
		GameLogic gameLogic = game.AddComponent<GameLogic>();
		gameLogic.Driving(1200);
		gameLogic.Driving(300);
		Assert.Equal(1500f, Manager.Instance.taskManager.taskDistance1.progress);
		Assert.Equal(1500f, Manager.Instance.stats.metersDrove);
		Manager.Instance.taskManager.SaveAllTasks();
		Task reloaded = new Task(TaskManager.TaskId.keyTaskDistance1.ToString(), TaskManager.DISTANCE_25KM_TARGET, null);
		reloaded.Load();
		Assert.Equal(1500f, reloaded.progress);
	}

	[Fact]
	public void DailyTaskGrowsOnceADayOfInternetTime()
	{
		NtpStandIn.NtpResponder.Start();
		try
		{
			BootToMenu();
			Manager manager = Manager.Instance;
			Assert.True(GameStart.RunRealTime(manager.timeManager.HasTimeFromInternet, 10));
			manager.UpdateDailyReward();
			Assert.Equal(1f, manager.taskManager.taskDaily.progress);
		}
		finally
		{
			NtpStandIn.NtpResponder.Stop();
		}
	}
}
