/*
 * Runs the store screen: credit balances, daily rewards, the rewarded-video button, a timed
 * starter pack offer, and a car pack view where pack cars are spawned on spinner points and a
 * tweened camera moves between them. Awake registers the instance on Manager and decides whether
 * the starter pack shows. OnEnable hides the menu UI root, refreshes labels and opens whatever
 * panel storeInitData asks for, clearing those one-shot requests as it reads them. Most panel
 * changes also set backButton.function so the back button closes whichever panel is on top. Camera
 * navigation shares arrowIndex, currentCars and isCameraMoving, and only SetIsCameraMoving clears
 * the moving flag.
 */
using System.Collections;
using UnityEngine;

public class GUIStoreLogic : GUILogic
{
  /// <summary>
  /// Name that OnEnable passes to GameObject.Find; the scene's menu root must carry exactly this
  /// name or the lookup returns null.
  /// </summary>
  private const string UI_ROOT_NAME_GAME_OBJECT = "UI Root";
  public UIPanel pnStarterPackBought;
  public GameObject gridStarterPack;
  public UIPanel pnStarterPack;
  public DailyRewardLogic dailyRewardLogic;
  /// <summary>
  /// Root found in OnEnable and kept inactive while the store is enabled; OnDisable reactivates it
  /// and drops the reference.
  /// </summary>
  private GameObject currentUIRootDisabled;
  [SerializeField]
  private UIPanel pnInfoReward;
  public UIPanel pnPackStore;
  [SerializeField]
  private UIPanel pnPurchaseInfo;
  [SerializeField]
  private UIPanel pnStore;
  [SerializeField]
  private UIPanel pnInfoPurchaseFailed;
  [SerializeField]
  private UIPanel pnNoInternet;
  [SerializeField]
  private UILabel lbQuantity;
  [SerializeField]
  private UILabel lbCreditsStore;
  [SerializeField]
  private UILabel lbCreditsStorePack;
  [SerializeField]
  private UILabel lbCreditsDailyRewards;
  [SerializeField]
  private UIPanel pnDailyRewards;
  [SerializeField]
  private UIPanel pnInfo;
  public UILabel lbInfoTitle;
  public UILabel lbInfoText;
  [SerializeField]
  private UIWidget btShowVideo;
  [SerializeField]
  private UIWidget lbVideoNotAvailable;
  public string dailyRewardsCarSpriteName;
  public int dailyRewardCarID;
  public BackButtonStore backButton;
  public AudioSource rewardClaimedSound;
  public UIGrid carsGrid;
  public InfoCar.PurchasablePack currentPack;
  public UILabel lbPurchaseInfo;
  /// <summary>
  /// Anchor points where store cars are spawned and parented: PutCarSpinner uses only index 0,
  /// while PutCarSpinnerNew uses one per slot and needs as many entries as currentCars.
  /// </summary>
  public Transform[] spinner;
  public UIWidget btBuyPack;
  public UIWidget btBuyCar;
  public UIWidget btPackBought;
  public UIPanel pnScrollViewCars;
  public UISprite spSoloPack;
  public UILabel lbPackName;
  public UIPanel pnScrollView;
  public UISprite spriteCar;
  public UISprite spriteCredits;
  public UIWidget wdContainerCreditsReward;
  public Camera mainCamera;
  public UIDailyRewardSpriteLogic[] dailyRewardSprites;
  public UIWidget btClaimDailyReward;
  public UILabel lbDailyReward;
  public UILabel lbDailyRewardsInfo;
  public UISprite spCarReward;
  public UIWidget btOkInfoReward;
  public UISprite guiBackButton;
  /// <summary>
  /// When set, the next UpdateRewards shows the claim state without asking dailyRewardLogic, then
  /// clears the flag.
  /// </summary>
  public bool flagReset;
  public GameObject currentCar;
  public UISprite leftArrow;
  public UISprite rigthArrow;
  public UISprite upArrow;
  public UISprite downArrow;
  public GameObject[] currentPrefabs;
  /// <summary>
  /// One spawned car per slot in the SanFrancisco pack view; its Length sets how many slots
  /// PutCarSpinnerNew fills and the right-hand limit for arrowIndex.
  /// </summary>
  public GameObject[] currentCars;
  public TweenTransform tweenTransform;
  /// <summary>
  /// Camera stop point for each slot, indexed by arrowIndex in MoveCamera.
  /// </summary>
  public Transform[] stopPointsCamera;
  public Transform backPosition;
  private bool isCameraMoving;
  private GUIStoreLogic.CameraMovement currentCameraState;
  /// <summary>
  /// Slot of currentCars the camera is focused on; stays -1 until PutCarSpinnerNew picks a slot.
  /// </summary>
  private int arrowIndex = -1;
  /// <summary>
  /// Set by ShowThisPack; when true, PutCarSpinnerNew does not focus the camera on the garage's
  /// current car.
  /// </summary>
  private bool fromStore;
  public InfoCar[] currentInfoCars;
  /// <summary>
  /// Remaining seconds of the starter pack offer, re-read once per loop by RefreshCrono.
  /// </summary>
  private float starterPackTime;
  private float savedStarterPackTime;
  public UILabel lbCounterofferPopup;
  public UILabel lbCounterofferStore;

