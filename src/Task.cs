/*
 * Counts progress toward a target and carries a reward. SetProgress ignores new values once the
 * target is reached. On the call that reaches it, the task reports to the task manager if a GUI
 * logic exists. Reset clears progress, optionally sets a new target, and saves. Load restores the
 * saved value through SetProgress.
 */
using UnityEngine;

public class Task : ITask
{
	public string taskId = "None";

	public RewardItem reward;

	public float targetValue = 1;

	private float _progress = 0;
	public float progress { get { return _progress; } }

	public Task ( string id, RewardItem reward )
		: this ( id, 1, reward ) {}

	public Task ( string id, float target, RewardItem reward ) {
		taskId = id;
		targetValue = target;
		this.reward = reward;
	}

	public bool IsComplete ()
	{
		return progress >= targetValue;
	}

	public void AddProgress ( float deltaValue ) {
		SetProgress ( progress + deltaValue );
	}

	public void SetProgress ( float newProgress )
	{
		if ( IsComplete () ) {
			return;
		}

		_progress = newProgress;

		if ( IsComplete () && Manager.Instance.guiCurrentLogic ) {

			Manager.Instance.taskManager.OnTaskFinished ( this );

		}
	}

	public float GetProgress01 ()
	{
		return progress / targetValue;
	}

	public void Reset ( float newCurrentValue = -1 ) {

		// Only a positive value replaces the target, so the default −1 keeps the current one.
		if ( newCurrentValue > 0 )
			this.targetValue = newCurrentValue;

		_progress = 0;

		Save ();
	}

	public void Save() {
		SettingsManager.SetTaskValue ( this );
	}

	public void Load() {

		float loadProgress = SettingsManager.GetRewardValue ( taskId );
		SetProgress ( loadProgress );
	}
}
