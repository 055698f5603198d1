using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GaldaRa.Network.Minigames;
/// <summary>
/// This is the Game Logic base and we can sort all game elements when we need here.
/// </summary>
public class GameLogic : MonoBehaviour
{
    #region PUBLIC_VARIABLES
    /// <summary>
    /// Speed base - START
    /// </summary>
    private const float STEP_DECREMENT = 0.075f;

    /// <summary>
    /// Speed base - UP
    /// </summary>
    private const float STEP_INCREMENT = 0.075f;

    /// <summary>
    /// Speed base - HANDBRAKE
    /// </summary>
    private const float STEP_HANDBRAKE = 0.085f;

    /// <summary>
    /// THE USER CAN SELECT THE "game" VOLUME ON OPTIONS (MainMenu)
    /// </summary>
    public const float INGAME_MUSIC_MAX_VOLUME = 0.6f;

    /// <summary>
    /// Speed
    /// </summary>
    public float speedMS;

    /// <summary>
    /// Arrow of direction, for the mission
    /// </summary>
    public Transform mainArrowPointer;

    /// <summary>
    /// Spawn point of the first spawn position
    /// </summary>
    public Transform firstSpawnPoint;

    /// <summary>
    /// Transform of the current car
    /// </summary>
    public Transform currentCar;

    /// <summary>
    /// Current active camera
    /// </summary>
    public Camera currentCamera;

    /// <summary>
    /// The cars for AI   [They have a specific game "layer" but not a specific level node]
    /// </summary>
    public GameObject carsParent;

    /// <summary>
    /// Collectables independent of zone, so it's have the same layer but be a children of the player car
    /// </summary>
    public GameObject persistentCollectablesParent;

    /// <summary>
    /// Collectables for specific level node
    /// </summary>
    public GameObject actualZoneCollectablesParent;

    /// <summary>
    /// THIS IS ACTIVE WHEN WE PRESS THE "Play" BUTTON and we are in a Challenge Mode (Distance)
    /// </summary>
    public bool challangeInProgress;

    /// <summary>
    /// X axis, forward
    /// </summary>
    public CarSteeringWheel steer;

    /// <summary>
    /// The sound manager for the engine
    /// </summary>
    public CarSound carSound;

    /// <summary>
    /// The controller of the current car
    /// </summary>
    public CarControl carControl;

    /// <summary>
    /// ALL mode games, have this variables
    /// </summary>
    public List<Billboard> flares;

    /// <summary>
    /// And this too
    /// </summary>
    public GameObject positionLights;

    /// <summary>
    /// When the user press dawn "L"
    /// </summary>
    public bool lightsOn = false;

    /// <summary>
    /// Gas state
    /// </summary>
    [HideInInspector]
    public float gas;

    /// <summary>
    /// Brake sate
    /// </summary>
    [HideInInspector]
    public float brakes;

    /// <summary>
    /// Handbreak state
    /// </summary>
    [HideInInspector]
    public float handbreak;

    /// <summary>
    /// Any AudioSource of the scene
    /// </summary>
    public AudioSource musicAudioSource;

    /// <summary>
    /// Left pressed?
    /// </summary>
    public float dirLeft;

    /// <summary>
    /// Right pressed?
    /// </summary>
    [HideInInspector]
    public float dirRight;

    /// <summary>
    /// Only used on game mode [TRAFFIC] to instantiate the AI cars
    /// </summary>
    public GameObject trafficModeInstantiater;

    /// <summary>
    /// It's the global controller of the Taffic (All AI's)
    /// </summary>
    public InstanceTraffic instanceTraffic;

    /// <summary>
    /// The checkpoints instantiated for the checkpoint game mode
    /// </summary>
    public GameObject checkPointPrefab;

    /// <summary>
    /// GUI COnfiguration on LoadingScene or in the current game loaded (2 cases)
    /// </summary>
    [HideInInspector]
    public GUIGameLogic guiLogic;

    /// <summary>
    /// We can set a zone for the spawn in the current scene, and is instanced here
    /// </summary>
    public LevelZone firstLevelZone;

    /// <summary>
    /// All the level zones of the scene
    /// </summary>
    public LevelZone[] allZones;

    /// <summary>
    /// The level can have more than one type of shop
    /// We do this for find each shop into the scene with this var
    /// </summary>
    [HideInInspector]
    public InfoWorkshop[] allInfoWorkshop;

    /// <summary>
    /// The car components activated on instantiation
    /// </summary>
    public List<Transform> carComponents;

    /// <summary>
    /// Global reference of the current, instantiated car
    /// </summary>
    public GameObject instantiatedCar;

    /// <summary>
    /// Loading screen, hidden when the car is ready
    /// </summary>
    public GameObject rootLoading;