  private void Awake()
  {
    Manager.Instance.guiStoreLogic = this;
    // The watch-video task is rebuilt on every Awake with the fixed video credit amount from
    // BillingManager.
    Manager.Instance.taskManager.taskWatchVideoForCredits = new Task(TaskManager.TaskId.WatchVideoForCredits.ToString(), new RewardCredit(BillingManager.VIDEO_REWARD_CREDITS));
    // The starter pack grid and countdown only run while the offer is neither bought nor ended;
    // otherwise everything tied to it is hidden.
    if (!SettingsManager.GetStarterPackBoughtOrEnded())
    {
      NGUITools.SetActive(this.gridStarterPack, true);
        // The popup opens only on the first chance per offer, not when the store came from pause,
        // and only when a menu logic exists and the store was not opened from the garage; it also
        // stays closed during a purchase restore, though the back button is still set to close it.
        if (!Manager.Instance.starterPopUpAlreadySeen && !Manager.Instance.storeInitData.packStoreFromPause) {
            if ((bool)(Object)Manager.Instance.guiMenuLogic && !Manager.Instance.guiMenuLogic.openingPackStoreFromGaraje){
                Manager.Instance.starterPackPanelIsActive = true;
                this.backButton.function = GUIStoreButton.StoreButtonFunction.CloseStarterPack;
                if (!Manager.Instance.restorePurchases) {
                    NGUITools.SetActive(this.pnStarterPack.gameObject, true);
                }
            }
    }
    else {
        // When the popup is skipped because it was already seen or the store came from pause, the
        // seen flag is cleared so a later opening can show it again.
        Manager.Instance.starterPopUpAlreadySeen = false;
    }
    // The garage flag is read once above and cleared here, so it only affects this opening of the
    // store.
    if((bool)(Object)Manager.Instance.guiMenuLogic){
        Manager.Instance.guiMenuLogic.openingPackStoreFromGaraje = false;
    }
    // Started by name so OnDisable can stop it with the matching StopCoroutine(string).
    this.StartCoroutine("RefreshCrono");
  }
  else
  {
    // Offer bought or ended: hides the grid and popup and refreshes the GUI so the scroll view
    // uses the no-offer layout.
    this.HideStarterPack();
  }
}

protected override void OnEnable()
{
  base.OnEnable();
  // Camera.main is cached here so ShowPurchasablePack can switch it off; it falls back to a tag
  // search if this is null.
  this.mainCamera = Camera.main;
  // The menu's UI root is hidden while the store is open and restored in OnDisable.
  this.currentUIRootDisabled = GameObject.Find(UI_ROOT_NAME_GAME_OBJECT);
  if (!this.currentUIRootDisabled)
    Debug.LogError("Revisar que el UI Root de la escena se llama como indica la constante UI_ROOT_NAME_GAME_OBJECT");
  NGUITools.SetActive(this.currentUIRootDisabled.gameObject, false);
  // Labels are refreshed first; the calls after it each read and clear a request left in
  // storeInitData by the screen that opened the store.
  this.UpdateGUI();
  this.ShowInfoIfFlag();
  this.ShowPurchasablePack();
  this.ShowInfoPanel(Manager.Instance.storeInitData.titleInfo, Manager.Instance.storeInitData.textInfo, Manager.Instance.storeInitData.InfoStore);
  // One-shot request: the flag is cleared after use, so the next enable opens the regular store.
  if (Manager.Instance.storeInitData.storeDailyRewards)
  {
    this.ShowDailyRewardsPanel(true);
    Manager.Instance.storeInitData.storeDailyRewards = false;
  }
  // Subscribed on each enable and removed in OnDisable; delegate removal matches on target and
  // method, so the fresh delegate instance there still unhooks this one.
  Manager.Instance.billingManager.StarterPackBoughtEvent += new BillingManager.StarterPackBought(this.StarterPackWasBought);
  // A starter pack purchase that finished before the store opened is announced here.
  if (Manager.Instance.starterPackBought)
    this.ShowStarterPackBought();
}

private void OnDisable()
{
  // Relies on OnEnable having found the root; the reference is cleared so a stale root is not
  // reused.
  NGUITools.SetActive(this.currentUIRootDisabled.gameObject, true);
  this.currentUIRootDisabled = null;
  Manager.Instance.billingManager.StarterPackBoughtEvent -= new BillingManager.StarterPackBought(this.StarterPackWasBought);
  this.StopCoroutine("RefreshCrono");
}

    public void ShowStarterPackBought()
    {
        // ignoreListenerVolume lets the sound play at its own volume even when the global
        // AudioListener volume is lowered.
        this.rewardClaimedSound.ignoreListenerVolume = true;
        this.rewardClaimedSound.Play();
        NGUITools.SetActive(this.pnStarterPackBought.gameObject, true);
        // Cleared so the bought panel is announced only once per purchase.
        Manager.Instance.starterPackBought = false;
    }

  public void CloseStarterPackBought()
  {
    NGUITools.SetActive(this.pnStarterPackBought.gameObject, false);
    this.backButton.function = GUIStoreButton.StoreButtonFunction.ExitStore;
  }

    /// <summary>
    /// Null or empty title or info leaves the label's current text. For example, PurchasesRestored
    /// passes " " as info, which is not empty, so the text becomes a single space.
    /// </summary>
    public void ShowInfoPanel(string title, string info, bool show)
    {
        if (title != null && title != string.Empty)
            this.lbInfoTitle.text = title;
        if (info != null && info != string.Empty)
            this.lbInfoText.text = info;
        // The queued info request is always cleared, even when show is false, so OnEnable can call
        // this unconditionally.
        Manager.Instance.storeInitData.titleInfo = null;
        Manager.Instance.storeInitData.textInfo = null;
        Manager.Instance.storeInitData.InfoStore = false;
        // With a starter pack purchase pending, the bought panel replaces the info panel and the
        // pending flag is cleared.
        if (show && !Manager.Instance.starterPackBought)
        {
            NGUITools.SetActive(this.pnStore.gameObject, false);
            NGUITools.SetActive(this.pnInfo.gameObject, true);
        }
        else if (show && Manager.Instance.starterPackBought)
        {
            this.rewardClaimedSound.ignoreListenerVolume = true;
            this.rewardClaimedSound.Play();
            NGUITools.SetActive(this.pnStore.gameObject, false);
            NGUITools.SetActive(this.pnStarterPackBought.gameObject, true);
            Manager.Instance.starterPackBought = false;
        }
    }

  public void ShowInfoRewardPanel(string amount)
  {
    this.lbQuantity.text = amount;
    Debug.Log("Label sin UIAutoResizable", this.lbQuantity);
    // The label is recentered only when it carries UIAutoResizeLabel; otherwise the text is just
    // replaced.
    UIAutoResizeLabel resize = this.lbQuantity.GetComponent<UIAutoResizeLabel>();
    if (resize)
      resize.RecenterInParent();
    this.rewardClaimedSound.ignoreListenerVolume = true;
    this.rewardClaimedSound.Play();
    // The back button now closes this reward panel through HideInfoPanel.
    this.backButton.function = GUIStoreButton.StoreButtonFunction.HideInfoPanel;
    NGUITools.SetActive(this.pnInfoReward.gameObject, true);
  }

  /// <summary>
  /// Closes both the reward panel and the purchase info panel; the back button then returns to the
  /// pack store if the store was entered from car packs, otherwise it exits.
  /// </summary>
  public void HideInfoPanel()
  {
    NGUITools.SetActive(this.pnInfoReward.gameObject, false);
    NGUITools.SetActive(this.pnPurchaseInfo.gameObject, false);
    if (!Manager.Instance.storeInitData.storeFromCarPacks)
      this.backButton.function = GUIStoreButton.StoreButtonFunction.ExitStore;
    else
      this.backButton.function = GUIStoreButton.StoreButtonFunction.BackToPackStore;
  }

