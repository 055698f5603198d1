/*
 * Creates and holds the reward tasks and passes their lookups and completion events on.
 * LoadAllTasks builds the distance, video, hourly and daily tasks with their rewards, and restores
 * saved progress for the distance, hourly and daily ones. SaveAllTasks writes those three on
 * disable, and every two seconds once StartingSaveDataRewardsLoop is called. GetTask maps a TaskId
 * to its instance, and OnTaskFinished forwards completion to the current GUI logic.
 */
using UnityEngine;

public class TaskManager : MonoBehaviour {
	
	public const float TIME_FOR_SAVE_REWARDS = 2f;
	
	// DISTANCIA
	public const int DISTANCE_25KM_REWARD = 100;
	public const int DISTANCE_FOR_REMOVE_ADS_FIRST_OFFER = 50000; // 50 km
	public const int DISTANCE_FOR_REMOVE_ADS_SECOND_OFFER = 70000; // 70 km
	public const float DISTANCE_25KM_TARGET = 25000;
	
	// HORA
	public const int HOUR_REWARD_CREDITS = 50;
	public const float SECONDS_HOUR_REWARD_TARGET = 60 * 60;
	
	// DIARIO
	public const int DAILY_REWARD_CREDITS_DAY_1 = 50;
	public const int DAILY_REWARD_CREDITS_DAY_2 = 100;
	public const int DAILY_REWARD_CREDITS_DAY_3 = 150;
	public const int DAILY_REWARD_CREDITS_DAY_4 = 300;
	public const int DAILY_REWARD_CREDITS_DAY_5_MIN = 500;
	public const int DAILY_REWARD_CREDITS_DAY_5_MAX = 700;
	
	public const float HOURS_DAILY_REWARD_TARGET = 24;
	public const int NUM_DAYS_FOR_DAILY_REWARDS = 5;
	
	public InfoCar dailyRewardCar;

	public Task taskDistance1;
	public Task taskWatchVideoForPaint;
	public Task taskWatchVideoForCredits;
	public Task taskHour;
	public Task taskDaily;
	
	
	public enum TaskId {
		None = 0,
		keyTaskDistance1 = 1,
		WatchVideoForPaintjob = 10,
		WatchVideoForCredits = 11,
		keyTaskHourReward = 12,
		keyTaskDailyReward = 13
	}

	public TaskId taskId;

	private void Start () {
		LoadAllTasks ();
	}
	
	private void LoadAllTasks ()
	{
		taskDistance1 = new Task ( TaskId.keyTaskDistance1.ToString (), DISTANCE_25KM_TARGET,
			new RewardCredit (DISTANCE_25KM_REWARD ) );
		taskDistance1.Load ();
		
		// The video tasks have target 1 and are neither loaded nor saved, so they start at zero
		// every time the tasks are built.
		taskWatchVideoForPaint = new Task ( TaskId.WatchVideoForPaintjob.ToString(),  new RewardPaintjob () );

		taskWatchVideoForCredits = new Task ( TaskId.WatchVideoForCredits.ToString(),  new RewardCredit ( 75 ) );

		taskHour = new Task ( TaskId.keyTaskHourReward.ToString (), SECONDS_HOUR_REWARD_TARGET,
			new RewardCredit (HOUR_REWARD_CREDITS ) );
		taskHour.Load ();
		
		taskDaily = InitTaskDaily ();
		taskDaily.Load ();
	}
	
	public Task InitTaskDaily () {
		//Se calcul el numero de dies que ha clicat i quants credits haure de donar
		int dayForDailyReward = SettingsManager.GetDayForDailyReward () % NUM_DAYS_FOR_DAILY_REWARDS;
		
		int reward = 0;
		switch ( dayForDailyReward ) {
		case 0: // Primer dia
			reward = DAILY_REWARD_CREDITS_DAY_1;
			break;
		case 1: // Segon dia
			reward = DAILY_REWARD_CREDITS_DAY_2;
			break;
		case 2: // Tercer dia
			reward = DAILY_REWARD_CREDITS_DAY_3;
			break;
		case 3: // Quart dia
			reward = DAILY_REWARD_CREDITS_DAY_4;
			break;
			
		case 4: // Ultim dia
			
			// On the fifth day, while the stored flag reads true (also its default), the task
			// rewards dailyRewardCar instead of credits; once it is stored false, the task gives
			// 500 credits.
			if ( !SettingsManager.GetBool ( "keyFirstTimeLastDayDayliReward", true ) ) {
				reward = DAILY_REWARD_CREDITS_DAY_5_MIN;
			} else {
				return new Task ( TaskId.keyTaskDailyReward.ToString (), new RewardCar ( dailyRewardCar ) );
			}
			
			break;
		}
		
		// An index that matches no case, such as the negative remainder of a negative count,
		// leaves the reward at 0.
		return new Task ( TaskId.keyTaskDailyReward.ToString (), new RewardCredit ( reward ) );
	}

	public void SaveAllTasks () {
		taskDistance1.Save ();
		taskHour.Save ();
		taskDaily.Save ();
	}

	private void OnEnable () {
		// Each enable rebuilds new Task objects from the saved values.
		LoadAllTasks ();
	}

	private void OnDisable () {
		// Stops the periodic loop, then saves once more so the latest progress is kept.
		CancelInvoke ( "SaveAllTasks" );
		SaveAllTasks ();
	}

	public void StartingSaveDataRewardsLoop () {
		// The first save runs at once, then every TIME_FOR_SAVE_REWARDS seconds until cancelled or
		// disabled.
		InvokeRepeating ( "SaveAllTasks", 0, TIME_FOR_SAVE_REWARDS );
	}

	public void CancelSaveDataRewardsLoop () {
		CancelInvoke ( "SaveAllTasks" );
	}
	
	public Task GetTask ( TaskId taskId ) {

		switch ( taskId ) {
			case TaskId.keyTaskDistance1:
				return taskDistance1;
			case TaskId.WatchVideoForCredits:
				return taskWatchVideoForCredits;
			case TaskId.WatchVideoForPaintjob:
				return taskWatchVideoForPaint;

			case TaskId.keyTaskHourReward:
				return taskHour;
			case TaskId.keyTaskDailyReward:
				return taskDaily;
		}
		// TaskId.None or any unmapped value logs an error and returns null.
		Debug.LogError ( "Attempted to get an inexistent task." );
		return null;
	}

	public void OnTaskFinished ( Task finishedTask ) {
		Manager.Instance.guiCurrentLogic.OnTaskFinished ( finishedTask );
	}

	public bool HasCompletedTasks () {
		// Only the distance, hourly and daily tasks count here; the video tasks are left out.
		if ( taskDistance1.IsComplete () || taskHour.IsComplete () || taskDaily.IsComplete () ) {
			return true;
		}

		return false;
	}
}