    /// <summary>
    /// If this is MODE CHALLANGE then this reference must be assigned
    /// </summary>
    public ChallangeModeManager challangeModeManager;

    /// <summary>
    /// Farest distance of the camera
    /// </summary>
    public float farCamera = 300;

    /// <summary>
    /// Can the current car jump?
    /// </summary>
    public bool jump;
    #endregion
    #region PRIVATE_VARIABLES

    #endregion

    #region PUBLIC_METHODS
    /// <summary>
    /// Initialize the network thus our car is the same visually on all screens
    /// </summary>
    void InitializeNetworkGame()
    {
        // The player car is spawned over the network first. The follow-up steps wait a frame so
        // they see that car.
        Manager.Instance.networkGame.InstantiatePlayerCar();
        StartCoroutine(DisableOfflineElements());
        StartCoroutine(InitGame());

        //This should be happen after the player is instantiated
        if (Manager.Instance.networkGame.miniGameSelected != MiniGameLogic.MiniGameType.None)
        {
            StartCoroutine(InitializeMiniGame());
        }
    }

    /// <summary>
    /// Disable offline elements
    /// </summary>
    /// <returns>Wait for instantiation</returns>
    IEnumerator DisableOfflineElements()
    {
        yield return null;

        Manager.Instance.networkGame.DisableOfflineElements();
    }

    /// <summary>
    /// Initialize the MINI GAME selected (CHAT / CHALLENGE)
    /// </summary>
    /// <returns></returns>
    IEnumerator InitializeMiniGame()
    {
        yield return null;

        Manager.Instance.networkGame.InitializeMiniGame();
    }

    void Awake()
    {
        mainArrowPointer.gameObject.SetActive(false);
        // The loading UI must exist before InstantiateCar, because InitGame hides rootLoading when
        // it finishes.
        rootLoading = Instantiate(Manager.Instance.UIRootLoading) as GameObject;
        carComponents = new List<Transform>();
        flares = new List<Billboard>();

        // The manager reference is registered before the car is built, because the car's own setup
        // (FindGameLogic) looks it up.
        Manager.Instance.gameLogic = this;

        // This starts InitGame, except in network play, where InitializeNetworkGame starts it for
        // the network car.
        InstantiateCar();

        musicAudioSource = gameObject.GetComponent<AudioSource>();
        musicAudioSource.volume = SettingsManager.GetMusicVolume();

        // This runs after InstantiateCar, so instantiatedCar is set and its flares can be
        // collected.
        GetCarLightSystem();
    }

    void Start()
    {
        if (Manager.Instance.guiGameLogic && Manager.Instance.guiGameLogic.exclusiveFreeElements && Manager.Instance.guiGameLogic.exclusiveNetworkElements)
        {
            Manager.Instance.guiGameLogic.exclusiveFreeElements.SetActive(true);
        }

        if (Manager.Instance.gameMode == Manager.GameMode.Multiplayer)
        {
            // The car made in Awake gives way to the one instantiated over the network.
            DestroyInstantiatedCar();
            Manager.Instance.networkManager.OnAIMPlayerConnected += OnAIMPlayerConnected;
            InitializeNetworkGame();
        }

        Manager.Instance.stats.DistanceInitData();
        Manager.Instance.taskManager.StartingSaveDataRewardsLoop();

        CarSettings settings = currentCar.GetComponent<CarSettings>();       
        settings.abs = true;
        settings.tc = true;
        settings.esp = true;

        CarLightRay lightray = currentCar.GetComponentInChildren<CarLightRay>();
        if (lightray)
        {
            lightray.enabled = true;
        }
        lightsOn = false;
    }

    void OnEnable()
    {
        // OnEnable runs after Awake on the same object, so this empties the list that InitGame's
        // first synchronous pass filled.
        carComponents.Clear();
    }

    void OnDisable()
    {
        // During shutdown the manager may already be gone; it is checked first so stats are not
        // saved against a missing instance.
        if (Manager.Instance == null)
        {
            return;
        }

        if (Manager.Instance.stats != null)
        {
            Manager.Instance.stats.SaveDataIntoPlayerPrefs();
        }

        if (Manager.Instance.taskManager != null)
        {
            Manager.Instance.taskManager.CancelSaveDataRewardsLoop();
        }

        if (Manager.Instance.networkManager != null)
        {
            Manager.Instance.networkManager.OnAIMPlayerConnected -= OnAIMPlayerConnected;
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            Manager.Instance.AdsEnded();
        }
    }

    /// <summary>
    /// Load the game
    /// </summary>
    public void InitLogic()
    {
        if (Manager.Instance.gameMode == Manager.GameMode.Checkpoint)
        {
            checkPointPrefab = Instantiate(Manager.Instance.checkPointPrefab) as GameObject;
            ReloadCheckPoints();
        }
    }

