/*
 * Drives the hourly reward row. While enabled, every quarter second it sets the hour task's
 * progress to the seconds elapsed since the stored claim time, then refreshes the UIRewardRow on
 * the same object. Without internet time, nothing is updated. ResetHourClaimed stores the current
 * internet time as the new starting point, both in settings and in memory.
 */
using UnityEngine;
using System.Collections;

public class RewardHourLogic : MonoBehaviour {
	
	private const float TIME_FOR_REFRESH = 0.25f;
	private const string KEY_TIME_FOR_HOUR_REWARD = "keyTimeForHourReward";
	private System.DateTime lastTimeCollected;
	private UIRewardRow rewardRow;
	
	private void OnEnable () {
		rewardRow = GetComponent <UIRewardRow>();
		lastTimeCollected = SettingsManager.GetTime ( KEY_TIME_FOR_HOUR_REWARD );
		StartCoroutine ( "UpdateHourReward" );
	}
	
	private void OnDisable () {
		StopCoroutine ( "UpdateHourReward" );
	}
	
	private IEnumerator UpdateHourReward () {
		while ( true ) {
			yield return StartCoroutine ( CoroutineUtil.WaitForRealSeconds ( TIME_FOR_REFRESH ) );
			
			if ( Manager.Instance.timeManager.HasTimeFromInternet() ) {
				Manager.Instance.taskManager.GetTask ( TaskManager.TaskId.keyTaskHourReward ).SetProgress ( 
					( float ) Manager.Instance.timeManager.GetTimeFromInternet ().Subtract ( lastTimeCollected ).TotalSeconds );
				rewardRow.Refresh ();
			}
		}
	}
	
	public void ResetHourClaimed () {
		System.DateTime currentTime = Manager.Instance.timeManager.GetTimeFromInternet ();
		SettingsManager.SetTime ( KEY_TIME_FOR_HOUR_REWARD, currentTime );
		lastTimeCollected = currentTime;
	}
}
