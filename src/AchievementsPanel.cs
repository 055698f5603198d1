/*
 * Builds the achievement list for one category. Init sets the heading key, calls the matching
 * loader and then activates the panel. Each loader clears the old rows, then makes one row per
 * description entry under the grid, fetches its reward by the same key and offsets the row by its
 * position. The scroll view is reset after clearing and again after filling, so the list starts at
 * its top.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsPanel : MonoBehaviour {
	
	public UIGrid grid;
	public UIScrollView scrollView;
	public GameObject achievementEntryPrefab;
	public UILocalize achievementCategoryLocalize;
	
	public void Start()
	{
		
	}
	
	public void Init(AchievementManager.AchievementCategory achievementCategory)
	{
		// A category other than these two leaves the heading and rows as they were, but the panel
		// is still shown.
		switch(achievementCategory)
		{
			
		case AchievementManager.AchievementCategory.GENERAL:
			achievementCategoryLocalize.key = "general_achievements_category";
			LoadGeneralAchievements();
			break;
			
		case AchievementManager.AchievementCategory.MULTIPLAYER:
			achievementCategoryLocalize.key = "multiplayer_achievements_category";
			LoadMultiplayerAchievements();
			break;
		}

		gameObject.SetActive(true);

	}
	
	public void LoadMultiplayerAchievements()
	{
		
		ClearAllEntries();
		Dictionary<AchievementManager.Achievement, int> achievementDictionaryMoney = AchievementManager.Instance.multiplayerAchievementDictionaryMoney;
		Dictionary<AchievementManager.Achievement, string> achievementDictionaryDescription = AchievementManager.Instance.multiplayerAchievementDictionaryDescription;
		
		int i = 0;

		GameObject achievementEntry;
		AchievementEntryPanel entryPanel;
		// Every key in the description dictionary must also be in the money dictionary, or the
		// lookup throws KeyNotFoundException; rows follow the dictionary's enumeration order.
		foreach(var entry in achievementDictionaryDescription)
		{
			achievementEntry = NGUITools.AddChild(grid.gameObject, achievementEntryPrefab);
			entryPanel = achievementEntry.GetComponent<AchievementEntryPanel>();
			entryPanel.enabled = true;
			entryPanel.gameObject.SetActive(true);
			
			entryPanel.Initialize(entry.Value, achievementDictionaryMoney[entry.Key], entry.Key);
			// Position comes only from the running index i, so the first row keeps the prefab's
			// anchors and each later one moves further down.
			entryPanel.ReAllocateEntry(i);
			i++;
		}
		
		scrollView.ResetPosition();
	}
	
	public void LoadGeneralAchievements()
	{
		
		ClearAllEntries();
		Dictionary<AchievementManager.Achievement, int> achievementDictionaryMoney = AchievementManager.Instance.generalAchievementDictionaryMoney;
		Dictionary<AchievementManager.Achievement, string> achievementDictionaryDescription = AchievementManager.Instance.generalAchievementDictionaryDescription;
		
		int i = 0;
		
		GameObject achievementEntry;
		AchievementEntryPanel entryPanel;
		foreach(var entry in achievementDictionaryDescription)
		{
			achievementEntry = NGUITools.AddChild(grid.gameObject, achievementEntryPrefab);
			entryPanel = achievementEntry.GetComponent<AchievementEntryPanel>();
			entryPanel.enabled = true;
			entryPanel.gameObject.SetActive(true);
			
			entryPanel.Initialize(entry.Value, achievementDictionaryMoney[entry.Key], entry.Key);
			entryPanel.ReAllocateEntry(i);
			i++;
		}
		
		scrollView.ResetPosition();
	}
	
	private void ClearAllEntries()
	{
		
		scrollView.ResetPosition();
		
		foreach(var child in grid.GetChildList())
		{
			grid.RemoveChild(child);
			// Destroying at once means the old rows are gone before the loader adds new ones in
			// the same call.
			DestroyImmediate(child.gameObject);
		}
		
		scrollView.ResetPosition();
	}
	
}