    /// <summary>
    /// If the player OPEN or CLOSE the GUI when the timer is running we must active or deactive all the checkpoint elements
    /// </summary>
    public void ReloadCheckPoints()
    {
        CheckpointLogic logic = checkPointPrefab.GetComponent<CheckpointLogic>();
        Transform[] sorted = logic.checkpointsSorted;

        // The previously shown checkpoint is hidden before the current one is shown. If both
        // indices are equal, it ends up visible.
        NGUITools.SetActive(sorted[logic.actualIndex].gameObject, false);
        NGUITools.SetActive(sorted[Manager.Instance.currentCheckPoint].gameObject, true);

        logic.actualIndex = Manager.Instance.currentCheckPoint;
    }

    /// <summary>
    /// Call when we change the prefrences on the Configure Tab
    /// </summary>
    /// <param name="newUnits">Imperial or European system</param>
    public void SetUnits(SettingsManager.Units newUnits)
    {
        SettingsManager.SetUnits(newUnits);
    }

    /// <summary>
    /// Reset all inputs
    /// </summary>
    public void Reset()
    {
        jump = true;
        // The car is lifted 3 units and keeps only its yaw, so a flipped car lands upright facing
        // the same way.
        currentCar.transform.position = new Vector3(currentCar.transform.position.x, currentCar.transform.position.y+3, currentCar.transform.position.z);
        currentCar.transform.localRotation = Quaternion.Euler(
            new Vector3(0, currentCar.transform.localRotation.eulerAngles.y, 0));
        // Cancelling first restarts the 5 s window if Reset is pressed again, so jump stays true
        // for 5 s after the last reset only.
        CancelInvoke("ResetJumpFlag");
        Invoke("ResetJumpFlag", 5);
    }

    /// <summary>
    /// ResetJumpFlag called after N number of seconds
    /// </summary>
    private void ResetJumpFlag()
    {
        jump = false;
    }

    /// <summary>
    /// Get the current state for the ABS
    /// </summary>
    /// <returns>True or false</returns>
    public bool ChangeAbs()
    {
        currentCar.GetComponent<CarSettings>().abs = !currentCar.GetComponent<CarSettings>().abs ;

        return currentCar.GetComponent<CarSettings>().abs;
    }

    /// <summary>
    /// Get the current state for the ESP
    /// </summary>
    /// <returns>True or false</returns>
    public bool ChangeEsp()
    {
        currentCar.GetComponent<CarSettings>().esp = !currentCar.GetComponent<CarSettings>().esp;

        return currentCar.GetComponent<CarSettings>().esp;
    }

    /// <summary>
    /// Get the current state for the TC
    /// </summary>
    /// <returns>True or false</returns>
    public bool ChangeTc()
    {
        currentCar.GetComponent<CarSettings>().tc = !currentCar.GetComponent<CarSettings>().tc;

        return currentCar.GetComponent<CarSettings>().tc;
    }

    /// <summary>
    /// Change the camera
    /// </summary>
    public void NextCamera()
    {
        currentCar.GetComponent<CarCameras>().Next();
    }

    /// <summary>
    /// Repair is just a little bounce up
    /// </summary>
    public void Repair()
    {
        currentCar.GetComponent<CarDamage>().DoBounce();
    }

    /// <summary>
    /// Press "Y"
    /// </summary>
    /// <param name="isPressed">Activated?</param>
    public void Gas(bool isPressed)
    {
        if (isPressed)
        {
            // Stopping the opposite ramp first means a quick press and release never leaves both
            // repeats running and fighting over the value. The first tick fires immediately
            // because the delay is 0.
            CancelInvoke("DecrementGas");
            InvokeRepeating("IncrementGas", 0, 0.1f);
        }
        else
        {
            // The release starts a decay from wherever the value currently is, so a half-pressed
            // pedal eases back from that point instead of snapping to zero.
            CancelInvoke("IncrementGas");
            InvokeRepeating("DecrementGas", 0, 0.1f);
        }
    }

    /// <summary>
    /// Press "S"
    /// </summary>
    /// <param name="isPressed">Activated?</param>
    public void Brake(bool isPressed)
    {
        if (isPressed)
        {
            CancelInvoke("DecrementBrake");
            InvokeRepeating("IncrementBrake", 0, 0.1f);
        }
        else
        {
            CancelInvoke("IncrementBrake");
            InvokeRepeating("DecrementBrake", 0, 0.1f);
        }
    }

    /// <summary>
    /// Press "Space"
    /// </summary>
    /// <param name="isPressed">Activated?</param>
    public void Handbrake(bool isPressed)
    {
        if (isPressed)
        {
            CancelInvoke("DecrementHandbrake");
            InvokeRepeating("IncrementHandbrake", 0, 0.1f);
        }
        else
        {
            CancelInvoke("IncrementHandbrake");
            InvokeRepeating("DecrementHandbrake", 0, 0.1f);
        }
    }

