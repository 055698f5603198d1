/*
 * Shows one reward task and lets the player claim it. Start looks up the task by taskId, picks a
 * formatter from rowFormatter, and draws the row. Refresh first lets subclasses update their
 * widgets through OnRefresh. It then shows the reward amount and either the complete or the
 * incomplete parent, filling the progress bar and label when the task is incomplete. OnClaim gives
 * the reward, resets the task and redraws the row.
 */
using UnityEngine;

public class UIRewardRow : MonoBehaviour
{
	public enum RewardRowFormatter {
		Default,
		Time,
		Distance,
		Hour
	}

	public TaskManager.TaskId taskId;
	
	public RewardRowFormatter rowFormatter;
	
	[SerializeField] private GameObject completeParent;

	[SerializeField] private GameObject incompleteParent;

	[SerializeField] private UILabel creditsReward;
	
	[SerializeField] private UILabel lbProgress;
	[SerializeField] private UISprite spProgress;
	

	public ProgressFormatter formatter;
	
	[HideInInspector]
	public Task task;

	private void Start () {
		// The task is fetched once here; GetTask returns null for unmapped ids, and Refresh then
		// reads task directly.
		task = Manager.Instance.taskManager.GetTask ( taskId );
		formatter = InitFormatter ();
		Refresh ();
	}

	public void Refresh ()
	{
		OnRefresh ();
		// Shows rewardAmount; rewards that never set it, such as RewardPaintjob, display 0.
		creditsReward.text = task.reward.rewardAmount.ToString ();
        UIAutoResizeLabel autoSizeLabel = creditsReward.GetComponent<UIAutoResizeLabel>();
        if( autoSizeLabel )
            autoSizeLabel.RecenterInParent();
        
		bool buttonActive = task.IsComplete ();
		if ( buttonActive ) {
			ShowCompleteTask ();
		} else {
			ShowIncompleteTask ();
		}

		NGUITools.SetActive ( completeParent.gameObject, buttonActive );
		NGUITools.SetActive ( incompleteParent.gameObject, !buttonActive );
	}

    protected virtual void OnRefresh() {
    }

	private void ShowCompleteTask () {
		// Completed
	}
	
	private void ShowIncompleteTask () {
		// The fill comes from GetProgress01: 1800 of 3600 seconds fills half the bar.
		spProgress.fillAmount = task.GetProgress01 ();
		lbProgress.text = formatter.Format ( task.progress, task.targetValue );
	}

	public void OnClaim () {
		if ( task.IsComplete () ) {
			task.reward.GiveReward ();
			// Reset is called without a value, so the target is kept and progress returns to zero
			// and is saved.
			task.Reset ();

			// Analytics fire only for the distance and hourly tasks, matched by their id strings.
			if ( task.taskId == TaskManager.TaskId.keyTaskDistance1.ToString () ) {
				ManagerAnalytics.instance.FireRetentionClaim ( "km", "none" );
			}

			if ( task.taskId == TaskManager.TaskId.keyTaskHourReward.ToString () ) {
				ManagerAnalytics.instance.FireRetentionClaim ( "hourly", "none" );
			}
		} else {
			if ( Debug.isDebugBuild ) {
				Debug.LogError ( "Tried to claim a reward for an incomplete task." );
			}
		}
		
		Refresh ();
	}
	
	private ProgressFormatter InitFormatter () {
		switch ( rowFormatter ) {
			case RewardRowFormatter.Time:
				return new TimeFormatter ();
	
			case RewardRowFormatter.Distance:
				return new DistanceFormatter ();

			case RewardRowFormatter.Hour:
				return new HourFormatter ();
		}
	
		// Default, and any value not listed above, use the plain ProgressFormatter.
		return new ProgressFormatter ();
	}
}
