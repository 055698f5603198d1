using UnityEngine;
using Unibill;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Runs the menu scene: its panels, the start of play in each mode, the garage where a car is
/// shown, chosen and bought, the consent panel and services at start, and the way into
/// multiplayer. Registers itself on the Manager as guiMenuLogic.
/// </summary>
public class GUIMenuLogic : GUILogic
{
	public GameObject pnMenu;
	public GameObject pnGameMode;
	public GameObject pnExit;
	public GameObject pnRate;
	public GameObject pnMoreGames;
	public GameObject pnPolicy;
	public GameObject pnScreenshot;
	public GameObject pnOffers;
	public GameObject pnPurchaseInfo;
	public GameObject pnCompleteTask;
	public GameObject pnStarterPack;
	public GameObject pnBuyCar;
	public GameObject pnMultiplayer;
	public GameObject pnConnecting;
	public MultiplayerNotificationPanel pnMultiplayerNotification;
	public ConnectionTestPanel pnConnectionTest;
	public GameObject coppaPanelPrefab;
	public UIPanel pnSelectCar;
	public UIButton rateButton;
	/// <summary>
	/// The row that the checklist of a challenge-reward car is cloned from, under its list.
	/// </summary>
	public UIWidget coChallangeChk;
	public Transform carPosition;

	[HideInInspector]
	public UIPanel pnDoor;
	[HideInInspector]
	public GameObject currentCar;
	[HideInInspector]
	public int currentCarIndex;
	[HideInInspector]
	public bool openingPackStoreFromGaraje;

	private Manager manager
	{
		get { return Manager.Instance; }
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		manager.guiMenuLogic = this;
		// The menu is no multiplayer game: the car it shows sets up no network parts.
		if (manager.gameMode == Manager.GameMode.Multiplayer)
		{
			manager.gameMode = Manager.GameMode.Free;
		}
	}

	/// <summary>
	/// The selected car is on show, and the rate button only while the configuration enables it.
	/// Until consent is given the consent panel shows; once given, the menu starts what Accept
	/// starts. A car unlocked elsewhere opens the garage on it.
	/// </summary>
	void Start()
	{
		ShowMenu();
		ShowCar(manager.GetIndexArrayPosFromId(manager.indexCurrentCar));
		if (!manager.remoteConfiguration.enableRateUs)
		{
			NGUITools.SetActive(rateButton.gameObject, false);
		}
		if (ObscuredPrefs.GetBool(Manager.COPPA_ALREADY_SHOWED))
		{
			InitStarterPackAndServices();
			manager.ads.Init();
		}
		else if (coppaPanelPrefab != null)
		{
			NGUITools.AddChild(uiRoot, coppaPanelPrefab);
		}
		if (manager.carUnlockedId != -1)
		{
			LoadUnlockedCar();
		}
	}

	private void ShowOnly(GameObject panel)
	{
		foreach (GameObject each in new GameObject[] { pnMenu, pnGameMode, pnExit, pnRate, pnMoreGames, pnMultiplayer, pnConnecting, pnMultiplayerNotification != null ? pnMultiplayerNotification.gameObject : null, pnConnectionTest != null ? pnConnectionTest.gameObject : null })
		{
			if (each != null)
			{
				NGUITools.SetActive(each, each == panel);
			}
		}
	}

	private void SetActive(GameObject panel, bool active)
	{
		if (panel != null)
		{
			NGUITools.SetActive(panel, active);
		}
	}

	#region panels
	public void ShowMenu()
	{
		ShowOnly(pnMenu);
	}

	public void ShowGameMode()
	{
		ShowOnly(pnGameMode);
	}

	public void GoMenuFromGameMode()
	{
		ShowMenu();
	}

	public void ShowExit()
	{
		ShowOnly(pnExit);
	}

	public void ExitYes()
	{
		Application.Quit();
	}

	public void ShowRateMe()
	{
		ShowOnly(pnRate);
	}

	public void RateYes()
	{
		SettingsManager.SetRate(1);
		Application.OpenURL("market://details?id=" + manager.bundleIdentifier);
		ShowMenu();
	}

	public void RateNo()
	{
		ShowMenu();
	}

	public void ShowMoreGames()
	{
		ShowOnly(pnMoreGames);
	}

	public void OpenPolicy()
	{
		SetActive(pnPolicy, true);
		Application.OpenURL(Manager.POLICY_URL);
	}

	public void ClosePolicy()
	{
		SetActive(pnPolicy, false);
	}

	public void ShowScreenshotPanel(bool show)
	{
		SetActive(pnScreenshot, show);
	}

	public void ShowOffersPanel(bool show)
	{
		SetActive(pnOffers, show);
	}

	public void HidePurchaseInfoPanel()
	{
		SetActive(pnPurchaseInfo, false);
	}

