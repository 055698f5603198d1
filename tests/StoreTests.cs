using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The store scene (4, "4Store"), opened on top of the menu as the game opens it.
/// </summary>
public abstract class StoreTest : GameSceneTest
{
	protected GUIStoreLogic store;

	protected void OpenStoreFromMenu()
	{
		BootToTestMenu();
		Host.RegisterScene(Manager.SCENE_STORE, Manager.SCENE_STORE_NAME_FOR_DESTROY, delegate
		{
			GameObject root = new GameObject(Manager.SCENE_STORE_NAME_FOR_DESTROY);
			root.AddComponent<UIRoot>();
			GameObject logic = GameStart.Child(root, "GUIStoreLogic");
			logic.SetActive(false);
			store = logic.AddComponent<GUIStoreLogic>();
			GameObject claim = GameStart.Child(logic, "btClaimDailyReward");
			store.btClaimDailyReward = claim.AddComponent<UISprite>();
			claim.AddComponent<TweenColor>();
			claim.AddComponent<TweenScale>();
			Wire(store);
			store.backButton = GameStart.Child(logic, "backButton").AddComponent<BackButtonStore>();
			store.dailyRewardLogic = logic.AddComponent<DailyRewardLogic>();
			store.dailyRewardSprites = new UIDailyRewardSpriteLogic[5];
			for (int day = 0; day < 5; day++)
			{
				GameObject slot = GameStart.Child(logic, "day" + day);
				slot.AddComponent<UISprite>();
				slot.AddComponent<TweenColor>();
				store.dailyRewardSprites[day] = slot.AddComponent<UIDailyRewardSpriteLogic>();
				Wire(store.dailyRewardSprites[day]);
			}
			logic.SetActive(true);
		});
		Press(GUIMenuButton.MenuButtonFunction.OpenStore);
		Host.Run(3);
	}
}

public class StoreVideoTests : StoreTest
{
	[Fact]
	public void RewardedVideoInTheStorePaysItsCredits()
	{
		OpenStoreFromMenu();
		Assert.Same(store, Manager.Instance.guiStoreLogic);
		Host.Run(70);
		decimal credits = Unibiller.GetCurrencyBalance("credits");
		store.ShowVideoRewardForCredits();
		Assert.Equal(credits + 75, Unibiller.GetCurrencyBalance("credits"));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}
}
