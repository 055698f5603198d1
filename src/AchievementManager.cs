/*
 * Grants one-off achievements, pays each one's money reward and notices when every achievement in
 * a category has been claimed. Start fills per-category money and description tables, merges them
 * into combined lookups, and groups achievements by the prefix of their enum name. ApplyAchivement
 * checks the claim flag kept through SettingsManager, stores the claim, credits the money, shows a
 * panel for four seconds, then re-counts the category and raises AchievementCategoryCompleted once
 * all of it is claimed.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AchievementManager : MySingleton<AchievementManager> {

	public GameObject prefabPanelAchievement;

	private GameObject instantiatedPanelAchievement;
	
	/// <summary>
	/// Raised from CheckIfCategoryCompleted after categoriesCompleted is set and before the
	/// category flag is persisted.
	/// </summary>
	public event AchievementCategoryCompletedHandler AchievementCategoryCompleted;
	
	public enum Achievement
	{
		MULTIPLAYER_PLAY_FACEBOOK_FRIEND,
		MULTIPLAYER_PLAY_FACEBOOK_FRIEND_FULL_ROOM,
		
		GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK
	}
	
	public enum AchievementCategory
	{
		MULTIPLAYER,
		GENERAL
	}
	
	public delegate void AchievementCategoryCompletedHandler(AchievementCategory achievementCategory);
	
	/// <summary>
	/// Filled from the per-category tables by InitInternMoneyDictionary; ApplyAchivement reads a
	/// grant's money from internMoneyDictionary, so every achievement needs an entry there.
	/// </summary>
	public Dictionary<Achievement, string> internDescriptionDictionary = new Dictionary<Achievement, string>();
	public Dictionary<Achievement, int> internMoneyDictionary = new Dictionary<Achievement, int>();
	public Dictionary<AchievementCategory, bool> categoriesCompleted = new Dictionary<AchievementCategory, bool>();
	public Dictionary<AchievementCategory, List<Achievement>> achievementsByCategory = new Dictionary<AchievementCategory, List<Achievement>>();
	
	public Dictionary<AchievementCategory, string> categoryNameDictionary {get; set;}
	public Dictionary<Achievement, int> multiplayerAchievementDictionaryMoney{get; set;}
	public Dictionary<Achievement, string> multiplayerAchievementDictionaryDescription{get; set;}
	
	public Dictionary<Achievement, int> generalAchievementDictionaryMoney{get; set;}
	public Dictionary<Achievement, string> generalAchievementDictionaryDescription{get; set;}
	
	/// <summary>
	/// The per-category tables must be filled before InitInternMoneyDictionary copies them. Start
	/// must run only once, because the Add calls into categoriesCompleted and the combined lookups
	/// throw on a key already present.
	/// </summary>
	public void Start()
	{
		
		
		categoryNameDictionary = new Dictionary<AchievementCategory, string>();
		multiplayerAchievementDictionaryMoney = new Dictionary<Achievement, int>();
		multiplayerAchievementDictionaryDescription = new Dictionary<Achievement, string>();
		
		generalAchievementDictionaryMoney = new Dictionary<Achievement, int>();
		generalAchievementDictionaryDescription = new Dictionary<Achievement, string>();
		
		InitAchievementsCategoryNames();
		
		InitMultiplayerAchievementDictionaryMoney();
		InitMultiplayerAchievementDictionaryDescription();
		
		InitGeneralAchievementDictionaryMoney();
		InitGeneralAchievementDictionaryDescription();
		
		InitInternMoneyDictionary();
		
		InitNumAchievementsCompleted();
		
		InitAchievementsByCategory();
	}
	
	void InitNumAchievementsCompleted()
	{
		foreach(AchievementCategory category in System.Enum.GetValues(typeof(AchievementManager.AchievementCategory)))
		{
			categoriesCompleted.Add(category, false);
		}
		
	}
	
	void InitAchievementsByCategory()
	{
		List<Achievement> generalAchievements = new List<Achievement>();
		List<Achievement> multiplayerAchievements = new List<Achievement>();

		// Each enum value is placed by GetCategory. For example, MULTIPLAYER_PLAY_FACEBOOK_FRIEND
		// goes to the MULTIPLAYER list.
		foreach(Achievement achievement in System.Enum.GetValues(typeof(AchievementManager.Achievement)))
		{
			switch(GetCategory(achievement))
			{
			case AchievementManager.AchievementCategory.GENERAL:
				generalAchievements.Add(achievement);
				break;
			case AchievementManager.AchievementCategory.MULTIPLAYER:
				multiplayerAchievements.Add(achievement);
				break;
			}
		}
		
		achievementsByCategory[AchievementManager.AchievementCategory.GENERAL] = generalAchievements;
		achievementsByCategory[AchievementManager.AchievementCategory.MULTIPLAYER] = multiplayerAchievements;
	}
	
	
	
	
	/// <summary>
	/// Add throws ArgumentException if an achievement appears in two category tables, so each
	/// achievement belongs under exactly one category.
	/// </summary>
	void InitInternMoneyDictionary()
	{
		//Multiplayer Achievements Money
		foreach(KeyValuePair<Achievement, int> kvpair in multiplayerAchievementDictionaryMoney)
		{
			internMoneyDictionary.Add(kvpair.Key, kvpair.Value);
		}
		
		//Multiplayer Achievements Description
		foreach(KeyValuePair<Achievement, string> kvpair in multiplayerAchievementDictionaryDescription)
		{
			internDescriptionDictionary.Add(kvpair.Key, kvpair.Value);
		}
		
		
		//General Achievement Money
		foreach(KeyValuePair<Achievement, int> kvpair in generalAchievementDictionaryMoney)
		{
			internMoneyDictionary.Add(kvpair.Key, kvpair.Value);
		}
		
		//General Achievements Description
		foreach(KeyValuePair<Achievement, string> kvpair in generalAchievementDictionaryDescription)
		{
			internDescriptionDictionary.Add(kvpair.Key, kvpair.Value);
		}
	}
	
	void InitAchievementsCategoryNames()
	{
		categoryNameDictionary[AchievementCategory.GENERAL] = "general_achievements_category";
		categoryNameDictionary[AchievementCategory.MULTIPLAYER] = "multiplayer_achievements_category";
	}
	
	void InitMultiplayerAchievementDictionaryMoney()
	{
		multiplayerAchievementDictionaryMoney[Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND] = 500;
		multiplayerAchievementDictionaryMoney[Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND_FULL_ROOM] = 2000;
	}
	
	void InitMultiplayerAchievementDictionaryDescription()
	{
		multiplayerAchievementDictionaryDescription[Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND] = "multiplayer_facebook_friend";
		multiplayerAchievementDictionaryDescription[Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND_FULL_ROOM] = "multiplayer_facebook_friend_full_room";
	}
	
	void InitGeneralAchievementDictionaryMoney()
	{
		generalAchievementDictionaryMoney[Achievement.GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK] = 500;
	}
	
	void InitGeneralAchievementDictionaryDescription()
	{
		generalAchievementDictionaryDescription[Achievement.GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK] = "screenshot_car_facebook";
	}
	
	/// <summary>
	/// Grants an achievement that can still be claimed: it is stored, its money credited, the
	/// panel shown and its category checked. An achievement already claimed gives false.
	/// </summary>
	public bool ApplyAchivement(Achievement achievement)
	{
		if(!CanClaimReward(achievement))
		{
			return false;
		}
		// The claim must be stored before CheckIfCategoryCompleted runs, because that count reads
		// the same flag and must see the achievement just granted as collected.
		SettingsManager.SetAchievement(achievement.ToString());
		// Throws KeyNotFoundException for an achievement with no money entry.
		BillingManager.CreditBalance(internMoneyDictionary[achievement]);
		ManagePnAchievement();
		CheckIfCategoryCompleted(achievement);
		return true;
	}
	
	void CheckIfCategoryCompleted(Achievement achievement)
	{
		AchievementCategory category = GetCategory(achievement);
		List<Achievement> achievements = achievementsByCategory[category];
		// Counts the category's achievements that can no longer be claimed. For example,
		// MULTIPLAYER holds two achievements. After the first grant the count is 1 and nothing
		// happens; after the second grant the count is 2 and the category completes.
		int collectedAchievementsCount = 0;
		
		foreach(Achievement achievementType in achievements)
		{
			if(!CanClaimReward(achievementType))
			{
				collectedAchievementsCount++;	
			}
		}
		
		if(collectedAchievementsCount >= achievements.Count)
		{
			categoriesCompleted[category] = true;
			// Skips raising the event when no handler is subscribed.
			if(AchievementCategoryCompleted != null)
			{
				AchievementCategoryCompleted(category);
			}
			SettingsManager.SetAchievementCategory(category.ToString());
		}
	}
	
	public bool IsCategoryCompleted(AchievementCategory category)
	{	
		// Reads the persisted category flag and is true only when it equals 1. The in-memory
		// categoriesCompleted dictionary is not consulted.
		bool result = SettingsManager.GetAchievementCategory(category.ToString()) == 1;
		
		return result;
	}
	
	void ManagePnAchievement()
	{
		// The first grant creates the panel from the prefab. Later grants reactivate the same
		// instance after HideAchievementPanel has deactivated it.
		if(instantiatedPanelAchievement == null)
		{
			instantiatedPanelAchievement = (GameObject)Instantiate(prefabPanelAchievement);
		}
		else
		{
			 NGUITools.SetActive(instantiatedPanelAchievement, true);
		}
		
		// Invoke finds the method by its name string, so renaming HideAchievementPanel would stop
		// the panel from hiding.
		Invoke("HideAchievementPanel", 4f);
	}
	
	void HideAchievementPanel()
	{
		NGUITools.SetActive(instantiatedPanelAchievement, false);
	}
	
	public bool CanClaimReward(Achievement achievementType)
	{
		// Reads the same flag that ApplyAchivement writes through SetAchievement under the enum
		// name. The achievement stays claimable while that flag is 0.
		bool result = SettingsManager.GetAchievement(achievementType.ToString()) == 0;
		return result;
	}
	
	public AchievementCategory GetCategory(Achievement achievement)
	{
		AchievementCategory category = AchievementCategory.GENERAL;
		
		// Anything not starting with MULTIPLAYER_ is GENERAL, so a new achievement is grouped by
		// this naming alone.
		if(achievement.ToString().StartsWith("MULTIPLAYER_"))
		{
			category =  AchievementCategory.MULTIPLAYER;
		}
		
		return category;
		
	}
}