	public void OpenCompleteTask()
	{
		SetActive(pnCompleteTask, true);
	}

	public void ActiveAchievementPanel(bool active)
	{
		if (active)
		{
			pnAchievements.GetComponent<AchievementsPanel>().Init(AchievementManager.AchievementCategory.GENERAL);
		}
		NGUITools.SetActive(pnAchievements, active);
	}

	/// <summary>
	/// At most one progress screen exists; closing it destroys it.
	/// </summary>
	public void ActiveProgressPanel(bool active)
	{
		if (pnProgressPanelReference != null)
		{
			DestroyImmediate(pnProgressPanelReference);
			pnProgressPanelReference = null;
		}
		if (active)
		{
			pnProgressPanelReference = Instantiate(manager.pnProgresPanel) as GameObject;
			pnProgressPanelReference.transform.localScale = Vector3.one;
			pnProgressPanelReference.GetComponentInChildren<UIAchievementsBehaviour>().SetCamera(GameObject.Find("MainCamera"));
		}
	}

	/// <summary>
	/// Reached by SendMessage from the update button: opens the game's store page.
	/// </summary>
	public void UpdateGame()
	{
		Application.OpenURL("market://details?id=" + manager.bundleIdentifier);
	}
	#endregion

	#region store and purchases
	public void OpenDailyRewards()
	{
		manager.storeInitData.storeDailyRewards = true;
		OpenStore(null);
	}

	public void OpenPackStore(InfoCar.PurchasablePack pack)
	{
		manager.storeInitData.packID = pack;
		manager.storeInitData.storeFromCarPacks = true;
		OpenStore(null);
	}

	public void RemoveAds()
	{
		ManagerAnalytics.instance.FireIAPClicked("remove_ads", "menu");
		Purchase(manager.billingManager.removeAdsPurchaseId);
	}

	public void BuyStarterPack()
	{
		ManagerAnalytics.instance.FireIAPClicked("starter_pack", "menu_popup");
		Purchase(manager.billingManager.starterPackOfferId);
	}

	private void Purchase(string productId)
	{
		manager.currentLoadingPurchasePanel = Instantiate(manager.pnLoadingPurchase) as GameObject;
		manager.billingManager.InitiatePurchase(Unibiller.GetPurchasableItemById(productId));
	}

	public void CloseStarterPack()
	{
		SetActive(pnStarterPack, false);
		manager.starterPackPanelIsActive = false;
	}

	/// <summary>
	/// What the consent unlocks: the starter-pack offer while it lasts (neither bought nor past its
	/// countdown), and sign-in to the game services.
	/// </summary>
	public void InitStarterPackAndServices()
	{
		if (!SettingsManager.GetStarterPackBoughtOrEnded() && manager.localChrono.GetRemainingUnescaled(manager.startingTime) > 0 && !manager.starterPopUpAlreadySeen)
		{
			SetActive(pnStarterPack, true);
			manager.starterPackPanelIsActive = true;
			manager.starterPopUpAlreadySeen = true;
		}
		if (manager.isGooglePlayServicesAvailable && manager.gameServicesManager != null)
		{
			manager.gameServicesManager.CheckAndLogin(delegate { });
		}
	}
	#endregion

	#region start of play
	public void GoToGame()
	{
		StartGame(Manager.GameMode.Free);
	}

	public void GoToCheckpointGame()
	{
		StartGame(Manager.GameMode.Checkpoint);
	}

	public void GoToTrafficGame()
	{
		StartGame(Manager.GameMode.Traffic);
	}

	private void StartGame(Manager.GameMode mode)
	{
		manager.gameMode = mode;
		manager.ads.ShowAdmobOrHeyzap((float)manager.remoteConfiguration.timeBetweenGoToGameAds, manager.remoteConfiguration.admobAdplacementGoToGame, manager.remoteConfiguration.globalAdplacementGoToGame);
		Instantiate(manager.UIRootLoading);
		Application.LoadLevel(Manager.SCENE_GAME);
	}
	#endregion

	#region garage
	public void ShowSelectCar(bool show, bool showSelectedCar)
	{
		NGUITools.SetActive(pnSelectCar.gameObject, show);
		SetActive(pnMenu, !show);
		if (show && showSelectedCar)
		{
			ShowCar(manager.GetIndexArrayPosFromId(manager.indexCurrentCar));
		}
	}

