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
		Manager manager = MySingleton<Manager>.Instance;
		Assert.Same(manager, UnityEngine.Object.FindObjectOfType<Manager>());
		UnityEngine.Object.Destroy(manager.gameObject);
		Host.Frame();
		Assert.True(MySingleton<Manager>.Instance == null);
	}

	[Fact]
	public void BootLoadsSettingsTakesServicesAndStartsTheCountdown()
	{
		PlayerPrefs.SetInt("language", (int)SettingsManager.Language.Spanish);
		ObscuredPrefs.SetInt("chgBest_Trial__2Game_Trial_01", 1);
		for (int level = 1; level <= 4; level++)
		{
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
		Assert.True(SettingsManager.IsRemoveAdsOffer() && SettingsManager.IsFirstRemoveAdsOffer());
		SettingsManager.SetRemoveAdsOffer(false);
		stats.IncrementMetersDrove(20000);
		Assert.True(SettingsManager.IsRemoveAdsOffer() && SettingsManager.IsSecondRemoveAdsOffer());
		stats.SaveDataIntoPlayerPrefs();
		stats.metersDrove = 0;
		stats.DistanceInitData();
		Assert.Equal(70500f, stats.metersDrove);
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
		stats.collectablesCounter[Collectables.CollectableType.Baylon] = new System.Collections.Generic.List<int> { 1, 2, 3 };
		Assert.True(stats.AllCollectedForThisCar(car));
	}
}