  public void ShowInfoPurchaseFailedPanel()
  {
    NGUITools.SetActive(this.pnInfoPurchaseFailed.gameObject, true);
    this.backButton.function = GUIStoreButton.StoreButtonFunction.HideInfoPurchaseFailed;
  }

  public void HideInfoPurchaseFailedPanel()
  {
    NGUITools.SetActive(this.pnInfoPurchaseFailed.gameObject, false);
    this.backButton.function = GUIStoreButton.StoreButtonFunction.ExitStore;
  }

  /// <summary>
  /// Full refresh: credits, daily reward state and the video button, using the ad controller's
  /// current availability.
  /// </summary>
  public void UpdateGUI()
  {
    this.UpdateCredits();
    this.UpdateRewards();
    this.OnVideoRewardsAvailabilityChanged(Manager.Instance.ads.heyzapController.IsVideoRewardAvailable());
  }

  public void UpdateCredits()
  {
    // The same balance is shown on the store, pack store and daily rewards panels, so all three
    // labels are updated together.
    this.lbCreditsStore.text = Unibiller.GetCurrencyBalance("credits").ToString();
    this.lbCreditsStorePack.text = Unibiller.GetCurrencyBalance("credits").ToString();
    this.lbCreditsDailyRewards.text = Unibiller.GetCurrencyBalance("credits").ToString();
  }

public void UpdateRewards()
  {
    // The credit icon replaces the car when the first-time last-day check returns false or the
    // reward car is already bought.
    if (!SettingsManager.IsFirstTimeLastDayReward("keyFirstTimeLastDayDayliReward") || SettingsManager.IsCarBought("keyCar" + this.dailyRewardCarID) == true)
    {
      NGUITools.SetActive(this.spriteCar.gameObject, false);
      NGUITools.SetActive(this.spriteCredits.gameObject, true);
    }
    else
    {
      this.spriteCar.atlas = Manager.Instance.atlasCar;
      this.spriteCar.spriteName = this.dailyRewardsCarSpriteName;
    }
    // The two branches differ by the same 115 units: the top anchor is -159 with a spring target
    // of y 43 without the offer, and -274 with y -71 while it runs.
    if (SettingsManager.GetStarterPackBoughtOrEnded())
    {
      this.pnScrollView.topAnchor.absolute = -159;
      this.pnScrollView.UpdateAnchors();
      SpringPanel.Begin(this.pnScrollView.gameObject, new Vector3(0.0f, 43f), 7f);
    }
    else if (!SettingsManager.GetStarterPackBoughtOrEnded())
    {
      this.pnScrollView.topAnchor.absolute = -274;
      this.pnScrollView.UpdateAnchors();
      SpringPanel.Begin(this.pnScrollView.gameObject, new Vector3(0.0f, -71f), 8f);
    }
    // Short-circuit: with flagReset set, UpdateDailyReward(0) is not called at all.
    if (this.flagReset || this.dailyRewardLogic.UpdateDailyReward(0))
    {
      this.btClaimDailyReward.GetComponent<TweenColor>().enabled = true;
      this.btClaimDailyReward.GetComponent<TweenScale>().enabled = true;
      this.lbDailyReward.text = Localization.Get("claim");
      this.flagReset = false;
    }
    else
    {
      // Stopping the tweens would leave the button frozen mid-animation, so its colour is reset to
      // the tween's from colour and its scale to one.
      TweenColor claimTweenColor = this.btClaimDailyReward.GetComponent<TweenColor>();
      claimTweenColor.enabled = false;
      this.btClaimDailyReward.GetComponent<TweenScale>().enabled = false;
      this.btClaimDailyReward.GetComponent<UISprite>().color = claimTweenColor.from;
      this.btClaimDailyReward.transform.localScale = Vector3.one;
      this.lbDailyReward.text = Localization.Get("view");
    }
  }

  public override void UpdateLocalizeLabels()
  {
  }

  /// <summary>
  /// Does nothing when no video is ready; otherwise each call builds a new credit task and reports
  /// the "IAP_shop" placement to analytics.
  /// </summary>
  public void ShowVideoRewardForCredits()
  {
    if (!Manager.Instance.ads.heyzapController.IsVideoRewardAvailable())
      return;
    Manager.Instance.ads.heyzapController.ShowVideoReward(new Task(TaskManager.TaskId.WatchVideoForCredits.ToString(), new RewardCredit(BillingManager.VIDEO_REWARD_CREDITS)));
    ManagerAnalytics.instance.FireRewardedVideo("IAP_shop");
  }

  public void ShowInternetFailedPanel(bool show)
  {
    // The back button is only reassigned when showing the panel; hiding it leaves the function as
    // it was.
    if (show && this.backButton)
      this.backButton.function = GUIStoreButton.StoreButtonFunction.HideInternetFailPanel;
    NGUITools.SetActive(this.pnNoInternet.gameObject, show);
  }

  /// <summary>
  /// Showing refreshes the daily reward state first. Hiding sends the back button to the pack store
  /// or to exit, depending on storeFromCarPacks.
  /// </summary>
  public void ShowDailyRewardsPanel(bool show)
  {
    if (show)
    {
      this.dailyRewardLogic.UpdateDailyReward(0);
      this.backButton.function = GUIStoreButton.StoreButtonFunction.HideDailyRewardsPanel;
    }
    else if (!Manager.Instance.storeInitData.storeFromCarPacks)
      this.backButton.function = GUIStoreButton.StoreButtonFunction.ExitStore;
    else
      this.backButton.function = GUIStoreButton.StoreButtonFunction.BackToPackStore;
    NGUITools.SetActive(this.pnDailyRewards.gameObject, show);
  }

  /// <summary>
  /// Stores the reward car id on Manager, leaves the store, then goes back to the menu: through the
  /// game logic if the store was opened from the game scene, by loading the menu scene otherwise.
  /// </summary>
  public void ShowEarnedCar()
  {
    Manager.Instance.carUnlockedId = this.dailyRewardCarID;
    this.ExitStore();
    if (Manager.Instance.storeInitData.lastSceneLoaded == Manager.SCENE_GAME)
      Manager.Instance.guiGameLogic.BackToMenu();
    else
      Application.LoadLevel(Manager.SCENE_MENU);
  }

  /// <summary>
  /// Claims the current day, then refreshes credits and the claim button.
  /// </summary>
  public void ClaimReward()
  {
    this.dailyRewardLogic.ClaimDay();
    this.UpdateGUI();
  }

