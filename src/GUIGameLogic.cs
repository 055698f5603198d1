/*
 * Drives the in-game interface around a car that GameLogic simulates. LateUpdate copies gear,
 * speed, revs and odometer from GameLogic into the HUD every frame, and the pause methods swap the
 * HUD for the pause panel, mute audio and usually freeze time. While the screen is enabled it
 * checks every half second whether the distance driven has reached the next car's price, and
 * unlocks that car once any required collectables are also found. The shared Manager singleton
 * carries the state both ways: pause, unlocked car id, starter-pack flags, ads and billing. The
 * back button's function field is set again on each panel change, so it always mirrors the panel
 * on top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GaldaRa.Network;
using UnityEngine;

using GaldaRa.Network.Minigames;
using GaldaRa.SocialPlugin;

/// <summary>
/// Also serves as the screenshot-mode extension: GUIFacebookScreenshotMode calls back into the
/// FacebookScreenshotMode methods below to hand the camera over and to switch the back button
/// during that mode.
/// </summary>
public class GUIGameLogic : GUILogic, GUIFacebookScreenshotModeExtension
{
    public new const string GAME_OBJECT_NAME = "GUIGameLogic";

    public const string ISLAND_ID = "com.example.racingisland";
    public const string EXTREME_CAR_ID_GOOGLEPLAY = "com.example.racing&referrer=utm_source%3Dcom.example.rallyhum%26utm_campaign%3DInhouse";
    public const string EXTREME_CAR_ID_AMAZON = "com.example.racing";

    public const string EXTREME_SUV_ID_GOOGLEPLAY = "com.example.rallyhum&referrer=utm_source%3Dcom.example.racing%26utm_campaign%3DInhouse";
    public const string EXTREME_SUV_ID_AMAZON = "com.example.rallyhum";
    public const string EXTREME_CAR_ID_IOS = "IOS_APP_ID_PLACEHOLDER_1";
    public const string EXTREME_SUV_ID_IOS = "IOS_APP_ID_PLACEHOLDER_2";
	
    public const string TO_UNLOCK = "to_unlock";
    public const string OTHER_GAME = "other_game";

    public const string UNITS_KMH_SPRITE_NAME = "kmh";
    public const string UNITS_MPH_SPRITE_NAME = "mph";

    public GameObject ui3DRoot;
    public GameObject pnNetworkRadar;

    public UIButton btPlayers;

    public PlayersPanel pnPlayers;

    public GameObject pnChat;
    public Chat playerChat;

    public GameObject pnAddPlayerConfirmation;

    public Transform miniGamesParent;

    public GUIRacingMiniGameLogic racingGUILogic;

    #region AddPlayersVariables
    /// <summary>
    /// Set by the player list to the entry the user picked. It is read by ConfirmateAddFriend and
    /// cleared by HideAddFriendConfirmation.
    /// </summary>
    public PlayerEntry playerEntrySelected;
	#endregion

	#region FacebookScreenshotMode
	/// <summary>
	/// The car camera that was active when screenshot mode began. PreInitMode stores and disables
	/// it, and PostFinalizeMode re-enables it and clears it, so the two calls must come in that
	/// order.
	/// </summary>
	private Camera _lastCamera;
	private Vector3 _relativeTargetToGround;
	private Vector3 _relativeCameraToTarget;
	private bool _clampPitch;
	/// <summary>
	/// Button tints used by ReloadSettings: the selected control scheme gets COLOR_SELECTED and the
	/// other two get COLOR_DARK_GRAY.
	/// </summary>
	public readonly static Color COLOR_SELECTED = Color.white;
    public readonly static Color COLOR_UNSELECTED = new Color(1f, 1f, 1f, 0.5f);
    public readonly static Color COLOR_DARK_GRAY = new Color(0.6f, 0.6f, 0.6f);
    public readonly static Color COLOR_MAGENTA = new Color(1, 0, 0.35f);
    #endregion

    public Transform arrowTransform;
    public Transform cameraPointerTransform;

    public UIWidget btTaskCompleteHUD;
    public UIWidget btTaskCompletePause;

    public UIPanel pnPause;
    public UILabel lbTotalDistance;
    public UIPanel pnHud;
    public UIPanel pnChangeZone;
    public UIPanel pnCantPaint;

    public UISprite spAbsStatus;
    public UISprite spTcStatus;
    public UISprite spEspStatus;
    public UIButton controlsWheelButton;
    public UIButton controlsAccelButton;
    public UIButton controlsArrowsButton;
    public UILabel lbGear;
    public UILabel lbSpeed;
    public UISprite spRevs;
    public UISprite spUnits;
    public UILabel lbControl;
    public UILabel lbUnits;
    public UILabel lbMusic;
    public UISlider btSliderVolume;
    public UILabel lbCredits;
    public GameObject arrows;
    public GameObject steeringWheel;

    [HideInInspector]
    public BackButtonGame backButton;

    /// <summary>
    /// Cached in Start from the Manager. Input, HUD and settings methods forward to it, so they
    /// need Start to have run first.
    /// </summary>
    private GameLogic logic;
    private Ads ads;

    public UIPanel pnAds;
    public UILabel lbTimeAd;
    public UISprite spSpeedUnit;
    public UILabel lbOdometer;
    public UILabel lbUnitsOdo;
    public UISprite btUnits;

    public UIPanel pnCarUnlocked;
    public UISprite spUnlockedCar;

    public UIPanel pnCollectablesLeft;
    public UILabel lbCollectablesLeft;
    public UISprite spCollectableLeft;

    public UIPanel pnLoadingBg;
    public UISprite spMiniLoading;

    public UIPanel pnLevelLoading;

    private float _clampPitchThreshold = 0.25f;
    /// <summary>
    /// Passed to screenshot mode as the ground limit for the free camera; only its Y value of 20 is
    /// non-zero.
    /// </summary>
    private Vector3 _groundYPosition = new Vector3(0, 20.0f, 0);

    /// <summary>
    /// The car that NextCarToUnlock picked as the next one to unlock by distance, or null when none
    /// is left. Null stops the polling in CheckForNewCarAvailable and makes UpdateUnlockNextCar
    /// show the other-game promotion.
    /// </summary>
    public InfoCar nextCarByDistance;

    /// <summary>
    /// Index into carsInfoPrefabs of the car held in nextCarByDistance.
    /// </summary>
    public int carUnlocked;

    //Guis
    public Font normalFont;
    public Font boldFont;

    public UILabel lbToUnlock;
    public UISprite spIsland;
    public UIGrid UnlocksGrid;
    public GameObject spDistance;
    public UISprite spDistanceTick;
    public GameObject spDistanceOk;
    public GameObject spDistanceNo;
    public UILabel lbDistance;
    public GameObject spCollectables;
    public UISprite spCollectablesTick;
    public GameObject spCollectablesOk;
    public GameObject spCollectablesNo;
    public UISprite spMiniCar;
    public UILabel lbCollectables;
    public GameObject spFacebook;
    public UISprite spFacebookTick;
    public GameObject spFacebookOk;
    public GameObject spFacebookNo;
    public UISprite spNextCar;

    public UIPanel pnChallengeMode;
    public UIWidget btNextToUnlock;

    public UISprite btResetCar;
    public UISprite btRestartChallangeCircuit;

    public UISprite btLanguage;
    public UISprite btBackToGame;
    public UISprite btBackToGarage;

    public UISprite btLights;

    public UILabel lbl_facebookTitleGame;
    public GameObject[] collectablesAllZones;
    public GameObject MainCameraGame2;

    public GUIChallangeMode guiChallangeMode;

    public UIButton btInvite;
    public bool facebookScreenshotModeAvaialable = false;

    public GameObject exclusiveNetworkElements;
    public GameObject exclusiveFreeElements;

    /// <summary>
    /// Counts pauses for PauseMode's ad rule. It starts at zero, so the very first pause can
    /// already show an ad.
    /// </summary>
    private int pauseAdsCounter = 0;

    public GameObject btRemoveAds, btRemoveAdsOffer;
    public LocalizedPriceForElement lbPrice;

    // Leaderboard in-game
    public UIWidget btLeaderboardPause, btLeaderboardActivationZone, btLeaderboardPreview,
        btLeaderboardFinish;

    //Volume Setings
    public UIWidget btVolume;

    #region StarterPack

    public UIPanel pnStarterPack;
    public GameObject starterPackElement;
    public UIGrid packsGrid;
    public UISprite spStoreStarterPack;
    public UISprite spStore;
    /// <summary>
    /// Seconds left on the starter-pack offer. RefreshCrono reads it fresh from the Manager's
    /// localChrono on every tick rather than counting it down.
    /// </summary>
    private float starterPackTime;
    private float savedStarterPackTime;
    public UILabel lbCounterofferPopup;
    public UISprite spColorStarterPack;
    public UILabel lbCronoStarterPackPacks;
    


    #endregion

    private IEnumerator CheckPing()
    {
        int maxPing = 150;
        int badPings = 0;
        int maxBadPings = 10;


        while (Manager.Instance.networkManager.connected)
        {
            int thisPing = PhotonNetwork.GetPing();
            if (thisPing > maxPing)
            {
                ++badPings;
                Debug.LogWarning("Bad ping. Times: " + badPings);
            }
            else
            {
                badPings = 0;
            }
            if (badPings >= maxBadPings)
            {
                Manager.Instance.connection.connectionLost = true;
                Manager.Instance.connection.lostInGame =
                    Manager.Instance.gameMode == Manager.GameMode.Multiplayer;
                Manager.Instance.connection.connectionLostCause =
                    DisconnectionCause.LatencyTooHigh;
                PhotonNetwork.Disconnect();
                BackToMenu();
            }

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Replaces the pause panel with the player list and points the back button at Pause. The list
    /// is refreshed each time it opens, so it shows the current players.
    /// </summary>
    public void ShowPlayersList()
    {
        NGUITools.SetActive(pnPause.gameObject, false);
        NGUITools.SetActive(pnPlayers.gameObject, true);

        backButton.function = GUIGameButton.GameButtonFunction.Pause;
        pnPlayers.RefreshPlayerList();
    }

    /// <summary>
    /// Goes back from the player list to the pause panel, so back now resumes play.
    /// </summary>
    public void HidePlayerList()
    {
        NGUITools.SetActive(pnPause.gameObject, true);
        NGUITools.SetActive(pnPlayers.gameObject, false);

        backButton.function = GUIGameButton.GameButtonFunction.Resume;
    }

    /// <summary>
    /// Hides both the pause panel and the player list so only the add-friend dialog remains.
    /// </summary>
    public void ShowAddFriendConfirmation()
    {
        NGUITools.SetActive(pnPause.gameObject, false);
        NGUITools.SetActive(pnPlayers.gameObject, false);
        NGUITools.SetActive(pnAddPlayerConfirmation.gameObject, true);

        backButton.function = GUIGameButton.GameButtonFunction.Pause;
    }

    /// <summary>
    /// Cancelling the dialog returns to the player list and drops the picked entry.
    /// </summary>
    public void HideAddFriendConfirmation()
    {
        NGUITools.SetActive(pnAddPlayerConfirmation.gameObject, false);
        NGUITools.SetActive(pnPlayers.gameObject, true);
        playerEntrySelected = null;

        backButton.function = GUIGameButton.GameButtonFunction.Resume;
    }

    /// <summary>
    /// The friend request is sent before HideAddFriendConfirmation clears playerEntrySelected. With
    /// the order reversed, the call would run on a null entry.
    /// </summary>
    public void ConfirmateAddFriend()
    {
        playerEntrySelected.AddThisPlayerAsFriend();
        HideAddFriendConfirmation();
    }

    public void ActivePauseMenu(bool active) {
        NGUITools.SetActive(pnPause.gameObject, active);
    }

    #region FacebookScreenshotMode methods

    /// <summary>
    /// Registers this object as the screenshot mode's extension so that mode can call the methods
    /// below.
    /// </summary>
    private void AwakeFacebookScreenshotMode() {
		GUIFacebookScreenshotMode.Instance().guiExtension = this;
	}

	public void SetBackButtonFunctionToNone() {
		backButton.function = GUIGameButton.GameButtonFunction.None;
	}

	public void SetBackButtonFunctionToMinimizeResumeScreenshot() {
		backButton.function = GUIGameButton.GameButtonFunction.MinimizeResumeScreenshot;
	}

	public void SetBackButtonFunctionToCancelScreenshot() {
		backButton.function = GUIGameButton.GameButtonFunction.CancelScreenshot;
	}

	/// <summary>
	/// Screenshot mode calls this when it hands control back to the pause menu, which is why back
	/// is set to Resume.
	/// </summary>
	public void SetBackButtonFunctionToLast() {
		backButton.function = GUIGameButton.GameButtonFunction.Resume;
	}

	public void SetBackButtonFunctionToResumeScreenshot() {
		backButton.function = GUIGameButton.GameButtonFunction.ResumeScreenshot;
	}

	/// <summary>
	/// Sets up a screenshot session. The current car becomes the target and challenge ads are
	/// turned off. The car's active camera is stored and disabled so only the screenshot camera
	/// renders. In checkpoint mode the CheckpointLogic object is hidden, and the pause panel is
	/// hidden last.
	/// </summary>
	public void PreInitMode() {
		GUIFacebookScreenshotMode.Instance().SetTarget(Manager.Instance.gameLogic.currentCar);

		Manager.Instance.ads.DisableAdsFromChallange();

		_lastCamera = Manager.Instance.gameLogic.currentCar.GetComponent<CarCameras>().Current();
		_lastCamera.gameObject.SetActive(false);

		if (Manager.Instance.gameMode == Manager.GameMode.Checkpoint) {
			CheckpointLogic checkpoint = FindObjectOfType<CheckpointLogic>();
			if (checkpoint != null) {
				checkpoint.gameObject.SetActive(false);
			}
		}
		
		GUIFacebookScreenshotMode.Instance().SetGroundLimit(_groundYPosition);

		NGUITools.SetActive(pnPause.gameObject, false);
	}

	/// <summary>
	/// Undoes PreInitMode step by step: it restores the stored camera, turns ads back on, shows the
	/// checkpoint object again and reopens the pause panel. It relies on PreInitMode having stored
	/// _lastCamera.
	/// </summary>
	public void PostFinalizeMode() {
		_lastCamera.gameObject.SetActive(true);
		_lastCamera = null;
		
		Manager.Instance.ads.EnableAds();

		if (Manager.Instance.gameMode == Manager.GameMode.Checkpoint) {
			CheckpointLogic checkpoint = FindObjectOfType<CheckpointLogic>();
			if (checkpoint != null) {
				checkpoint.gameObject.SetActive(true);
			}
		}

		NGUITools.SetActive(pnPause.gameObject, true);
	}

	public void BeforePerformCameraRotation() {
	}

	/// <summary>
	/// Screenshot mode always starts from the car's first fixed camera, not from whichever camera
	/// is active.
	/// </summary>
	public Camera GetCurrentCamera() {
		return Manager.Instance.gameLogic.currentCar.GetComponent<CarCameras>().FixedCameras[0];
    }
    #endregion

    /// <summary>
    /// Registers with the Manager in Awake, so code that runs in other objects' Start can already
    /// reach guiGameLogic.
    /// </summary>
    private void Awake()
    {
        Manager.Instance.guiGameLogic = this;
		if (facebookScreenshotModeAvaialable) {
			AwakeFacebookScreenshotMode();
		}
    }

	/// <summary>
	/// The order matters. GameLogic gets the steering wheel and this GUI before the settings are
	/// read. The ads object gets its countdown panel and label before EnableAds. carUnlockedId is
	/// reset to -1 so no unlock banner carries over from the previous scene. The next car is chosen
	/// before UpdateGUI draws anything.
	/// </summary>
	private void Start()
    {

        MainCameraGame2 = GameObject.Find("MainCamera");
        NGUITools.SetActive(btLights.gameObject, true);
        logic = Manager.Instance.gameLogic;
        logic.steer = steeringWheel.GetComponent<CarSteeringWheel>();

		SetActiveCollectables();
		
		logic.guiLogic = this;
        HideRemoveAdsButtonIfBought();
		
		ads = Manager.Instance.ads;
		ads.PnAdsComing = pnAds;
		ads.LbTime = lbTimeAd;

		Manager.Instance.carUnlockedId = -1;

        logic.musicAudioSource.volume = SettingsManager.GetMusicVolume();

		// AddMissingComponent returns the existing BackButtonGame or adds one, so the object never
		// holds two.
		backButton = gameObject.AddMissingComponent<BackButtonGame>();

        NextCarToUnlock();
		UpdateGUI();
        ads.EnableAds();

        if (Manager.Instance.gameMode == Manager.GameMode.Multiplayer && exclusiveNetworkElements)
        {
            exclusiveNetworkElements.SetActive(true);
            StartCoroutine(CheckPing());
        }

        Debug.Log("GUIGameLogic==============Start()");

        StartCoroutine(waitme(30));
        
        DestroyImmediate(btLanguage.gameObject);
        DestroyImmediate(btRemoveAds.gameObject);
        DestroyImmediate(btLeaderboardPause.gameObject);
        DestroyImmediate(packsGrid.gameObject);
        DestroyImmediate(spStoreStarterPack.gameObject);
        DestroyImmediate(spStore.gameObject);
        DestroyImmediate(btNextToUnlock.gameObject);
        DestroyImmediate(btTaskCompleteHUD.gameObject);
        DestroyImmediate(btTaskCompletePause.gameObject);

        Debug.Log(":::::::::::ChallangeModeManager.Start()::::::::::");
        int i = 0;
        GameObject[] allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        for (i = 0; i < allObjects.Length; i++)
        {
            string path = allObjects[i].name;
            Transform parent;
            for (parent = allObjects[i].transform.parent; parent != null; parent = parent.transform.parent)
            {
                path = parent.gameObject.name + "/" + path;
            }
            Debug.Log(" Gameobj name path: " + path);
            Component[] components = allObjects[i].transform.GetComponents<Component>();
            int j;


            for (j = 0; j < components.Length; j++)
            {
                Component c = components[j];
                Debug.Log(" cmp type " + c.gameObject.name + "  " + c.GetType().ToString());
            }
        }



    }

	private void OnDisable()
    {
        // Mirrors OnEnable: the starter-pack handler is removed and the half-second unlock polling
        // stops while the screen is disabled.
        Manager.Instance.billingManager.StarterPackBoughtEvent -= StarterPackWasBought;
        CancelInvoke("CheckForNewCarAvailable");
        StopCoroutine("RefreshCrono");
    }

	/// <summary>
	/// Each enable subscribes once, matching the unsubscribe in OnDisable, so a purchase never
	/// calls StarterPackWasBought twice. It restarts the unlock polling at once and every 0.5 s,
	/// and it chooses the next car again because distance may have grown while the screen was
	/// disabled.
	/// </summary>
	protected override void OnEnable()
    {
        Manager.Instance.billingManager.StarterPackBoughtEvent += StarterPackWasBought;  
        HideRemoveAdsButtonIfBought();

        base.OnEnable();

        UpdateCredits();
        UpdateTasksSprites();

        InvokeRepeating("CheckForNewCarAvailable", 0f, 0.5f);

        StarterPackEnable();

	    NextCarToUnlock();
    }


	/// <summary>
	/// Turns on every collectable root, in all zones, when the scene starts.
	/// </summary>
	private void SetActiveCollectables(){
		foreach(GameObject go in collectablesAllZones){
			go.SetActive(true);
		}
	}
		
    private void UpdatePriceForInApps()
    {
        lbPrice.LocalizeLabel();
    }



    /// <summary>
    /// Called when the language changes. The next-car texts are the only localized texts this class
    /// builds itself, so they are rebuilt here.
    /// </summary>
    public override void UpdateLocalizeLabels()
    {
        UpdateUnlockNextCar();
    }

    /// <summary>
    /// Runs in LateUpdate so the HUD shows the car values after this frame's physics and input.
    /// </summary>
    private void LateUpdate()
    {
        UpdateHUD();
    }

    private void UpdateHUD()
    {
        lbGear.text = logic.GetGear();
        lbSpeed.text = logic.GetSpeed().ToString();
        spRevs.fillAmount = logic.GetRevs01Range();

        // Converter formats metersDrove in the unit chosen by the player; the two flags differ
        // from the ones used for the pause screen's total distance.
        lbOdometer.text = Converter.MetersToCurrentUnits(Manager.Instance.stats.metersDrove, false, true);
        
        // The radar arrow copies the camera pointer's rotation only while a Radar challenge is the
        // one in the activation zone. The Unity boolean check on arrowTransform skips scenes
        // without an arrow.
        if (arrowTransform && Manager.Instance.gameLogic.challangeInProgress && Manager.Instance.challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Radar)
        {
            arrowTransform.localRotation = cameraPointerTransform.localRotation;
        }
    }

    /// <summary>
    /// Refreshes everything the pause screen shows from current state: credits and distance, unit
    /// labels, control, volume and assist settings, and the remove-ads buttons.
    /// </summary>
    private void UpdateGUI()
    {
        UpdateCredits();

        RefreshUnits();
        ReloadSettings();
        UpdateTasksSprites();
        
        HideRemoveAdsButtonIfBought();
    }

    /// <summary>
    /// Credits are read from the Unibill virtual currency named "credits", so a finished purchase
    /// shows up on the next refresh.
    /// </summary>
    public void UpdateCredits()
    {
        lbTotalDistance.text = Converter.MetersToCurrentUnits(Manager.Instance.stats.metersDrove, true, true);
        lbCredits.text = Unibiller.GetCurrencyBalance("credits").ToString();
    }
    
    private void UpdateTasksSprites()
    {
        	
    }

    /// <summary>
    /// Walks carsInfoPrefabs in array order and takes the first car that is not id 1, not bought,
    /// not sold in the store and whose price is still above metersDrove. Example: metersDrove is
    /// 1200 and the prices are 1000 and 5000. The 1000 car is skipped because it is already
    /// reached, so the 5000 car becomes the target. When nothing matches, nextCarByDistance becomes
    /// null.
    /// </summary>
    private void NextCarToUnlock()
    {
        InfoCar[] cars = Manager.Instance.carsInfoPrefabs;

        for (int i = 0; i != cars.Length; ++i)
        {
            InfoCar car = cars[i];
            
            if (car.id != 1 && !car.isBought && !car.purchasable && car.price > Manager.Instance.stats.metersDrove)
            {
                nextCarByDistance = car;
                carUnlocked = i;
                return;
            }
        }
        
        nextCarByDistance = null;
        carUnlocked++;
    }

    /// <summary>
    /// Polled every 0.5 s from OnEnable. UnlockThisCar does nothing until the distance reaches the
    /// price. After an unlock the car is marked bought, so NextCarToUnlock moves on to the next
    /// one. Once no car is left, the polling cancels itself.
    /// </summary>
    public void CheckForNewCarAvailable()
    {
        if (nextCarByDistance == null)
        {
            CancelInvoke("CheckForNewCarAvailable");
            return;
        }

        UnlockThisCar(nextCarByDistance);
        NextCarToUnlock();
    }
        
    /// <summary>
    /// Runs the same distance and collectable check for each car in the list; cars that don't meet
    /// it stay locked.
    /// </summary>
    public void UnlockTheseCars(List<InfoCar> infoCar)
    {
        foreach (InfoCar car in infoCar)
        {
            UnlockThisCar(car);
        }
    }

    /// <summary>
    /// A car unlocks only when its price is above zero and metersDrove has reached it. A
    /// collectable car also needs all its collectables found. Example: price 5000 and 5200 meters
    /// driven unlock a plain car. A collectable car with one piece missing stays locked. On unlock
    /// the car is marked bought, the analytics source is "km" or "km_and_blueprints", its icon is
    /// shown in the unlock panel, and the panel closes after 10 s.
    /// </summary>
    public void UnlockThisCar(InfoCar infoCar)
    {
        if (Manager.Instance.stats.metersDrove >= infoCar.price && infoCar.price>0)
        {
            if (!infoCar.isCollectable || (infoCar.isCollectable && Manager.Instance.stats.AllCollectedForThisCar(infoCar)))
            {
                infoCar.isBought = true;
                Manager.Instance.carUnlockedId = infoCar.id;

                if (!infoCar.isCollectable) {
                    ManagerAnalytics.instance.FireCarUnlocked(infoCar.idName, "km");
                } else if (infoCar.isCollectable && Manager.Instance.stats.AllCollectedForThisCar(infoCar)) {
                    ManagerAnalytics.instance.FireCarUnlocked(infoCar.idName, "km_and_blueprints");
                }

                spUnlockedCar.GetComponent<UISprite>().atlas = Manager.Instance.atlasCar;
                spUnlockedCar.GetComponent<UISprite>().spriteName = infoCar.iconName;

                NGUITools.SetActive(pnCarUnlocked.gameObject, true);

                Invoke("DisableNewCarAvailable", 10f);
            }
        }
        else
        {
            if (infoCar.isCollectable)
            {
                Manager.Instance.stats.AllCollectedForThisCar(infoCar);
            }
        }
    }

    /// <summary>
    /// Shows "found/total" for one collectable type, for example 3/10 when three of ten are found,
    /// using the sizes of the two stats collections. The panel hides itself after 3 s.
    /// </summary>
    public  void ShowCollectablePanel(Collectables.CollectableType collectableType)
    {
        int found = Manager.Instance.stats.collectablesCounter[collectableType].Count;
        int max = Manager.Instance.stats.maxCollectables[collectableType].Count;
        lbCollectablesLeft.text = String.Format("{0}/{1}", found, max);

        spCollectableLeft.atlas = Manager.Instance.atlasCar;
        spCollectableLeft.spriteName = Collectables.GetIconNameFor(collectableType);

        NGUITools.SetActiveSelf(pnCollectablesLeft.gameObject, true);
        Invoke("HideCollectablesPanel", 3f);
    }
    public  void HideCollectablesPanel()
    {
        NGUITools.SetActiveSelf(pnCollectablesLeft.gameObject, false);
    }

    public void ShowCantPaintPanel()
    {
        NGUITools.SetActive(pnCantPaint.gameObject, true);
        Invoke("HideCantPaintPanel", 3f);
    }

    public  void HideCantPaintPanel()
    {
        NGUITools.SetActive(pnCantPaint.gameObject, false);
    }

    /// <summary>
    /// The sprite's alpha is zeroed and its TweenAlpha is reset before playing, so each show fades
    /// in from transparent even if the last fade was cut off.
    /// </summary>
    public  void ShowMiniLoading()
    {
        NGUITools.SetActive(pnLoadingBg.gameObject, true);
        spMiniLoading.alpha = 0;
        TweenAlpha alpha = spMiniLoading.GetComponent<TweenAlpha>();
        alpha.ResetToBeginning();
        alpha.PlayForward();
        NGUITools.SetActive(spMiniLoading.gameObject, true);
    }

    public  void HideMiniLoading()
    {
        spMiniLoading.alpha = 0;
        NGUITools.SetActive(spMiniLoading.gameObject, false);
        NGUITools.SetActive(pnLoadingBg.gameObject, false);
    }

    /// <summary>
    /// Closes the unlock panel and clears carUnlockedId. Invoked 10 s after an unlock, and the id
    /// is also cleared on pause.
    /// </summary>
    public  void DisableNewCarAvailable()
    {
        Manager.Instance.carUnlockedId = -1;
        NGUITools.SetActive(pnCarUnlocked.gameObject, false);
    }

    public  void ChangeAbs()
    {
        if (new System.Random().Next(0, 100) <= 30)
        {
            Debug.Log("GUIGameLogic==============ChangeAbs()");
        }
        
        // GameLogic toggles the assist and returns its new state, and the sprite follows that
        // returned value.
        bool status = logic.ChangeAbs();
        spAbsStatus.spriteName = status ? "on" : "off";
    }

    public  void ChangeEsp()
    {
        if (new System.Random().Next(0, 100) <= 30)
        {
            Debug.Log("GUIGameLogic==============ChangeEsp()");
        }

        bool status = logic.ChangeEsp();
        spEspStatus.spriteName = status ? "on" : "off";
    }

    public  void ChangeTc()
    {
        if (new System.Random().Next(0, 100) <= 30)
        {
            Debug.Log("GUIGameLogic==============ChangeTc()");
        }
        
        bool status = logic.ChangeTc();
        spTcStatus.spriteName = status ? "on" : "off";
    }

    public  void NextCamera()
    {
        logic.NextCamera();
    }

    public  void Gas(bool isPressed)
    {
        logic.Gas(isPressed);
    }

    public  void Brake(bool isPressed)
    {
        logic.Brake(isPressed);
    }

    public  void HandBrake(bool isPressed)
    {
        logic.Handbrake(isPressed);
    }

    public  void DirLeft(bool isPressed)
    {
        logic.DirLeft(isPressed);
    }

    public  void DirRight(bool isPressed)
    {
        logic.DirRight(isPressed);
    }

    public  void Repair()
    {
        if(new System.Random().Next(0, 100) <= 30)
        {
            Debug.Log("GUIGameLogic==============Repair()");
        }

        logic.Repair();

    }
    
    /// <summary>
    /// Example: with timesPausedBeforePauseAd set to 3, ads come on the 1st, 4th and 7th pause,
    /// when the counter is 0, 3 and 6. The setting must be non-zero for the modulo.
    /// </summary>
    public  void PauseMode()
    {
        Debug.Log("GUIGameLogic==============PauseMode()");

        PauseWithNoAds();

        if (pauseAdsCounter % Manager.Instance.remoteConfiguration.timesPausedBeforePauseAd == 0)
        {
            PutAd();
        }
        pauseAdsCounter++;
    }

    /// <summary>
    /// Pauses without an ad. Stats are saved first, so progress survives if the app is killed while
    /// paused. The back button closes the starter-pack popup when that is open and otherwise
    /// resumes. Audio is muted, and time freezes in every mode but multiplayer, where the game
    /// keeps running under the menu.
    /// </summary>
    public void PauseWithNoAds()
    {
        Manager.Instance.stats.SaveDataIntoPlayerPrefs();
        Manager.Instance.carUnlockedId = -1;

        Manager.Instance.paused = true;
        if (Manager.Instance.starterPackPanelIsActive)
        {
            backButton.function = GUIGameButton.GameButtonFunction.CloseStartingPackPopup;
        }
        else
        {
            backButton.function = GUIGameButton.GameButtonFunction.Resume;
        }
        ShowPause();
        // Runs after the branch above so an offer shown now can take over the back button.
        UpdateOfferPanel();
        AudioListener.volume = 0f;
        if (Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
        {
            Time.timeScale = 0f;
        }
    }

    private  void ShowPause()
    {
        UpdateGUI();

        NGUITools.SetActive(pnPause.gameObject, true);
        NGUITools.SetActive(pnHud.gameObject, false);

        if (Manager.Instance.gameLogic.challangeInProgress)
        {
            guiChallangeMode.ShowPause();
        }
    }

    /// <summary>
    /// Reverses a pause. The volume slider's value is saved as the music volume, a paused challenge
    /// and a crashable chronometer are resumed, and held car inputs are cleared so no button
    /// pressed before the pause keeps acting. timeScale is set back to 1 last.
    /// </summary>
    public  void Resume()
    {
        Manager.Instance.starterPopUpAlreadySeen = false;
        Manager.Instance.paused = false;

        backButton.function = GUIGameButton.GameButtonFunction.Pause;
        ShowHUD();

        AudioListener.volume = 1f;
        SettingsManager.SetMusicVolume(btSliderVolume.value);
        logic.musicAudioSource.volume = SettingsManager.GetMusicVolume();

        if (Manager.Instance.gameLogic.challangeInProgress)
        {
            guiChallangeMode.ResumePause();

            if (Manager.Instance.challangeModeManager.currentChallange.type == ChallangeType.Crashable)
            {
                Manager.Instance.guiChallangeModeLogic.crashableChallengeManager.ResumeChronometer();
            }
        }

        logic.ResetCarInput();

        Time.timeScale = 1f;
    }

    /// <summary>
    /// timeScale is global and survives a scene load, so it is reset before scene 2 is loaded
    /// again; otherwise a paused restart would start frozen.
    /// </summary>
    public  void Restart()
    {
		ShowLoading();
        Time.timeScale = 1f;
        Application.LoadLevel(Manager.SCENE_GAME);
    }

    public  void ShowHUD()
    {
        NGUITools.SetActive(pnHud.gameObject, true);
        NGUITools.SetActive(pnPause.gameObject, false);
        NGUITools.SetActive(pnChangeZone.gameObject, false);
    }

    public  void HideHUD()
    {
        NGUITools.SetActive(pnHud.gameObject, false);
    }

    public  void ShowChangeZonePanel()
    {
        NGUITools.SetActive(pnChangeZone.gameObject, true);
        NGUITools.SetActive(pnHud.gameObject, false);
    }

    public  void ShowLoading()
    {
		Instantiate(Manager.Instance.UIRootLoading);
    }

    /// <summary>
    /// Leaves the game scene for scene 1. Analytics first records either the end of the challenge
    /// or a plain return to the menu. Time scale, audio and the pause flag are restored because
    /// they outlast the scene change. The challenge branch needs a scene index string with at least
    /// four parts split on '_', and it sends the fourth part.
    /// </summary>
    public  void BackToMenu()
    {
        YAdsController.CloseBanner();

        Debug.Log("GUIGameLogic==============BackToMenu()==暂停广告");

        StopCoroutine("waitme");

        if (Manager.Instance.gameLogic.challangeInProgress)
        {
            string sceneString = Manager.Instance.challangeModeManager.currentChallange.GetCurrentCircuit().sceneIndex.ToString ();
            string[] sceneIndexParts = sceneString.Split('_');


            ManagerAnalytics.instance.FireChallengeEnds(sceneIndexParts[3], Chronometer.GetElapsed().ToString(), Manager.Instance.challangeModeManager.currentChallange.key.ToString(), Manager.Instance.gameLogic.instantiatedCar.GetComponent<InfoCar>().idName, Manager.Instance.levelZone.gameObject.name, "car_unlocked_leave");
        }
        else
        {
            ManagerAnalytics.instance.FireBackToMenu(Manager.Instance.gameMode.ToString(), Manager.Instance.gameLogic.instantiatedCar.GetComponent<InfoCar>().idName, Manager.Instance.levelZone.gameObject.name);
        }

        Time.timeScale = 1f;
        AudioListener.volume = 1f;

        Manager.Instance.paused = false;
        ShowLoading();

        Manager.Instance.starterPopUpAlreadySeen = false;

        // Leaving a multiplayer game leaves the room and the server too.
        if (Manager.Instance.gameMode == Manager.GameMode.Multiplayer)
        {
            Manager.Instance.connection.Disconnect(DisconnectionCause.DisconnectByClient);
        }

        Application.LoadLevel(Manager.SCENE_MENU);
    }

    /// <summary>
    /// The garage ad is requested first, then the scene change starts.
    /// </summary>
    public void BackToMenuWithAd()
    {
        Manager.Instance.ads.ShowAdmobOrHeyzap(false, Manager.Instance.remoteConfiguration.admobAdplacementGarage, Manager.Instance.remoteConfiguration.globalAdplacementGarage);
        BackToMenu();
    }

    public  void OpenCompleteTask()
    {
    }

    public  void Reset()
    {
        logic.Reset();
    }

    /// <summary>
    /// All three control buttons are greyed first, then only the current scheme is tinted white and
    /// shows its controls. Buttons show the arrows, Wheel shows the steering wheel, and
    /// Accelerometer hides both but still gives GameLogic the wheel component as its steer. The
    /// ABS, TC and ESP sprites come from the current car's CarSettings.
    /// </summary>
    public  void ReloadSettings()
    {
        controlsWheelButton.defaultColor = GUIGameLogic.COLOR_DARK_GRAY;
        controlsAccelButton.defaultColor = GUIGameLogic.COLOR_DARK_GRAY;
        controlsArrowsButton.defaultColor = GUIGameLogic.COLOR_DARK_GRAY;

        switch (Manager.Instance.controls)
        {
            case Manager.Controls.Buttons:
                {
                    controlsArrowsButton.defaultColor = GUIGameLogic.COLOR_SELECTED;

                    NGUITools.SetActive(arrows, true);
                    NGUITools.SetActive(steeringWheel, false);
                }
                break;

            case Manager.Controls.Wheel:
                {
                    controlsWheelButton.defaultColor = GUIGameLogic.COLOR_SELECTED;

                    NGUITools.SetActive(arrows, false);
                    NGUITools.SetActive(steeringWheel, true);
                }
                break;

            case Manager.Controls.Accelerometer:
                {
                    controlsAccelButton.defaultColor = GUIGameLogic.COLOR_SELECTED;

                    NGUITools.SetActive(arrows, false);
                    NGUITools.SetActive(steeringWheel, false);

                    logic.steer = steeringWheel.GetComponent<CarSteeringWheel>();
                }
                break;
        }

        btSliderVolume.value = SettingsManager.GetMusicVolume();

        CarSettings settings = logic.currentCar.GetComponent<CarSettings>();

        spAbsStatus.spriteName = settings.abs ? "on" : "off";
        spTcStatus.spriteName = settings.tc ? "on" : "off";
        spEspStatus.spriteName = settings.esp ? "on" : "off";
    }

    /// <summary>
    /// Any of three purchases counts as removing ads: the remove-ads item, its offer version or the
    /// starter pack. This method only ever hides the buttons.
    /// </summary>
    public void HideRemoveAdsButtonIfBought()
    {
        if (Unibiller.GetPurchaseCount(Manager.Instance.billingManager.removeAdsPurchaseId) > 0 || Unibiller.GetPurchaseCount(Manager.Instance.billingManager.removeAdsOfferPurchaseId) > 0
            || Unibiller.GetPurchaseCount(Manager.Instance.billingManager.starterPackOfferId) > 0)
        {
            NGUITools.SetActive(btRemoveAds, false);
            NGUITools.SetActive(btRemoveAdsOffer, false);
        }
    }

    /// <summary>
    /// The remove-ads offer is shown once: the flag is cleared the same time the offer appears, and
    /// back then closes the offer. Otherwise back closes the starter-pack popup if that is open, or
    /// resumes.
    /// </summary>
    public void UpdateOfferPanel()
    {
        if (SettingsManager.IsRemoveAdsOffer())
        {
            NGUITools.SetActive(btRemoveAdsOffer, true);
            backButton.function = GUIGameButton.GameButtonFunction.CloseOfferPanel;
            SettingsManager.SetRemoveAdsOffer(false);
            return;
        }
        NGUITools.SetActive(btRemoveAdsOffer, false);

        if (Manager.Instance.starterPackPanelIsActive)
        {
            backButton.function = GUIGameButton.GameButtonFunction.CloseStartingPackPopup;
            return;
        }
        backButton.function = GUIGameButton.GameButtonFunction.Resume;
    }

    public void HidePanelInfo()
    {
        NGUITools.SetActive(pnPause.gameObject, true);

        backButton.function = GUIGameButton.GameButtonFunction.Resume;
    }

    public void RemoveAds()
    {
        ManagerAnalytics.instance.FireIAPClicked("remove_ads", "pause");
        Manager.Instance.currentLoadingPurchasePanel = Instantiate(Manager.Instance.pnLoadingPurchase) as GameObject;
        PurchasableItem removeAds = Unibiller.GetPurchasableItemById(Manager.Instance.billingManager.removeAdsPurchaseId);
        Manager.Instance.unibill.InitiatePurchase(removeAds);
    }
    public void RemoveAdsOffer()
    {
        Manager.Instance.currentLoadingPurchasePanel = Instantiate(Manager.Instance.pnLoadingPurchase) as GameObject;
        PurchasableItem removeAdsOffer = Unibiller.GetPurchasableItemById(Manager.Instance.billingManager.removeAdsOfferPurchaseId);
        Manager.Instance.unibill.InitiatePurchase(removeAdsOffer);
        backButton.function = GUIGameButton.GameButtonFunction.Resume;

    }

    public override void OnTaskFinished(Task finishedTask)
    {
        UpdateTasksSprites();
    }

    #region Unlock Next Car

    /// <summary>
    /// Sets the target car id before leaving, so the menu can show that car after loading;
    /// nextCarByDistance must not be null.
    /// </summary>
    public void GoToGarage()
    {
        Manager.Instance.carUnlockedId = nextCarByDistance.id;
        BackToMenu();
    }

    /// <summary>
    /// Rebuilds the "next unlock" card. Every grid row is hidden first, then the distance row comes
    /// back when the price is above zero and the collectables row when the car has a collectable
    /// type. isNewGUI chooses a checkbox sprite or separate Ok/No objects for each row. Example:
    /// price 5000 and 3200 meters driven leave 1800 meters, shown in the current unit. When no car
    /// is left, the card promotes the other game instead.
    /// </summary>
    void UpdateUnlockNextCar()
    {
        if (nextCarByDistance)
        {
            spNextCar.atlas = Manager.Instance.atlasCar;
            spNextCar.spriteName = nextCarByDistance.iconName;
            lbToUnlock.text = Localization.Get(TO_UNLOCK);

            foreach (Transform child in UnlocksGrid.transform)
            {
                NGUITools.SetActive(child.gameObject, false);
            }

            NGUITools.SetActive(spIsland.gameObject, false);

            NGUITools.SetActive(spNextCar.gameObject, true);

            if (btNextToUnlock) btNextToUnlock.GetComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.NewCar;

            if (nextCarByDistance.price > 0)
            {
                // Clamped at zero, so a reached price shows 0 left and the check below marks the
                // row done.
                float meters = Mathf.Max(nextCarByDistance.price - Manager.Instance.stats.metersDrove, 0);
                string result = Converter.MetersToCurrentUnits(meters, true, true);

                lbDistance.text = string.Format(Localization.Get("distanceLeft"), result);

                if (meters <= 0)
                {
                    if (!Manager.Instance.isNewGUI)
                    {
                        spDistanceTick.GetComponent<UISprite>().spriteName = "checkbox_marked";
                    }
                    else
                    {
                        NGUITools.SetActive(spDistanceOk, true);
                        NGUITools.SetActive(spDistanceNo, false);
                    }
                }
                else
                {
                    if (!Manager.Instance.isNewGUI)
                    {
                        spDistanceTick.GetComponent<UISprite>().spriteName = "checkbox_not_marked";
                    }
                    else
                    {
                        NGUITools.SetActive(spDistanceOk, false);
                        NGUITools.SetActive(spDistanceNo, true);
                    }
                }

                NGUITools.SetActive(spDistance, true);
            }

            if (nextCarByDistance.collectableType != Collectables.CollectableType.None)
            {
                lbCollectables.text = string.Format(Localization.Get("collectablesLeft"), Manager.Instance.stats.GetCollectablesRemainingForThisCar(nextCarByDistance));
                spMiniCar.spriteName = Collectables.GetIconNameFor(nextCarByDistance.collectableType);

                if (Manager.Instance.stats.AllCollectedForThisCar(nextCarByDistance))
                {
                    if (!Manager.Instance.isNewGUI)
                    {
                        spCollectablesTick.GetComponent<UISprite>().spriteName = "checkbox_marked";
                    }
                    else
                    {
                        NGUITools.SetActive(spCollectablesOk, true);
                        NGUITools.SetActive(spCollectablesNo, false);
                    }
                }
                else
                {
                    if (!Manager.Instance.isNewGUI)
                    {
                        spCollectablesTick.GetComponent<UISprite>().spriteName = "checkbox_not_marked";
                    }
                    else
                    {
                        NGUITools.SetActive(spCollectablesOk, false);
                        NGUITools.SetActive(spCollectablesNo, true);
                    }
                }
                NGUITools.SetActive(spCollectables, true);
            }

            UnlocksGrid.Reposition();
            return;
        }

        foreach (Transform child in UnlocksGrid.transform)
        {
            NGUITools.SetActive(child.gameObject, false);
        }

        NGUITools.SetActive(spNextCar.gameObject, false);
        NGUITools.SetActive(spIsland.gameObject, true);

        lbToUnlock.text = Localization.Get(OTHER_GAME);

        if (btNextToUnlock) btNextToUnlock.GetComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.GoToIsland;
    }

    /// <summary>
    /// Opens the store page on Google Play or Amazon only; on any other platform nothing happens.
    /// </summary>
    public void GoToIsland()
    {
        if (Manager.Instance.platform == Manager.Platform.GooglePlay)
        {
            Application.OpenURL("market://details?id=" + ISLAND_ID);
        }
        else if (Manager.Instance.platform == Manager.Platform.Amazon)
        {
            Application.OpenURL("amzn://apps/android?p=" + ISLAND_ID);
        }
    }

    public void GoToExtremeCarDriving()
    {
        Debug.Log("GoToExtremeCarDriving");
        if (Manager.Instance.platform == Manager.Platform.GooglePlay)
        {
            Application.OpenURL("market://details?id=" + EXTREME_CAR_ID_GOOGLEPLAY);
        }
        else if (Manager.Instance.platform == Manager.Platform.Amazon)
        {
            Application.OpenURL("amzn://apps/android?p=" + EXTREME_CAR_ID_AMAZON);
        }
    }

    public void GoToExtremeSUVDriving()
    {
        Debug.Log("GoToExtremeSUVDriving");
        if (Manager.Instance.platform == Manager.Platform.GooglePlay)
        {
            Application.OpenURL("market://details?id=" + EXTREME_SUV_ID_GOOGLEPLAY);
        }
        else if (Manager.Instance.platform == Manager.Platform.Amazon)
        {
            Application.OpenURL("amzn://apps/android?p=" + EXTREME_SUV_ID_AMAZON);
        }
    }

    #endregion

    /// <summary>
    /// Marks the ad as coming from pause, restarts the ads timer and cancels the pending "ad
    /// coming" message, so no second ad follows right after this one.
    /// </summary>
    private void PutAd()
    {
        Manager.Instance.adsFromPause = true;
        Manager.Instance.ads.RestartCounter();
        Manager.Instance.ads.CancelPnMsg();
        Manager.Instance.ads.ShowAdmobOrHeyzap(false, Manager.Instance.remoteConfiguration.admobAdplacementPause, Manager.Instance.remoteConfiguration.globalAdplacementPause);
    }

    #region units

    /// <summary>
    /// GameLogic stores the new unit, then every label that shows a distance or speed is redrawn in
    /// it, including challenge labels when challenges exist.
    /// </summary>
    public void SetUnits(SettingsManager.Units newUnits)
    {
        logic.SetUnits(newUnits);

        RefreshUnits();
        RefreshGUI();

        if (Manager.Instance.isChallangeAvailable)
        {
            Manager.Instance.guiChallangeModeLogic.UpdateChallangeUnitLabels();
        }
    }

    /// <summary>
    /// Only the two distance labels depend on the unit besides those that RefreshUnits sets. The
    /// remaining distance is clamped at zero as in UpdateUnlockNextCar.
    /// </summary>
    private void RefreshGUI()
    {
        lbTotalDistance.text = Converter.MetersToCurrentUnits(Manager.Instance.stats.metersDrove, true, true);

        if (nextCarByDistance)
        {
            string distanceResult = Converter.MetersToCurrentUnits(Mathf.Max(nextCarByDistance.price - Manager.Instance.stats.metersDrove, 0), true, true);
            lbDistance.text = string.Format(Localization.Get("distanceLeft"), distanceResult);
        }
    }

    /// <summary>
    /// The units button always switches to the other unit: while in km/h it is set to UnitsMPH, and
    /// while in mph to UnitsKMH.
    /// </summary>
    private void RefreshUnits()
    {
        switch (Manager.Instance.units)
        {
            case SettingsManager.Units.KMH:
                {
                    spSpeedUnit.spriteName = UNITS_KMH_SPRITE_NAME;
                    lbUnitsOdo.text = "KM";
                    lbUnits.text = "KM/H";
                    btUnits.GetComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.UnitsMPH;
                    break;
                }
            case SettingsManager.Units.MPH:
                {
                    spSpeedUnit.spriteName = UNITS_MPH_SPRITE_NAME;
                    lbUnitsOdo.text = "MI";
                    lbUnits.text = "MPH";
                    btUnits.GetComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.UnitsKMH;
                    break;
                }
        }    
    }
    #endregion

    public void VolumeChanged(float value)
    {
        logic.VolumeChanged(value);
    }

    public void PlayHorn(bool isPressed)
    {
        Manager.Instance.gameLogic.PlayHorn(isPressed);
    }

    public void SwitchCarLights()
    {
        Manager.Instance.gameLogic.SwitchCarLights();
    }

    #region billing_callback_implementations
    /// <summary>
    /// The remove-ads buttons are checked again, since a restored purchase may hide them.
    /// </summary>
    public override void PurchasesRestored(bool success)
    {
        base.PurchasesRestored(success);
        HideRemoveAdsButtonIfBought();
    }

    /// <summary>
    /// Every completed purchase shows the same success message and then checks the remove-ads
    /// buttons again.
    /// </summary>
    public override void PurchaseCompleted(Unibill.PurchaseEvent purchase)
    {
        base.PurchaseCompleted(purchase);
        HideRemoveAdsButtonIfBought();
    }

    public override void BillerInitialized(UnibillState state)
    {
    }
    #endregion

    public  void PlayCircuit()
    {
        guiChallangeMode.EnterInCircuitInActivationZone();
    }

    public void Play()
    {
        guiChallangeMode.Play();
    }

    public void ShowLeaderboard()
    {
        guiChallangeMode.ShowLeaderboard();
    }

    public void BackToGame()
    {
        guiChallangeMode.BackToGame();
    }

    public void Retry()
    {
        guiChallangeMode.Restart();
    }

    public void RespawnLastCheckpoint()
    {
        guiChallangeMode.RespawnLastCheckpoint();
    }

    public void BreakRoute()
    {
        guiChallangeMode.BreakRoute(false);
    }

    public void GoToGarajeFromChallange()
    {
        guiChallangeMode.GoToGarajeFromChallange();

    }


    /// <summary>
    /// If the player is not logged in, it logs in first and sends the invite from the success
    /// callback. Cancel and failure close quietly.
    /// </summary>
    public void InviteFriends()
    {
        if (Manager.Instance.facebookManager.isLoggedIn)
        {
            Manager.Instance.facebookManager.InviteFriends();
        }
        else
        {
            Manager.Instance.facebookManager.Login(OnLoginSuccess, OnLoginCancel, OnLoginFailed);
        }
    }

    private void OnLoginFailed()
    {
    }

    private void OnLoginCancel()
    {
    }

    private void OnLoginSuccess()
    {
        Manager.Instance.facebookManager.InviteFriends();
    }

    /// <summary>
    /// The achievements list is loaded with the general category only when the panel opens.
    /// </summary>
    public void ActiveAchievementPanel(bool active) {
        
		if (active)
			pnAchievements.GetComponent<AchievementsPanel>().Init(AchievementManager.AchievementCategory.GENERAL);

        NGUITools.SetActive(pnAchievements, active);
    }

    /// <summary>
    /// Any earlier progress panel is destroyed before a new one is made, so at most one exists. The
    /// new panel gets the scene's main camera and back closes it. Turning it off only destroys the
    /// instance.
    /// </summary>
    public void ActiveProgressPanel(bool active){

		if (active){
            if (pnProgressPanelReference != null) {
                DestroyImmediate(pnProgressPanelReference);
                pnProgressPanelReference=null;
            }
            pnProgressPanelReference = Instantiate(Manager.Instance.pnProgresPanel) as GameObject;
            pnProgressPanelReference.transform.localScale = Vector3.one;
            pnProgressPanelReference.GetComponentInChildren<UIAchievementsBehaviour>().SetCamera(MainCameraGame2);

            backButton.function = GUIGameButton.GameButtonFunction.CloseProgressPanel;
		}else{
            if (pnProgressPanelReference != null) {
                DestroyImmediate(pnProgressPanelReference);
                pnProgressPanelReference=null;
            }
		}
	}




    #region StarterPack
    
    /// <summary>
    /// Swaps the store icon back to the plain one, clears the Manager flag for the starter-pack
    /// popup and re-lays out the packs grid after its element is hidden. Start destroys the store
    /// icons and the packs grid, so they are skipped once gone.
    /// </summary>
    public void HideStarterPack()
    {
        NGUITools.SetActive(starterPackElement, false);
        if (spStoreStarterPack) NGUITools.SetActive(spStoreStarterPack.gameObject, false);
        if (spStore) NGUITools.SetActive(spStore.gameObject, true);
  
        NGUITools.SetActive(pnStarterPack.gameObject, false);
        Manager.Instance.starterPackPanelIsActive = false;
        if (packsGrid) packsGrid.Reposition();
        
        StopCoroutine("RefreshCrono");  
    }

    /// <summary>
    /// Handler for billingManager.StarterPackBoughtEvent, subscribed in OnEnable. It hides the
    /// offer and records the purchase in the Manager.
    /// </summary>
    public void StarterPackWasBought()
    {
        HideStarterPack();
        Manager.Instance.starterPackBought = true;
    }

    /// <summary>
    /// Closes only the popup; the starter-pack icon and countdown stay until the offer ends or is
    /// bought.
    /// </summary>
    public void CloseStarterPack()
    {
        NGUITools.SetActive(pnStarterPack.gameObject, false);
        backButton.function = GUIGameButton.GameButtonFunction.Resume;
        Manager.Instance.starterPackPanelIsActive = false;
    }

    /// <summary>
    /// Shows the starter-pack element and countdown unless the offer was already bought or has run
    /// out, in which case everything about it is hidden.
    /// </summary>
    private void StarterPackEnable()
    {
        if (!SettingsManager.GetStarterPackBoughtOrEnded())
        {
          NGUITools.SetActive(starterPackElement, true);
          if (spStoreStarterPack) NGUITools.SetActive(spStoreStarterPack.gameObject, true);
          if (spStore) NGUITools.SetActive(spStore.gameObject, false);
          if (packsGrid) packsGrid.Reposition();
            StartCoroutine("RefreshCrono");
           
        }
        else
        {
            HideStarterPack();
        }
    }

    /// <summary>
    /// Waits in real seconds, so the countdown keeps ticking while the game is paused with
    /// timeScale 0. Colors step through cronoColors: index 0 above STARTER_PACK_2ND_STEP, index 1
    /// from there down to above STARTER_PACK_3ND_STEP, index 2 below that. When the time reaches
    /// zero the offer is saved as ended and hidden.
    /// </summary>
    private IEnumerator RefreshCrono()
    {
        starterPackTime = Manager.Instance.localChrono.GetRemainingUnescaled(Manager.Instance.startingTime);
        

        while (starterPackTime > 0)
        {
            UpdateColorSprite();
            if (starterPackTime > SettingsManager.STARTER_PACK_2ND_STEP)
            {
                lbCounterofferPopup.color = Manager.Instance.cronoColors[0];
                lbCronoStarterPackPacks.color = Manager.Instance.cronoColors[0];
            }
            else if (starterPackTime > SettingsManager.STARTER_PACK_3ND_STEP && starterPackTime <= SettingsManager.STARTER_PACK_2ND_STEP)
            {
                lbCounterofferPopup.color = Manager.Instance.cronoColors[1];
                lbCronoStarterPackPacks.color = Manager.Instance.cronoColors[1];
            }
            else
            {
                lbCounterofferPopup.color = Manager.Instance.cronoColors[2];
                lbCronoStarterPackPacks.color = Manager.Instance.cronoColors[2];
            }
            lbCounterofferPopup.text = Converter.SecondsToHhMmSs(starterPackTime);
            lbCronoStarterPackPacks.text = Converter.SecondsToHhMmSs(starterPackTime);

           
            starterPackTime = Manager.Instance.localChrono.GetRemainingUnescaled(Manager.Instance.startingTime);
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds (1));
        }
        SettingsManager.SetStarterPackBoughtOrEnded(true);
        Debug.Log("counter finish");
        HideStarterPack();
        
    }

    /// <summary>
    /// Sets the orange icon in the middle band and the red icon below the third step. At exactly
    /// the third step, or above the second, the sprite is left as it is.
    /// </summary>
    private void UpdateColorSprite()
    {
        if (starterPackTime > SettingsManager.STARTER_PACK_3ND_STEP && starterPackTime <= SettingsManager.STARTER_PACK_2ND_STEP)
        {
            spColorStarterPack.spriteName = "SP_OrangeIcon";
        }
        else if (starterPackTime < SettingsManager.STARTER_PACK_3ND_STEP)
        {
            spColorStarterPack.spriteName = "SP_RedIcon";
        }
    }

    IEnumerator waitme(int seconds)
    {
        while (true)
        {
            yield return new WaitForSeconds(seconds);
            Debug.LogError("bannergame");
            YAdsController.CloseBanner();
        }
    }

    #endregion
}
