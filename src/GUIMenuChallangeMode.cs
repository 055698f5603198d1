/*
 * Fills an NGUI checklist for a car's challenge reward and reports whether that reward's
 * challenges are done. MakeMenuItems clones a template row under the template's parent, one row
 * per trial circuit or one per crashable level. Rows from an earlier call are found by name and
 * removed first. Completed answers from the manager's stats. Both load the trial circuit status
 * from player prefs when it is still null.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public static class GUIMenuChallangeMode
{
	#region public-methods

	/// <summary>
	/// Makes the menu items.
	/// </summary>
	/// <param name="coChallangeChk">Co challange ch.</param>
	/// <param name="infoCar">Info car.</param>
	public static bool MakeMenuItems(UIWidget coChallangeChk, InfoCar infoCar)
	{
		// A null status map means prefs were never loaded, and the TRIAL loop below needs its
		// keys.
		if(infoCar.challangeExtension.circuitsStatus == null)
		{
			infoCar.challangeExtension.LoadPlayerPref();
		}

		// Removing the clones from the last call keeps rows from piling up on each rebuild. The
		// template is not named DYNAMIC_INSTANCE_NAME, so it survives. Object.Destroy only takes
		// effect at the end of the frame, so child indices do not shift during this loop.
		for(int i = 0; i < coChallangeChk.transform.parent.childCount; i++)
		{
			if(coChallangeChk.transform.parent.GetChild(i).name == DYNAMIC_INSTANCE_NAME)
			{
				UnityEngine.Object.Destroy(coChallangeChk.transform.parent.GetChild(i).gameObject);
			}
		}
		Resources.UnloadUnusedAssets();

		if(infoCar.isChallangeReward && infoCar.challegeRewardType == InfoCar.ChallengeRewardType.TRIAL)
		{
			foreach(ChallangeSceneIndex key in infoCar.challangeExtension.circuitsStatus.Keys)
			{
				// Each clone copies the template, including its inactive state, so it is switched
				// on once its sprite and label are set.
				GameObject item = NGUITools.AddChild(coChallangeChk.transform.parent.gameObject, coChallangeChk.gameObject);
				item.name = DYNAMIC_INSTANCE_NAME;
				UISprite sprite = item.transform.Find(DYNAMIC_INSTANCE_SPRITE_TICK_NAME).GetComponent<UISprite>();
				sprite.spriteName = !infoCar.challangeExtension.circuitsStatus[key] ? "checkbox_not_marked" : "checkbox_marked";
				UILabel label = item.transform.Find(DYNAMIC_INSTANCE_LABEL_DESCRIPTION_NAME).GetComponent<UILabel>();
				label.text = ChallangeConfiguration.GetChallangeCircuitName(infoCar.challangeExtension.challangeKey, key);
				NGUITools.SetActive(item, true);
			}
			// An unfinished trial set returns false here, so the crashable rows below are never
			// built.
			if(infoCar.challangeExtension.completed == false) {
				return false;
			}
		}

		// CRASHABLE
		if (infoCar.isChallangeReward && infoCar.challegeRewardType == InfoCar.ChallengeRewardType.CRASHABLE) {
			// There are four fixed crashable levels. For i = 2, the best score is read from the
			// key ending in "_02". The row is ticked when that score is at least
			// CRASHABLE_MINIMUM_SCORE (30 by default).
			for (int i = 1; i <= 4; i++) {
				GameObject item = NGUITools.AddChild (coChallangeChk.transform.parent.gameObject, coChallangeChk.gameObject);
				item.name = DYNAMIC_INSTANCE_NAME;
				string levelKey = "chgBest_Crashable__2Game_Crashable_0" + i;
				int bestScore = ObscuredPrefs.GetInt (levelKey);
				UISprite sprite = item.transform.Find (DYNAMIC_INSTANCE_SPRITE_TICK_NAME).GetComponent <UISprite> ();
				sprite.spriteName = bestScore >= CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE ? "checkbox_marked" : "checkbox_not_marked";
				UILabel label = item.transform.Find (DYNAMIC_INSTANCE_LABEL_DESCRIPTION_NAME).GetComponent<UILabel> ();
				label.text = Localization.Get ("challange_crashable_name") + " " + i.ToString();
				NGUITools.SetActive (item, true);
			}
		}

		// Reached for CRASHABLE and for other reward types, and for TRIAL only once it is
		// completed.
		return true;
	}

	/// <summary>
	/// Gets if completed.
	/// </summary>
	/// <returns><c>true</c>, if completed was gotten, <c>false</c> otherwise.</returns>
	/// <param name="infoCar">Info car.</param>
	public static bool Completed(InfoCar infoCar)
	{
		// Any reward type other than these three counts as not completed.
		switch(infoCar.challegeRewardType)
		{
		case InfoCar.ChallengeRewardType.TRIAL:
			// The circuit status is loaded here as in MakeMenuItems, although the answer itself
			// comes from the stats.
			if(infoCar.challangeExtension.circuitsStatus == null)
			{
				infoCar.challangeExtension.LoadPlayerPref();
			}
			return Manager.Instance.stats.AllTrialsCompleted;
		case InfoCar.ChallengeRewardType.RADAR:
			return Manager.Instance.stats.AllRadarsCompleted;
		case InfoCar.ChallengeRewardType.CRASHABLE:
			return Manager.Instance.stats.AllCrasheablesCompleted;
		default:
			return false;
		}
	}
	#endregion

	#region private-fields

	/// <summary>
	/// This one name both tags the clones and identifies them for removal on the next rebuild.
	/// </summary>
	private const string DYNAMIC_INSTANCE_NAME = "dynamicInstance";

	private const string DYNAMIC_INSTANCE_SPRITE_TICK_NAME = "spTick";

	private const string DYNAMIC_INSTANCE_LABEL_DESCRIPTION_NAME = "lbDescription";

	#endregion
}