  /// <summary>
  /// Uses five fixed sprites, so dailyRewardSprites needs at least five. With day 2: slots 0 and 1
  /// done, 2 today, 3 tomorrow, 4 hidden; with day 5 or more, all five show done.
  /// </summary>
  public void CanCollectLogic(int day)
  {
    for (int index = 0; index < 5; ++index)
    {
      if (index < day)
        this.dailyRewardSprites[index].ShowDone();
      else if (index == day)
        this.dailyRewardSprites[index].ShowToday();
      else if (index == day + 1)
        this.dailyRewardSprites[index].ShowTomorrow();
      else
        this.dailyRewardSprites[index].HideAll();
    }
  }

  /// <summary>
  /// Same layout but with no reward collectable today: with day 2, slots 0 and 1 are done, 2 is
  /// tomorrow, and 3 and 4 are hidden.
  /// </summary>
  public void CannotCollectLogic(int day)
  {
    for (int index = 0; index < 5; ++index)
    {
      if (index < day)
        this.dailyRewardSprites[index].ShowDone();
      else if (index == day)
        this.dailyRewardSprites[index].ShowTomorrow();
      else
        this.dailyRewardSprites[index].HideAll();
    }
  }

  /// <summary>
  /// Restarts the five-slot strip: normally slot 0 is today and slot 1 tomorrow; after the last
  /// day, slot 0 shows tomorrow and the rest are hidden.
  /// </summary>
  public void ResetLogic(bool lastDay)
  {
    if (!lastDay)
    {
      for (int index = 0; index < 5; ++index)
      {
        if (index == 0)
          this.dailyRewardSprites[index].ShowToday();
        else if (index == 1)
          this.dailyRewardSprites[index].ShowTomorrow();
        else
          this.dailyRewardSprites[index].HideAll();
      }
    }
    else
    {
      for (int index = 0; index < 5; ++index)
      {
        if (index == 0)
          this.dailyRewardSprites[index].ShowTomorrow();
        else
          this.dailyRewardSprites[index].HideAll();
      }
    }
  }

  public void CloseStarterPackPanel()
  {
    NGUITools.SetActive(this.pnStarterPack.gameObject, false);
    Manager.Instance.starterPackPanelIsActive = false;
    this.backButton.function = GUIStoreButton.StoreButtonFunction.ExitStore;
  }

  /// <summary>
  /// UpdateGUI afterwards re-runs UpdateRewards, which moves the scroll view only if the
  /// bought-or-ended setting has already been stored, as RefreshCrono does before calling this.
  /// </summary>
  public void HideStarterPack()
  {
    NGUITools.SetActive(this.gridStarterPack, false);
    NGUITools.SetActive(this.pnStarterPack.gameObject, false);
    Manager.Instance.starterPackPanelIsActive = false;
    this.UpdateGUI();
  }

  /// <summary>
  /// Handler for BillingManager's StarterPackBoughtEvent, subscribed in OnEnable.
  /// </summary>
  public void StarterPackWasBought()
  {
    this.HideStarterPack();
    this.ShowStarterPackBought();
  }

  /// <summary>
  /// A negative value stands for a car reward: the car sprite is shown and the credit container
  /// hidden, while the label still gets the negative number as text.
  /// </summary>
  public void ShowPanelInfoReward(decimal value)
  {
    this.backButton.function = GUIStoreButton.StoreButtonFunction.HideInfoPanel;
    this.lbQuantity.text = value.ToString();
    if (value < 0M)
    {
      this.spCarReward.atlas = Manager.Instance.atlasCar;
      this.spCarReward.spriteName = this.dailyRewardsCarSpriteName;
      NGUITools.SetActive(this.spCarReward.gameObject, true);
      NGUITools.SetActive(this.wdContainerCreditsReward.gameObject, false);
    }
    else
      NGUITools.SetActive(this.wdContainerCreditsReward.gameObject, true);
    NGUITools.SetActive(this.pnInfoReward.gameObject, true);
    this.rewardClaimedSound.ignoreListenerVolume = true;
    this.rewardClaimedSound.Play();
  }

  /// <summary>
  /// Test hooks forwarded to dailyRewardLogic.
  /// </summary>
  public void TestAlmostADay()
  {
    this.dailyRewardLogic.TestAlmostADay();
  }

  public void TestMoreThanADay()
  {
    this.dailyRewardLogic.TestMoreThanADay();
  }

    /// <summary>
    /// Consumes a pack request: the store panel gives way to the pack store, the main camera is
    /// switched off, and the request is cleared so the next enable opens the regular store.
    /// </summary>
    public void ShowPurchasablePack()
    {
        if (Manager.Instance.storeInitData.packID != InfoCar.PurchasablePack.none)
        {
            NGUITools.SetActive(this.pnStore.gameObject, false);
            NGUITools.SetActive(this.pnPackStore.gameObject, true);
            if (this.mainCamera == null)
                this.mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
            NGUITools.SetActive(this.mainCamera.gameObject, false);
            this.ShowThisPack(Manager.Instance.storeInitData.packID, true, false);
            Manager.Instance.storeInitData.packID = InfoCar.PurchasablePack.none;
            Manager.Instance.storeInitData.pack = null;
        }
        // The back button always gets a function here, closing the starter popup if it is open.
        if (Manager.Instance.starterPackPanelIsActive)
            this.backButton.function = GUIStoreButton.StoreButtonFunction.CloseStarterPack;
        else
            this.backButton.function = GUIStoreButton.StoreButtonFunction.ExitStore;
    }

