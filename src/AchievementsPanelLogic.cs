/*
 * Gathers the data an achievements panel shows and hands it to UIref.Init once, on the first time
 * the component is enabled. Every enable rebuilds the leaderboard id lists and marks collectables
 * as collected from the saved stats. On the first enable it then builds car unlock entries,
 * challenge score lists, collectable progress lists and achievement lists. The challenge counters
 * filled by GetChallengeScores are read by GetCarsInfo, and the reward cars found by GetCarsInfo
 * are attached to challenge entries by GetChallengeScores, so OnEnable calls them in the order
 * scores, cars, scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AchievementsPanelLogic : MonoBehaviour {
	/// <summary>
	/// These counts set how many slots each loop in GetChallengeScores reads, and each loop indexes
	/// its leaderboard list with j-1. OnEnable adds exactly four ids per list, so a count above 4
	/// would index past the end.
	/// </summary>
	public const int TOTAL_TRIAL_CHALLENGES = 4;
	public const int TOTAL_RADAR_CHALLENGES = 4;
	public const int TOTAL_CRASHABLES_CHALLENGES = 4;
	/// <summary>
	/// Localization keys for the challenge titles. GetChallengeScores appends a space and the
	/// 1-based index to the localized text, so challenge 2 shows as the localized name followed by
	/// " 2".
	/// </summary>
	public const string TRIAL_NAME = "challange_trial_name";
	public const string RADAR_NAME = "challange_radar_name";
	public const string CRASH_NAME = "challange_crashable_name";
	/// <summary>
	/// Icon names copied onto challenge entries and onto the unlock info of cars that are challenge
	/// rewards.
	/// </summary>
	public const string TRIAL_NAME_ICON = "icon_trialchagenge";
	public const string RADAR_NAME_ICON = "icon_radarchagenge";
	public const string CRASH_NAME_ICON = "icon_crasheablechagenge";

	/// <summary>
	/// Base keys for the saved best scores. The 1-based index is appended directly, so trial
	/// challenge 3 is read from "chgBest_Trial__2Game_Trial_03".
	/// </summary>
	public const string TRIAL_CHALLENGE_NAMEBASE_KEY = "chgBest_Trial__2Game_Trial_0";
	public const string RADAR_CHALLENGE_NAMEBASE_KEY = "chgBest_Radar__2Game_Radar_0";
	public const string CRASHABLES_CHALLENGE_NAMEBASE_KEY = "chgBest_Crashable__2Game_Crashable_0";


	/// <summary>
	/// Localization keys. The first titles the general collection entries, and the rest are
	/// assigned to the tempCategory fields in OnEnable depending on the selected game.
	/// </summary>
	public const string COLLECTION_CATEGORY_NAME = "collection_general";
	public const string CITY_ECDS_CATEGORY_NAME = "collection_city";
	public const string FOREST_ECDS_CATEGORY_NAME = "collection_forest";
	public const string AIRPORT_ECDS_CATEGORY_NAME = "collection_airport";
	public const string DESERT_SUV_CATEGORY_NAME = "collection_desert_suv";
	public const string MOUNTAIN_SUV_CATEGORY_NAME = "collection_mountain_suv";
	public const string FOREST_SUV_CATEGORY_NAME = "collection_forest_suv";

	/// <summary>
	/// Receives the built lists through a single Init call, guarded by the initialize flag.
	/// </summary>
	public UIAchievementsBehaviour UIref;
	/// <summary>
	/// Set by GetCarsInfo to the last car of each challenge reward type, and attached to challenge
	/// entries as carRewardInfo by GetChallengeScores. Null until GetCarsInfo has run.
	/// </summary>
	private InfoCar trialCarReward;
	private InfoCar radarCarReward;
	private InfoCar crashableCarReward;

	/// <summary>
	/// Incremented by GetChallengeScores and read by GetCarsInfo to fill the challenge progress of
	/// reward cars.
	/// </summary>
	private int trialChallengesTotal = 0;
	private int trialChallengesCompleted = 0;
	private int radarChallengesTotal = 0;
	private int radarChallengesCompleted = 0;
	private int crashChallengesTotal = 0;
	private int crashChallengesCompleted = 0;

	/// <summary>
	/// Set once in OnEnable from the selected game. SanFrancisco fills only the first, and any
	/// other game leaves all three empty.
	/// </summary>
	public string tempCategory_1 = string.Empty;
	public string tempCategory_2 = string.Empty;
	public string tempCategory_3 = string.Empty;

	/// <summary>
	/// Leaderboard ids per challenge kind, rebuilt on each enable. Position j-1 holds the id for
	/// challenge number j.
	/// </summary>
	private List<string> trialLeaderboards;
	private List<string> radarLeaderboards;
	private List<string> crashLeaderboards;
	/// <summary>
	/// Becomes true after UIref.Init has run, so later enables skip rebuilding the panel.
	/// </summary>
	private bool initialize = false;

	/// <summary>
	/// Runs on every enable. The leaderboard lists and the collected flags are refreshed each time,
	/// but the panel data is built and pushed to the UI only the first time.
	/// </summary>
	private void OnEnable()
	{
		trialLeaderboards = new List<string>();
		trialLeaderboards.Add(ChallangeManager.LEADERBOARDID_TRIAL_1);
		trialLeaderboards.Add(ChallangeManager.LEADERBOARDID_TRIAL_2);
		trialLeaderboards.Add(ChallangeManager.LEADERBOARDID_TRIAL_3);
		trialLeaderboards.Add(ChallangeManager.LEADERBOARDID_TRIAL_4);

		radarLeaderboards = new List<string>();
		radarLeaderboards.Add(ChallangeManager.LEADERBOARDID_RADAR_1);
		radarLeaderboards.Add(ChallangeManager.LEADERBOARDID_RADAR_2);
		radarLeaderboards.Add(ChallangeManager.LEADERBOARDID_RADAR_3);
		radarLeaderboards.Add(ChallangeManager.LEADERBOARDID_RADAR_4);

		crashLeaderboards = new List<string>();
		crashLeaderboards.Add(ChallangeManager.LEADERBOARDID_CRASHABLE_1);
		crashLeaderboards.Add(ChallangeManager.LEADERBOARDID_CRASHABLE_2);
		crashLeaderboards.Add(ChallangeManager.LEADERBOARDID_CRASHABLE_3);
		crashLeaderboards.Add(ChallangeManager.LEADERBOARDID_CRASHABLE_4);

		// Sets the collected flags from the saved stats before any panel data is read from the
		// collectable lists.
		ReadCollectablesProgress();

		//Check si ya se ha inicializado alguna vez este panel y si me muevo entre distintpos juegos no me entre en esto otra vez.
		if (initialize == false)
		{
			// A game not listed here leaves the tempCategory fields at their current values.
			switch (Manager.Instance.selectedGame)
			{
			case Manager.SelectedGame.ExtremeCarDriving:
				tempCategory_1 = CITY_ECDS_CATEGORY_NAME;
				tempCategory_2 = FOREST_ECDS_CATEGORY_NAME;
				tempCategory_3 = AIRPORT_ECDS_CATEGORY_NAME;
				break;
				
			case Manager.SelectedGame.ExtremeSUVDriving:
				tempCategory_1 = FOREST_SUV_CATEGORY_NAME;
				tempCategory_2 = DESERT_SUV_CATEGORY_NAME;
				tempCategory_3 = MOUNTAIN_SUV_CATEGORY_NAME;
				break;
				
			case Manager.SelectedGame.SanFrancisco:
				tempCategory_1 = CITY_ECDS_CATEGORY_NAME;
				break;
			}
			

			
			// This first call runs while the reward car fields are still null, but it fills the
			// challenge counters that GetCarsInfo reads next.
			List<List<ChallengeEntryInfo>> challengeScores = GetChallengeScores();
			List<CarEntryInfo> carsInfo = GetCarsInfo();
			// The first lists are dropped. Calling again after GetCarsInfo gives entries whose
			// carRewardInfo holds the reward cars GetCarsInfo just recorded.
			challengeScores.Clear();
			challengeScores = GetChallengeScores();
			List<List<CollectablesEntryInfo>> collectables = GetCollectables();
			List<List<AchievementsEntryInfo>> achievements = GetAchievements();
			
			
			// The order of the four arguments is the order Init expects: cars, challenge lists,
			// collectable lists, achievement lists.
			UIref.Init(carsInfo,   //info de coches (1 array)
			           challengeScores,
			           collectables, //info de colecctables (X arraus)
			           achievements); //info de logros (X Arrays)
			initialize = true;
		}
	}

	/// <summary>
	/// Builds one entry per car prefab, using the first matching branch in this order: bought;
	/// price above zero (distance only, or distance plus collectables); challenge reward with a
	/// pack; purchasable with a pack; purchasable without a pack; any pack; non-purchasable
	/// challenge reward. The branch order decides the view. For example, a car with a price above
	/// zero that is also a challenge reward shows the distance challenge. A car that matches no
	/// branch is logged and left out.
	/// </summary>
	private List<CarEntryInfo> GetCarsInfo()
	{
		List<CarEntryInfo> result = new List<CarEntryInfo>();

		foreach (InfoCar car in Manager.Instance.carsInfoPrefabs)
		{
			CarEntryInfo carentry;

			if (car.isBought)
			{
				// The constructor argument matches the number of unlockInfo slots the branch uses.
				// Branches that write unlockInfo[1] pass 2.
				carentry = new CarEntryInfo(1);
				carentry.carIconName = car.iconName;
				carentry.carID = car.id;
				carentry.infoCar = car;
				carentry.entryView = CarEntryView.Unlocked;
				carentry.unlockInfo[0].completed = true;
				result.Add(carentry);
			}
			else if (car.collectableType == Collectables.CollectableType.None && car.price > 0)
			{
				carentry = new CarEntryInfo(1);
				carentry.carIconName = car.iconName;
				carentry.carID = car.id;
				carentry.infoCar = car;
				carentry.entryView = CarEntryView.OneChallenge;
				carentry.unlockInfo[0].completed = false;
				carentry.unlockInfo[0].challengeKind = Challenge.Distance;
				// Distance progress compares meters driven against the price. A price of 5000 with
				// 1200 meters driven gives progress 1200 of 5000.
				carentry.unlockInfo[0].challengeTarget = car.price;
				carentry.unlockInfo[0].challengePogress = Manager.Instance.stats.metersDrove;
				result.Add(carentry);
			}
			else if (car.collectableType != Collectables.CollectableType.None && car.price > 0)
			{
				// Reached only when the car has a collectable type and a price above zero, so it
				// gets both a distance slot and a collectables slot.
				carentry = new CarEntryInfo(2);
				carentry.carIconName = car.iconName;
				carentry.carID = car.id;
				carentry.infoCar = car;
				carentry.entryView = CarEntryView.TwoChallenges;
				carentry.unlockInfo[0].completed = false;
				carentry.unlockInfo[0].challengeKind = Challenge.Distance;
				carentry.unlockInfo[0].challengeTarget = car.price;
				carentry.unlockInfo[0].challengePogress = Manager.Instance.stats.metersDrove;
				carentry.unlockInfo[1].completed = false;
				carentry.unlockInfo[1].challengeKind = Challenge.Collectables;
				// Progress is the collectables already found. A quantity of 10 with 3 remaining
				// gives progress 7 of 10.
				carentry.unlockInfo[1].challengePogress = car.quantity - Manager.Instance.stats.GetCollectablesRemainingForThisCar(car);
				carentry.unlockInfo[1].challengeTarget = car.quantity;
				result.Add(carentry);
			}
			else if (car.isChallangeReward && car.purchasablePack != InfoCar.PurchasablePack.none)
			{
				carentry = new CarEntryInfo(2);
				carentry.carIconName = car.iconName;
				carentry.carID = car.id;
				carentry.infoCar = car;
				carentry.entryView = CarEntryView.BuyPackAndChallenge;

				// The price shown is the fixed 5500, not car.price. The currency balance is cast
				// to int, which drops any fraction.
				carentry.unlockInfo[0].carPrice = 5500;
				carentry.unlockInfo[0].playerMoney = (int) Unibiller.GetCurrencyBalance ("credits");
				
				// A reward type other than these three leaves slot 1 without challenge counts or
				// an icon.
				switch (car.challegeRewardType)
				{
				case InfoCar.ChallengeRewardType.TRIAL:
					carentry.unlockInfo[1].challengesCompleted = trialChallengesCompleted;
					carentry.unlockInfo[1].challengesTotal = trialChallengesTotal;
					carentry.unlockInfo[1].iconUnlockOptionName = TRIAL_NAME_ICON;
					break;
					
				case InfoCar.ChallengeRewardType.RADAR:
					carentry.unlockInfo[1].challengesCompleted = radarChallengesCompleted;
					carentry.unlockInfo[1].challengesTotal = radarChallengesTotal;
					carentry.unlockInfo[1].iconUnlockOptionName = RADAR_NAME_ICON;
					break;
					
				case InfoCar.ChallengeRewardType.CRASHABLE:
					carentry.unlockInfo[1].challengesCompleted = crashChallengesCompleted;
					carentry.unlockInfo[1].challengesTotal = crashChallengesTotal;
					carentry.unlockInfo[1].iconUnlockOptionName = CRASH_NAME_ICON;
					break;
				}
				result.Add(carentry);
			}
			else if (car.purchasable && car.purchasablePack != InfoCar.PurchasablePack.none)
			{
				carentry = new CarEntryInfo(1);
				carentry.carIconName = car.iconName;
				carentry.carID = car.id;
				carentry.infoCar = car;
				carentry.entryView = CarEntryView.BuyPack;
				// Purchasable cars show a fixed 3500, unlike the 5500 used for pack and reward
				// entries.
				carentry.unlockInfo[0].carPrice = 3500;
				carentry.unlockInfo[0].playerMoney = (int) Unibiller.GetCurrencyBalance ("credits");
				result.Add(carentry);
			}
			else if (car.purchasable && car.purchasablePack == InfoCar.PurchasablePack.none)
			{
				carentry = new CarEntryInfo(1);
				carentry.carIconName = car.iconName;
				carentry.carID = car.id;
				carentry.infoCar = car;
				carentry.entryView = CarEntryView.BuyOption;
				carentry.unlockInfo[0].carPrice = 3500;
				carentry.unlockInfo[0].playerMoney = (int) Unibiller.GetCurrencyBalance ("credits");
				result.Add(carentry);
			}
			else if (car.purchasablePack != InfoCar.PurchasablePack.none)
			{
				carentry = new CarEntryInfo(1);
				carentry.carIconName = car.iconName;
				carentry.carID = car.id;
				carentry.infoCar = car;
				carentry.entryView = CarEntryView.BuyPack;


				carentry.unlockInfo[0].carPrice = 5500;
				carentry.unlockInfo[0].playerMoney = (int) Unibiller.GetCurrencyBalance ("credits");

				result.Add(carentry);
			}
			else if (car.purchasable == false && car.isChallangeReward)
			{
				carentry = new CarEntryInfo(1);
				carentry.carIconName = car.iconName;
				carentry.carID = car.id;
				carentry.infoCar = car;
				carentry.entryView = CarEntryView.BuyOnlyChallenge;
				switch (car.challegeRewardType)
				{
				case InfoCar.ChallengeRewardType.TRIAL:
					carentry.unlockInfo[0].challengesCompleted = trialChallengesCompleted;
					carentry.unlockInfo[0].challengesTotal = trialChallengesTotal;
					carentry.unlockInfo[0].iconUnlockOptionName = TRIAL_NAME_ICON;
					break;
					
				case InfoCar.ChallengeRewardType.RADAR:
					carentry.unlockInfo[0].challengesCompleted = radarChallengesCompleted;
					carentry.unlockInfo[0].challengesTotal = radarChallengesTotal;
					carentry.unlockInfo[0].iconUnlockOptionName = RADAR_NAME_ICON;
					break;
					
				case InfoCar.ChallengeRewardType.CRASHABLE:
					carentry.unlockInfo[0].challengesCompleted = crashChallengesCompleted;
					carentry.unlockInfo[0].challengesTotal = crashChallengesTotal;
					carentry.unlockInfo[0].iconUnlockOptionName = CRASH_NAME_ICON;
					break;
				}
				result.Add(carentry);
			}
			else
			{
				// The car is left out of the result when no branch above applies.
				Debug.LogError("CASO NO CONTEMPLADO - Este coche no se mostrara: " + car.idName);
			}

			// This runs whatever branch was taken, even the logged one. If several cars share a
			// reward type, the last one in carsInfoPrefabs is kept.
			if (car.isChallangeReward)
			{
				switch (car.challegeRewardType)
				{
				case InfoCar.ChallengeRewardType.TRIAL:
					trialCarReward = car;
					break;
					
				case InfoCar.ChallengeRewardType.RADAR:
					radarCarReward = car;
					break;
					
				case InfoCar.ChallengeRewardType.CRASHABLE:
					crashableCarReward = car;
					break;
				}
			}
		}		
		return result;
	}
	
	/// <summary>
	/// Returns three lists in the fixed order trial, radar, crash, each with its configured number
	/// of entries. Trial and radar count as completed when the saved score is above zero. Crash
	/// counts as completed at or above CRASHABLE_MINIMUM_SCORE. Each call adds to the class
	/// completion and total counters.
	/// </summary>
	private List<List<ChallengeEntryInfo>> GetChallengeScores()
	{
		List<List<ChallengeEntryInfo>> result = new List<List<ChallengeEntryInfo>>();

		ChallengeEntryInfo entry;
		List<ChallengeEntryInfo> trial = new List<ChallengeEntryInfo>();
		for (int j = 1; j <= TOTAL_TRIAL_CHALLENGES; ++j)
		{
			entry = new ChallengeEntryInfo();

			string trialChallengeName = TRIAL_CHALLENGE_NAMEBASE_KEY + j;
			// A score of zero or below marks the challenge as not completed.
			float score = ObscuredPrefs.GetFloat(trialChallengeName);
			entry.challengeCategory = ChallengeKind.Trial;
			if (score > 0)
			{
				entry.challengeCompleted = true;
				trialChallengesCompleted++;
			}
			else
			{
				entry.challengeCompleted = false;
			}

			trialChallengesTotal++;

			entry.challengeName = Localization.Get(TRIAL_NAME) +" "+ j;
			entry.challengeCategoryIconName = TRIAL_NAME_ICON;
			entry.challengeScore = score;
			entry.carRewardInfo = trialCarReward;
			// j starts at 1, so j-1 picks the matching leaderboard id.
			entry.challengeLeaderboardKey = trialLeaderboards[j-1];

			trial.Add(entry);
		}

		List<ChallengeEntryInfo> radar = new List<ChallengeEntryInfo>();
		for (int j = 1; j <= TOTAL_RADAR_CHALLENGES; ++j)
		{
			entry = new ChallengeEntryInfo();

			string radarChallengeName = RADAR_CHALLENGE_NAMEBASE_KEY + j;
			float score = ObscuredPrefs.GetFloat(radarChallengeName);
			entry.challengeCategory = ChallengeKind.Radar;
			if (score > 0)
			{
				entry.challengeCompleted = true;
				radarChallengesCompleted++;
			}
			else
			{
				entry.challengeCompleted = false;
			}

			radarChallengesTotal++;

			entry.challengeName = Localization.Get(RADAR_NAME) +" "+ j;
			entry.challengeCategoryIconName = RADAR_NAME_ICON;
			entry.challengeScore = score;
			entry.carRewardInfo = radarCarReward;
			entry.challengeLeaderboardKey = radarLeaderboards[j-1];

			radar.Add(entry);
		}

		List<ChallengeEntryInfo> crash = new List<ChallengeEntryInfo>();
		for (int j = 1; j <= TOTAL_CRASHABLES_CHALLENGES; ++j)
		{
			entry = new ChallengeEntryInfo();

			string crashableChallengeName = CRASHABLES_CHALLENGE_NAMEBASE_KEY + j;
			// Crash scores are saved as integers but stored in the float score field of the entry.
			float score = ObscuredPrefs.GetInt(crashableChallengeName);
			entry.challengeCategory = ChallengeKind.Crash;
			// A crash challenge needs the minimum score, not just any positive score, to count as
			// completed.
			if (score >= CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE)
			{
				entry.challengeCompleted = true;
				crashChallengesCompleted++;
			}
			else
			{
				entry.challengeCompleted = false;
			}

			crashChallengesTotal++;

			entry.challengeName = Localization.Get(CRASH_NAME) +" "+ j;
			entry.challengeCategoryIconName = CRASH_NAME_ICON;
			entry.challengeScore = score;
			entry.carRewardInfo = crashableCarReward;
			entry.challengeLeaderboardKey = crashLeaderboards[j-1];
			crash.Add(entry);
		}

		//Aqui se sirven los 3 arrays en orden de aparicion.
		result.Add(trial);
		result.Add(radar);
		result.Add(crash);

		return result;
	}


	/// <summary>
	/// Returns one list for each source (general, zone 1, zone 2, zone 3) that is not empty, in
	/// that order. An empty source adds no list, so positions shift: with zone 1 empty, zone 2
	/// lands at index 1. Each entry takes its icon from the first item of its group, so every group
	/// needs at least one item.
	/// </summary>
	private List<List<CollectablesEntryInfo>> GetCollectables()
	{
		List<List<CollectablesEntryInfo>> collectables = new List<List<CollectablesEntryInfo>>();

		/* ----------------------------------------------------------------
		 *   			      (1) GENERAL COLLECTABLES
		 * ----------------------------------------------------------------*/

		List<CollectablesEntryInfo> listGeneral = new List<CollectablesEntryInfo>();
		
		if (Manager.Instance.collectablesCollection.Count != 0)
		{
			int CollectablesGeneral = Manager.Instance.collectablesCollection.Count;
			
			CollectablesEntryInfo generalEntry = new CollectablesEntryInfo();

			for (int i=0; i < CollectablesGeneral; i++)
			{
				// countdata is called before numberCollected and totalCollectables are read, so
				// the entry gets the counts from this call.
				Manager.Instance.collectablesCollection[i].countdata();

				// General entries use the fixed collection title and get no categoryIconName,
				// unlike the zone entries.
				generalEntry.categoryName = Localization.Get(COLLECTION_CATEGORY_NAME);
				generalEntry.collectableIconName = Manager.Instance.collectablesCollection[i].collectablesList[0].collectableIconName;
				generalEntry.collectablesGot = Manager.Instance.collectablesCollection[i].numberCollected;
				generalEntry.collectablesTotal = Manager.Instance.collectablesCollection[i].totalCollectables; 

				listGeneral.Add(generalEntry);
				
				//to avoid repeating data in each occurrence. 
				generalEntry = new CollectablesEntryInfo();
			}
			collectables.Add(listGeneral);
		}
		

		/* ----------------------------------------------------------------
		 *  	   (2) ZONE 1 COLLECTABLES
		 * ----------------------------------------------------------------*/

		List<CollectablesEntryInfo> listZone1 = new List<CollectablesEntryInfo>();
		
		// Zone entries take their localized title and their icon from the group itself.
		if (Manager.Instance.collectablesZone1.Count != 0)
		{
			int CollectablesZone1 = Manager.Instance.collectablesZone1.Count;
			
			CollectablesEntryInfo zone1Entry = new CollectablesEntryInfo();

			for (int i=0; i < CollectablesZone1; i++)
			{
				//read stats to display.
				Manager.Instance.collectablesZone1[i].countdata();

				zone1Entry.categoryName = Localization.Get(Manager.Instance.collectablesZone1[i].categoryName);
				zone1Entry.categoryIconName = Manager.Instance.collectablesZone1[i].categoryIconName;
				zone1Entry.collectableIconName = Manager.Instance.collectablesZone1[i].collectablesList[0].collectableIconName;
				zone1Entry.collectablesGot = Manager.Instance.collectablesZone1[i].numberCollected;
				zone1Entry.collectablesTotal = Manager.Instance.collectablesZone1[i].totalCollectables; 

				listZone1.Add(zone1Entry);
				
				//to avoid repeating data in each occurrence. 
				zone1Entry = new CollectablesEntryInfo();
			}
			collectables.Add(listZone1);
		}
		

		
		/* ----------------------------------------------------------------
		 *  	   (3) ZONE 2 COLLECTABLES
		 * ----------------------------------------------------------------*/

		List<CollectablesEntryInfo> listZone2 = new List<CollectablesEntryInfo>();
		
		if (Manager.Instance.collectablesZone2.Count != 0)
		{
			int CollectablesZone2 = Manager.Instance.collectablesZone2.Count;
			
			CollectablesEntryInfo zone2Entry = new CollectablesEntryInfo();
			
			for (int i=0; i < CollectablesZone2; i++)
			{
				//read stats to display.
				Manager.Instance.collectablesZone2[i].countdata();
				
				zone2Entry.categoryName = Localization.Get(Manager.Instance.collectablesZone2[i].categoryName);
				zone2Entry.categoryIconName = Manager.Instance.collectablesZone2[i].categoryIconName;
				zone2Entry.collectableIconName = Manager.Instance.collectablesZone2[i].collectablesList[0].collectableIconName;
				zone2Entry.collectablesGot = Manager.Instance.collectablesZone2[i].numberCollected;
				zone2Entry.collectablesTotal = Manager.Instance.collectablesZone2[i].totalCollectables; 
				
				listZone2.Add(zone2Entry);
				
				//to avoid repeating data in each occurrence. 
				zone2Entry = new CollectablesEntryInfo();
			}
			collectables.Add(listZone2);
		}

		/* ----------------------------------------------------------------
		 *  	   (4) ZONE 3 COLLECTABLES
		 * ----------------------------------------------------------------*/
		List<CollectablesEntryInfo> listZone3 = new List<CollectablesEntryInfo>();
		
		if (Manager.Instance.collectablesZone3.Count != 0)
		{
			int CollectablesZone3 = Manager.Instance.collectablesZone3.Count;
			
			CollectablesEntryInfo zone3Entry = new CollectablesEntryInfo();
			
			for (int i=0; i < CollectablesZone3; i++)
			{
				//read stats to display.
				Manager.Instance.collectablesZone3[i].countdata();
				
				zone3Entry.categoryName = Localization.Get(Manager.Instance.collectablesZone3[i].categoryName);
				zone3Entry.categoryIconName = Manager.Instance.collectablesZone3[i].categoryIconName;
				zone3Entry.collectableIconName = Manager.Instance.collectablesZone3[i].collectablesList[0].collectableIconName;
				zone3Entry.collectablesGot = Manager.Instance.collectablesZone3[i].numberCollected;
				zone3Entry.collectablesTotal = Manager.Instance.collectablesZone3[i].totalCollectables; 
				
				listZone3.Add(zone3Entry);
				
				//to avoid repeating data in each occurrence. 
				zone3Entry = new CollectablesEntryInfo();
			}
			collectables.Add(listZone3);
		}

		return collectables;
	}

	/// <summary>
	/// For every group in the general collection and the three zones, this looks up the saved ids
	/// for the collectable type of the group's first item and sets collected on items whose id is
	/// in that list. It only ever sets the flag to true, so an item already marked stays marked. It
	/// is public, so it can also be called apart from OnEnable.
	/// </summary>
	public void ReadCollectablesProgress()
	{
		foreach(CollectablesInfoList pick in Manager.Instance.collectablesCollection)
		{
			List<int> foundIds = new List<int>();
				
			// TryGetValue sets foundIds to null when the type has no saved entry, which is why foundIds is
			// checked before use.
			Manager.Instance.stats.collectablesCounter.TryGetValue(pick.collectablesList[0].collectableType,out foundIds);
				
			foreach(CollectablesInfo collectable in pick.collectablesList)
			{
				if(foundIds != null)
				{
					if(foundIds.Contains (collectable.collectableID))
					{
						collectable.collected = true;
					}
				}
			}
		}
			

		//ZONE 1
		if (Manager.Instance.collectablesZone1.Count != 0)
		{
			foreach(CollectablesInfoList pick in Manager.Instance.collectablesZone1)
			{
				// The new list is replaced by the out value of TryGetValue, which is null when the
				// type has no saved entry.
				List<int> foundIds = new List<int>();
				
				Manager.Instance.stats.collectablesCounter.TryGetValue(pick.collectablesList[0].collectableType,out foundIds);
				
				foreach(CollectablesInfo collectable in pick.collectablesList)
				{
					if(foundIds != null)
					{
						if(foundIds.Contains (collectable.collectableID))
						{
							collectable.collected = true;
						}
					}
				}
			}	
		}
			

		//ZONE 2
		if (Manager.Instance.collectablesZone2.Count != 0)
		{
			foreach(CollectablesInfoList pick in Manager.Instance.collectablesZone2)
			{
				List<int> foundIds = new List<int>();
				
				Manager.Instance.stats.collectablesCounter.TryGetValue(pick.collectablesList[0].collectableType,out foundIds);
				
				foreach(CollectablesInfo collectable in pick.collectablesList)
				{
					if(foundIds != null)
					{
						if(foundIds.Contains (collectable.collectableID))
						{
							collectable.collected = true;
						}
					}
				}
			}
		}
			
		
		//ZONE 3
		if (Manager.Instance.collectablesZone3.Count != 0)
		{
			foreach(CollectablesInfoList pick in Manager.Instance.collectablesZone3)
			{
				List<int> foundIds = new List<int>();
				
				Manager.Instance.stats.collectablesCounter.TryGetValue(pick.collectablesList[0].collectableType,out foundIds);
				
				foreach(CollectablesInfo collectable in pick.collectablesList)
				{
					if(foundIds != null)
					{
						if(foundIds.Contains (collectable.collectableID))
						{
							collectable.collected = true;
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Builds one list per AchievementCategory value, in enum declaration order. MULTIPLAYER is
	/// skipped when multiplayer is not available, which shifts later categories down one position.
	/// The dictionary indexers throw if a category or achievement has no entry.
	/// </summary>
	private List<List<AchievementsEntryInfo>> GetAchievements()
	{
		List<List<AchievementsEntryInfo>> achievementsEntriesByCategory = new List<List<AchievementsEntryInfo>>();

		foreach (AchievementManager.AchievementCategory key_category in Enum.GetValues(typeof(AchievementManager.AchievementCategory)))
		{
			if(!Manager.Instance.isMultiplayerAvailable && key_category == AchievementManager.AchievementCategory.MULTIPLAYER)
			{
				continue;
			}

			AchievementsEntryInfo AEinfo = new AchievementsEntryInfo();

			List<AchievementsEntryInfo> achievementsEntries = new List<AchievementsEntryInfo>();
			
			// This empty list is replaced by the dictionary lookup on the next line.
			List<AchievementManager.Achievement> achievementByCategory = new List  <AchievementManager.Achievement>();

			
			achievementByCategory = AchievementManager.Instance.achievementsByCategory[key_category];

			foreach (AchievementManager.Achievement achievement in achievementByCategory)
			{
				AEinfo = new AchievementsEntryInfo();

				AEinfo.categoryName = Localization.Get(AchievementManager.Instance.categoryNameDictionary[key_category]);

				// The saved state is looked up by the enum name of the achievement. Only the value
				// 1 counts as completed.
				int achievementState = SettingsManager.GetAchievement(achievement.ToString());

				if(achievementState == 1)
				{
					AEinfo.completed = true;
				}
				else
				{
					AEinfo.completed = false;
				}

				AEinfo.description = Localization.Get(AchievementManager.Instance.internDescriptionDictionary[achievement]);
				// The money reward is copied as stored, with no localization or conversion.
				AEinfo.reward = AchievementManager.Instance.internMoneyDictionary[achievement];

				achievementsEntries.Add(AEinfo);
			}

			achievementsEntriesByCategory.Add(achievementsEntries);
		}


		return achievementsEntriesByCategory;
	}
}