    /// <summary>
    /// Press "A"
    /// </summary>
    /// <param name="isPressed">Activated?</param>
    public void DirLeft(bool isPressed)
    {
        if (isPressed)
        {
            CancelInvoke("DecrementDirLeft");
            InvokeRepeating("IncrementDirLeft", 0, 0.1f);
        }
        else
        {
            CancelInvoke("IncrementDirLeft");
            InvokeRepeating("DecrementDirLeft", 0, 0.1f);
        }
    }

    /// <summary>
    /// Press "D"
    /// </summary>
    /// <param name="isPressed">Activated?</param>
    public void DirRight(bool isPressed)
    {
        if (isPressed)
        {
            CancelInvoke("DecrementDirRight");
            InvokeRepeating("IncrementDirRight", 0, 0.1f);
        }
        else
        {
            CancelInvoke("IncrementDirRight");
            InvokeRepeating("DecrementDirRight", 0, 0.1f);
        }
    }
    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Pressed
    /// </summary>
    private void IncrementGas()
    {
        gas += STEP_INCREMENT;

        // Held, gas climbs 0.075 per 0.1 s tick, so it takes 14 ticks (about 1.4 s) to reach full
        // throttle; the clamp pins it at exactly 1 and stops the repeat.
        if (gas >= 1)
        {
            gas = 1;
            CancelInvoke("IncrementGas");
        }
    }

    /// <summary>
    /// Pressed
    /// </summary>
    private void IncrementBrake()
    {
        // Brake input runs negative: pressing drives it from 0 toward -1 and releasing brings it
        // back to 0, so readers of this field must expect the range [-1, 0].
        brakes -= STEP_INCREMENT;
        if (brakes <= -1)
        {
            brakes = -1;
            CancelInvoke("IncrementBrake");
        }
    }

    /// <summary>
    /// Released
    /// </summary>
    private void DecrementGas()
    {
        gas -= STEP_INCREMENT;
        if (gas <= 0)
        {
            gas = 0;
            CancelInvoke("DecrementGas");
        }
    }

    /// <summary>
    /// Released
    /// </summary>
    private void DecrementBrake()
    {
        brakes += STEP_INCREMENT;
        if (brakes >= 0)
        {
            brakes = 0;
            CancelInvoke("DecrementBrake");
        }
    }

    /// <summary>
    /// Pressed
    /// </summary>
    private void IncrementHandbrake()
    {
        // The handbrake ramps faster, 0.085 per tick, reaching 1 after 12 ticks (about 1.2 s).
        handbreak += STEP_HANDBRAKE;
        if (handbreak >= 1)
        {
            handbreak = 1;
            CancelInvoke("IncrementHandbrake");
        }
    }

    /// <summary>
    /// Released
    /// </summary>
    private void DecrementHandbrake()
    {
        handbreak -= STEP_HANDBRAKE;
        if (handbreak <= 0)
        {
            handbreak = 0;
            CancelInvoke("DecrementHandbrake");
        }
    }

    /// <summary>
    /// Pressed
    /// </summary>
    private void IncrementDirLeft()
    {
        // Left steering is also negative, ranging from 0 to -1, while dirRight ranges from 0 to 1;
        // the two can be summed into a single axis.
        dirLeft -= STEP_INCREMENT;
        if (dirLeft <= -1)
        {
            dirLeft = -1;
            CancelInvoke("IncrementDirLeft");
        }
    }

    /// <summary>
    /// Released
    /// </summary>
    private void DecrementDirLeft()
    {
        dirLeft += STEP_INCREMENT;
        if (dirLeft >= 0)
        {
            dirLeft = 0;
            CancelInvoke("DecrementDirLeft");
        }
    }

    /// <summary>
    /// Pressed
    /// </summary>
    private void IncrementDirRight()
    {
        // Right steering uses STEP_DECREMENT rather than STEP_INCREMENT; both are 0.075, so left
        // and right ramp at the same rate only while those constants stay equal.
        dirRight += STEP_DECREMENT;
        if (dirRight >= 1)
        {
            dirRight = 1;
            CancelInvoke("IncrementDirRight");
        }
    }

    /// <summary>
    /// Released
    /// </summary>
    private void DecrementDirRight()
    {
        dirRight -= STEP_DECREMENT;
        if (dirRight <= 0)
        {
            dirRight = 0;
            CancelInvoke("DecrementDirRight");
        }
    }

    /// <summary>
    /// Reset the values
    /// </summary>
    public void ResetCarInput()
    {
        gas = 0;
        brakes = 0;
        dirRight = 0;
        dirLeft = 0;
        handbreak = 0;
        // Without arguments this cancels every Invoke on the component, including the pending
        // ResetJumpFlag. After this call jump keeps its current value until the next Reset.
        CancelInvoke();
    }

