using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The store scene (4, "4Store"), opened on top of the menu as the game opens it.
/// </summary>
public abstract class StoreTest : GameSceneTest
{
	protected GUIStoreLogic store;

	/// <summary>
	/// Opens the store from the menu, or its pack store when a pack is given; prepare runs on the
	/// menu first.
	/// </summary>
	protected void OpenStoreFromMenu(Action prepare = null, InfoCar.PurchasablePack pack = InfoCar.PurchasablePack.none)
	{
		BootToTestMenu();
		if (prepare != null)
		{
			prepare();
		}
		Host.RegisterScene(Manager.SCENE_STORE, Manager.SCENE_STORE_NAME_FOR_DESTROY, delegate
		{
			GameObject root = new GameObject(Manager.SCENE_STORE_NAME_FOR_DESTROY);
			root.AddComponent<UIRoot>();
			GameObject logic = GameStart.Child(root, "GUIStoreLogic");
			logic.SetActive(false);
			store = logic.AddComponent<GUIStoreLogic>();
			GameObject claim = GameStart.Child(logic, "btClaimDailyReward");
			store.btClaimDailyReward = claim.AddComponent<UISprite>();
			store.currentCars = new GameObject[3];
			store.spinner = new Transform[3];
			store.stopPointsCamera = new Transform[3];
			for (int slot = 0; slot < 3; slot++)
			{
				store.spinner[slot] = GameStart.Child(logic, "spinner" + slot).transform;
				store.stopPointsCamera[slot] = GameStart.Child(logic, "stop" + slot).transform;
			}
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
		if (pack != InfoCar.PurchasablePack.none)
		{
			menu.OpenPackStore(pack);
		}
		else
		{
			Press(GUIMenuButton.MenuButtonFunction.OpenStore);
		}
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

public class StorePackTests : StoreTest
{
	[Fact]
	public void PackOfCarsAllSoldForCreditsIsShownOnTheSpinners()
	{
		OpenStoreFromMenu(delegate
		{
			GameObject camera = new GameObject("MainCamera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			InfoCar[] pack = new InfoCar[3];
			for (int i = 0; i < 3; i++)
			{
				pack[i] = CarPrefab("Car_Pack" + i, 20 + i).GetComponent<InfoCar>();
				pack[i].purchasablePack = InfoCar.PurchasablePack.pack3;
				pack[i].purchasable = true;
			}
			Manager.Instance.carsInfoPrefabs = new[] { Manager.Instance.carsInfoPrefabs[0], pack[0], pack[1], pack[2] };
		}, InfoCar.PurchasablePack.pack3);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(20 + i, store.currentCars[i].GetComponent<InfoCar>().id);
		}
	}

	[Fact]
	public void CarButtonColliderFollowsItsState()
	{
		GameObject button = new GameObject("carButton");
		button.AddComponent<BoxCollider>();
		button.AddComponent<UISprite>();
		CarButtonBehaviour car = button.AddComponent<CarButtonBehaviour>();
		car.ButtonSprite = button.GetComponent<UISprite>();
		car.Init("car_icon", true);
		Assert.True(button.GetComponent<BoxCollider>().enabled);
		car.Init("car_icon");
		Assert.False(button.GetComponent<BoxCollider>().enabled);
	}
}
