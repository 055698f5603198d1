/*
 * Reward valid only on the workshop screen, where it saves the chosen color and returns to
 * driving; anywhere else it just logs an error.
 */
using UnityEngine;

public class RewardPaintjob : RewardItem {
	
	public RewardPaintjob () {
		
	}
	
	public override void GiveReward () {
		GUIWorkshopLogic workshopLogic = Manager.Instance.guiCurrentLogic as GUIWorkshopLogic;
		if ( workshopLogic != null ) {
			workshopLogic.SaveColor ();
			workshopLogic.BackToDriving ();
		} else {
		 	Debug.LogError ( "Paintjobs can only be given in the workshop.");
		}
	}
}