  /// <summary>
  /// Marks the store as entered from car packs, so later back buttons return to the pack store.
  /// </summary>
  public void ShowThisPack(InfoCar.PurchasablePack pack, bool reloadCar = true, bool fromStore = false)
  {
    Manager.Instance.storeInitData.storeFromCarPacks = true;
    this.fromStore = fromStore;
    this.currentPack = pack;
    if (this.lbPackName)
    {
      NGUITools.SetActive(this.lbPackName.gameObject, true);
      this.lbPackName.text = Localization.Get(Manager.Instance.GetPackNameKey(this.currentPack));
    }
    if (Manager.Instance.selectedGame != Manager.SelectedGame.SanFrancisco)
    {
      // Grid slots are hidden first, then filled in carsInfoPrefabs order with one slot per
      // matching car, so the grid needs at least as many children as the pack has cars.
      foreach (Transform child in this.carsGrid.transform)
        child.gameObject.SetActive(false);
    }

        int index = 0;
        bool spawnCar = true;
        bool flag2 = true;
        foreach (InfoCar carsInfoPrefab in Manager.Instance.carsInfoPrefabs)
        {
            if (carsInfoPrefab.purchasablePack == pack)
            {
                if (Manager.Instance.selectedGame != Manager.SelectedGame.SanFrancisco)
                {
                    this.carsGrid.GetChild(index).gameObject.SetActive(true);
                    this.carsGrid.GetChild(index).GetComponentInChildren<UISprite>().atlas = Manager.Instance.atlasCar;
                    this.carsGrid.GetChild(index).GetComponentInChildren<UISprite>().spriteName = carsInfoPrefab.iconName;
                    this.carsGrid.GetChild(index).GetComponentInChildren<GUICarId>().carId = carsInfoPrefab.id;
                }
                // && binds tighter than ||, so a car spawns for the first match when reloadCar is
                // set, or when the store came from pause; both flags are cleared after that, so at
                // most one spawn call happens per pass.
                if (spawnCar && reloadCar || Manager.Instance.storeInitData.packStoreFromPause)
                {
                    if (Manager.Instance.selectedGame == Manager.SelectedGame.SanFrancisco)
                        this.PutCarSpinnerNew(pack);
                    else
                        this.PutCarSpinner(carsInfoPrefab.id);
                    spawnCar = false;
                    Manager.Instance.storeInitData.packStoreFromPause = false;
                }
                if (!carsInfoPrefab.isBought)
                    flag2 = false;
                ++index;
            }
        }
        // flag2 stays true only if every car in the pack is bought, so an empty pack also shows
        // the bought marker.
        if (flag2)
            this.HideBuyPackButton(true);
        else
            this.HideBuyPackButton(false);
    }

    /// <summary>
    /// Same as the enum overload, but the grid is always rebuilt whatever the selected game, and
    /// the name comes from infoPack.packNameKey.
    /// </summary>
    public void ShowThisPack(InfoPack infoPack, bool reloadCar = true, bool fromStore = false)
  {
    Manager.Instance.storeInitData.storeFromCarPacks = true;
    this.fromStore = fromStore;
    this.currentPack = infoPack.packId;
    if (this.lbPackName)
    {
      NGUITools.SetActive(this.lbPackName.gameObject, false);
      if (this.lbPackName)
      {
        NGUITools.SetActive(this.lbPackName.gameObject, true);
        this.lbPackName.text = Localization.Get(infoPack.packNameKey);
      }
    }
    foreach (Transform child in this.carsGrid.transform)
      child.gameObject.SetActive(false);

        int index = 0;
        bool spawnCar = true;
        bool flag2 = true;
        foreach (InfoCar carsInfoPrefab in Manager.Instance.carsInfoPrefabs)
        {
            if (carsInfoPrefab.purchasablePack == infoPack.packId)
            {
                this.carsGrid.GetChild(index).gameObject.SetActive(true);
                this.carsGrid.GetChild(index).GetComponentInChildren<UISprite>().atlas = Manager.Instance.atlasCar;
                this.carsGrid.GetChild(index).GetComponentInChildren<UISprite>().spriteName = carsInfoPrefab.iconName;
                this.carsGrid.GetChild(index).GetComponentInChildren<GUICarId>().carId = carsInfoPrefab.id;
                if (spawnCar && reloadCar || Manager.Instance.storeInitData.packStoreFromPause)
                {
                    if (Manager.Instance.selectedGame == Manager.SelectedGame.SanFrancisco)
                        this.PutCarSpinnerNew(this.currentPack);
                    else
                        this.PutCarSpinner(carsInfoPrefab.id);
                    spawnCar = false;
                    Manager.Instance.storeInitData.packStoreFromPause = false;
                }
                if (!carsInfoPrefab.isBought)
                    flag2 = false;
                ++index;
            }
        }
        if (flag2)
            this.HideBuyPackButton(true);
        else
            this.HideBuyPackButton(false);
  }

  /// <summary>
  /// Costs 5500 credits; at exactly 5500 the purchase goes through. With 4000 credits, the offers
  /// panel opens instead and shows the 1500 still needed.
  /// </summary>
  public void BuyThisPack()
  {
    if (Unibiller.GetCurrencyBalance("credits") < 5500M) {
        this.ShowOffersPanel(true, true);
        this.backButton.function = GUIStoreButton.StoreButtonFunction.HideOffersPanel;
    }
    else {
        Manager.Instance.stats.AddCarPackBought();
        this.rewardClaimedSound.ignoreListenerVolume = true;
        this.rewardClaimedSound.Play();
        Unibiller.DebitBalance("credits", 5500M);
        // Only cars not yet bought in the current pack are marked, so analytics fires once per
        // newly unlocked car.
        foreach (InfoCar infoCar in Manager.Instance.carsInfoPrefabs) {
            if (infoCar.purchasablePack == this.currentPack && !infoCar.isBought) {
                infoCar.isBought = true;
                ManagerAnalytics.instance.FireCarUnlocked(infoCar.idName, "currency_pack");
            }
        }
        this.UpdateCredits();
        this.HideBuyPackButton(true);
        this.HideSoloPackButton(true);
        this.HideBuyCarButton(true);
    }
  }

  /// <summary>
  /// Costs 3500 credits and unlocks the InfoCar on the spawned currentCar, not the prefab entry in
  /// carsInfoPrefabs.
  /// </summary>
  public void BuyThisCar()
  {
    if (Unibiller.GetCurrencyBalance("credits") < 3500M) {
        this.ShowOffersPanel(true, false);
        this.backButton.function = GUIStoreButton.StoreButtonFunction.HideOffersPanel;
    }
    else
    {
      this.rewardClaimedSound.ignoreListenerVolume = true;
      this.rewardClaimedSound.Play();
      Unibiller.DebitBalance("credits", 3500M);
      this.currentCar.GetComponent<InfoCar>().isBought = true;
      ManagerAnalytics.instance.FireCarUnlocked(this.currentCar.GetComponent<InfoCar>().idName, "currency_car_from_pack");
      this.HideBuyCarButton(true);
      this.UpdateCredits();
    }
  }

public void ShowOffersPanel(bool show, bool isPack = false)
  {
    if (show) {
      // Shortfall against the car price, or the pack price when isPack; the cast to int drops any
      // fraction. With 2000 credits: 1500 for a car, 3500 for a pack.
      int num = (int) (3500M - Unibiller.GetCurrencyBalance("credits"));
      if (isPack) {
        num = (int) (5500M - Unibiller.GetCurrencyBalance("credits"));
      }
      this.lbPurchaseInfo.text = string.Format(Localization.Get("need_more_credits_placeholder"), (object) num.ToString());
    }
    NGUITools.SetActive(this.pnPurchaseInfo.gameObject, show);
    // Hiding the panel always restores the exit function on the back button.
    if (!show)
      this.backButton.function = GUIStoreButton.StoreButtonFunction.ExitStore;
  }

