/*
 * Boots into a test menu, then checks that an achievement pays its credits once, shows a
 * "pnAchievement(Clone)" panel that is gone after the host runs on, and raises its category's
 * completion event. Further tests show that a category badge hides when its category completes and
 * leaves the event along with its scene, that MULTIPLAYER needs both of its achievements, and that
 * the menu's achievements panel lists the GENERAL entry. AchievementsList assembles that panel and
 * its row prefab from named child objects. Between steps the tests advance the host with
 * Host.Frame or Host.Run, so that queued work can take place.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AchievementTests : MenuTest
{
	[Fact]
	public void AchievementIsGrantedOnceWithItsMoneyPanelAndCategory()
	{
		BootToTestMenu();
		AchievementManager achievements = AchievementManager.Instance;
		List<AchievementManager.AchievementCategory> completed = new List<AchievementManager.AchievementCategory>();
		// Subscribing the list's Add records each category the event raises, in order, so the
		// check below proves exactly one GENERAL completion.
		achievements.AchievementCategoryCompleted += completed.Add;
		// The balance is read first so that the reward is checked as a difference of 500, whatever
		// the starting credits.
		decimal credits = Unibiller.GetCurrencyBalance("credits");

		Assert.True(achievements.ApplyAchivement(AchievementManager.Achievement.GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK));
		Assert.Equal(1, SettingsManager.GetAchievement(AchievementManager.Achievement.GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK.ToString()));
		Assert.Equal(credits + 500, Unibiller.GetCurrencyBalance("credits"));
		Assert.NotNull(GameObject.Find("pnAchievement(Clone)"));
		// One achievement is enough here to complete GENERAL, which the panel test below also
		// shows: the list holds a single GENERAL entry.
		Assert.Equal(new[] { AchievementManager.AchievementCategory.GENERAL }, completed);
		Assert.True(achievements.IsCategoryCompleted(AchievementManager.AchievementCategory.GENERAL));

		// A second grant of the same achievement returns false and, as the next line checks, pays
		// nothing more.
		Assert.False(achievements.ApplyAchivement(AchievementManager.Achievement.GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK));
		Assert.Equal(credits + 500, Unibiller.GetCurrencyBalance("credits"));
		Host.Run(5, 1f);
		// After the host has run on, the achievement panel clone must no longer be found.
		Assert.Null(GameObject.Find("pnAchievement(Clone)"));
	}

	[Fact]
	public void ACategoryBadgeHidesWhenItsCategoryCompletesAndLeavesWithItsScene()
	{
		BootToTestMenu();
		AchievementManager achievements = AchievementManager.Instance;
		// The first badge belongs to the scene that is about to be replaced by loading the menu
		// scene.
		DisableAchievementCategoryCompleted leaving = new GameObject("badge").AddComponent<DisableAchievementCategoryCompleted>();
		Host.Frame();
		Application.LoadLevel(Manager.SCENE_MENU);
		Host.Run(3);
		DisableAchievementCategoryCompleted badge = new GameObject("badge").AddComponent<DisableAchievementCategoryCompleted>();
		badge.categoryToCheck = AchievementManager.AchievementCategory.MULTIPLAYER;
		// One frame passes before any grant, so the new badge has started before its category
		// completes.
		Host.Frame();
		achievements.ApplyAchivement(AchievementManager.Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND);
		achievements.ApplyAchivement(AchievementManager.Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND_FULL_ROOM);
		// Together the two grants complete MULTIPLAYER, as the next test shows, so the badge
		// watching that category must have deactivated itself.
		Assert.False(badge.gameObject.activeSelf);
		// From outside the class, code can only add or remove an event's handlers; a field-like
		// event's delegate sits in a private instance field of the same name, which reflection
		// reads here.
		System.Delegate handlers = (System.Delegate)typeof(AchievementManager).GetField("AchievementCategoryCompleted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(achievements);
		// The badge that left with the old scene must no longer be a handler target, or the event
		// would keep calling a gone object.
		Assert.DoesNotContain(handlers.GetInvocationList(), handler => handler.Target == (object)leaving);
	}

	[Fact]
	public void OneMultiplayerAchievementLeavesItsCategoryOpen()
	{
		BootToTestMenu();
		AchievementManager achievements = AchievementManager.Instance;
		// Only the first of the two MULTIPLAYER achievements is granted here, so the category must
		// stay open until the second one is granted.
		Assert.True(achievements.ApplyAchivement(AchievementManager.Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND));
		Assert.False(achievements.IsCategoryCompleted(AchievementManager.AchievementCategory.MULTIPLAYER));
		Assert.True(achievements.ApplyAchivement(AchievementManager.Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND_FULL_ROOM));
		Assert.True(achievements.IsCategoryCompleted(AchievementManager.AchievementCategory.MULTIPLAYER));
	}

	/// <summary>
	/// The achievements list on a panel, with its row prefab, as the scenes hold it.
	/// </summary>
	internal static AchievementsPanel AchievementsList(GameObject panel)
	{
		// Each part is a component added to a child object fetched by name, and the row prefab
		// carries the description, money, pending, tick and background parts that the panel fills
		// for each achievement.
		AchievementsPanel list = panel.AddComponent<AchievementsPanel>();
		list.grid = GameStart.Child(panel, "grid").AddComponent<UIGrid>();
		list.scrollView = GameStart.Child(panel, "scroll").AddComponent<UIScrollView>();
		list.achievementCategoryLocalize = GameStart.Child(panel, "lbCategory").AddComponent<UILocalize>();
		GameObject entry = Host.CreatePrefab("achievementEntry");
		AchievementEntryPanel row = entry.AddComponent<AchievementEntryPanel>();
		row.description = GameStart.Child(entry, "lbDescription").AddComponent<UILabel>();
		row.descriptionLocalize = row.description.gameObject.AddComponent<UILocalize>();
		row.moneyAmount = GameStart.Child(entry, "lbMoney").AddComponent<UILabel>();
		row.pending = GameStart.Child(entry, "pending");
		row.tick = GameStart.Child(entry, "tick");
		row.backgroundEntry = GameStart.Child(entry, "background").AddComponent<UIWidget>();
		list.achievementEntryPrefab = entry;
		return list;
	}

	[Fact]
	public void MenuAchievementPanelListsTheGeneralAchievements()
	{
		BootToTestMenu();
		GameObject panel = new GameObject("pnAchievements");
		// The panel starts inactive, so its active state below shows the open button's effect.
		panel.SetActive(false);
		AchievementsPanel list = AchievementsList(panel);
		menu.pnAchievements = panel;

		Press(GUIMenuButton.MenuButtonFunction.OpenAchievementPanel);
		Assert.True(panel.activeSelf);
		// Exactly one row exists: the screenshot achievement with its 500 reward, still pending
		// because this test has granted nothing.
		AchievementEntryPanel shown = Assert.Single(list.grid.GetComponentsInChildren<AchievementEntryPanel>());
		Assert.Equal("screenshot_car_facebook", shown.descriptionLocalize.key);
		Assert.Equal("500", shown.moneyAmount.text);
		Assert.True(shown.pending.activeSelf);
		Press(GUIMenuButton.MenuButtonFunction.CloseAchievementPanel);
		// The close button deactivates the same panel again.
		Assert.False(panel.activeSelf);
	}
}
