/*
 * Builds the store scene on demand and drives it from the menu or the game to check purchases,
 * packs, offers and navigation. StoreTest registers a factory that assembles the GUIStoreLogic
 * hierarchy whenever the store scene loads and points the store field at the new instance.
 * OpenStoreFromMenu boots the test menu, runs an optional preparation step, registers that factory
 * and opens the store or a pack store. Billing tests press BillingButtons, then either let the
 * purchase fail or complete it through PayFor, which hands a PurchaseEvent to the biller's
 * listeners. Results are read from Unibiller balances, settings and private widgets through
 * Widget.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The store scene (4, "4Store"), opened on top of the menu as the game opens it.
/// </summary>
public abstract class StoreTest : GameSceneTest
{
	/// <summary>
	/// Set each time the registered factory builds the store, so it refers to the store from the
	/// latest load.
	/// </summary>
	protected GUIStoreLogic store;

	/// <summary>
	/// One of the store screen's own [SerializeField] widgets.
	/// </summary>
	protected T Widget<T>(string name)
	{
		// Looks the field up on GUIStoreLogic, public or not, and casts it to T; for an unknown
		// name GetField returns null and the call throws.
		return (T)typeof(GUIStoreLogic).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(store);
	}

	/// <summary>
	/// The store scene, loaded on top of the current one.
	/// </summary>
	protected void RegisterStoreScene()
	{
		// The factory runs when the store scene loads; its root carries the name used to find and
		// destroy the store scene.
		Host.RegisterScene(Manager.SCENE_STORE, Manager.SCENE_STORE_NAME_FOR_DESTROY, delegate
		{
			GameObject root = new GameObject(Manager.SCENE_STORE_NAME_FOR_DESTROY);
			root.AddComponent<UIRoot>();
			GameObject logic = GameStart.Child(root, "GUIStoreLogic");
			// The logic object stays inactive until every field below is assigned, so the store's
			// activation callbacks see a complete screen.
			logic.SetActive(false);
			store = logic.AddComponent<GUIStoreLogic>();
			GameObject claim = GameStart.Child(logic, "btClaimDailyReward");
			store.btClaimDailyReward = claim.AddComponent<UISprite>();
			store.currentCars = new GameObject[3];
			store.spinner = new Transform[3];
			store.stopPointsCamera = new Transform[3];
			// Three slots, each with one spinner and one camera stop point.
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
			// Hooked after Wire(store) has run: when the transform tween finishes, the camera is
			// marked as no longer moving.
			EventDelegate.Add(store.tweenTransform.onFinished, new EventDelegate(delegate { store.SetIsCameraMoving(false); }));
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
	}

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
		// Registered after prepare, so preparation runs on the menu before the store factory
		// exists.
		RegisterStoreScene();
		if (pack != InfoCar.PurchasablePack.none)
		{
			menu.OpenPackStore(pack);
		}
		else
		{
			Press(GUIMenuButton.MenuButtonFunction.OpenStore);
		}
		// Three host steps let the store scene load and start.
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
		// 70 host steps pass before the video is requested; the reward then adds 75 credits.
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
			// Preparation on the menu adds a tagged main camera and replaces the car list with the
			// default car plus three pack3 cars, ids 20 to 22, the middle one already bought.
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
			pack[1].isBought = true;
		}, InfoCar.PurchasablePack.pack3);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
		for (int i = 0; i < 3; i++)
		{
			// The pack fills the three spinners in list order and starts on the middle car, id 21.
			Assert.Equal(20 + i, store.currentCars[i].GetComponent<InfoCar>().id);
		}
		Assert.Equal(21, store.currentCar.GetComponent<InfoCar>().id);
		Host.Run(60);
		// After UpDownArrow(1), the buy-car button is hidden.
		store.UpDownArrow(1);
		Host.Run(60);
		Assert.False(store.btBuyCar.gameObject.activeSelf);
		store.SelectCar(1);
		Host.Run(60);
		Assert.Equal(22, store.currentCar.GetComponent<InfoCar>().id);
		// Selecting past the last car keeps 22, so selection stops at the end rather than
		// wrapping; two steps back then reach 20.
		store.SelectCar(1);
		Assert.Equal(22, store.currentCar.GetComponent<InfoCar>().id);
		store.SelectCar(-1);
		Host.Run(60);
		store.SelectCar(-1);
		Assert.Equal(20, store.currentCar.GetComponent<InfoCar>().id);
	}

	[Fact]
	public void CarButtonColliderFollowsItsState()
	{
		GameObject button = new GameObject("carButton");
		button.AddComponent<BoxCollider>();
		button.AddComponent<UISprite>();
		CarButtonBehaviour car = button.AddComponent<CarButtonBehaviour>();
		car.ButtonSprite = button.GetComponent<UISprite>();
		// Init with true enables the collider; the call without the second argument disables it.
		car.Init("car_icon", true);
		Assert.True(button.GetComponent<BoxCollider>().enabled);
		car.Init("car_icon");
		Assert.False(button.GetComponent<BoxCollider>().enabled);
	}
}

public class StoreBillingTests : StoreTest
{
	/// <summary>
	/// The store that takes the payment, played by test code: the purchase counts and its event
	/// goes to the biller's listeners.
	/// </summary>
	private static void PayFor(string itemId)
	{
		// Marks the item paid, builds a receipt whose json field names the product, then raises
		// the biller's private purchase-complete event with a PurchaseEvent made through its
		// non-public constructor.
		PaidPurchases.MarkPaid(itemId);
		PurchasableItem item = Unibiller.GetPurchasableItemById(itemId);
		string json = "{\"productId\":\"" + itemId + "\",\"orderId\":\"test\"}";
		string receipt = GaldaRa.Utils.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "json", json }, { "signature", "test" } });
		ConstructorInfo create = typeof(Unibill.PurchaseEvent).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0];
		Unibill.PurchaseEvent purchase = (Unibill.PurchaseEvent)create.Invoke(new object[] { item, receipt, "test" });
		MulticastDelegate listeners = (MulticastDelegate)typeof(Unibill.Unibiller).GetField("onPurchaseCompleteEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		// The listeners run synchronously, so the effects can be asserted as soon as PayFor
		// returns.
		listeners.DynamicInvoke(purchase);
	}

	private void Buy(BillingManager.InAppProduct product)
	{
		GameObject button = new GameObject("bt" + product);
		button.AddComponent<BillingButton>().product = product;
		// Clicking a BillingButton for the product starts the purchase.
		button.SendMessage("OnClick");
	}

	private void WithProducts()
	{
		// Gives the manager the loading panel prefab that purchases show, and maps the MiniPack
		// product to the minipack id.
		Manager.Instance.pnLoadingPurchase = Host.CreatePrefab("pnLoadingPurchase");
		Manager.Instance.billingManager.miniPackId = "minipack";
	}

	[Fact]
	public void UnpaidPurchaseSaysSoAndGrantsNothing()
	{
		OpenStoreFromMenu(WithProducts);
		decimal credits = Unibiller.GetCurrencyBalance("credits");
		Buy(BillingManager.InAppProduct.MiniPack);
		// The loading panel appears as soon as the purchase starts.
		Assert.NotNull(Manager.Instance.currentLoadingPurchasePanel);
		Host.Run(3);
		Assert.True(Widget<UIPanel>("pnInfoPurchaseFailed").gameObject.activeSelf);
		Assert.Equal(credits, Unibiller.GetCurrencyBalance("credits"));
		// == null is used instead of Assert.Null because Unity's overloaded equality treats a
		// destroyed panel as null while the reference is still set.
		Assert.True(Manager.Instance.currentLoadingPurchasePanel == null);
	}

	[Fact]
	public void PaidCreditPackIsCreditedAndShown()
	{
		OpenStoreFromMenu(WithProducts);
		decimal credits = Unibiller.GetCurrencyBalance("credits");
		Buy(BillingManager.InAppProduct.MiniPack);
		// PayFor completes the purchase that Buy started; the credits, the quantity label and the
		// revenue event all follow from it.
		PayFor("minipack");
		Assert.Equal(credits + BillingManager.MINI_PACK_AMOUNT, Unibiller.GetCurrencyBalance("credits"));
		Assert.Equal(BillingManager.MINI_PACK_AMOUNT.ToString(), Widget<UILabel>("lbQuantity").text);
		Assert.Equal("minipack", Amplitude.Instance.revenues[Amplitude.Instance.revenues.Count - 1].productId);
	}

	[Fact]
	public void RestoreWithNothingBoughtRestoresNothing()
	{
		OpenStoreFromMenu();
		Press(GUIMenuButton.MenuButtonFunction.RestorePurchases);
		Host.Run(3);
		// Restoring with nothing bought shows the restored message but turns no ads off and counts
		// no removeads purchase.
		Assert.Equal("Your purchases have been restored.", store.lbInfoTitle.text);
		Assert.False(Manager.Instance.ads.disabledAds);
		Assert.Equal(0, Unibiller.GetPurchaseCount("removeads"));
	}

	[Fact]
	public void CarIsBoughtWithCreditsOnlyWhenThereAreEnough()
	{
		OpenStoreFromMenu();
		store.currentCar = Manager.Instance.carsInfoPrefabs[1].gameObject;
		// The message says 3500 more are needed, so the price is balance + 3500; after crediting
		// 4000, balance + 4000 − (balance + 3500) leaves 500.
		store.BuyThisCar();
		Assert.True(Widget<Component>("pnPurchaseInfo").gameObject.activeSelf);
		Assert.Equal("You need 3500 more credits.", Widget<UILabel>("lbPurchaseInfo").text);
		Assert.False(Manager.Instance.carsInfoPrefabs[1].isBought);
		Unibiller.CreditBalance("credits", 4000);
		store.BuyThisCar();
		Assert.True(Manager.Instance.carsInfoPrefabs[1].isBought);
		Assert.Equal(500m, Unibiller.GetCurrencyBalance("credits"));
	}

	[Fact]
	public void LeavingTheStoreGoesBackToTheMenu()
	{
		OpenStoreFromMenu();
		GameObject menuRoot = GameObject.Find("UI Root");
		// While the store is open, the menu's UI Root is not found.
		Assert.Null(menuRoot);
		GameObject back = new GameObject("btBack");
		back.AddComponent<GUIStoreButton>().function = GUIStoreButton.StoreButtonFunction.ExitStore;
		back.SendMessage("OnClick");
		Host.Run(2);
		Assert.Null(GameObject.Find(Manager.SCENE_STORE_NAME_FOR_DESTROY));
		Assert.NotNull(GameObject.Find("UI Root"));
		// Leaving clears storeAlreadyLoaded and hands the current GUI logic back to the menu, so
		// the store can be opened again.
		Assert.False(Manager.Instance.storeInitData.storeAlreadyLoaded);
		Assert.Same(menu, Manager.Instance.guiCurrentLogic);

		Press(GUIMenuButton.MenuButtonFunction.OpenStore);
		Host.Run(3);
		Assert.NotNull(GameObject.Find(Manager.SCENE_STORE_NAME_FOR_DESTROY));
		// On reopening, the starter pack panel is up; the first back key closes only that panel
		// and the second closes the store.
		Assert.True(store.pnStarterPack.gameObject.activeSelf);
		BackKey();
		Assert.False(store.pnStarterPack.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find(Manager.SCENE_STORE_NAME_FOR_DESTROY));
		BackKey();
		Assert.Null(GameObject.Find(Manager.SCENE_STORE_NAME_FOR_DESTROY));
	}
	[Fact]
	public void PaidStarterPackGivesCreditsTurnsAdsOffAndEndsTheOffer()
	{
		OpenStoreFromMenu();
		decimal credits = Unibiller.GetCurrencyBalance("credits");
		Buy(BillingManager.InAppProduct.StarterPack);
		PayFor("starterpack");
		// The paid starter pack marks the offer bought or ended, adds its credits, turns ads off
		// and shows the bought panel.
		Assert.True(SettingsManager.GetStarterPackBoughtOrEnded());
		Assert.Equal(credits + BillingManager.STARTER_PACK_REWARD, Unibiller.GetCurrencyBalance("credits"));
		Assert.True(Manager.Instance.ads.disabledAds);
		Assert.True(Widget<UIPanel>("pnStarterPackBought").gameObject.activeSelf);
	}

	[Fact]
	public void StarterPackCountsDownAndEndsAfterItsHours()
	{
		OpenStoreFromMenu(WithProducts);
		Host.Run(3);
		// The countdown starts just under 72 hours.
		Assert.StartsWith("71:59:", Widget<UILabel>("lbCounterofferStore").text);
		Assert.False(SettingsManager.GetStarterPackBoughtOrEnded());

		// Moves the stored start of the offer 73 hours back, past that countdown, as a DateTime
		// binary string, and saves it before the host reset so the reboot reads it.
		PlayerPrefs.SetString("starterlocaltime", System.DateTime.Now.AddHours(-73).ToBinary().ToString());
		PlayerPrefs.Save();
		Host.Reset();
		OpenStoreFromMenu(WithProducts);
		Host.Run(3);
		Assert.True(SettingsManager.GetStarterPackBoughtOrEnded());
		Assert.False(Widget<UIPanel>("pnStarterPack").gameObject.activeSelf);
	}
	[Fact]
	public void PackIsBoughtWithCreditsOnlyWhenThereAreEnough()
	{
		OpenStoreFromMenu();
		InfoCar packed = Manager.Instance.carsInfoPrefabs[2];
		store.currentPack = packed.purchasablePack;
		// Same arithmetic as for the car: 5500 short, then 6000 credited, leaves 500; the bought
		// pack counts once in the stats.
		store.BuyThisPack();
		Assert.Equal("You need 5500 more credits.", Widget<UILabel>("lbPurchaseInfo").text);
		Assert.False(packed.isBought);
		Unibiller.CreditBalance("credits", 6000);
		store.BuyThisPack();
		Assert.True(packed.isBought);
		Assert.Equal(500m, Unibiller.GetCurrencyBalance("credits"));
		Assert.Equal(1, Manager.Instance.stats.GetNumPacksBought());
	}

	[Fact]
	public void StarterPackDoorOpensWhenDraggedPastTheBottom()
	{
		OpenStoreFromMenu();
		GameObject doorObject = new GameObject("door");
		// Built inactive so Wire can set its fields before activation, which ties door.root to the
		// menu's door panel.
		doorObject.SetActive(false);
		doorObject.AddComponent<Rigidbody2D>();
		doorObject.AddComponent<BoxCollider2D>();
		DoorStarterPack door = doorObject.AddComponent<DoorStarterPack>();
		Wire(door);
		doorObject.SetActive(true);
		Assert.Same(door.root, menu.pnDoor);

		// Dragging makes the body kinematic.
		doorObject.SendMessage("OnDrag", new Vector2(0f, 20f));
		Assert.True(doorObject.GetComponent<Rigidbody2D>().isKinematic);
		GameObject bottom = new GameObject("TriggerBot");
		// Exiting the TriggerBot trigger is what opens the door: after the host runs, the door has
		// moved above 1000 and its root panel is hidden.
		doorObject.SendMessage("OnTriggerExit2D", bottom.AddComponent<BoxCollider2D>());
		Host.Run(12, 100f);
		Assert.True(doorObject.transform.localPosition.y > 1000f);
		Assert.False(door.root.gameObject.activeSelf);
	}
	[Fact]
	public void OfferWidgetsShowTheirProductsCreditsAndPrice()
	{
		OpenStoreFromMenu(WithProducts);
		GameObject offerObject = new GameObject("offer");
		offerObject.SetActive(false);
		RecommendedOffer offer = offerObject.AddComponent<RecommendedOffer>();
		Wire(offer);
		// billingButton is private, so the child button is set by reflection before activation.
		typeof(RecommendedOffer).GetField("billingButton", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(offer, GameStart.Child(offerObject, "btBuy").AddComponent<BillingButton>());
		offer.recommendedOffer = BillingManager.InAppProduct.MiniPack;
		offerObject.SetActive(true);
		// Once enabled, the offer shows the MiniPack credit amount.
		Assert.Equal(BillingManager.MINI_PACK_AMOUNT.ToString(), ((UILabel)typeof(RecommendedOffer).GetField("lbRecommendedOfferCredits", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(offer)).text);

		GameObject known = new GameObject("price");
		known.AddComponent<UILabel>();
		known.AddComponent<LocalizedPriceForElement>().product = BillingManager.InAppProduct.MiniPack;
		GameObject unknown = new GameObject("noPrice");
		unknown.AddComponent<UILabel>();
		// After two host steps, a price element for None has hidden itself while the MiniPack one
		// stays visible.
		unknown.AddComponent<LocalizedPriceForElement>().product = BillingManager.InAppProduct.None;
		Host.Run(2);
		Assert.True(known.activeSelf);
		Assert.False(unknown.activeSelf);
	}
}

public class GameStoreTests : StoreTest
{
	[Fact]
	public void PurchaseAndRestoreFromTheMenuShowTheirResultInTheStore()
	{
		BootToTestMenu();
		RegisterStoreScene();
		// No PayFor follows, so the remove-ads purchase fails and the store opens with the failure
		// message and no loading panel.
		Press(GUIMenuButton.MenuButtonFunction.RemoveAds);
		Host.Run(3);
		Assert.True(Manager.Instance.currentLoadingPurchasePanel == null);
		Assert.Equal("The purchase failed.", store.lbInfoTitle.text);
		store.ExitStore();
		Host.Run(2);
		// After leaving the store, restoring from the menu opens it again with the restored
		// message.
		Press(GUIMenuButton.MenuButtonFunction.RestorePurchases);
		Host.Run(3);
		Assert.Equal("Your purchases have been restored.", store.lbInfoTitle.text);
	}


	[Fact]
	public void FailedPurchaseInTheGameOpensTheStoreWithTheMessageOverThePause()
	{
		StartGame();
		RegisterStoreScene();
		GameObject pause = new GameObject("btPause");
		pause.AddComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.Pause;
		pause.SendMessage("OnClick");
		// A failed purchase in the paused game loads the store over it, records the game as the
		// last scene and hides the pause panel; leaving the store brings the pause panel back.
		gui.PurchaseFailed(null);
		Host.Run(3);
		Assert.NotNull(GameObject.Find(Manager.SCENE_STORE_NAME_FOR_DESTROY));
		Assert.Equal(Manager.SCENE_GAME, Manager.Instance.storeInitData.lastSceneLoaded);
		Assert.False(gui.pnPause.gameObject.activeSelf);
		Assert.Equal("The purchase failed.", store.lbInfoTitle.text);
		Assert.Equal("Check your internet connection.", store.lbInfoText.text);

		store.ExitStore();
		Host.Run(2);
		Assert.True(gui.pnPause.gameObject.activeSelf);
	}
}