  public void PutCarSpinner(int carId)
  {
    Manager.Instance.indexLastCarInstantiate = carId;
    // A different car replaces the spawned one; if the id matches, the existing car stays and only
    // the scroll view is reset.
    if (this.currentCar && this.currentCar.GetComponent<InfoCar>().id != carId)
      NGUITools.Destroy(this.currentCar);
    if (!this.currentCar || this.currentCar && this.currentCar.GetComponent<InfoCar>().id != carId)
    {
      InfoCar carsInfoPrefab = Manager.Instance.carsInfoPrefabs[Manager.Instance.GetIndexArrayPosFromId(carId)];
      // The prefab is loaded from Resources using the car's idName as the path.
      GameObject carPrefab = Resources.Load(carsInfoPrefab.idName) as GameObject;
      this.currentCar = Object.Instantiate(carPrefab, this.spinner[0].position, this.spinner[0].rotation) as GameObject;
      // Frozen on X and Z, so the spawned car can still move vertically and rotate.
      this.currentCar.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
      GUIStoreLogic.SetLayerCulled(this.currentCar, LayerMask.NameToLayer(Manager.LAYER_STORE), LayerMask.NameToLayer(Manager.LAYER_INTERIOR));
      InfoCar infoCar = NGUITools.AddMissingComponent<InfoCar>(this.currentCar);
      infoCar.Initialize(carsInfoPrefab);
      // The buy button is shown only for purchasable cars not yet bought; the solo pack sprite
      // only for cars that are neither bought nor purchasable.
      this.HideBuyCarButton(infoCar.isBought || !infoCar.purchasable);
      this.HideSoloPackButton(infoCar.isBought || infoCar.purchasable);
      // Cameras inside the car prefab are switched off.
      foreach (Camera carCamera in this.currentCar.GetComponentsInChildren<Camera>())
        carCamera.gameObject.SetActive(false);
      this.currentCar.transform.parent = this.spinner[0].transform;
    }
    this.pnScrollViewCars.GetComponent<UIScrollView>().ResetPosition();
  }

    public void PutCarSpinnerNew(InfoCar.PurchasablePack pack)
    {
        // Switching to another pack destroys every spawned car and forces a reload; the same pack
        // reuses the cars already spawned.
        if (Manager.Instance.indexLastPackInstantiate != InfoCar.PurchasablePack.none && Manager.Instance.indexLastPackInstantiate != pack)
        {
            foreach (GameObject car in this.currentCars)
                NGUITools.Destroy(car);
            Manager.Instance.alreadyLoaded = false;
        }
        if (!Manager.Instance.alreadyLoaded)
        {
            int packCount = 0;
            int firstNotPurchasable = -1;
            // Sized by currentCars, and every slot is loaded below, so the pack must have exactly
            // currentCars.Length cars in carsInfoPrefabs.
            InfoCar[] packCars = new InfoCar[this.currentCars.Length];
            foreach (InfoCar carsInfoPrefab in Manager.Instance.carsInfoPrefabs)
            {
                if (carsInfoPrefab.purchasablePack == pack)
                {
                    packCars[packCount] = carsInfoPrefab;
                    if (firstNotPurchasable == -1 && !carsInfoPrefab.purchasable)
                        firstNotPurchasable = packCount;
                    ++packCount;
                }
            }
            // Moves the first car that is not purchasable into slot 1, the slot the camera falls
            // back to when no car matches the garage car. If every car in the pack is purchasable,
            // nothing is moved.
            if (firstNotPurchasable != -1 && firstNotPurchasable != 1)
            {
                // Example: packCars [A, B, C] where only C is not purchasable gives
                // firstNotPurchasable 2, and the swap yields [A, C, B].
                InfoCar infoCar = packCars[1];
                packCars[1] = packCars[firstNotPurchasable];
                packCars[firstNotPurchasable] = infoCar;
            }
            for (int slot = 0; slot < packCars.Length; ++slot)
            {
                GameObject carPrefab = Resources.Load(packCars[slot].idName) as GameObject;
                this.currentCars[slot] = Object.Instantiate(carPrefab, this.spinner[slot].position, this.spinner[slot].rotation) as GameObject;
                // Unlike PutCarSpinner, pack cars are fully frozen.
                this.currentCars[slot].rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                GUIStoreLogic.SetLayerCulled(this.currentCars[slot], LayerMask.NameToLayer(Manager.LAYER_STORE), LayerMask.NameToLayer(Manager.LAYER_INTERIOR));
                InfoCar infoCar = NGUITools.AddMissingComponent<InfoCar>(this.currentCars[slot]);
                infoCar.Initialize(packCars[slot]);
                foreach (Camera carCamera in this.currentCars[slot].GetComponentsInChildren<Camera>())
                    carCamera.gameObject.SetActive(false);
                this.currentCars[slot].transform.parent = this.spinner[slot].transform;
                // When the garage's current car is in this pack, the camera focuses its slot and
                // moves forward to it.
                if (!this.fromStore && Manager.Instance.guiMenuLogic.currentCar != null && this.currentCars[slot].GetComponent<InfoCar>().id == Manager.Instance.guiMenuLogic.currentCar.GetComponent<InfoCar>().id)
                {
                    this.arrowIndex = slot;
                    this.MoveCamera(GUIStoreLogic.CameraMovement.FORWARD);
                }
            }
            // No match: the camera backs out to the overview from slot 1.
            if (this.arrowIndex < 0)
            {
                this.arrowIndex = 1;
                this.MoveCamera(GUIStoreLogic.CameraMovement.BACKWARD);
            }
            this.currentCar = this.currentCars[this.arrowIndex];
            Manager.Instance.alreadyLoaded = true;
        }
        InfoCar carInfo = this.currentCar.GetComponent<InfoCar>();
        this.HideBuyCarButton(carInfo.isBought || !carInfo.purchasable);
        // upArrow is only active after a BACKWARD move, so in the overview both purchase buttons
        // stay hidden.
        if (this.upArrow.gameObject.activeSelf)
        {
            this.HideSoloPackButton(true);
            this.HideBuyCarButton(true);
        }
        else
            this.HideSoloPackButton(!this.upArrow.gameObject.activeSelf && (carInfo.isBought || carInfo.purchasable));
        // Remembered so the next call can tell whether the pack changed.
        Manager.Instance.indexLastPackInstantiate = pack;
    }

