/*
 * Builds menu panels from plain objects and checks that they fill from stored game state.
 * ProgressPanelPrefab assembles the progress screen prefab, each tab panel and the entry templates
 * nested under them, using Part and On to add and wire components at each level. The first test
 * seeds a two-piece collectable collection, its counter, one applied achievement and a bought
 * trial-prize car, then opens the panel and reads the labels and arrays it produced. The second
 * test adds a saved friend and marks that id online, connects to the lobby, refreshes the friend
 * list and expects one row showing online.
 */
using System;
using UnityEngine;
using Xunit;

public class ProgressScreenTests : GameSceneTest
{
	/// <summary>
	/// A prefab object with a component of the game's, its inspector fields wired.
	/// </summary>
	private static T Part<T>(GameObject parent, string name) where T : Component
	{
		return On<T>(GameStart.Child(parent, name));
	}

	private static T On<T>(GameObject part) where T : Component
	{
		// Wire fills the component's inspector fields; callers reach the next template through the
		// returned component.
		T component = part.AddComponent<T>();
		Wire(component);
		return component;
	}

	private static GameObject ProgressPanelPrefab()
	{
		GameObject prefab = Host.CreatePrefab("pnProgress");
		UIAchievementsBehaviour screen = prefab.AddComponent<UIAchievementsBehaviour>();
		// The panel logic gets the screen component before Wire runs on the screen itself.
		prefab.AddComponent<AchievementsPanelLogic>().UIref = screen;
		Wire(screen);
		// One tab button with a sprite and no tab panels is the least the screen is given here.
		screen.TabsButtons = new[] { GameStart.Child(prefab, "Tab-1") };
		screen.TabsButtons[0].AddComponent<UISprite>();
		screen.TabsPanels = new GameObject[0];

		screen.panelCars = Part<PanelUnlockCars>(prefab, "panelCars");
		On<CarEntryBehaviour>(screen.panelCars.carEntrySource);
		screen.panelScores = Part<PanelChallengeScores>(prefab, "panelScores");
		// Each On returns the wired component, so its template field gives the next object to
		// wire: the category template first, then the entry template inside it.
		On<ChallengeEntryBehaviour>(On<ChallengeCategoryBehaviour>(screen.panelScores.challengeCategorySource).challengeEntrySource);
		screen.panelCollectables = Part<PanelCollectables>(prefab, "panelCollectables");
		On<CollectableEntryBehaviour>(On<CollectablesCategoryBehaviour>(screen.panelCollectables.collectionCategorySource).collectableEntrySource);
		// The global category is wired too, since the test reads its progress label.
		On<CollectableEntryBehaviour>(On<CollectablesCategoryBehaviour>(screen.panelCollectables.collectionCategoryGloval).collectableEntrySource);
		screen.panelAchievements = Part<PanelAchievements>(prefab, "panelAchievements");
		AchievementsCategoryBehaviour achievements = On<AchievementsCategoryBehaviour>(screen.panelAchievements.achievementsCategorySource);
		On<AchievementEntryPanel>(achievements.achievementEntrySource);
		return prefab;
	}

