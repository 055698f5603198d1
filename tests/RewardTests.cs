/*
 * Exercises the reward rows and the daily reward through the store scene that StoreTest opens from
 * the menu. RewardRowTests builds a UIRewardRow for a task, moves that task's progress through
 * TaskManager and checks the row's label, its incomplete marker, its claims and the credit balance
 * in Unibiller. DailyRewardTests claims through GUIStoreLogic.ClaimReward and moves the stored
 * last-claimed time back by whole days to step through the daily cycle. Each daily test starts the
 * NTP responder and stops it in its finally block, so no later test sees it.
 */
using System;
using UnityEngine;
using Xunit;

public class RewardRowTests : StoreTest
{
	/// <summary>
	/// Builds the row inactive so taskId, rowFormatter and the wired fields are in place before
	/// Unity calls Awake and OnEnable on activation; one host frame then runs before the row is
	/// returned.
	/// </summary>
	private UIRewardRow Row(TaskManager.TaskId task, UIRewardRow.RewardRowFormatter formatter)
	{
		GameObject rowObject = new GameObject("row" + task);
		rowObject.SetActive(false);
		UIRewardRow row = rowObject.AddComponent<UIRewardRow>();
		row.taskId = task;
		row.rowFormatter = formatter;
		Wire(row);
		rowObject.SetActive(true);
		Host.Frame();
		return row;
	}

