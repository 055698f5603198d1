using UnityEngine;
using System;

/// <summary>
/// The five-day reward strip of the store. A day can be claimed once per calendar day of internet
/// time; a missed day starts the cycle again. Claiming pays the daily task's reward, stores the
/// time and moves to the next day (the fifth day gives the car the first time only).
/// </summary>
public class DailyRewardLogic : MonoBehaviour
{
	private const string KEY_LAST_CLAIMED = "keyLastDailyRewardClaimed";
	private const string KEY_FIRST_TIME_LAST_DAY = "keyFirstTimeLastDayDayliReward";

	/// <summary>
	/// Hours added to the current time by the two test buttons.
	/// </summary>
	private float testHours;

	private GUIStoreLogic storeLogic
	{
		get { return Manager.Instance.guiStoreLogic; }
	}

	/// <summary>
	/// Refreshes the strip and answers whether today's reward can be claimed; extraHours moves the
	/// clock forward. Without internet time nothing can be claimed.
	/// </summary>
	public bool UpdateDailyReward(int extraHours)
	{
		TimeManager timeManager = Manager.Instance.timeManager;
		if (!timeManager.HasTimeFromInternet())
		{
			storeLogic.ShowInternetFailedPanel(true);
			return false;
		}
		DateTime now = timeManager.GetTimeFromInternetPlusLocalTimenZone().AddHours(extraHours + testHours);
		DateTime lastClaimed = SettingsManager.GetTime(KEY_LAST_CLAIMED);
		int day = SettingsManager.GetDayForDailyReward() % TaskManager.NUM_DAYS_FOR_DAILY_REWARDS;
		double daysSinceClaim = (now.Date - lastClaimed.Date).TotalDays;

		if (lastClaimed.Ticks > 1 && daysSinceClaim < 1)
		{
			// Claimed today: the next day waits for tomorrow.
			if (day == 0)
			{
				storeLogic.ResetLogic(true);
			}
			else
			{
				storeLogic.CannotCollectLogic(day);
			}
			return false;
		}
		if (lastClaimed.Ticks > 1 && daysSinceClaim > 1 && day != 0)
		{
			// A missed day starts the cycle again.
			SettingsManager.SetDayForDailyReward(0);
			Manager.Instance.taskManager.taskDaily = Manager.Instance.taskManager.InitTaskDaily();
			day = 0;
		}
		storeLogic.CanCollectLogic(day);
		return true;
	}

	public void ClaimDay()
	{
		if (!UpdateDailyReward(0))
		{
			return;
		}
		TaskManager taskManager = Manager.Instance.taskManager;
		int day = SettingsManager.GetDayForDailyReward() % TaskManager.NUM_DAYS_FOR_DAILY_REWARDS;
		taskManager.taskDaily.reward.GiveReward();
		if (day == TaskManager.NUM_DAYS_FOR_DAILY_REWARDS - 1)
		{
			SettingsManager.SetFirstTimeLastDayReward(KEY_FIRST_TIME_LAST_DAY, false);
		}
		SettingsManager.SetTime(KEY_LAST_CLAIMED, Manager.Instance.timeManager.GetTimeFromInternetPlusLocalTimenZone().AddHours(testHours));
		SettingsManager.SetDayForDailyReward((day + 1) % TaskManager.NUM_DAYS_FOR_DAILY_REWARDS);
		taskManager.taskDaily = taskManager.InitTaskDaily();
		taskManager.taskDaily.Save();
		if (storeLogic.rewardClaimedSound != null)
		{
			storeLogic.rewardClaimedSound.Play();
		}
		UpdateDailyReward(0);
	}

	public void TestAlmostADay()
	{
		testHours += 23;
		UpdateDailyReward(0);
	}

	public void TestMoreThanADay()
	{
		testHours += 25;
		UpdateDailyReward(0);
	}
}
