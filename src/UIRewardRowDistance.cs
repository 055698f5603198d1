/*
 * Reward row whose title fills the localized "drive_distance" template with the task's target
 * distance, converted to the current units.
 */
using UnityEngine;

public class UIRewardRowDistance : UIRewardRow {

	[SerializeField] private UILabel taskTitle;

	protected override void OnRefresh () {
		string titleTemplate = Localization.Get ( "drive_distance" );
		string distance = Converter.MetersToCurrentUnits ( task.targetValue, true );
		taskTitle.text = string.Format ( titleTemplate, distance );
	}
}