    /// <summary>
    /// Recursively moves an object tree onto layer; a child already on layerCulled keeps its layer,
    /// and its whole subtree is skipped.
    /// </summary>
    public static void SetLayerCulled(GameObject go, int layer, int layerCulled)
    {
        go.layer = layer;
        if (layer != 13)
        {
            Debug.Log(go.name);
            Debug.Log(layer);
        }
        Transform transform = go.transform;
        int childCount = transform.childCount;
        for (int index = 0; index < childCount; ++index)
        {
            Transform child = transform.GetChild(index);
            if (child.gameObject.layer != layerCulled)
                GUIStoreLogic.SetLayerCulled(child.gameObject, layer, layerCulled);
        }
    }

  /// <summary>
  /// The store panel and the purchase info and pack store panels are set to opposite states; both
  /// backButton and this object's GUIStoreButton get the same function.
  /// </summary>
  public void ShowOrHideStore(bool show)
  {
    NGUITools.SetActive(this.pnStore.gameObject, show);
    NGUITools.SetActive(this.pnPurchaseInfo.gameObject, !show);
    NGUITools.SetActive(this.pnPackStore.gameObject, !show);
    if (!Manager.Instance.storeInitData.storeFromCarPacks)
    {
      this.backButton.function = GUIStoreButton.StoreButtonFunction.ExitStore;
      this.GetComponent<GUIStoreButton>().function = GUIStoreButton.StoreButtonFunction.ExitStore;
    }
    else
    {
      this.backButton.function = GUIStoreButton.StoreButtonFunction.BackToPackStore;
      this.GetComponent<GUIStoreButton>().function = GUIStoreButton.StoreButtonFunction.BackToPackStore;
    }
  }

  public void BackToPackStore()
  {
    NGUITools.SetActive(this.pnStore.gameObject, false);
    NGUITools.SetActive(this.pnPackStore.gameObject, true);
    NGUITools.SetActive(this.pnDailyRewards.gameObject, false);
    this.backButton.function = GUIStoreButton.StoreButtonFunction.ExitStore;
  }

  /// <summary>
  /// The parameter's name is inverted: true hides the buy button and shows the bought marker.
  /// </summary>
  public void HideBuyPackButton(bool show)
  {
    NGUITools.SetActive(this.btBuyPack.gameObject, !show);
    NGUITools.SetActive(this.btPackBought.gameObject, show);
  }

  public void HideBuyCarButton(bool show)
  {
    // true hides the buy car button.
    NGUITools.SetActive(this.btBuyCar.gameObject, !show);
  }

  public void HideSoloPackButton(bool show)
  {
    // true hides the solo pack sprite.
    NGUITools.SetActive(this.spSoloPack.gameObject, !show);
  }

  public override void PurchasesRestored(bool success)
  {
    if (success)
      this.ShowInfoPanel(Localization.Get("billing_purchases_restored"), " ", true);
    else
      this.ShowInfoPanel(Localization.Get("billing_could_not_restore"), Localization.Get("check_internet"), true);
    this.UpdateGUI();
  }

  public override void PurchaseCompleted(Unibill.PurchaseEvent purchase)
    {
        // Only consumables show an amount, looked up by the item's LocalId; every purchase still
        // refreshes the GUI.
        if (purchase.PurchasedItem.PurchaseType == PurchaseType.Consumable)
        {
            this.ShowInfoRewardPanel(Manager.Instance.billingManager.GetCreditsAmount(purchase.PurchasedItem.LocalId).ToString());
        }
        this.UpdateGUI();
    }

  public override void PurchaseCanceled(PurchasableItem item)
  {
    this.ShowInfoPanel(Localization.Get("billing_purchase_cancelled"), Localization.Get("billing_not_charged"), true);
  }

    public override void PurchaseFailed(PurchasableItem item)
    {
        this.ShowInfoPurchaseFailedPanel();
    }

  public override void BillerInitialized(global::UnibillState state)
  {

  }


    public override void OnRewardClaimed(RewardItem reward)
    {
        // Only credit rewards open the amount panel; every claim refreshes the GUI.
        if (reward is RewardCredit)
            this.ShowInfoRewardPanel(reward.rewardAmount.ToString());
        this.UpdateGUI();
    }

    public override void OnVideoRewardsFinished(Task task)
    {
        // The reward is given only when the task completed; the video button is turned off either
        // way and the ad status is cleared until availability is reported again.
        if (task.IsComplete())
        {
            task.reward.GiveReward();
            this.ShowInfoRewardPanel(task.reward.rewardAmount.ToString());
        }
        this.OnVideoRewardsAvailabilityChanged(false);
        Manager.Instance.ads.heyzapController.currentVideoAvailableStatus = false;
    }

  public override void OnVideoRewardsAvailabilityChanged(bool isAvailable)
  {
    this.SetBtVideoRewardActive(isAvailable);
  }

  /// <summary>
  /// Exactly one of the video button and the not-available label is visible.
  /// </summary>
  private void SetBtVideoRewardActive(bool isVideoAvailable)
  {
    NGUITools.SetActive(this.lbVideoNotAvailable.gameObject, !isVideoAvailable);
    NGUITools.SetActive(this.btShowVideo.gameObject, isVideoAvailable);
  }

  private void ShowInfoIfFlag()
  {
    // Only a positive value is shown, as a reward amount; zero or negative shows nothing.
    int storeFlag = Manager.Instance.ConsumeStoreFlag();
    if (storeFlag <= 0)
      return;
    this.ShowInfoRewardPanel(storeFlag.ToString());
  }

  /// <summary>
  /// Positive dir moves right and anything else left. With three cars and arrowIndex 1, dir 1 makes
  /// it 2 and tweens from stop 1 to stop 2, hiding the right arrow.
  /// </summary>
  public void SelectCar(int dir)
  {
    if (dir > 0)
    {
      if (this.arrowIndex < this.currentCars.Length - 1)
      {
        // While a tween runs the index is left alone, and MoveCamera also returns early, so extra
        // clicks are dropped.
        if (!this.isCameraMoving)
        {
          ++this.arrowIndex;
          this.currentCar = this.currentCars[this.arrowIndex];
        }
        this.MoveCamera(GUIStoreLogic.CameraMovement.RIGHT);
      }
    }
    else if (this.arrowIndex > 0)
    {
      if (!this.isCameraMoving)
      {
        --this.arrowIndex;
        this.currentCar = this.currentCars[this.arrowIndex];
      }
      this.MoveCamera(GUIStoreLogic.CameraMovement.LEFT);
    }
    // Buttons follow currentCar even when no move happened, for example at either end of the row.
    InfoCar carInfo = this.currentCar.GetComponent<InfoCar>();
    this.HideBuyCarButton(carInfo.isBought || !carInfo.purchasable);
    this.HideSoloPackButton(carInfo.isBought || carInfo.purchasable);
  }

