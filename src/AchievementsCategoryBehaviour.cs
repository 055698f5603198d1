using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One category of the achievements tab. The first row reuses achievementEntrySource itself; the
/// other rows are clones of it, parented to the grid. The header shows the category name and the
/// achievements completed over the total.
/// </summary>
public class AchievementsCategoryBehaviour : MonoBehaviour
{
	public GameObject achievementEntrySource;
	public GameObject[] achievementEntryArray;
	public UIGrid achievementEntryGrid;
	public UILabel achievementCategoryNameLabel;
	public UIProgressBar achievementCategoryProgressBar;
	public UILabel progressLabel;

	/// <summary>
	/// The first entry supplies the category name. The list must not be empty.
	/// </summary>
	public void Init(List<AchievementsEntryInfo> entryList)
	{
		achievementCategoryNameLabel.text = entryList[0].categoryName;

		int completed = 0;
		achievementEntryArray = new GameObject[entryList.Count];
		for (int i = 0; i < entryList.Count; i++)
		{
			if (i == 0)
			{
				achievementEntryArray[0] = achievementEntrySource;
			}
			else
			{
				achievementEntryArray[i] = Instantiate(achievementEntrySource) as GameObject;
				achievementEntryArray[i].transform.parent = achievementEntryGrid.transform;
				achievementEntryArray[i].transform.localScale = Vector3.one;
			}
			AchievementEntryPanel row = achievementEntryArray[i].GetComponent<AchievementEntryPanel>();
			row.description.text = entryList[i].description;
			row.moneyAmount.text = entryList[i].reward.ToString();
			NGUITools.SetActive(row.pending, !entryList[i].completed);
			NGUITools.SetActive(row.tick, entryList[i].completed);
			if (entryList[i].completed)
			{
				completed++;
			}
		}

		progressLabel.text = completed + "/" + entryList.Count;
		achievementCategoryProgressBar.value = (float)completed / entryList.Count;
		achievementEntryGrid.repositionNow = true;
	}
}
