/*
 * Tests for the main menu that build a menu scene in code, drive it with simulated button taps and
 * check which panels are active, what was saved and what the Manager singleton holds. MenuTest
 * sets up each test: BootToTestMenu registers a scene builder that creates the UI root, the panels
 * and a three-car garage, then boots into it. Press is how every test acts on the menu. It creates
 * a temporary GUIMenuButton, sends it the same OnClick message an NGUI tap would, and advances one
 * frame. MenuTests then covers one area per test: navigation, remote configuration, the starter
 * pack, interstitial timing, play modes, the garage, consent, store loading and the multiplayer
 * entry panels.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene as its scripts expect it: the panels of GUIMenuLogic under the UI root, a garage
/// with three cars (the free first one, one sold for credits, one of a pack) and the consent panel.
/// </summary>
public abstract class MenuTest : HostTest
{
	/// <summary>
	/// The GUIMenuLogic that the scene builder adds on each boot; it is replaced whenever the menu
	/// scene is built again.
	/// </summary>
	protected GUIMenuLogic menu;
	/// <summary>
	/// Maps each panel's name to the object the scene builder created. The builder overwrites the
	/// entries on every build, so after a scene reload the dictionary points at the new objects.
	/// </summary>
	protected readonly Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();

	/// <summary>
	/// Passing false leaves the consent flag unset, so the menu puts up the consent panel. Passing
	/// true marks consent as already shown before boot, so no consent panel appears.
	/// </summary>
	protected void BootToTestMenu(bool consentGiven = true)
	{
		if (consentGiven)
		{
			// Must be written before BootToMenu, because the menu reads this flag while it starts.
			ObscuredPrefs.SetBool(Manager.COPPA_ALREADY_SHOWED, true);
		}
		BootToMenu(RegisterTestMenu);
		// The extra frames let the menu's start-up work finish, such as its first panel choice and
		// any starter pack offer, before the test asserts.
		Host.Run(3);
	}

	/// <summary>
	/// Sets up the prefabs and the menu scene builder. The garage ends up with three cars: the
	/// Manager's existing first car (id 1 in the tests), a credit-sold car (id 2) and a pack car
	/// (id 3).
	/// </summary>
	private void RegisterTestMenu()
	{
		InfoCar sold = CarPrefab("Car_Sold", 2);
		// Marks id 2 as sold for credits; the garage test buys it for 3500 of 5000 credits.
		sold.purchasable = true;
		InfoCar packed = CarPrefab("Car_Pack", 3);
		// Ties id 3 to pack2, so trying to buy it opens the store on that pack rather than
		// spending credits.
		packed.purchasablePack = InfoCar.PurchasablePack.pack2;
		GameObject consent = Host.CreatePrefab("pnCoppa");
		consent.AddComponent<CoppaPanel>();

		// This delegate runs each time the menu scene is loaded, including after
		// Application.LoadLevel in a test, so everything below is rebuilt fresh every time.
		Host.RegisterScene(Manager.SCENE_MENU, "1Menu", delegate
		{
			Manager manager = Manager.Instance;
			// Keeps the Manager's first car at index 0 and appends the two test cars. The garage's
			// NextCar step and the CarButtonInfo arrayPos of 2 both index into this array.
			manager.carsInfoPrefabs = new InfoCar[] { manager.carsInfoPrefabs[0], sold, packed };
			GameObject uiRoot = new GameObject("UI Root");
			uiRoot.AddComponent<UIRoot>();
			GameObject logic = GameStart.Child(uiRoot, "Menu");
			menu = logic.AddComponent<GUIMenuLogic>();
			// Each name must match a public field of GUIMenuLogic exactly. GetField returns null
			// for an unknown name, and the SetValue call below would then throw.
			foreach (string name in new[] { "pnMenu", "pnGameMode", "pnExit", "pnRate", "pnMoreGames", "pnPolicy", "pnScreenshot", "pnOffers", "pnPurchaseInfo", "pnCompleteTask", "pnStarterPack", "pnBuyCar", "pnMultiplayer", "pnConnecting" })
			{
				panels[name] = GameStart.Child(uiRoot, name);
				// Every panel starts hidden, so Shown reports only what the menu logic itself
				// turns on.
				panels[name].SetActive(false);
				typeof(GUIMenuLogic).GetField(name).SetValue(menu, panels[name]);
			}
			GameObject notification = GameStart.Child(uiRoot, "pnMultiplayerNotification");
			menu.pnMultiplayerNotification = notification.AddComponent<MultiplayerNotificationPanel>();
			menu.pnMultiplayerNotification.lbMessage = GameStart.Child(notification, "lbMessage").AddComponent<UILabel>();
			menu.pnMultiplayerNotification.btButton = GameStart.Child(notification, "btButton").AddComponent<GUIMenuButton>();
			menu.pnSelectCar = GameStart.Child(uiRoot, "pnSelectCar").AddComponent<UIPanel>();
			menu.rateButton = GameStart.Child(uiRoot, "btRate").AddComponent<UIButton>();
			GameObject row = GameStart.Child(GameStart.Child(uiRoot, "checklist"), "row");
			GameStart.Child(row, "spTick").AddComponent<UISprite>();
			GameStart.Child(row, "lbDescription").AddComponent<UILabel>();
			// The checklist row is an inactive template holding a tick sprite and a description
			// label.
			row.SetActive(false);
			menu.coChallangeChk = row.AddComponent<UIWidget>();
			menu.carPosition = GameStart.Child(uiRoot, "carPosition").transform;
			// The garage test expects the shown car at exactly this position, which proves the car
			// is placed at carPosition.
			menu.carPosition.position = new Vector3(5f, 0f, 0f);
			menu.coppaPanelPrefab = consent;
		});
	}

	/// <summary>
	/// Registers the prefab as an asset under idName so the game can load it by that name. It
	/// returns the InfoCar so the caller can mark it purchasable or part of a pack.
	/// </summary>
	private static InfoCar CarPrefab(string idName, int id)
	{
		GameObject car = Host.CreatePrefab(idName);
		InfoCar info = car.AddComponent<InfoCar>();
		info.idName = idName;
		info.id = id;
		Host.RegisterAsset(idName, car);
		return info;
	}

	/// <summary>
	/// A tap on a menu button, as NGUI sends it.
	/// </summary>
	protected void Press(GUIMenuButton.MenuButtonFunction function)
	{
		// The object is named after the function only for readability; the menu reacts to the
		// function field, not the name.
		GameObject button = new GameObject("bt" + function);
		button.AddComponent<GUIMenuButton>().function = function;
		button.SendMessage("OnClick");
		// Destroy takes effect at the end of the frame, and the Host.Frame that follows both
		// removes the button and runs any work the click queued.
		UnityEngine.Object.Destroy(button);
		Host.Frame();
	}

	/// <summary>
	/// Reads activeSelf, so a panel whose parent is hidden still counts as shown. Only names
	/// registered by the scene builder are valid; any other name throws KeyNotFoundException.
	/// </summary>
	protected bool Shown(string panel)
	{
		return panels[panel].activeSelf;
	}
}

public class MenuTests : MenuTest
{
	/// <summary>
	/// Walks through the panel buttons, checking that each one swaps the previous panel for its
	/// own. RateYes records a rating of 1 and returns to the menu, and ExitYes asks the host to
	/// quit.
	/// </summary>
	[Fact]
	public void NavigationButtonsShowOnePanelAtATime()
	{
		BootToTestMenu();
		Assert.True(Shown("pnMenu"));
		Press(GUIMenuButton.MenuButtonFunction.GameModePanel);
		Assert.True(Shown("pnGameMode") && !Shown("pnMenu"));
		Press(GUIMenuButton.MenuButtonFunction.GoToMenuFromGameMode);
		Assert.True(Shown("pnMenu") && !Shown("pnGameMode"));
		Press(GUIMenuButton.MenuButtonFunction.MoreGames);
		Assert.True(Shown("pnMoreGames") && !Shown("pnMenu"));
		Press(GUIMenuButton.MenuButtonFunction.RatePanel);
		Assert.True(Shown("pnRate"));
		Press(GUIMenuButton.MenuButtonFunction.RateYes);
		Assert.Equal(1, SettingsManager.GetRate());
		Assert.True(Shown("pnMenu") && !Shown("pnRate"));
		Press(GUIMenuButton.MenuButtonFunction.ShowExit);
		Assert.True(Shown("pnExit"));
		Assert.False(Host.QuitRequested);
		Press(GUIMenuButton.MenuButtonFunction.ExitYes);
		Assert.True(Host.QuitRequested);
	}

	/// <summary>
	/// Rewrites the sample configuration text before boot. The replaced text must match the sample
	/// exactly, or the flag stays true and both asserts fail.
	/// </summary>
	[Fact]
	public void RateButtonIsHiddenWhenTheConfigurationTurnsRatingOff()
	{
		// The environment variable points the configuration download at a local folder that holds
		// the edited sample.
		Environment.SetEnvironmentVariable("S3_STANDIN_DIR", ConfigFolder(SampleConfig().Replace("\"enable_rate_us\": true", "\"enable_rate_us\": false")));
		BootToTestMenu();
		Assert.False(Manager.Instance.remoteConfiguration.enableRateUs);
		Assert.False(menu.rateButton.gameObject.activeSelf);
	}

	/// <summary>
	/// The starter pack's start time is stored as a DateTime.ToBinary string, 73 hours in the past.
	/// The test expects that age to be past the offer's countdown, so the menu neither shows the
	/// panel nor flags it active.
	/// </summary>
	[Fact]
	public void StarterPackOfferIsNotShownOnceItsCountdownHasRunOut()
	{
		PlayerPrefs.SetString("starterlocaltime", DateTime.Now.AddHours(-73).ToBinary().ToString());
		BootToTestMenu();
		Assert.False(Shown("pnStarterPack"));
		Assert.False(Manager.Instance.starterPackPanelIsActive);
	}

	/// <summary>
	/// The first GoToGame shows one interstitial. After 180 more one-second steps a second GoToGame
	/// shows none. After 1700 further seconds (1880 in all) the next one shows an ad, so the
	/// configured gap falls between 180 and 1880 seconds.
	/// </summary>
	[Fact]
	public void GoToGameAdWaitsTheConfiguredTimeSinceTheLastAd()
	{
		BootToTestMenu();
		int shown = AdsTests.InterstitialsShown();
		Press(GUIMenuButton.MenuButtonFunction.GoToGame);
		Assert.Equal(shown + 1, AdsTests.InterstitialsShown());
		// Reloading the menu scene rebuilds the panels, so the next Press acts on a fresh menu as
		// the player would after a game.
		Application.LoadLevel(Manager.SCENE_MENU);
		Host.Run(180, 1f);
		Press(GUIMenuButton.MenuButtonFunction.GoToGame);
		Assert.Equal(shown + 1, AdsTests.InterstitialsShown());
		Application.LoadLevel(Manager.SCENE_MENU);
		Host.Run(1700, 1f);
		Press(GUIMenuButton.MenuButtonFunction.GoToGame);
		Assert.Equal(shown + 2, AdsTests.InterstitialsShown());
	}

	/// <summary>
	/// Host.Reset gives each mode a fresh boot, so the mode set by an earlier iteration cannot leak
	/// into the next.
	/// </summary>
	[Fact]
	public void EachPlayButtonSetsItsModeAndLoadsTheGameScene()
	{
		var modes = new[]
		{
			Tuple.Create(GUIMenuButton.MenuButtonFunction.GoToGame, Manager.GameMode.Free),
			Tuple.Create(GUIMenuButton.MenuButtonFunction.GoToCheckpointGame, Manager.GameMode.Checkpoint),
			Tuple.Create(GUIMenuButton.MenuButtonFunction.GoToTrafficGame, Manager.GameMode.Traffic),
		};
		foreach (var mode in modes)
		{
			Host.Reset();
			BootToTestMenu();
			Press(mode.Item1);
			// The scene load requested by the press completes on a later frame, hence the extra
			// frame before checking loadedLevel.
			Host.Frame();
			Assert.Equal(Manager.SCENE_GAME, Application.loadedLevel);
			Assert.Equal(mode.Item2, Manager.Instance.gameMode);
		}
	}

	/// <summary>
	/// Opens the garage on car id 1 at carPosition, then moves to the credit car. SelectThisCar
	/// does nothing while that car is unbought. With no credits, PurchaseCar opens the offers
	/// panel. After crediting 5000, the purchase leaves 1500, so the car costs 3500; it is then
	/// marked bought, its buy panel closes, and selecting it saves id 2 and returns to the menu.
	/// </summary>
	[Fact]
	public void GarageShowsCarsSellsOneForCreditsAndSelectsIt()
	{
		BootToTestMenu();
		Press(GUIMenuButton.MenuButtonFunction.SelectCar);
		Assert.True(menu.pnSelectCar.gameObject.activeSelf);
		Assert.Equal(1, menu.currentCar.GetComponent<InfoCar>().id);
		Assert.Equal(new Vector3(5f, 0f, 0f), menu.currentCar.transform.position);

		Press(GUIMenuButton.MenuButtonFunction.NextCar);
		Assert.Equal(2, menu.currentCar.GetComponent<InfoCar>().id);
		Assert.True(Shown("pnBuyCar"));
		Press(GUIMenuButton.MenuButtonFunction.SelectThisCar);
		Assert.NotEqual(2, SettingsManager.GetCurrentCarSelectedId());

		Press(GUIMenuButton.MenuButtonFunction.PurchaseCar);
		Assert.True(Shown("pnOffers"));
		Assert.False(SettingsManager.IsCarBought("keyCar2"));

		Unibiller.CreditBalance("credits", 5000);
		Press(GUIMenuButton.MenuButtonFunction.PurchaseCar);
		Assert.True(SettingsManager.IsCarBought("keyCar2"));
		Assert.Equal(1500m, Unibiller.GetCurrencyBalance("credits"));
		Assert.False(Shown("pnBuyCar"));

		Press(GUIMenuButton.MenuButtonFunction.SelectThisCar);
		Assert.Equal(2, SettingsManager.GetCurrentCarSelectedId());
		Assert.Equal(2, Manager.Instance.indexCurrentCar);
		Assert.False(menu.pnSelectCar.gameObject.activeSelf);
		Assert.True(Shown("pnMenu"));
	}

	/// <summary>
	/// Simulates a garage car button for the third array entry (arrayPos 2, car id 3) carrying a
	/// "new car" badge. Showing the car hides the badge. Buying a pack car only sets up the store
	/// for its pack; the car stays unbought.
	/// </summary>
	[Fact]
	public void CarButtonShowsItsCarAndPackCarsGoToThePackStore()
	{
		BootToTestMenu();
		Press(GUIMenuButton.MenuButtonFunction.SelectCar);
		GameObject button = new GameObject("btCar3");
		CarButtonInfo info = button.AddComponent<CarButtonInfo>();
		info.arrayPos = 2;
		info.newCarUnlocked = new GameObject("badge");
		button.AddComponent<GUIMenuButton>().function = GUIMenuButton.MenuButtonFunction.ShowCar;
		button.SendMessage("OnClick");
		Assert.Equal(3, menu.currentCar.GetComponent<InfoCar>().id);
		Assert.False(info.newCarUnlocked.activeSelf);

		Press(GUIMenuButton.MenuButtonFunction.PurchaseCar);
		Assert.Equal(InfoCar.PurchasablePack.pack2, Manager.Instance.storeInitData.packID);
		Assert.True(Manager.Instance.storeInitData.storeFromCarPacks);
		Assert.False(SettingsManager.IsCarBought("keyCar3"));
	}

	/// <summary>
	/// A pending unlocked car id makes LoadUnlockedCar open the garage on that car and reset the id
	/// to -1, so it is not shown again. Leaving the garage brings back the selected car, id 1.
	/// </summary>
	[Fact]
	public void UnlockedCarOpensTheGarageOnIt()
	{
		BootToTestMenu();
		Manager.Instance.carUnlockedId = 3;
		menu.LoadUnlockedCar();
		Assert.True(menu.pnSelectCar.gameObject.activeSelf);
		Assert.Equal(3, menu.currentCar.GetComponent<InfoCar>().id);
		Assert.Equal(-1, Manager.Instance.carUnlockedId);
		Press(GUIMenuButton.MenuButtonFunction.GoToMenuFromGarage);
		Assert.Equal(1, menu.currentCar.GetComponent<InfoCar>().id);
		Assert.True(Shown("pnMenu"));
	}

	/// <summary>
	/// Without consent, the CoppaPanel prefab is instantiated and the starter pack waits. Accepting
	/// saves the flag, removes the panel and lets the starter pack appear. The second boot, after
	/// saving prefs and resetting the host, shows no consent panel, proving the saved flag is
	/// honoured.
	/// </summary>
	[Fact]
	public void ConsentPanelShowsUntilAcceptedThenTheMenuStartsTheServices()
	{
		BootToTestMenu(false);
		CoppaPanel consent = UnityEngine.Object.FindObjectOfType<CoppaPanel>();
		Assert.NotNull(consent);
		Assert.False(Shown("pnStarterPack"));
		consent.Accept();
		Host.Frame();
		Assert.True(ObscuredPrefs.GetBool(Manager.COPPA_ALREADY_SHOWED));
		Assert.True(UnityEngine.Object.FindObjectOfType<CoppaPanel>() == null);
		Assert.True(Shown("pnStarterPack"));
		Assert.True(Manager.Instance.starterPackPanelIsActive);

		// Saves prefs before the reset so the second boot can see the consent flag and the starter
		// pack state.
		PlayerPrefs.Save();
		Host.Reset();
		BootToTestMenu(false);
		Assert.True(UnityEngine.Object.FindObjectOfType<CoppaPanel>() == null);
		Assert.True(Shown("pnStarterPack"));
		Press(GUIMenuButton.MenuButtonFunction.CloseStarterPack);
		Assert.False(Shown("pnStarterPack"));
		Assert.False(Manager.Instance.starterPackPanelIsActive);
	}

	/// <summary>
	/// The host's log records URL openings, so the policy and update buttons are checked by the URL
	/// text they log. The update link is built from the bundle identifier.
	/// </summary>
	[Fact]
	public void PanelAndOfferButtonsOpenWhatTheyName()
	{
		BootToTestMenu();
		Press(GUIMenuButton.MenuButtonFunction.OpenPolicy);
		Assert.True(Shown("pnPolicy"));
		Assert.Contains(Host.Log, line => line.Contains(Manager.POLICY_URL));
		Press(GUIMenuButton.MenuButtonFunction.ClosePolicy);
		Assert.False(Shown("pnPolicy"));
		Press(GUIMenuButton.MenuButtonFunction.ShowScreenshotPanel);
		Assert.True(Shown("pnScreenshot"));
		Press(GUIMenuButton.MenuButtonFunction.HideScreenshotPanel);
		Assert.False(Shown("pnScreenshot"));
		Press(GUIMenuButton.MenuButtonFunction.OpenCompleteTask);
		Assert.True(Shown("pnCompleteTask"));
		// The purchase info panel is opened by hand here; only its hide button is under test.
		panels["pnPurchaseInfo"].SetActive(true);
		Press(GUIMenuButton.MenuButtonFunction.HidePurchaseInfo);
		Assert.False(Shown("pnPurchaseInfo"));
		Press(GUIMenuButton.MenuButtonFunction.OpenDailyRewards);
		Assert.True(Manager.Instance.storeInitData.storeDailyRewards);
		Press(GUIMenuButton.MenuButtonFunction.Update);
		Assert.Contains(Host.Log, line => line.Contains("market://details?id=" + Manager.Instance.bundleIdentifier));
	}

	/// <summary>
	/// Neither purchase is completed in these tests. Ads stay on, the starter pack is not marked
	/// bought or ended, and the removeads product shows zero purchases.
	/// </summary>
	[Fact]
	public void UnpaidRemoveAdsAndStarterPackLeaveAdsAndOfferAsTheyWere()
	{
		BootToTestMenu();
		Press(GUIMenuButton.MenuButtonFunction.RemoveAds);
		Press(GUIMenuButton.MenuButtonFunction.BuyStarterPack);
		Host.Run(3);
		Assert.False(Manager.Instance.ads.disabledAds);
		Assert.False(SettingsManager.GetStarterPackBoughtOrEnded());
		Assert.Equal(0, Unibiller.GetPurchaseCount("removeads"));
	}

	/// <summary>
	/// The store scene builder counts its runs. OpenStore loads the store once; OpenDailyRewards
	/// right after finds it already loaded and does not load it again. The store object coexists
	/// with the menu, which stays shown, and the store records the menu as the scene to return to.
	/// </summary>
	[Fact]
	public void StoreOpensOnTopOfTheMenuOnce()
	{
		BootToTestMenu();
		int builds = 0;
		Host.RegisterScene(Manager.SCENE_STORE, Manager.SCENE_STORE_NAME_FOR_DESTROY, delegate
		{
			builds++;
			new GameObject(Manager.SCENE_STORE_NAME_FOR_DESTROY);
		});
		Press(GUIMenuButton.MenuButtonFunction.OpenStore);
		Press(GUIMenuButton.MenuButtonFunction.OpenDailyRewards);
		Host.Frame();
		Assert.Equal(1, builds);
		Assert.NotNull(GameObject.Find(Manager.SCENE_STORE_NAME_FOR_DESTROY));
		Assert.True(Manager.Instance.storeInitData.storeAlreadyLoaded);
		Assert.Equal(Manager.SCENE_MENU, Manager.Instance.storeInitData.lastSceneLoaded);
		Assert.True(Shown("pnMenu"));
	}

	/// <summary>
	/// Checks the connecting and multiplayer panels each replace the one before. A room-full notice
	/// hides the lobby and points its button back at the connecting panel, so the player can retry.
	/// </summary>
	[Fact]
	public void MultiplayerEntryPanelsAndTheRoomFullNotice()
	{
		BootToTestMenu();
		Press(GUIMenuButton.MenuButtonFunction.GoToConnectingToMultiplayerModePanel);
		Assert.True(Shown("pnConnecting") && !Shown("pnMenu"));
		Press(GUIMenuButton.MenuButtonFunction.GoToMultiplayerPanel);
		Assert.True(Shown("pnMultiplayer") && !Shown("pnConnecting"));
		menu.ShowMultiplayerNotification(MultiplayerNotificationPanel.NotificationType.RoomFull);
		Assert.True(menu.pnMultiplayerNotification.gameObject.activeSelf && !Shown("pnMultiplayer"));
		Assert.Equal(GUIMenuButton.MenuButtonFunction.GoToConnectingToMultiplayerModePanel, menu.pnMultiplayerNotification.btButton.function);
	}
}
