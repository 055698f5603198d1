/*
 * Boots the game and stays alive across scene loads. Awake reads saved settings, shows the loading
 * screen, collects the sibling manager components and starts the starter-pack countdown if it
 * still applies. Start launches two coroutines: a loop that adds hourly task progress, and one
 * that preloads car assets while filling the progress bar and then opens the menu scene. The rest
 * are helpers for other scripts: ad pause and resume, the daily reward check, the challenge
 * completion flags, car lookups by id and store links. Everything reaches this object through its
 * MySingleton<Manager> instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using	GaldaRa.Network;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A singleton that holds references to the network, GUI, billing and gameplay objects, so other
/// scripts can reach them without searching the scene.
/// </summary>
public class Manager : MySingleton<Manager>
{
	public const string TAG_REMOTE_PLAYER = "RemotePlayer";
	public const string TAG_CAR = "Car";
	public const string TAG_INSTANTIATE = "InstantiateAI";
	public const string TAG_FRONTLIGHT = "FrontLight";
	public const string TAG_PLAYER_CAR = "Player";
	public const string TAG_TRIAL_CAMERA = "TrialCamera";
	public const string POLICY_URL = "https://sites.google.com/site/galdara/politica-de-privacidad-privacy-policy";
	
	/// <summary>
	/// None is -1, so Free, Checkpoint, Traffic and Multiplayer take 0 to 3 as integers.
	/// </summary>
	public enum GameMode {
		None = -1,
		Free,
		Checkpoint,
		Traffic,
		Multiplayer
	}
		
	public enum Platform {
		GooglePlay,
		Amazon
	}
	
	public enum SO {
		Android,
		IOS,
		WP8
	}
	
	public enum SelectedGame {
		ExtremeCarDriving,
		ExtremeSUVDriving,
		MultiplayerDriving,
		SanFrancisco,
		NewYork
	}
	
	public enum TrafficSystem {
		Old,
		ITStraffic
	}
	
	public enum Controls {
		Wheel,
		Accelerometer,
		Buttons
	}
	
	public NetworkManager networkManager;
	public Connection connection;
	public NetworkRooms networkRooms;
	public NetworkGame networkGame;
	public NetworkFriends networkFriends;
	public Color[] cronoColors;
	public SelectedGame selectedGame;
	public Platform platform;
	public TrafficSystem trafficSystem;
	/// <summary>
	/// These are build indices; GoToGame passes SCENE_MENU to Application.LoadLevelAsync, so they
	/// must match the order of scenes in the build settings.
	/// </summary>
	public const int SCENE_LOADING = 0;
	public const int SCENE_MENU = 1;
	public const int SCENE_GAME = 2;
	public const int SCENE_WORKSHOP = 3;
	public const int SCENE_STORE = 4;
	public const string SCENE_STORE_NAME_FOR_DESTROY = "4Store";
	
	public const string LAYER_TRAFFIC = "Traffic";
	public const string LAYER_WHEEL = "Wheel";
	public const string LAYER_CRASHABLE_ACTIVE = "CrashableActive";
	public const string LAYER_INTERIOR = "Interior";
	public const string LAYER_STORE = "Store";
	public const int LAYER_CRASHABLE_ACTIVE_INT = 17;
	public const int LAYER_IGNORE_RAYCAST_INT = 2;
	
	public string bundleIdentifier;
	public string bundleversion;

	public bool isChallangeAvailable;
	public bool isFacebookAvailable;
	public bool isGooglePlayServicesAvailable;
	public bool isLeaderboardsAvailable;
	public bool isMultiplayerAvailable;
	public bool isAnalyticsAvailable;
	public bool starterPackBought;
	public bool starterPackDoorActive;
	public bool isNewGUI;
	
	public Ads ads;
	public bool adsFromPause;
	public bool admobFromPause;
	public bool admobFromMenu;
	public bool starterPopUpAlreadySeen;
	
	public bool multiplayerShowedAchievements
	{
		get;
		set;
	}
	
	public bool generalShowedAchievements
	{
		get;
		set;
	}
	
	/// <summary>
	/// Asks the admob wrapper on each read, so the value stays current and is never cached; it
	/// needs ads and ads.admobUniversal to be assigned.
	/// </summary>
	public bool admobInterstitialIsReady
	{
		get
		{
			return this.ads.admobUniversal.IsAdmobAdLoaded();
		}
	}

	public static string COPPA_ALREADY_SHOWED = "COPPA_KEY";
	
	//anmation atlas instance
	public	UIAtlas				atlasCar;
	public BillingManager unibill;
	
	public GameObject currentUIRoot;
	public GUILogic guiCurrentLogic;

	public GUIMenuLogic guiMenuLogic;
	public GUIGameLogic guiGameLogic;
	public GUIWorkshopLogic guiWorkshopLogic;
	public GUIStoreLogic guiStoreLogic;
	public GUIChallangeMode guiChallangeModeLogic;
	
	public GameLogic gameLogic;
	
	public BillingManager billingManager;
	public string[] packNameKeys;
	
	public GameObject UIRootLoading;
	public GameObject instanceUIRootLoading;
	public GameObject pnLoadingPurchase;
	public GameObject currentLoadingPurchasePanel;
	public bool isRollingScreenshotMode;
	public int currentWorkshopId;
	public string currentLevelZoneName;
	public bool returningFromWorkshop;
	public int currentCheckPoint;
	public LevelZone levelZone;
	public LevelZone startChallangeLevelZone;
	public GameObject checkPointPrefab;
	public bool paused;
	public InfoCar[] carsInfoPrefabs;
	
	public GameObject pnProgresPanel;
	
	public List<CollectablesInfoList> collectablesCollection;
	public List<CollectablesInfoList> collectablesZone1;
	public List<CollectablesInfoList> collectablesZone2;
	public List<CollectablesInfoList> collectablesZone3;
	
	/// <summary>
	/// Takes the name of the object tagged MPVersion as the version text for NetworkVersion, checks
	/// it, then destroys that object so it is read only once; it needs that tagged object to exist
	/// in the scene.
	/// </summary>
	private void CheckVersion(){
		GameObject mpVersion = GameObject.FindGameObjectWithTag("MPVersion");
		NetworkVersion.LoadVersion(mpVersion.name);
		NetworkVersion.CheckVersion();
		
		Destroy(mpVersion);
	}
	
	/// <summary>
	/// -1 means no car has been unlocked.
	/// </summary>
	[HideInInspector]
	public int carUnlockedId = -1;
	
	public int indexCurrentCar;
	public int indexLastCarInstantiate;
	public InfoCar.PurchasablePack indexLastPackInstantiate;
	
	public bool alreadyLoaded;
	
	public SettingsManager.Language language;
	public List<LanguageToggleButton> allLanguages = new List<LanguageToggleButton>();
	
	[HideInInspector]
	public StatsManager stats;
	[HideInInspector]
	public TaskManager taskManager;
	[HideInInspector]
	public ChallangeManager challangeManager;
	public ChallangeModeManager challangeModeManager;
	[HideInInspector]
	public FacebookManager facebookManager;
	[HideInInspector]
	public GameServicesManager gameServicesManager;

	[HideInInspector]
	public NotificationManager notificationManager;
	[HideInInspector]
	public RemoteConfiguration remoteConfiguration;
	
	[HideInInspector]
	public GameMode gameMode;
	
	[HideInInspector]
	public Controls controls;
	
	[HideInInspector]
	public bool needMoveToSpawnCarPosition = true;
	
	[HideInInspector]
	public TimeManager timeManager;
	
	public SettingsManager.Units units;
	public UISprite spLoading;
	public StoreInitData storeInitData;
	/// <summary>
	/// Stores a value in storeInitData for ConsumeStoreFlag to return once.
	/// </summary>
	public void SetStoreReward(int newReward){
		storeInitData.storeFlag = newReward;
	}
	
	/// <summary>
	/// Returns the pending flag and resets it to -1, so a second call without a new SetStoreReward
	/// gets -1.
	/// </summary>
	public int ConsumeStoreFlag(){
		int toReturn = storeInitData.storeFlag;
		storeInitData.storeFlag = -1;
		return toReturn;
	}
	
	public CollectablesManagerInfo collectablesManagerAnalytics;
	
	public LayerMask carWheelLayerMask;
	
	/// <summary>
	/// Keys for saved completion flags; CheckChallengesCompleted checks only whether each key
	/// exists, never the stored value.
	/// </summary>
	private const string CHALLENGE_TRIAL_COMPLETED_FLAG_KEY_PLAYERPREFS = "AllTrialsCompleted";
	private const string CHALLENGE_RADAR_COMPLETED_FLAG_KEY_PLAYERPREFS = "AllRadarsCompleted";
	private const string CHALLENGE_CRASHABLE_COMPLETED_FLAG_KEY_PLAYERPREFS = "AllCrashablesCompleted";
	private const string ALL_CHALLENGES_COMPLETED_FLAG_KEY_PLAYERPREFS = "AllChallengesCompleted";
	
	/// <summary>
	/// Used both as the amount added to the hourly task on each tick and as the wait between ticks
	/// in real seconds.
	/// </summary>
	private float refreshTaskHours = 1;
    public ChronometerEvent chronoEvents;
    public ChronometerClass localChrono;
    private System.DateTime currentDate;
    /// <summary>
    /// Seconds left on the starter-pack countdown, set in StartCrono; it goes negative once more
    /// time has passed than SettingsManager.STARTER_PACK_COUNTER.
    /// </summary>
    public float startingTime = 0.0f;
	
	[HideInInspector]
	public bool starterPackPanelIsActive;
	
	
	public bool isDriftInstalled;
	public bool isRunnerCarsInstalled;
	public bool isRunnerBikesInstalled;
	
	public bool restorePurchases;
	// -------------- UNITY FUNCTIONS ------------------------------------
	
	public bool popupActive = true;
	
	/// <summary>
	/// Runs before Start, so settings and component references are ready when the coroutines in
	/// Start begin.
	/// </summary>
	private void Awake()
	{
		this.generalShowedAchievements = true;
		this.multiplayerShowedAchievements = true;
		// Keeps this object and its sibling components alive through every later scene load, which
		// the singleton depends on.
		DontDestroyOnLoad(gameObject);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		LoadSettings();
		
		//Cargamos la ventana de Loading por si la tuvieramos quen ser ejecutada.
		//Por ejemplo si hemos cerrado la app desde la tienda de tas.
		Instantiate(UIRootLoading);
		
		this.timeManager = gameObject.GetComponent<TimeManager>();
		this.stats = gameObject.GetComponent<StatsManager>();
		this.taskManager = gameObject.GetComponent<TaskManager>();
		this.challangeManager = gameObject.GetComponent<ChallangeManager>();
		this.notificationManager = gameObject.GetComponent<NotificationManager>();
		this.remoteConfiguration = gameObject.GetComponent<RemoteConfiguration>();
		this.facebookManager = gameObject.GetComponent<FacebookManager>();
		
		this.SetNewGUILogic();
		
		// The countdown is created only while the starter pack is neither bought nor over;
		// otherwise localChrono and chronoEvents stay null.
		if(!SettingsManager.GetStarterPackBoughtOrEnded()){
			this.StartCrono();
		}
		
		// The lookup by name stops a second ad-controller object from being created if one already
		// exists.
		if(GameObject.Find("AndroidCallUnity") == null)
		{
	        GameObject androidCallUnity = new GameObject("AndroidCallUnity");
	       	androidCallUnity.AddComponent<YAdsController>();
		}
	}

	/// <summary>
	/// The challenge flags are updated at launch, so completion saved in earlier sessions is
	/// already recorded before the menu opens.
	/// </summary>
	private void Start()
	{
		// This coroutine is started by name, so it can be stopped with the same string; it never
		// ends on its own.
		StartCoroutine("WaitOneSecondForHourlyReward");//WaitOneSecondForHourlyReward
		
		// Runs alongside the hourly loop, so task progress keeps growing while cars are loading.
		StartCoroutine(GoToGame());
		this.CheckChallengesCompleted();
		if(this.collectablesManagerAnalytics != null)
		{
			this.collectablesManagerAnalytics.CheckCollectables();
		}
		this.CheckVersion();
		
	}
	
	/// <summary>
	/// Counts Time.realtimeSinceStartup instead of scaled time, so the wait still ends while
	/// AdsStart has Time.timeScale at 0.
	/// </summary>
	public IEnumerator Wait(float time)
	{
        float start = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
	
	/// <summary>
	/// Each pass adds refreshTaskHours to the hourly task and then waits that many real seconds;
	/// with the value 1, ten seconds add about 10 progress.
	/// </summary>
	private IEnumerator WaitOneSecondForHourlyReward()
	{
		while (true)
		{
			this.UpdateTaskHours();
			yield return StartCoroutine("Wait", refreshTaskHours);
		}
	}
	
	/// <summary>
	/// Turns the saved language enum into its name string, which is what Localization.language uses
	/// to choose the text table.
	/// </summary>
	private void LoadSettings()
	{
		this.controls	= SettingsManager.GetControl();
		this.units 		= SettingsManager.GetUnits();
		this.indexCurrentCar = SettingsManager.GetCurrentCarSelectedId();
		
		this.language = SettingsManager.GetLanguage();
		
		Localization.language = this.language.ToString();
	}
	
	/// <summary>
	/// Linear search through carsInfoPrefabs. An unknown id returns 0, so the caller gets the first
	/// car and cannot tell it apart from a real match at index 0.
	/// </summary>
	public int GetIndexArrayPosFromId(int id)
	{
		for(int index = 0; index < Manager.Instance.carsInfoPrefabs.Length; index++)
		{
			InfoCar currentChild = Manager.Instance.carsInfoPrefabs[index];
			if(currentChild.id == id)
			return index;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Pack values start at 1 for the first key, so pack 1 reads packNameKeys[0] and pack 3 reads
	/// packNameKeys[2]; a pack with value 0 would give index -1.
	/// </summary>
	public string GetPackNameKey(InfoCar.PurchasablePack pack)
	{
		
		int idx = ((int)pack) - 1;
		return this.packNameKeys[idx];
	}
	
	/// <summary>
	/// Only the SanFrancisco build uses the new GUI; every other selectedGame value turns it off.
	/// </summary>
	private void SetNewGUILogic()
	{
		if(this.selectedGame == Manager.SelectedGame.SanFrancisco)
		{
			this.isNewGUI = true;
		}
		else
		{
			this.isNewGUI = false;
		}
	}
	
	/// <summary>
	/// Both checks are separate ifs, but platform holds one value, so exactly one store link opens.
	/// </summary>
	public void MoreCars()
	{
		Debug.Log("MoreCars pressed");
		if(this.platform == Platform.GooglePlay)
		{
			Application.OpenURL("market://search?q=pub:GaldaRa Racing");
		}
		
		if(this.platform == Platform.Amazon)
		{
			Application.OpenURL("amzn://apps/android?p=com.aim.racing&showAll=1");
		}
	}

	/// <summary>
	/// The short delay lets the loading screen made in Awake appear before the bar starts filling.
	/// </summary>
	IEnumerator GoToGame()
	{

		yield return new WaitForSeconds(0.3f);
		
		float total=this.carsInfoPrefabs.Length;
		float actual=0;

		// Cars are preloaded only on the first launch; the flag defaults to true and is cleared
		// afterwards, so later launches go straight to the menu.
		if(SettingsManager.GetBool(SettingsManager.KEY_CARS_NEED_FIRST_PRECACHED,true))
		{
			foreach(InfoCar carInfo in this.carsInfoPrefabs)
			{
					actual++;	
					// The fill is set before each car loads: with 20 cars, the bar shows 0.05
					// while the first loads and 1.0 while the last loads.
					spLoading.fillAmount=actual/total;
					yield return null;
															
					// Each car is loaded from Resources by its idName, and the next one starts
					// only after this load is done.
					ResourceRequest request = Resources.LoadAsync(carInfo.idName);
					while (!request.isDone)
					{
						yield return null;
					}				
																	
			}
			
			// Set only after every car has loaded, so quitting halfway repeats the preload on the
			// next launch.
			SettingsManager.SetBool(SettingsManager.KEY_CARS_NEED_FIRST_PRECACHED,false);
		}	
		// The load is started but not awaited, so this coroutine ends here while the menu loads in
		// the background.
		Application.LoadLevelAsync(SCENE_MENU);
	}
	
	/// <summary>
	/// Mutes audio and freezes scaled time while an ad shows; coroutines that use Wait keep running
	/// because it counts real time.
	/// </summary>
	public void AdsStart()
	{
		AudioListener.volume = 0;
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Records when the ad ended and restores audio and time only if the game was not paused, so an
	/// ad shown from the pause menu leaves the game frozen.
	/// </summary>
	public void AdsEnded()        
	{    
		ads.lastTimeAds = Time.realtimeSinceStartup;
		
		if (Manager.Instance.paused)
		{
			AudioListener.volume = 0;
            Time.timeScale = 0;
		}
		else
		{			
			AudioListener.volume = 1;
            Time.timeScale = 1;			
		}      
		
	}
	
	/// <summary>
	/// Adds one to the daily task when internet time is known and the day changed since the last
	/// claim; without internet time, nothing happens.
	/// </summary>
	public void UpdateDailyReward()
	{
		//Podemos efectuar la obtencion de la recompensa diaria siempre ysi la 
		//hora de internet es conocida.
		if(Manager.Instance.timeManager.HasTimeFromInternet()){
			System.DateTime lastClaimedDate = SettingsManager.GetTime("keyLastDailyRewardClaimed");
			DateTime currentTime = Manager.Instance.timeManager.GetTimeFromInternetPlusLocalTimenZone();
			
			// Uses the difference between the two calendar dates in hours. Example: claimed on day
			// 10 and now on day 12 gives 48, which passes when the stored ticks are above 1; a
			// claim on day 10 with now on day 11 passes only through the different day-of-year
			// test.
			double totalTime = currentTime.Date.Subtract(lastClaimedDate.Date).TotalHours;
			
			//Per actualizar la tasca hem de tenir el temps minim que han de passar des de que s'ha
			//agafat (ticks mes gran que 1, evita la primera activacio)
			if((lastClaimedDate.Ticks > 1 && totalTime > 24) || lastClaimedDate.DayOfYear != currentTime.DayOfYear){
				// Adds exactly one per call, so calling it several times on the same new day adds
				// more than one.
				taskManager.taskDaily.AddProgress(1);
			}
		
		}

	}
	
	/// <summary>
	/// Adds progress to the hourly task through the singleton, which is this same object.
	/// </summary>
	private void UpdateTaskHours()
	{
		Manager.Instance.taskManager.taskHour.AddProgress(refreshTaskHours);
	}
	
	/// <summary>
	/// Each group is scanned only while its flag is unset, and once set it is never cleared, so
	/// later lost saves cannot undo completion.
	/// </summary>
	public void CheckChallengesCompleted()
	{
		//Primero chequeamos el trial, si no ha sido marcado antes como completado solamente
		//lo checkea en caso de no estarlo!
		if(!ObscuredPrefs.HasKey(CHALLENGE_TRIAL_COMPLETED_FLAG_KEY_PLAYERPREFS))
		{
			bool allTrials = true;
			// The loop stops at the first missing level, because the condition checks allTrials
			// before each pass.
			for(int level = 1; allTrials && level <= 4; level++)
			{
				// Builds keys for levels 1 to 4 by appending the number to a fixed prefix; only
				// whether the key exists is checked, not the saved best value.
				string levelKey = "chgBest_Trial_" + "_2Game_Trial_0" + level; 
				if(!ObscuredPrefs.HasKey(levelKey))
				{
					allTrials = false;
				}
			}
			//Si existen todas las keys de TRIAL se marca como completado
			if(allTrials)
			{
				ObscuredPrefs.SetInt(CHALLENGE_TRIAL_COMPLETED_FLAG_KEY_PLAYERPREFS, 1);
			}
		}
		
		//Chequeamos el radar, si no ha sido marcado antes como completado solamente
		//lo checkea en caso de no estarlo!
		if(!ObscuredPrefs.HasKey(CHALLENGE_RADAR_COMPLETED_FLAG_KEY_PLAYERPREFS))
		{
			bool allRadars = true;
			for(int level = 1; allRadars && level <= 4; level++)
			{
				string levelKey = "chgBest_Radar_" +  "_2Game_Radar_0" + level; 
				if(!ObscuredPrefs.HasKey(levelKey))
				{
					allRadars = false;
				}
			}
			//Si existen todas las keys de RADAR se marca como completado
			if(allRadars)
			{
				ObscuredPrefs.SetInt(CHALLENGE_RADAR_COMPLETED_FLAG_KEY_PLAYERPREFS, 1);
			}
		}
		
		//Chequeamos el crashable, si no ha sido marcado antes como completado solamente
		//lo checkea en caso de no estarlo!
		if(!ObscuredPrefs.HasKey(CHALLENGE_CRASHABLE_COMPLETED_FLAG_KEY_PLAYERPREFS))
		{
			bool allCrashables = true;
			// Unlike trial and radar, a crashable level counts only if its saved score also
			// reaches CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE.
			for(int level = 1; allCrashables && level <= 4; level++)
			{
				string levelKey = "chgBest_Crashable_" +  "_2Game_Crashable_0" + level; 
				if(!ObscuredPrefs.HasKey(levelKey))
				{
					allCrashables = false;
				}
				else if(ObscuredPrefs.GetInt(levelKey) < CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE)
				{
					//Si no se supera la puntuacion minima --> No se ha completado el crashable.
					allCrashables = false;
				}
			}
			//Si existen todas las keys de CRASHABLE con la puntuacion minima se marca como completado
			if(allCrashables)
			{
				ObscuredPrefs.SetInt(CHALLENGE_CRASHABLE_COMPLETED_FLAG_KEY_PLAYERPREFS, 1);
			}
		}
		
		// The overall flag is written only when all three group flags exist and it is not already
		// set, so it is written once.
		if(
		   ObscuredPrefs.HasKey(CHALLENGE_TRIAL_COMPLETED_FLAG_KEY_PLAYERPREFS) &&
		   ObscuredPrefs.HasKey(CHALLENGE_RADAR_COMPLETED_FLAG_KEY_PLAYERPREFS) &&
		   ObscuredPrefs.HasKey(CHALLENGE_CRASHABLE_COMPLETED_FLAG_KEY_PLAYERPREFS)
		   && !ObscuredPrefs.HasKey(ALL_CHALLENGES_COMPLETED_FLAG_KEY_PLAYERPREFS)
		   )
		{
			//Valor arbitrario de completado de todos los challenges
			ObscuredPrefs.SetInt(ALL_CHALLENGES_COMPLETED_FLAG_KEY_PLAYERPREFS, 1);
		}
	}
	
	public StarterPackConsumableData starterPackConsumableData;
    
    /// <summary>
    /// The first run saves the current local time; on each later call the time passed since then is
    /// taken from the countdown length.
    /// </summary>
    private void StartCrono()
    {
    if (!ObscuredPrefs.HasKey("starterlocaltime")) {
            PlayerPrefs.SetString("starterlocaltime", System.DateTime.Now.ToBinary().ToString());
        }
    // The start time is kept as the DateTime binary value turned into a string, and is converted
    // back here.
    System.DateTime storedTime = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("starterlocaltime")));
    currentDate = System.DateTime.Now;
    System.TimeSpan difference = currentDate.Subtract(storedTime);
    // Example: 120 seconds after the saved time, startingTime becomes STARTER_PACK_COUNTER minus
    // 120. It uses the device clock, so changing that clock shifts the result.
    startingTime = SettingsManager.STARTER_PACK_COUNTER - (float)difference.TotalSeconds;

    localChrono = new ChronometerClass();
    chronoEvents = gameObject.AddComponent<ChronometerEvent>();
    localChrono.Start();
    }
    /// <summary>
    /// Returns false for every bundle id.
    /// </summary>
    bool IsAppInstalled(string bundleID){
		return false;
	}
	public bool needTutorial;
	public bool restore;

    /// <summary>
    /// Returns the idName of the first car whose id matches; an unknown id logs an error and
    /// returns the text NONE, so callers must check for it.
    /// </summary>
    public string GetCarNameIDFromID(int id) {
        foreach (InfoCar infoCar in this.carsInfoPrefabs) {
            if (infoCar.id == id) {
                return infoCar.idName;
            }
        }
        Debug.LogError("Ningun coche encontrado con ese ID");
        return "NONE";
    }
}