  public void UpDownArrow(int dir)
  {
    // A dir of 0 does nothing.
    if (dir > 0)
      this.MoveCamera(GUIStoreLogic.CameraMovement.FORWARD);
    else if (dir < 0)
      this.MoveCamera(GUIStoreLogic.CameraMovement.BACKWARD);
  }

  /// <summary>
  /// Requests are ignored while a tween runs. RIGHT and LEFT tween from the neighbouring stop, so
  /// arrowIndex must already hold the new slot, as SelectCar ensures.
  /// </summary>
  public void MoveCamera(GUIStoreLogic.CameraMovement cameraMovement)
  {
    if (this.isCameraMoving)
      return;
    this.currentCameraState = cameraMovement;
    switch (cameraMovement)
    {
      case GUIStoreLogic.CameraMovement.BACKWARD:
        this.tweenTransform.from = this.stopPointsCamera[this.arrowIndex];
        this.tweenTransform.to = this.backPosition;
        NGUITools.SetActive(this.upArrow.gameObject, true);
        NGUITools.SetActive(this.leftArrow.gameObject, false);
        NGUITools.SetActive(this.rigthArrow.gameObject, false);
        NGUITools.SetActive(this.downArrow.gameObject, false);
        NGUITools.SetActive(this.btBuyCar.gameObject, false);
        this.HideSoloPackButton(true);
        break;
      case GUIStoreLogic.CameraMovement.FORWARD:
        this.tweenTransform.from = this.backPosition;
        this.tweenTransform.to = this.stopPointsCamera[this.arrowIndex];
        NGUITools.SetActive(this.upArrow.gameObject, false);
        NGUITools.SetActive(this.leftArrow.gameObject, true);
        NGUITools.SetActive(this.rigthArrow.gameObject, true);
        NGUITools.SetActive(this.downArrow.gameObject, true);
        // Arrows are first shown, then hidden at the row ends: left at slot 0, right at the last
        // slot.
        NGUITools.SetActive(this.leftArrow.gameObject, this.arrowIndex != 0);
        NGUITools.SetActive(this.rigthArrow.gameObject, this.arrowIndex != this.currentCars.Length - 1);
        // The buy button is shown only when the slot holds a car that is purchasable and not yet
        // bought.
        if (this.currentCars[this.arrowIndex])
          NGUITools.SetActive(this.btBuyCar.gameObject, this.currentCars[this.arrowIndex].GetComponent<InfoCar>().purchasable && !this.currentCars[this.arrowIndex].GetComponent<InfoCar>().isBought);
        InfoCar carInfo = this.currentCars[this.arrowIndex].GetComponent<InfoCar>();
        this.HideSoloPackButton(carInfo.isBought || carInfo.purchasable);
        break;
      case GUIStoreLogic.CameraMovement.RIGHT:
        this.tweenTransform.from = this.stopPointsCamera[this.arrowIndex - 1];
        this.tweenTransform.to = this.stopPointsCamera[this.arrowIndex];
        NGUITools.SetActive(this.leftArrow.gameObject, this.arrowIndex != 0);
        NGUITools.SetActive(this.rigthArrow.gameObject, this.arrowIndex != this.currentCars.Length - 1);
        break;
      case GUIStoreLogic.CameraMovement.LEFT:
        this.tweenTransform.from = this.stopPointsCamera[this.arrowIndex + 1];
        this.tweenTransform.to = this.stopPointsCamera[this.arrowIndex];
        NGUITools.SetActive(this.leftArrow.gameObject, this.arrowIndex != 0);
        NGUITools.SetActive(this.rigthArrow.gameObject, this.arrowIndex != this.currentCars.Length - 1);
        break;
    }
    // Restarts the tween from its start and blocks further moves until SetIsCameraMoving clears
    // the flag.
    this.tweenTransform.ResetToBeginning();
    this.tweenTransform.enabled = true;
    this.isCameraMoving = true;
  }

  public void SetIsCameraMoving(bool isMoving = false)
  {
    this.isCameraMoving = isMoving;
  }

    private IEnumerator RefreshCrono()
    {
        // If the remaining time is already zero or less, the loop is skipped and the offer ends at
        // once.
        this.starterPackTime = Manager.Instance.localChrono.GetRemainingUnescaled(Manager.Instance.startingTime);
        while ((double)this.starterPackTime > 0.0)
        {
            // Three colour bands: above STARTER_PACK_2ND_STEP uses colour 0, above
            // STARTER_PACK_3ND_STEP up to the second step uses colour 1, and below that colour 2.
            if ((double)this.starterPackTime > (double)SettingsManager.STARTER_PACK_2ND_STEP)
            {
                this.lbCounterofferPopup.color = Manager.Instance.cronoColors[0];
                this.lbCounterofferStore.color = Manager.Instance.cronoColors[0];
            }
            else if ((double)this.starterPackTime > (double)SettingsManager.STARTER_PACK_3ND_STEP && (double)this.starterPackTime <= (double)SettingsManager.STARTER_PACK_2ND_STEP)
            {
                this.lbCounterofferPopup.color = Manager.Instance.cronoColors[1];
                this.lbCounterofferStore.color = Manager.Instance.cronoColors[1];
            }
            else
            {
                this.lbCounterofferPopup.color = Manager.Instance.cronoColors[2];
                this.lbCounterofferStore.color = Manager.Instance.cronoColors[2];
            }
            this.lbCounterofferPopup.text = Converter.SecondsToHhMmSs(this.starterPackTime);
            this.lbCounterofferStore.text = Converter.SecondsToHhMmSs(this.starterPackTime);
            // Time is re-read from the shared chrono each pass rather than counted down locally,
            // and the next pass follows a one-second wait through
            // CoroutineUtil.WaitForRealSeconds.
            this.starterPackTime = Manager.Instance.localChrono.GetRemainingUnescaled(Manager.Instance.startingTime);
            yield return this.StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
        }

        // The ended state is saved before hiding, so UpdateGUI inside HideStarterPack lays out the
        // no-offer scroll view.
        SettingsManager.SetStarterPackBoughtOrEnded(true);
        Debug.Log((object)"counter finish");
        this.HideStarterPack();
    }

    /// <summary>
    /// FORWARD tweens from backPosition to a slot's stop, BACKWARD back out to backPosition, and
    /// LEFT and RIGHT between neighbouring stops.
    /// </summary>
    public enum CameraMovement
  {
    FORWARD,
    BACKWARD,
    LEFT,
    RIGHT,
  }
}