    /// <summary>
    /// In KM or MILLES by hour
    /// </summary>
    /// <returns>The speed as an integer</returns>
    public int GetSpeed()
    {
        // This is signed speed along the car's nose, so reversing gives a negative value; the
        // displayed number takes the absolute value.
        speedMS = Vector3.Dot(carControl.rigidbody.velocity, carControl.transform.forward);

        // 3.6 converts m/s to km/h and 2.237 converts m/s to mph. Both are then doubled, so 10 m/s
        // shows as 72 km/h or 44 mph. The cast truncates.
        if (Manager.Instance.units == SettingsManager.Units.KMH)
        {
            // Convert this speed in MS to KM/H
            return (int)Mathf.Abs(speedMS * 3.6f * 2f);
        }

        // Convert this speed in MS to MILE/H
        return (int)Mathf.Abs(speedMS * 2.237f * 2f);
    }

    public float GetSpeedMS(Vector3 velocity)
    {
        return Vector3.Dot(velocity, carControl.transform.forward);
    }

    /// <summary>
    /// The gear, number or N or R
    /// </summary>
    /// <returns>Number or letter</returns>
    public string GetGear()
    {

        int gear = carControl.gearInput;

        // Show forward gear (1st, 2nd, ...)
        if (gear > 0)
        {
            // A forward gearInput shows the gear tracked by the sound model, clamped to
            // 1..gearCount.
            int display = (int)carSound.currentGear;

            // Don't show gear higher than available gears
            display = Mathf.Clamp(display, 1, carSound.gearCount);

            return display.ToString();
        }

        // Show neutral (N) or reverse (R) when stationary
        return (gear >= 0) ? "N" : "R";
    }

    public float GetRevs01Range()
    {
        float rpm = carSound.engineRPM;
        float upshiftRPM = carSound.engineGearUpRPM;
        // The bottom of the range sits 500 RPM below idle, so idle reads above 0. With idle 800
        // and upshift 6300, the floor is 300: 800 RPM gives about 0.083 and 6300 gives 1. The
        // result is not clamped and can exceed 1.
        float floorRPM = carSound.engineIdleRPM - 500;

        return (rpm - floorRPM) / (upshiftRPM - floorRPM);
    }

    /// <summary>
    /// Increment the (in the current game) of the id total
    /// meters he drove
    /// </summary>
    /// <param name="deltaMeters"></param>
    public void Driving(float deltaMeters)
    {
        Manager.Instance.stats.IncrementMetersDrove(deltaMeters);

        // add it to the Daily Task 
        Manager.Instance.taskManager.taskDistance1.AddProgress(deltaMeters);
    }

    /// <summary>
    /// Second step for entering into a workshop (confirm the animation 1,2 seconds after)
    /// </summary>
    /// <param name="infoWorkshop">The workshop entered</param>

    public void GoToWorkshop(InfoWorkshop infoWorkshop)
    {
        guiLogic.ShowLoading();
        Manager.Instance.currentWorkshopId = infoWorkshop.Id;

        if (Manager.Instance.levelZone)
        {
            Manager.Instance.currentLevelZoneName = Manager.Instance.levelZone.nameSceneZone;
        }
        Application.LoadLevel(Manager.SCENE_WORKSHOP);
    }

