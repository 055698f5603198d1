/*
 * Fills one achievement row: the localization key and reward amount go into its labels, and the
 * saved achievement flag picks the tick or the pending icon, while ReAllocateEntry shifts the row
 * by its list position.
 */
using UnityEngine;

public class AchievementEntryPanel : MonoBehaviour {

	public UILabel description;
	public UILabel moneyAmount;
	public GameObject pending;
	public GameObject tick;
	public UILocalize descriptionLocalize;
	public UIWidget backgroundEntry;

	private AchievementManager.Achievement achievementType;

	public void Initialize(string description, int moneyAmount, AchievementManager.Achievement achievementType)
	{

		descriptionLocalize.key = description;
		this.moneyAmount.text = moneyAmount.ToString();

		// A stored value of 1 marks the achievement as earned; any other value shows the pending
		// icon.
		if(SettingsManager.GetAchievement(achievementType.ToString()) == 1)
		{
			NGUITools.SetActive(pending, false);
			NGUITools.SetActive(tick, true);
		}else{
			NGUITools.SetActive(pending, true);
			NGUITools.SetActive(tick, false);
		}
	}
	
	public void ReAllocateEntry(int i)
	{
		print("Cambiando anclas");
		// Both anchors move by 53 units per index, so index 2 sits 106 units below the prefab's
		// place and the row keeps its height.
		backgroundEntry.bottomAnchor.absolute -= i*53;
		backgroundEntry.topAnchor.absolute -= i*53;

	}
}