	[Fact]
	public void ProgressScreenFillsItsTabsFromTheStoredState()
	{
		BootToTestMenu();
		Manager manager = Manager.Instance;
		manager.pnProgresPanel = ProgressPanelPrefab();
		GameObject collection = new GameObject("BaylonCollection");
		// Inactive so the list and its pieces are in place before the collection's components
		// start.
		collection.SetActive(false);
		CollectablesInfoList baylon = collection.AddComponent<CollectablesInfoList>();
		baylon.collectableType = Collectables.CollectableType.Baylon;
		baylon.collectablesList = new System.Collections.Generic.List<CollectablesInfo>();
		// Ids 1 and 2 give two pieces in the collection.
		for (int id = 1; id <= 2; id++)
		{
			CollectablesInfo piece = GameStart.Child(collection, "piece" + id).AddComponent<CollectablesInfo>();
			piece.collectableType = Collectables.CollectableType.Baylon;
			piece.collectableID = id;
			baylon.collectablesList.Add(piece);
		}
		collection.SetActive(true);
		// The counter holds only id 2, so one of the two pieces counts as collected and the global
		// label is expected as 1/2.
		manager.stats.collectablesCounter[Collectables.CollectableType.Baylon] = new System.Collections.Generic.List<int> { 2 };
		manager.collectablesCollection = new System.Collections.Generic.List<CollectablesInfoList> { baylon };
		// Empty zone lists, so only the single collection contributes to the counts.
		manager.collectablesZone1 = new System.Collections.Generic.List<CollectablesInfoList>();
		manager.collectablesZone2 = new System.Collections.Generic.List<CollectablesInfoList>();
		manager.collectablesZone3 = new System.Collections.Generic.List<CollectablesInfoList>();
		// One applied achievement is expected to give the General category 1/1 and a ticked entry.
		AchievementManager.Instance.ApplyAchivement(AchievementManager.Achievement.GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK);
		InfoCar trialPrize = manager.carsInfoPrefabs[2];
		// Car 2 becomes a bought trial reward; the first challenge category is then expected to
		// have its car button disabled.
		trialPrize.challegeRewardType = InfoCar.ChallengeRewardType.TRIAL;
		trialPrize.challangeExtension = new ChallangeInfoCarExtension { challangeKey = ChallangeKey.Trial };
		trialPrize.isBought = true;
		Press(GUIMenuButton.MenuButtonFunction.OpenProgressPanel);
		// Three frames to build the tabs, then no logged exception is allowed.
		Host.Run(3);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));

		UIAchievementsBehaviour screen = menu.pnProgressPanelReference.GetComponent<UIAchievementsBehaviour>();
		AchievementsCategoryBehaviour general = screen.panelAchievements.achievementsCategoryArray[0].GetComponent<AchievementsCategoryBehaviour>();
		Assert.Equal("General", general.achievementCategoryNameLabel.text);
		Assert.Equal("1/1", general.progressLabel.text);
		Assert.True(general.achievementEntrySource.GetComponent<AchievementEntryPanel>().tick.activeSelf);
		CollectablesCategoryBehaviour collectables = screen.panelCollectables.collectionCategoryGloval.GetComponent<CollectablesCategoryBehaviour>();
		Assert.Equal("1/2", collectables.progressLabel.text);
		Assert.Equal(3, screen.panelCars.carEntryArray.Length);
		Assert.NotEmpty(screen.panelScores.challengeCategoryArray);
		Assert.False(screen.panelScores.challengeCategoryArray[0].GetComponent<ChallengeCategoryBehaviour>().carButtonEnable);

		Press(GUIMenuButton.MenuButtonFunction.CloseProgressPanel);
		// Closing is expected to drop the menu's reference to the instantiated panel.
		Assert.Null(menu.pnProgressPanelReference);
	}
	[Fact]
	public void RefreshFriendListShowsTheSavedFriendsOnlineState()
	{
		BootToTestMenu();
		// Saved with false as its third argument, yet after the refresh the row is expected to
		// show the online status from the online user added next.
		Manager.Instance.networkFriends.friends.Add(new GaldaRa.Network.Friend("upidana", "Ana", false));
		PhotonStandIn.AddOnlineUser("upidana");
		GameObject entry = Host.CreatePrefab("friendEntry");
		Wire(entry.AddComponent<FriendEntry>());
		// The multiplayer panel object already exists in the menu; only its component and row
		// prefab are added here.
		GameObject panelObject = panels["pnMultiplayer"];
		MultiplayerPanel multiplayer = panelObject.AddComponent<MultiplayerPanel>();
		Wire(multiplayer);
		multiplayer.friendEntryPrefab = entry;
		Press(GUIMenuButton.MenuButtonFunction.GoToMultiplayerPanel);
		Manager.Instance.connection.Connect(true, false);
		// Up to 30 frames to reach the lobby; the refresh is pressed only after that.
		Assert.True(Host.RunUntil(() => Manager.Instance.networkManager.inLobby, 30));

		Press(GUIMenuButton.MenuButtonFunction.RefreshFriendList);
		Host.Run(5);
		// Assert.Single fails on zero or several rows, so the refresh must not duplicate the
		// friend.
		FriendEntry row = Assert.Single(multiplayer.grid.GetComponentsInChildren<FriendEntry>());
		Assert.Equal("Ana", row.name.text);
		Assert.True(row.onlineStatus.gameObject.activeSelf);
	}
}
