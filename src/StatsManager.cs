using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's running figures, on the Manager object: metres driven, collectables found against
/// those the loaded scenes hold, challenge groups completed and the numbers sent to analytics.
/// </summary>
public class StatsManager : MonoBehaviour
{
	private const string KEY_PACKS_BOUGHT = "keyCarPacksBought";
	private const string KEY_PLAYED_DAYS = "keyPlayedDays";
	private const string KEY_LAST_PLAYED_DAY = "keyLastPlayedDay";

	[HideInInspector]
	public float metersDrove;
	/// <summary>
	/// Ids found so far by type, as SettingsManager saves them.
	/// </summary>
	public Dictionary<Collectables.CollectableType, List<int>> collectablesCounter = new Dictionary<Collectables.CollectableType, List<int>>();
	/// <summary>
	/// Ids that the loaded scenes hold by type; each Collectables adds itself on Start.
	/// </summary>
	public Dictionary<Collectables.CollectableType, List<int>> maxCollectables = new Dictionary<Collectables.CollectableType, List<int>>();

	void Awake()
	{
		DistanceInitData();
		collectablesCounter = SettingsManager.GetCollectablesStatus() ?? new Dictionary<Collectables.CollectableType, List<int>>();
		// A new calendar day counts once as a day played.
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (ObscuredPrefs.GetString(KEY_LAST_PLAYED_DAY, string.Empty) != today)
		{
			ObscuredPrefs.SetString(KEY_LAST_PLAYED_DAY, today);
			ObscuredPrefs.SetInt(KEY_PLAYED_DAYS, ObscuredPrefs.GetInt(KEY_PLAYED_DAYS, 0) + 1);
		}
	}

	public void DistanceInitData()
	{
		metersDrove = SettingsManager.GetMetersDrove();
	}

	public void SaveDataIntoPlayerPrefs()
	{
		SettingsManager.SetMetersDrove((int)metersDrove);
	}

	/// <summary>
	/// Crossing 50 km and then 70 km raises the remove-ads offer once each; GUIGameLogic shows it.
	/// </summary>
	public void IncrementMetersDrove(float deltaMeters)
	{
		metersDrove += deltaMeters;
		if (metersDrove >= TaskManager.DISTANCE_FOR_REMOVE_ADS_FIRST_OFFER && !SettingsManager.IsFirstRemoveAdsOffer())
		{
			SettingsManager.SetFirstRemoveAdsOffer(true);
			SettingsManager.SetRemoveAdsOffer(true);
		}
		else if (metersDrove >= TaskManager.DISTANCE_FOR_REMOVE_ADS_SECOND_OFFER && !SettingsManager.IsSecondRemoveAdsOffer())
		{
			SettingsManager.SetSecondRemoveAdsOffer(true);
			SettingsManager.SetRemoveAdsOffer(true);
		}
	}

	public int GetCollectablesRemainingForThisCar(InfoCar car)
	{
		List<int> found;
		int count = collectablesCounter.TryGetValue(car.collectableType, out found) ? found.Count : 0;
		return Mathf.Max(car.quantity - count, 0);
	}

	public bool AllCollectedForThisCar(InfoCar car)
	{
		return GetCollectablesRemainingForThisCar(car) == 0;
	}

	public bool AllTrialsCompleted
	{
		get { return ObscuredPrefs.HasKey("AllTrialsCompleted"); }
	}

	public bool AllRadarsCompleted
	{
		get { return ObscuredPrefs.HasKey("AllRadarsCompleted"); }
	}

	public bool AllCrasheablesCompleted
	{
		get { return ObscuredPrefs.HasKey("AllCrashablesCompleted"); }
	}

	public void AddCarPackBought()
	{
		ObscuredPrefs.SetInt(KEY_PACKS_BOUGHT, GetNumPacksBought() + 1);
	}

	public int GetNumPacksBought()
	{
		return ObscuredPrefs.GetInt(KEY_PACKS_BOUGHT, 0);
	}

	public int GetNumPlayedDays()
	{
		return ObscuredPrefs.GetInt(KEY_PLAYED_DAYS, 0);
	}

	/// <summary>
	/// Whole kilometres driven.
	/// </summary>
	public int GetDistanceMilestone()
	{
		return (int)(metersDrove / 1000);
	}

	/// <summary>
	/// Challenge groups (trial, radar, crashable) completed.
	/// </summary>
	public int GetCompleteChallenges()
	{
		return (AllTrialsCompleted ? 1 : 0) + (AllRadarsCompleted ? 1 : 0) + (AllCrasheablesCompleted ? 1 : 0);
	}

	public int GetUnlockedCars()
	{
		int unlocked = 0;
		foreach (InfoCar car in Manager.Instance.carsInfoPrefabs)
		{
			if (car.isBought)
			{
				unlocked++;
			}
		}
		return unlocked;
	}
}