    /// <summary>
    /// Construct the car parts
    /// </summary>
    public void InstantiateCar()
    {
        InfoCar info = Manager.Instance.carsInfoPrefabs[Manager.Instance.GetIndexArrayPosFromId(Manager.Instance.indexCurrentCar)];

        instantiatedCar = Instantiate(Resources.Load(info.idName) as GameObject) as GameObject;

        InfoCar infoCar = instantiatedCar.AddMissingComponent<InfoCar>();
        infoCar.Initialize(info);

        currentCar = instantiatedCar.transform;
        carControl = currentCar.GetComponent<CarControl>();
        carSound = currentCar.GetComponent<CarSound>();

        // The car is kept inactive while its components are wired, and InitGame reactivates it as
        // its last step. In network play it stays inactive until Start replaces it.
        instantiatedCar.SetActive(false);
        carComponents = new List<Transform>();
        carControl.FindGameLogic();

        if (Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
        {
            StartCoroutine(InitGame());
        }
    }

    /// <summary>
    /// Only are chidren of the obj
    /// </summary>
    /// <param name="car"></param>
    private void ActiveCarComponents(Transform car)
    {
        foreach (Transform child in car)
        {
            // make sure no objects with these layers are preactived
            // the script "instantiateMapMinimap are indeed smart.
            if ((!child.gameObject.activeSelf && child.gameObject.tag != "InstantiateAI" && child.gameObject.tag != "FrontLight"))
            {
                child.gameObject.SetActive(true);
                carComponents.Add(child);
            }
            else if (child.gameObject.tag == "InstantiateAI")
            {
                trafficModeInstantiater = child.gameObject;
            }

            // test child
            ActiveCarComponents(child);
        }

        instantiatedCar.GetComponent<CarVisuals>().shadow.SetActive(true);
    }

    /// <summary>
    /// Start logic
    /// </summary>
    IEnumerator InitGame()
    {
        ActiveCarComponents(instantiatedCar.transform);

        // A fresh start places the car at the first spawn point, except in Multiplayer, where
        // placement is left to the network spawn. A return from the workshop places it at that
        // workshop's door instead.
        if (!Manager.Instance.returningFromWorkshop)
        {
            if (firstLevelZone != null)
            {
                firstLevelZone.ForceLoadLevel();
            }

            if (Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
            {
                instantiatedCar.transform.position = firstSpawnPoint.transform.position;
                instantiatedCar.transform.rotation = firstSpawnPoint.transform.rotation;
            }
        }
        else
        {
            // The flag is cleared before any waiting, so a later scene load spawns normally.
            Manager.Instance.returningFromWorkshop = false;
        
            if (allZones != null && allZones.Length > 0)
            {
                //We need first load the zone the second time only browse the actual id world building
                foreach (LevelZone zone in allZones)
                {
                    if (zone.nameSceneZone == Manager.Instance.currentLevelZoneName)
                    {
                        zone.ForceLoadLevel();
                        // A frame is waited so the force-loaded zone exists before GameObject.Find
                        // looks it up by name.
                        yield return null;

                        InfoWorkshop[] infoWorkshopArray = GameObject.Find(zone.nameSceneZone).GetComponent<InfoZone>().infoWorkshopArray;

                        foreach (InfoWorkshop infoWorkshop in infoWorkshopArray)
                        {
                            // If no workshop id matches, the car stays where it was instantiated.
                            if (infoWorkshop.Id == Manager.Instance.currentWorkshopId)
                            {
                                Transform spawnPoint = infoWorkshop.gameObject.GetComponent<WorkshopDoorLogic>().spawnPoint;
                                instantiatedCar.transform.position = spawnPoint.position;
                                instantiatedCar.transform.rotation = spawnPoint.rotation;
                            }
                        }
                    }
                }
            }
            else
            {
                //Buscar los workshops de la ciudad.
                InfoWorkshop[] infoWorkshopArray = GameObject.Find("2Game_Persistent_Additive").GetComponent<InfoZone>().infoWorkshopArray;

                foreach (InfoWorkshop infoWorkshop in infoWorkshopArray)
                {
                    if (infoWorkshop.Id == Manager.Instance.currentWorkshopId)
                    {
                        Transform spawnPoint = infoWorkshop.gameObject.GetComponent<WorkshopDoorLogic>().spawnPoint;
                        instantiatedCar.transform.position = spawnPoint.position;
                        instantiatedCar.transform.rotation = spawnPoint.rotation;
                    }
                }
            }
        }

        // asign the obj at the same position like the player using the instantiateAI script (parent)
        GameObject trafficTest = new GameObject("Traffic Detector");
        trafficTest.transform.position = instantiatedCar.transform.position;
        trafficTest.transform.SetParent(instantiatedCar.transform);
        trafficTest.AddComponent<TestSwitcher>();

        rootLoading.SetActive(false);

        // Locking and then immediately unlocking the movement puts the car in its unlocked state
        // before it is enabled.
        instantiatedCar.GetComponent<CarLogic>().LockXZMovements(true);
        instantiatedCar.GetComponent<CarLogic>().LockXZMovements(false);
        // init the cameras
        CarCameras carCamera = instantiatedCar.GetComponent<CarCameras>();
        // Slot 0 of the car's fixed cameras is always the scene main camera.
        carCamera.FixedCameras[0] = Camera.main;
        currentCamera = Camera.main;
        carCamera.enabled = true;

        InitLogic();
        instantiatedCar.GetComponent<CarControl>().enabled = true;
        instantiatedCar.GetComponent<CarLogic>().enabled = true;
        instantiatedCar.GetComponent<CarExternalInputRandom>().enabled = true;
        instantiatedCar.GetComponent<CarSound>().enabled = true;
        instantiatedCar.GetComponent<CarCameras>().enabled = true;
        instantiatedCar.GetComponent<CarVisuals>().enabled = true;

        instantiatedCar.AddMissingComponent<Lifeguard>();

        // Activation is the final step, so every component enabled above wakes together.
        instantiatedCar.SetActive(true);
    }

    /// <summary>
    /// Get the sound from the prefrab for pickUps
    /// </summary>
    public void PlayAudioCollectableCollected()
    {
        StartCoroutine(PlayAudioCollectable());
    }

    /// <summary>
    ///  If we collect anything we reproduce this sound
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator PlayAudioCollectable()
    {
        GameObject soundsCollectable = new GameObject();
        soundsCollectable.transform.parent = transform;
        AudioClip clip = Resources.Load("collectable_collected") as AudioClip;
        AudioSource originalSound = soundsCollectable.AddMissingComponent<AudioSource>();
        originalSound.playOnAwake = false;
        originalSound.clip = clip;
        originalSound.Play();

        yield return null;

        // The clip is polled every 0.3 s, so the temporary object can outlive the sound by up to
        // that long before it is destroyed and unused assets are freed.
        while (originalSound.isPlaying)
        {
            yield return new WaitForSeconds(0.3f);
        }
        Destroy(soundsCollectable);

        yield return null;
        Resources.UnloadUnusedAssets();

        yield return null;
    }

    /// <summary>
    /// Press "L"
    /// </summary>
    /// <param name="isPressed">Activated?</param>
    public void PlayHorn(bool isPressed)
    {
        if (isPressed)
        {
            if (!carSound.horn.isPlaying)
            {
                carSound.horn.Play();
            }
        }
        else
        {
            carSound.horn.Stop();
        }
    }

    /// <summary>
    /// Get the lights files
    /// </summary>
    private void GetCarLightSystem()
    {
        if (instantiatedCar != null)
        {
            CarVisuals carVisuals = instantiatedCar.GetComponent<CarVisuals>();
            if (carVisuals.PositionLights != null && carVisuals.Flares != null)
            {
                FrontFlares frontFlares = carVisuals.Flares.GetComponent<FrontFlares>();

                if (frontFlares != null)
                {
                    if (frontFlares.flares.Length > 0)
                    {
                        flares.Clear();

                        flares.AddRange(frontFlares.flares);
                        positionLights = carVisuals.PositionLights;                        
                    }
                }
            }
            else
            {
                Debug.LogWarning("Este coche no tiene luces de posicion!!");
            }
        }
    }

    /// <summary>
    /// Press "K"
    /// </summary>
    public void SwitchCarLights()
    {
        GetCarLightSystem();

        CarVisuals carVisuals = instantiatedCar.GetComponent<CarVisuals>();

        if (carVisuals.LightProjectors != null)
        {
            if (!lightsOn)
            {
                if (carVisuals.LightProjectors)
                {
                    carVisuals.LightProjectors.SetActive(true);
                }
            }
            else
            {
                if (carVisuals.LightProjectors)
                {
                    carVisuals.LightProjectors.SetActive(false);
                }
            }
        }

        // The lights toggle only when exactly two flares were found. The toggle reads lightsOn
        // before the flag flips at the end, so the new state is the opposite of the old one.
        if (positionLights && flares.Count == 2)
        {
            for (int i=0; i<2; i++)
            {
                if (!lightsOn)
                {
                    positionLights.SetActive(true);
                    if (flares[i] != null)
                    {
                        flares[i].targetScale = 1f;
                    }
                }
                else
                {
                    positionLights.SetActive(false);
                    if (flares[i] != null)
                    {
                        flares[i].targetScale = 0f;
                    }
                }
            }
        }

        // The flag flips even when the car has no projectors or flares.
        if (lightsOn)
        {
            lightsOn = false;
        }
        else
        {
            lightsOn = true;
        }
    }

    /// <summary>
    /// The user can't deactivate the lights because is the firsts day of starter pack selection
    /// </summary>
    public void ForceSwitchCarLights()
    {
        // The lights are forced on only while the starter pack has not been bought or ended, and
        // only if they are currently off.
        if (!SettingsManager.GetStarterPackBoughtOrEnded())
        {
            if (!lightsOn)
            {
                SwitchCarLights();
            }
        }
    }
    /// <summary>
    /// Change music volume setting
    /// </summary>
    /// <param name="value"></param>
    public void VolumeChanged(float value)
    {        
        SettingsManager.SetMusicVolume(value);
    }

    /// <summary>
    /// Instantiate a car for demo before selecting it
    /// </summary>
    /// <param name="info">Car info</param>
    /// <param name="vehicleCamera">Vehicle camera</param>
    public void InstantiateCar(InfoCar info, VehicleCamera vehicleCamera)
    {
        DestroyInstantiatedCar();

        instantiatedCar = Instantiate(Resources.Load(info.idName) as GameObject) as GameObject;

        ActiveCarComponents(instantiatedCar.transform);

        InfoCar infoCar = instantiatedCar.AddMissingComponent<InfoCar>();

        infoCar.Initialize(info);

        currentCar = instantiatedCar.transform;
        carControl = currentCar.GetComponent<CarControl>();
        carSound = currentCar.GetComponent<CarSound>();

        CarCameras carCameras = instantiatedCar.GetComponent<CarCameras>();
        carCameras.FixedCameras[0] = vehicleCamera.GetComponent<Camera>();


        vehicleCamera.ChangeTarget(currentCar);
        PrepareInstantiatedCar();
    }

    /// <summary>
    /// Active all scripts again
    /// </summary>
    public void PrepareInstantiatedCar()
    {
        // The car is deactivated before wiring and reactivated at the end, as InitGame does.
        // Unlike ActiveCarComponents, this pass touches only direct children and does not fill
        // carComponents.
        instantiatedCar.SetActive(false);        
        carControl.FindGameLogic();

        foreach (Transform child in instantiatedCar.transform)
        {
            // make sure no objects with these layers are preactived
            // the script "instantiateMapMinimap are indeed smart.
            if ((!child.gameObject.activeSelf && child.gameObject.tag != "InstantiateAI" && child.gameObject.tag != "FrontLight"))
            {
                child.gameObject.SetActive(true);
            }
            else if (child.gameObject.tag == "InstantiateAI")
            {
                trafficModeInstantiater = child.gameObject;
            }
        }


        CarLogic carLogic = instantiatedCar.GetComponent<CarLogic>();
        carLogic.LockXZMovements(true);
        carLogic.LockXZMovements(false);

        carControl.enabled = true;
        carLogic.enabled = true;
        instantiatedCar.GetComponent<CarExternalInputRandom>().enabled = true;
        instantiatedCar.GetComponent<CarSound>().enabled = true;
        instantiatedCar.GetComponent<CarCameras>().enabled = true;

        CarVisuals carVisuals = instantiatedCar.GetComponent<CarVisuals>();
        carVisuals.enabled = true;
        carVisuals.shadow.SetActive(true);

        instantiatedCar.AddMissingComponent<Lifeguard>();
        
        instantiatedCar.SetActive(true);
    }

    /// <summary>
    /// Instantiate the car for STAND ALONE GAMES
    /// </summary>
    /// <param name="vehicleCamera"></param>
    public void InstantiateGameCar(VehicleCamera vehicleCamera)
    {
        // InstantiateCar(info, camera) calls DestroyInstantiatedCar again; the second call is
        // harmless because instantiatedCar is already null.
        DestroyInstantiatedCar();

        InfoCar info = Manager.Instance.carsInfoPrefabs[Manager.Instance.GetIndexArrayPosFromId(Manager.Instance.indexCurrentCar)];

        InstantiateCar(info, vehicleCamera);
    }

    /// <summary>
    /// If we are not using the player car we can destroy it easily with this method
    /// </summary>
    private void DestroyInstantiatedCar()
    {
        // Input is zeroed and every pending ramp cancelled so the next car does not inherit held
        // throttle or steering.
        ResetCarInput();

        if (instantiatedCar != null)
        {
            // The car is deactivated first so its scripts stop this frame, since Destroy only
            // takes effect at the end of the frame.
            instantiatedCar.SetActive(false);
        }

        Destroy(instantiatedCar);

        Resources.UnloadUnusedAssets();

        instantiatedCar = null;

    }

    #region NETWORK
    /// <summary>
    /// Notify the player when he has a facebook friend
    /// </summary>
    /// <param name="networkPlayer">The NetworkPlayer from Unity3D</param>
    public void OnAIMPlayerConnected(NetworkPlayer networkPlayer)
    {
        // Friend achievements are skipped in the MultiplayerDriving selection.
        if (Manager.Instance.selectedGame != Manager.SelectedGame.MultiplayerDriving)
        {
            int numberPlayersFriends = 0;
            // Each player in the room is checked once, so the count is the friends in the room.
            // The full-room achievement asks for every other place of a full room to hold one.
            for (int i = 0; i < Manager.Instance.networkManager.playersCount; i++)
            {
                if (Manager.Instance.networkFriends.IsFriend(Manager.Instance.networkManager.playerList[i]))
                {
                    numberPlayersFriends ++;

                    if (numberPlayersFriends >= 1)
                    {
                        AchievementManager.Instance.ApplyAchivement(AchievementManager.Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND);
                        Manager.Instance.guiGameLogic.ActiveAchievementPanel(true);

                        if (numberPlayersFriends >= Manager.Instance.connection.maxPlayersPerRoom - 1)
                        {
                            AchievementManager.Instance.ApplyAchivement(AchievementManager.Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND_FULL_ROOM);
                            Manager.Instance.guiGameLogic.ActiveAchievementPanel(true);
                        }
                    }
                }
            }
        }
    }
    #endregion
    #endregion
}