	/// <summary>
	/// Shows the car at that position of Manager.carsInfoPrefabs, with its stored paint, and the
	/// buy panel when it is not owned; a challenge-reward car not yet owned shows its checklist.
	/// </summary>
	public void ShowCar(int arrayPos)
	{
		if (currentCar != null)
		{
			Destroy(currentCar);
		}
		currentCarIndex = arrayPos;
		InfoCar info = manager.carsInfoPrefabs[arrayPos];
		currentCar = Instantiate(Resources.Load(info.idName) as GameObject) as GameObject;
		if (carPosition != null)
		{
			currentCar.transform.position = carPosition.position;
			currentCar.transform.rotation = carPosition.rotation;
		}
		currentCar.AddMissingComponent<InfoCar>().Initialize(info);
		ShowConfirmationBuyCar(!info.isBought, false);
		if (coChallangeChk != null)
		{
			bool challangeReward = info.isChallangeReward && !info.isBought;
			if (challangeReward)
			{
				GUIMenuChallangeMode.MakeMenuItems(coChallangeChk, info);
			}
			SetActive(coChallangeChk.transform.parent.gameObject, challangeReward);
		}
	}

	public void ShowNextCar()
	{
		ShowCar((currentCarIndex + 1) % manager.carsInfoPrefabs.Length);
	}

	public void ShowPreviousCar()
	{
		ShowCar((currentCarIndex + manager.carsInfoPrefabs.Length - 1) % manager.carsInfoPrefabs.Length);
	}

	/// <summary>
	/// Only an owned car can be chosen.
	/// </summary>
	public void SelectThisCar()
	{
		InfoCar info = manager.carsInfoPrefabs[currentCarIndex];
		if (!info.isBought)
		{
			ShowConfirmationBuyCar(true, true);
			return;
		}
		SettingsManager.SetCurrentCarSelectedId(info.id);
		manager.indexCurrentCar = info.id;
		GoMenuFromGarage();
	}

	public void ShowConfirmationBuyCar(bool show, bool showOffers)
	{
		SetActive(pnBuyCar, show);
		if (show && showOffers)
		{
			ShowOffersPanel(true);
		}
	}

	/// <summary>
	/// A car of a pack is bought in the pack store, one sold for credits with credits (the offers
	/// show when there are not enough); cars unlocked by distance, collectables or challenges
	/// cannot be bought.
	/// </summary>
	public void PurchaseCar()
	{
		InfoCar info = manager.carsInfoPrefabs[currentCarIndex];
		if (info.isBought)
		{
			return;
		}
		if (info.purchasablePack != InfoCar.PurchasablePack.none)
		{
			OpenPackStore(info.purchasablePack);
		}
		else if (info.purchasable)
		{
			if (Unibiller.GetCurrencyBalance("credits") < BillingManager.SINGLE_CAR_PRICE)
			{
				ShowOffersPanel(true);
				return;
			}
			Unibiller.DebitBalance("credits", BillingManager.SINGLE_CAR_PRICE);
			info.isBought = true;
			ManagerAnalytics.instance.FireCarUnlocked(info.idName, "currency_car");
			ShowConfirmationBuyCar(false, false);
		}
	}

	/// <summary>
	/// The menu shows the selected car again.
	/// </summary>
	public void GoMenuFromGarage()
	{
		ShowSelectCar(false, false);
		ShowCar(manager.GetIndexArrayPosFromId(manager.indexCurrentCar));
		ShowMenu();
	}

	/// <summary>
	/// Opens the garage on the car that Manager.carUnlockedId names.
	/// </summary>
	public void LoadUnlockedCar()
	{
		ShowSelectCar(true, false);
		ShowCar(manager.GetIndexArrayPosFromId(manager.carUnlockedId));
		manager.carUnlockedId = -1;
	}
	#endregion

	#region multiplayer
	public void ShowMultiplayerPanel()
	{
		ShowOnly(pnMultiplayer);
	}

	public void ShowConnectingToMultiplayerModePanel()
	{
		ShowOnly(pnConnecting);
	}

	/// <summary>
	/// Goes into multiplayer for that mini-game (None for driving freely).
	/// </summary>
	public void GoToMultiplayer(GaldaRa.Network.Minigames.MiniGameLogic.MiniGameType miniGame)
	{
		manager.networkGame.miniGameSelected = miniGame;
		ShowConnectingToMultiplayerModePanel();
	}

	/// <summary>
	/// Already connected, the connecting panel goes back to the menu, so the target room is joined
	/// from here.
	/// </summary>
	public void GoToConnectingPanel()
	{
		ShowConnectingToMultiplayerModePanel();
		if (manager.connection.connected)
		{
			manager.networkRooms.Play();
		}
	}

	public void ShowConnectionTestPanel()
	{
		ShowOnly(pnConnectionTest.gameObject);
		pnConnectionTest.Show(true);
	}

	public void ShowMultiplayerNotification(MultiplayerNotificationPanel.NotificationType type)
	{
		ShowOnly(pnMultiplayerNotification.gameObject);
		pnMultiplayerNotification.SetNotification(type);
	}

	public void RefreshFriendList()
	{
		pnMultiplayer.GetComponent<MultiplayerPanel>().RefreshFriendsList();
	}
	#endregion
}