	[Fact]
	public void DistanceRowShowsProgressAndClaimsItsCreditsOnce()
	{
		OpenStoreFromMenu();
		Task distance = Manager.Instance.taskManager.taskDistance1;
		distance.SetProgress(12000);
		UIRewardRow row = Row(TaskManager.TaskId.keyTaskDistance1, UIRewardRow.RewardRowFormatter.Distance);
		// incompleteParent and lbProgress are private, so they are read by reflection; the same
		// lookup is repeated for the label.
		GameObject incomplete = (GameObject)typeof(UIRewardRow).GetField("incompleteParent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(row);
		// With the Distance formatter, 12000 of progress shows as 12 of a 25 KM goal.
		Assert.Equal("12/25 KM", ((UILabel)typeof(UIRewardRow).GetField("lbProgress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(row)).text);
		Assert.True(incomplete.activeSelf);

		decimal credits = Unibiller.GetCurrencyBalance("credits");
		// Claiming below the goal leaves the balance unchanged.
		row.OnClaim();
		Assert.Equal(credits, Unibiller.GetCurrencyBalance("credits"));

		// 12000 + 13000 = 25000 reaches the goal, so the refresh hides the incomplete marker.
		distance.AddProgress(13000);
		row.Refresh();
		Assert.False(incomplete.activeSelf);
		row.OnClaim();
		Assert.Equal(credits + TaskManager.DISTANCE_25KM_REWARD, Unibiller.GetCurrencyBalance("credits"));
		// A paid claim resets progress to zero and logs retention_claim as the newest analytics
		// event, so the claim after it pays nothing.
		Assert.Equal(0f, distance.progress);
		Assert.Equal("retention_claim", Amplitude.Instance.events[Amplitude.Instance.events.Count - 1].Key);
		row.OnClaim();
		Assert.Equal(credits + TaskManager.DISTANCE_25KM_REWARD, Unibiller.GetCurrencyBalance("credits"));
	}

	[Fact]
	public void HourlyRowCountsInternetSecondsSinceTheLastClaim()
	{
		NtpStandIn.NtpResponder.Start();
		try
		{
			OpenStoreFromMenu();
			TimeManager time = Manager.Instance.timeManager;
			// Waits, bounded by 10, until the time manager has internet time, since the stored
			// claim time below is taken from it.
			Assert.True(GameStart.RunRealTime(time.HasTimeFromInternet, 10));
			// Puts the last hourly claim 1800 seconds before internet time.
			SettingsManager.SetTime("keyTimeForHourReward", time.GetTimeFromInternet().AddSeconds(-1800));
			UIRewardRow row = Row(TaskManager.TaskId.keyTaskHourReward, UIRewardRow.RewardRowFormatter.Hour);
			row.gameObject.AddComponent<RewardHourLogic>();
			Host.Run(10);
			Task hour = Manager.Instance.taskManager.taskHour;
			// The range of 1795 to 1810 and the minutes-only label check leave room for the
			// seconds that pass while the host runs.
			Assert.InRange(hour.progress, 1795f, 1810f);
			Assert.StartsWith("29:", ((UILabel)typeof(UIRewardRow).GetField("lbProgress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(row)).text);
		}
		finally
		{
			NtpStandIn.NtpResponder.Stop();
		}
	}

	[Fact]
	public void CarRewardGivesTheCar()
	{
		OpenStoreFromMenu();
		InfoCar car = Manager.Instance.carsInfoPrefabs[2];
		new RewardCar(car).GiveReward();
		Assert.True(car.isBought);
		Assert.Equal(car.id, Manager.Instance.carUnlockedId);
	}
}

public class DailyRewardTests : StoreTest
{
	/// <summary>
	/// Settings key holding the time of the last daily claim.
	/// </summary>
	private const string LAST_CLAIMED = "keyLastDailyRewardClaimed";

	private DateTime Now()
	{
		// Internet time shifted into the local zone; the day offsets below are taken from it so
		// stored claim times line up with the dates the test compares.
		return Manager.Instance.timeManager.GetTimeFromInternetPlusLocalTimenZone();
	}

	[Fact]
	public void DaysAreClaimedOncePerDayInTurnAndAMissedDayStartsAgain()
	{
		// Forces a fixed non-UTC local zone and clears the cached zone data so TimeZoneInfo.Local
		// rereads TZ; the finally block restores both so the zone does not leak into other tests.
		string zone = Environment.GetEnvironmentVariable("TZ");
		Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
		TimeZoneInfo.ClearCachedData();
		NtpStandIn.NtpResponder.Start();
		try
		{
			OpenStoreFromMenu();
			Assert.True(GameStart.RunRealTime(Manager.Instance.timeManager.HasTimeFromInternet, 10));
			decimal credits = Unibiller.GetCurrencyBalance("credits");

			store.ClaimReward();
			Assert.Equal(credits + TaskManager.DAILY_REWARD_CREDITS_DAY_1, Unibiller.GetCurrencyBalance("credits"));
			Assert.Equal(1, SettingsManager.GetDayForDailyReward());
			Assert.Equal(Now().Date, SettingsManager.GetTime(LAST_CLAIMED).Date);
			// With the zone at +5:30, a claim time saved without the local offset would fall
			// outside this one-minute window around the local clock.
			Assert.True(Math.Abs((SettingsManager.GetTime(LAST_CLAIMED) - DateTime.Now).TotalMinutes) < 1);

			// A second claim on the same day pays nothing, and UpdateDailyReward(0) reports no
			// reward due.
			store.ClaimReward();
			Assert.Equal(credits + TaskManager.DAILY_REWARD_CREDITS_DAY_1, Unibiller.GetCurrencyBalance("credits"));
			Assert.False(store.dailyRewardLogic.UpdateDailyReward(0));

			// Moving the last claim back one day makes the next day due: day 2 pays and the
			// counter reaches 2.
			SettingsManager.SetTime(LAST_CLAIMED, Now().AddDays(-1));
			Assert.True(store.dailyRewardLogic.UpdateDailyReward(0));
			store.ClaimReward();
			Assert.Equal(credits + TaskManager.DAILY_REWARD_CREDITS_DAY_1 + TaskManager.DAILY_REWARD_CREDITS_DAY_2, Unibiller.GetCurrencyBalance("credits"));
			Assert.Equal(2, SettingsManager.GetDayForDailyReward());

			// A gap of three days resets the counter to 0 before any claim is made.
			SettingsManager.SetTime(LAST_CLAIMED, Now().AddDays(-3));
			Assert.True(store.dailyRewardLogic.UpdateDailyReward(0));
			Assert.Equal(0, SettingsManager.GetDayForDailyReward());
		}
		finally
		{
			NtpStandIn.NtpResponder.Stop();
			Environment.SetEnvironmentVariable("TZ", zone);
			TimeZoneInfo.ClearCachedData();
		}
	}

	[Fact]
	public void FifthDayGivesTheCarOnceThenTheCycleRollsOver()
	{
		NtpStandIn.NtpResponder.Start();
		try
		{
			OpenStoreFromMenu();
			Assert.True(GameStart.RunRealTime(Manager.Instance.timeManager.HasTimeFromInternet, 10));
			InfoCar prize = Manager.Instance.carsInfoPrefabs[2];
			Manager.Instance.taskManager.dailyRewardCar = prize;
			// Counter 4 with a claim yesterday makes the fifth day due; taskDaily is rebuilt so it
			// reflects these settings.
			SettingsManager.SetDayForDailyReward(4);
			SettingsManager.SetTime(LAST_CLAIMED, Now().AddDays(-1));
			Manager.Instance.taskManager.taskDaily = Manager.Instance.taskManager.InitTaskDaily();

			store.ClaimReward();
			Assert.True(prize.isBought);
			Assert.Equal(0, SettingsManager.GetDayForDailyReward());
			// The fifth day pays the car, wraps the counter to 0 and clears the first-time
			// last-day flag, and nothing more is due today.
			Assert.False(SettingsManager.IsFirstTimeLastDayReward("keyFirstTimeLastDayDayliReward"));
			Assert.False(store.dailyRewardLogic.UpdateDailyReward(0));

			// With the flag already cleared, the same fifth-day setup pays
			// DAILY_REWARD_CREDITS_DAY_5_MIN credits.
			SettingsManager.SetDayForDailyReward(4);
			SettingsManager.SetTime(LAST_CLAIMED, Now().AddDays(-1));
			Manager.Instance.taskManager.taskDaily = Manager.Instance.taskManager.InitTaskDaily();
			decimal credits = Unibiller.GetCurrencyBalance("credits");
			store.ClaimReward();
			Assert.Equal(credits + TaskManager.DAILY_REWARD_CREDITS_DAY_5_MIN, Unibiller.GetCurrencyBalance("credits"));
		}
		finally
		{
			NtpStandIn.NtpResponder.Stop();
		}
	}
}
