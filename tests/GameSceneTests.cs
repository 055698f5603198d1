/*
 * Builds the game scene for xunit tests out of the game's own components and drives it through
 * simulated button presses, triggers and frames. GameSceneTest registers the car prefab and a
 * scene-building delegate with Host, then boots to the menu and presses play. It waits until that
 * delegate has stored gameLogic and gui in its fields, which is how every test reaches the live
 * scene. Wire fills a component's empty inspector fields with fresh child objects, so screens that
 * touch many widgets find each one present. The derived classes then exercise game start, the
 * workshop round trip, driving controls, the HUD, lights, menus, distance counting and the
 * following camera.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene (2) as its scripts expect it, built from the game's own components: every
/// widget, panel and object a screen names gets an object of its own under it, as a scene built in
/// the editor would hold.
/// </summary>
public abstract class GameSceneTest : MenuTest
{
	/// <summary>
	/// Both fields are set inside the scene delegate of RegisterGameScene, so they stay null until
	/// the game scene has actually been built.
	/// </summary>
	protected GameLogic gameLogic;
	protected GUIGameLogic gui;

	/// <summary>
	/// Gives each unset inspector field (public or [SerializeField]) that holds an object or an engine
	/// or UI component a new child carrying it.
	/// </summary>
	protected static void Wire(Component owner)
	{
		// Scans every instance field, public or not, then keeps only those the inspector would
		// show.
		foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
		{
			// A private field counts only with [SerializeField], and [HideInInspector] excludes a
			// field even when it is public.
			if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || field.IsDefined(typeof(HideInInspector), false))
			{
				continue;
			}
			Type type = field.FieldType;
			// Only GameObject, or a concrete Component type from the same assembly as GameObject,
			// gets a new child; other fields such as arrays and strings are left for the caller to
			// set.
			bool isObject = type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(GameObject).Assembly);
			// Readonly fields cannot be assigned, and a field that already holds an object keeps
			// it, so Wire can run after some fields were set by hand; the cast makes the null test
			// use Unity's object equality.
			if (!isObject || field.IsInitOnly || (UnityEngine.Object)field.GetValue(owner) != null)
			{
				continue;
			}
			GameObject child = GameStart.Child(owner.gameObject, field.Name);
			// A Transform cannot be added because every GameObject already has one, so the child's
			// own transform is used; any other component type is added to the new child.
			object value = type == typeof(GameObject) ? (object)child : type == typeof(Transform) ? (object)child.transform : child.AddComponent(type);
			field.SetValue(owner, value);
		}
	}

	/// <summary>
	/// A light of the car, off until switched on (the game leaves objects tagged FrontLight off).
	/// </summary>
	private static GameObject Light(GameObject parent, string name)
	{
		GameObject light = GameStart.Child(parent, name);
		light.tag = Manager.TAG_FRONTLIGHT;
		light.SetActive(false);
		return light;
	}

	/// <summary>
	/// Assembles a car with the components the game looks up on it: body, wheels, sound, cameras,
	/// damage, visuals, lights, random input and logic. It registers the car as an asset under
	/// idName so the game can load it by that name.
	/// </summary>
	protected static GameObject CarPrefab(string idName, int id)
	{
		GameObject car = Host.CreatePrefab(idName);
		car.AddComponent<Rigidbody>();
		InfoCar info = car.AddComponent<InfoCar>();
		info.idName = idName;
		info.id = id;
		CarControl control = car.AddComponent<CarControl>();
		// Each wheel name is also the name of a public field on CarControl, so the same string
		// builds the child and selects the field that receives its transform.
		foreach (string wheel in new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" })
		{
			GameObject wheelObject = GameStart.Child(car, wheel);
			wheelObject.AddComponent<WheelCollider>();
			typeof(CarControl).GetField(wheel).SetValue(control, wheelObject.transform);
		}
		car.AddComponent<CarSettings>();
		// CarSound's audio fields are filled by Wire, which later lets a test check
		// horn.isPlaying.
		Wire(car.AddComponent<CarSound>());
		car.AddComponent<CarCameras>();
		car.AddComponent<CarDamage>();
		CarVisuals visuals = car.AddComponent<CarVisuals>();
		visuals.Body = GameStart.Child(car, "Body");
		// The body gets a material from the "Car" shader so the workshop can tint it and Paint can
		// read the colour back.
		visuals.Body.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Car"));
		visuals.shadow = GameStart.Child(car, "shadow");
		visuals.LightProjectors = Light(car, "LightProjectors");
		visuals.PositionLights = Light(car, "PositionLights");
		visuals.Flares = GameStart.Child(car, "Flares");
		// Both flares carry the FrontLight tag through Light, so they start inactive like the
		// other lamps.
		visuals.Flares.AddComponent<FrontFlares>().flares = new[] { Light(visuals.Flares, "flareL").AddComponent<Billboard>(), Light(visuals.Flares, "flareR").AddComponent<Billboard>() };
		car.AddComponent<CarExternalInputRandom>();
		car.AddComponent<CarLogic>();
		// The player-car tag is set after all components are in place, just before the car is
		// registered as an asset.
		car.tag = Manager.TAG_PLAYER_CAR;
		Host.RegisterAsset(idName, car);
		return car;
	}

	/// <summary>
	/// The game's car is the first of Manager.carsInfoPrefabs, and the selected one.
	/// </summary>
	protected static GameObject PlayerCarPrefab()
	{
		GameObject car = CarPrefab(GameStart.CAR_PREFAB, 1);
		// Replaces whatever is in slot 0, so with the default selection the game spawns this car.
		Manager.Instance.carsInfoPrefabs[0] = car.GetComponent<InfoCar>();
		return car;
	}

	/// <summary>
	/// addToScene runs last inside the scene delegate, after gameLogic, gui and the level zone
	/// exist, so a test can add zones or replace firstLevelZone before the scene's scripts start.
	/// </summary>
	protected void RegisterGameScene(Action addToScene = null)
	{
		Host.RegisterScene(Manager.SCENE_GAME, "2Game", delegate
		{
			GameObject camera = new GameObject("MainCamera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject logicObject = new GameObject("GameLogic");
			logicObject.AddComponent<AudioSource>();
			gameLogic = logicObject.AddComponent<GameLogic>();
			gameLogic.mainArrowPointer = GameStart.Child(logicObject, "mainArrowPointer").transform;
			gameLogic.firstSpawnPoint = GameStart.Child(logicObject, "firstSpawnPoint").transform;
			// Tests compare the spawned car's position against this point, (10, 0, 20).
			gameLogic.firstSpawnPoint.position = new Vector3(10f, 0f, 20f);
			gameLogic.carsParent = GameStart.Child(logicObject, "carsParent");

			GameObject uiRoot = new GameObject("UI Root");
			uiRoot.AddComponent<UIRoot>();
			GameObject guiObject = GameStart.Child(uiRoot, "GUIGameLogic");
			// The GUI object stays inactive while its fields are wired and extra components added.
			// Unity defers Awake and OnEnable on inactive objects, so GUIGameLogic starts only
			// after the activation below, with every widget already present.
			guiObject.SetActive(false);
			gui = guiObject.AddComponent<GUIGameLogic>();
			Wire(gui);
			// Arrays are skipped by Wire, so this one is set to empty here.
			gui.collectablesAllZones = new GameObject[0];
			gui.btUnits.gameObject.AddComponent<GUIGameButton>();
			gui.btNextToUnlock.gameObject.AddComponent<GUIGameButton>();
			// The steering wheel component starts disabled; the control mode buttons are what
			// switch steering between modes.
			gui.steeringWheel.gameObject.AddComponent<CarSteeringWheel>().enabled = false;
			GameObject zone = new GameObject("Zone1");
			// The zone is created inactive, so its LevelZone does not start while the test scene
			// is being built.
			zone.SetActive(false);
			Manager.Instance.levelZone = zone.AddComponent<LevelZone>();
			guiObject.SetActive(true);
			if (addToScene != null)
			{
				addToScene();
			}
		});
	}

	/// <summary>
	/// Creates a throwaway button carrying the given function and sends OnClick, the message an
	/// NGUI tap delivers.
	/// </summary>
	protected static void PressGame(GUIGameButton.GameButtonFunction function)
	{
		GameObject button = new GameObject("bt" + function);
		button.AddComponent<GUIGameButton>().function = function;
		button.SendMessage("OnClick");
	}

	/// <summary>
	/// play selects the menu button used to enter the game, GoToGame by default. Once play is
	/// pressed, the scene counts as loaded when the delegate has set gameLogic within 10 Host
	/// steps, and five more frames let the car spawn.
	/// </summary>
	protected void StartGame(Action addToScene = null, GUIMenuButton.MenuButtonFunction play = GUIMenuButton.MenuButtonFunction.GoToGame)
	{
		BootToTestMenu();
		PlayerCarPrefab();
		RegisterGameScene(addToScene);
		Press(play);
		Assert.True(Host.RunUntil(() => gameLogic != null, 10));
		Host.Run(5);
	}
}

public class GameStartTests : GameSceneTest
{
	[Fact]
	public void GameStartsWithTheSelectedCarAtTheFirstSpawnPointInTheFirstZone()
	{
		int zoneBuilds = 0;
		// Scene 5 stands for the streamed zone; the counter checks that starting the game loads it
		// exactly once.
		Host.RegisterScene(5, "Zone_City", delegate
		{
			zoneBuilds++;
			new GameObject("Zone_City");
		});
		StartGame(delegate
		{
			GameObject zoneObject = new GameObject("ZoneCity");
			// Built inactive, with its fields set, then activated, so the zone's startup code sees
			// nameSceneZone and isBigZone already filled in.
			zoneObject.SetActive(false);
			LevelZone zone = zoneObject.AddComponent<LevelZone>();
			zone.nameSceneZone = "Zone_City";
			zone.isBigZone = true;
			zoneObject.SetActive(true);
			gameLogic.firstLevelZone = zone;
		});
		Assert.Equal(1, zoneBuilds);
		Assert.NotNull(GameObject.Find("Zone_City"));
		Assert.Equal("Zone_City", Manager.Instance.levelZone.nameSceneZone);
		// Joining the exception lines into one string makes a failure print them, where a bare
		// count would only report how many there were.
		Assert.Equal("", string.Join("\n", Host.Log.FindAll(line => line.StartsWith("[Exception]"))));
		Assert.Same(gameLogic, Manager.Instance.gameLogic);
		Assert.Same(gui, Manager.Instance.guiGameLogic);
		GameObject car = gameLogic.instantiatedCar;
		Assert.True(car.activeSelf);
		// Matches the firstSpawnPoint position set in RegisterGameScene.
		Assert.Equal(new Vector3(10f, 0f, 20f), car.transform.position);
		Assert.True(car.GetComponent<CarControl>().enabled);
	}
}

public class WorkshopTests : GameSceneTest
{
	private WorkshopDoorLogic door;
	private GUIWorkshopLogic workshop;

	/// <summary>
	/// Workshop 7 stands inside the streamed zone Zone_City, as in the game's layout.
	/// </summary>
	private void StartGameWithWorkshop(bool paintable)
	{
		// Builds the same game start as StartGame by hand, because the car and the zone scene need
		// changes before play is pressed.
		BootToTestMenu();
		GameObject car = PlayerCarPrefab();
		// paintable decides whether the door opens at all; CarThatCannotBePaintedOnlyGetsTheNotice
		// passes false.
		car.GetComponent<InfoCar>().paintable = paintable;
		// The door's trigger receives the car's Collider, and without this box the car would have
		// none.
		car.AddComponent<BoxCollider>();
		Host.RegisterScene(5, "Zone_City", delegate
		{
			GameObject city = new GameObject("Zone_City");
			GameObject building = GameStart.Child(city, "Workshop7");
			building.AddComponent<InfoWorkshop>().Id = 7;
			door = building.AddComponent<WorkshopDoorLogic>();
			door.spawnPoint = GameStart.Child(building, "spawnPoint").transform;
			// The car should reappear at this point, (-40, 0, 5), after leaving the workshop.
			door.spawnPoint.position = new Vector3(-40f, 0f, 5f);
			building.AddComponent<BoxCollider>();
			city.AddComponent<InfoZone>().infoWorkshopArray = new[] { building.GetComponent<InfoWorkshop>() };
		});
		RegisterGameScene(delegate
		{
			LevelZone zone = new GameObject("ZoneCity").AddComponent<LevelZone>();
			zone.nameSceneZone = "Zone_City";
			zone.isBigZone = true;
			gameLogic.firstLevelZone = zone;
			// allZones lists the one zone so the game can look up which zone the workshop's
			// building belongs to when it returns.
			gameLogic.allZones = new[] { zone };
		});
		Host.RegisterScene(Manager.SCENE_WORKSHOP, "3Workshop", delegate
		{
			GameObject uiRoot = new GameObject("UI Root");
			uiRoot.AddComponent<UIRoot>();
			workshop = GameStart.Child(uiRoot, "GUIWorkshopLogic").AddComponent<GUIWorkshopLogic>();
			workshop.colors = new[] { Color.red, Color.blue };
			workshop.carPosition = GameStart.Child(uiRoot, "carPosition").transform;
			workshop.pnPurchaseInfo = GameStart.Child(uiRoot, "pnPurchaseInfo").AddComponent<UIPanel>();
			// The purchase panel starts hidden; the shortfall test expects it to appear.
			workshop.pnPurchaseInfo.gameObject.SetActive(false);
			workshop.lbPurchaseInfo = GameStart.Child(workshop.pnPurchaseInfo.gameObject, "lbPurchaseInfo").AddComponent<UILabel>();
			GameStart.Child(uiRoot, "btBack").AddComponent<BackButtonWorkshop>().function = GUIWorkshopButton.WorkshopButtonFunction.BackToDriving;
		});
		Press(GUIMenuButton.MenuButtonFunction.GoToGame);
		Assert.True(Host.RunUntil(() => gameLogic != null, 10));
		Host.Run(5);
	}

	private void DriveIntoTheWorkshop()
	{
		// Sends the trigger message directly instead of moving the car with physics, so the door
		// reacts at once.
		door.SendMessage("OnTriggerEnter", gameLogic.instantiatedCar.GetComponent<Collider>());
		Assert.True(door.GetStatusBoolOpen());
		// Up to 60 steps are allowed for the door to open and the workshop scene to load; after
		// that the workshop screen must be the manager's current logic.
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_WORKSHOP, 60));
		Host.Run(3);
		Assert.Same(workshop, Manager.Instance.guiCurrentLogic);
	}

	/// <summary>
	/// A tap on a workshop button, as NGUI sends it.
	/// </summary>
	private static void PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction function, int colorIndex = 0)
	{
		GUIWorkshopButton button = new GameObject("bt" + function).AddComponent<GUIWorkshopButton>();
		button.function = function;
		button.colorIndex = colorIndex;
		button.SendMessage("OnClick");
	}

	private static Color Paint(GameObject car)
	{
		// Reads renderer.material, the renderer's own material, so a tint shows up on this car
		// only.
		return car.GetComponent<CarVisuals>().Body.renderer.material.color;
	}

	private void AssertCarComesOutAtTheDoor(Color paint)
	{
		// The game scene is rebuilt on return, so gameLogic is awaited again before the position,
		// paint and zone are checked.
		Assert.True(Host.RunUntil(() => gameLogic != null, 10));
		Host.Run(5);
		Assert.NotNull(GameObject.Find("Zone_City"));
		Assert.Equal(new Vector3(-40f, 0f, 5f), gameLogic.instantiatedCar.transform.position);
		Assert.Equal(paint, Paint(gameLogic.instantiatedCar));
		// The flag must be cleared once the return has been handled, or a later game start would
		// also be treated as a return from the workshop.
		Assert.False(Manager.Instance.returningFromWorkshop);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}

	[Fact]
	public void TriedColourIsPaintedForCreditsAndTheCarComesOutAtTheDoorInItsZone()
	{
		StartGameWithWorkshop(true);
		// With 60 credits and 10 left after painting, a paint job costs 50 credits.
		Unibiller.CreditBalance("credits", 60);
		DriveIntoTheWorkshop();
		PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction.SelectColor, 0);
		// Choosing a colour only previews it on workshop.currentCar; it is saved under car id 1
		// when paid for.
		Assert.Equal(Color.red, Paint(workshop.currentCar));
		PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction.SelectColor, 1);
		Assert.Equal(Color.blue, Paint(workshop.currentCar));
		PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction.PaintForCredits);
		Assert.Equal(10m, Unibiller.GetCurrencyBalance("credits"));
		Assert.Equal(Color.blue, SettingsManager.GetCarColor(1, Color.white));
		AssertCarComesOutAtTheDoor(Color.blue);
	}

	[Fact]
	public void PaintForTooFewCreditsIsRefusedWithTheShortfall()
	{
		StartGameWithWorkshop(true);
		Unibiller.CreditBalance("credits", 20);
		DriveIntoTheWorkshop();
		PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction.SelectColor, 1);
		PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction.PaintForCredits);
		Assert.True(workshop.pnPurchaseInfo.gameObject.activeSelf);
		// 20 credits against a price of 50 leaves a shortfall of 30, the number shown in the
		// message.
		Assert.Equal("You need 30 more credits.", workshop.lbPurchaseInfo.text);
		Assert.Equal(20m, Unibiller.GetCurrencyBalance("credits"));
		Host.Run(5);
		// The refusal keeps the player in the workshop and leaves the saved colour at the default
		// of white.
		Assert.Equal(Manager.SCENE_WORKSHOP, Application.loadedLevel);
		Assert.Equal(Color.white, SettingsManager.GetCarColor(1, Color.white));
		PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction.HideOffersPanel);
		Assert.False(workshop.pnPurchaseInfo.gameObject.activeSelf);
	}

	[Fact]
	public void RewardedVideoPaintsTheCarAndItComesOutAtTheDoor()
	{
		StartGameWithWorkshop(true);
		DriveIntoTheWorkshop();
		PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction.SelectColor, 1);
		PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction.ShowVideoRewardForPaint);
		Assert.Equal(Color.blue, SettingsManager.GetCarColor(1, Color.white));
		AssertCarComesOutAtTheDoor(Color.blue);
	}

	[Fact]
	public void BackKeyLeavesWithoutPaintingAndTheCarComesOutAtTheDoor()
	{
		StartGameWithWorkshop(true);
		Color paint = Paint(gameLogic.instantiatedCar);
		DriveIntoTheWorkshop();
		PressWorkshop(GUIWorkshopButton.WorkshopButtonFunction.SelectColor, 1);
		// The back key leaves the workshop, so the blue preview is dropped and the car keeps the
		// colour recorded before entering.
		BackKey();
		AssertCarComesOutAtTheDoor(paint);
	}

	[Fact]
	public void CarThatCannotBePaintedOnlyGetsTheNotice()
	{
		StartGameWithWorkshop(false);
		door.SendMessage("OnTriggerEnter", gameLogic.instantiatedCar.GetComponent<Collider>());
		// Sixty frames give the door time to open if it were going to; a car that cannot be
		// painted gets only the pnCantPaint panel.
		Host.Run(60);
		Assert.False(door.GetStatusBoolOpen());
		Assert.NotEqual(Manager.SCENE_WORKSHOP, Application.loadedLevel);
		Assert.True(gui.pnCantPaint.gameObject.activeSelf);
	}
}

public class GameControlTests : GameSceneTest
{
	/// <summary>
	/// Hides the base Press with an overload for game buttons: a null hold sends OnClick, while
	/// true or false sends OnPress as a finger going down or up.
	/// </summary>
	private void Press(GUIGameButton.GameButtonFunction function, bool? hold = null)
	{
		GameObject button = new GameObject("bt" + function);
		button.AddComponent<GUIGameButton>().function = function;
		if (hold.HasValue)
		{
			button.SendMessage("OnPress", hold.Value);
		}
		else
		{
			button.SendMessage("OnClick");
		}
	}

	private WheelCollider Wheel(string name)
	{
		// Finds the wheel by the child name that CarPrefab gave it.
		return gameLogic.instantiatedCar.transform.Find(name).GetComponent<WheelCollider>();
	}

	[Fact]
	public void HeldButtonsRampTheInputsThatDriveTheWheels()
	{
		StartGame();
		Press(GUIGameButton.GameButtonFunction.Gas, true);
		Press(GUIGameButton.GameButtonFunction.DirLeft, true);
		Host.Run(60);
		// After 60 frames of holding, gas has reached 1 and steering its limit: full left gives a
		// steer angle of -35 on the front wheels. Drive torque of 1500 shows on the rear wheels
		// while the front ones get none.
		Assert.Equal(1f, gameLogic.gas);
		Assert.Equal(1, gameLogic.carControl.gearInput);
		Assert.Equal(1500f, Wheel("WheelRL").motorTorque);
		Assert.Equal(-35f, Wheel("WheelFL").steerAngle);
		Assert.Equal(0f, Wheel("WheelFR").motorTorque);

		Press(GUIGameButton.GameButtonFunction.Gas, false);
		Press(GUIGameButton.GameButtonFunction.DirLeft, false);
		Press(GUIGameButton.GameButtonFunction.Brake, true);
		Host.Run(60);
		Assert.Equal(0f, gameLogic.gas);
		// Holding brake on a standing car selects reverse (gear -1), so the rear wheels get -1500
		// of torque.
		Assert.Equal(-1f, gameLogic.brakes);
		Assert.Equal(-1, gameLogic.carControl.gearInput);
		Assert.Equal(-1500f, Wheel("WheelRR").motorTorque);
		Assert.Equal(0f, Wheel("WheelFL").steerAngle);

		// Once the car moves forward at 10 m/s, the same brake input stops driving and brakes
		// instead, with 3000 of brake torque on the front wheels.
		gameLogic.carControl.rigidbody.velocity = gameLogic.currentCar.forward * 10f;
		Host.Run(2);
		Assert.Equal(0f, Wheel("WheelRR").motorTorque);
		Assert.Equal(3000f, Wheel("WheelFL").brakeTorque);

		Press(GUIGameButton.GameButtonFunction.Handbrake, true);
		Host.Run(60);
		// The handbrake is checked on a rear wheel, where it gives 5000 of brake torque.
		Assert.Equal(5000f, Wheel("WheelRL").brakeTorque);
	}

	[Fact]
	public void WheelAndAccelerometerModesSteerAndTheChoiceIsStored()
	{
		StartGame();
		Press(GUIGameButton.GameButtonFunction.ControlSteeringWheel);
		Assert.Equal(Manager.Controls.Wheel, SettingsManager.GetControl());
		Assert.Equal(Manager.Controls.Wheel, Manager.Instance.controls);
		// Half a turn of the steering wheel gives half the full-lock angle: 0.5 × 35 = 17.5.
		gameLogic.steer.wheelAngleScaledToOne = 0.5f;
		Host.Run(2);
		Assert.Equal(17.5f, Wheel("WheelFR").steerAngle, 3);

		Press(GUIGameButton.GameButtonFunction.ControlAccelerometer);
		Assert.Equal(Manager.Controls.Accelerometer, SettingsManager.GetControl());
		// A sideways tilt of -0.4 scales the same way, -0.4 × 35 = -14.
		Host.SetAcceleration(new Vector3(-0.4f, 0f, 0f));
		Host.Run(2);
		Assert.Equal(-14f, Wheel("WheelFR").steerAngle, 3);

		Press(GUIGameButton.GameButtonFunction.ControlArrows);
		Assert.Equal(Manager.Controls.Buttons, SettingsManager.GetControl());
	}

	[Fact]
	public void HudShowsGearSpeedRevsAndOdometerInTheChosenUnits()
	{
		StartGame();
		// At 8 m/s with full gas the HUD reads gear 1 and "57"; the odometer reads 2.50 for 2500
		// meters driven.
		gameLogic.carControl.rigidbody.velocity = gameLogic.currentCar.forward * 8f;
		Manager.Instance.stats.metersDrove = 2500;
		gameLogic.gas = 1;
		Host.Run(3);
		Assert.Equal("1", gui.lbGear.text);
		Assert.Equal("57", gui.lbSpeed.text);
		Assert.True(gui.spRevs.fillAmount > 0.8f);
		Assert.Equal((2.5f).ToString("0.00"), gui.lbOdometer.text);

		Press(GUIGameButton.GameButtonFunction.UnitsMPH);
		Host.Run(2);
		Assert.Equal(SettingsManager.Units.MPH, SettingsManager.GetUnits());
		// Switching to MPH keeps the km-to-mile ratio in the expected figures: 57 to 35 and 2.50
		// to 1.55.
		Assert.Equal("35", gui.lbSpeed.text);
		Assert.Equal((1.55f).ToString("0.00"), gui.lbOdometer.text);

		gameLogic.carControl.rigidbody.velocity = gameLogic.currentCar.forward * 25f;
		Host.Run(2);
		// At 25 m/s the automatic gearbox has moved up to third.
		Assert.Equal("3", gui.lbGear.text);
	}

	[Fact]
	public void PauseResumeAndTheCarButtons()
	{
		StartGame();
		Press(GUIGameButton.GameButtonFunction.Handbrake, true);
		Host.Run(10);
		Press(GUIGameButton.GameButtonFunction.Pause);
		Assert.True(Manager.Instance.paused);
		// Pause freezes game time by setting timeScale to 0, and Resume restores it to 1 and
		// releases the held handbrake.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(gui.pnPause.gameObject.activeSelf);
		Press(GUIGameButton.GameButtonFunction.Resume);
		Assert.False(Manager.Instance.paused);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0f, gameLogic.handbreak);

		// The back key works in layers: the first press pauses and opens the starter pack panel,
		// the second closes that panel but stays paused, and the third resumes.
		BackKey();
		Assert.True(Manager.Instance.paused);
		Assert.True(Manager.Instance.starterPackPanelIsActive);
		BackKey();
		Assert.False(Manager.Instance.starterPackPanelIsActive);
		Assert.True(Manager.Instance.paused);
		BackKey();
		Assert.False(Manager.Instance.paused);

		CarSettings assists = gameLogic.currentCar.GetComponent<CarSettings>();
		Press(GUIGameButton.GameButtonFunction.Abs);
		Press(GUIGameButton.GameButtonFunction.Esp);
		Press(GUIGameButton.GameButtonFunction.Tc);
		// One press each leaves ABS, ESP and traction control all off.
		Assert.False(assists.abs || assists.esp || assists.tc);

		CarCameras cameras = gameLogic.currentCar.GetComponent<CarCameras>();
		// A second camera is added so NextCamera has something to switch to; switching deactivates
		// the first camera.
		cameras.FixedCameras = new[] { cameras.FixedCameras[0], new GameObject("chaseCamera").AddComponent<Camera>() };
		Press(GUIGameButton.GameButtonFunction.NextCamera);
		Assert.Same(cameras.FixedCameras[1], cameras.Current());
		Assert.False(cameras.FixedCameras[0].gameObject.activeSelf);

		float height = gameLogic.currentCar.position.y;
		// Turns the car onto its roof (z = 180). Reset must lift it 3 units and set it upright
		// again.
		gameLogic.currentCar.rotation = Quaternion.Euler(0f, 90f, 180f);
		gameLogic.Reset();
		Assert.Equal(height + 3, gameLogic.currentCar.position.y, 3);
		Assert.Equal(0f, gameLogic.currentCar.eulerAngles.z, 3);
		gameLogic.Repair();
		Assert.True(gameLogic.carControl.rigidbody.velocity.y > 0);

		Press(GUIGameButton.GameButtonFunction.PlayHorn, true);
		Assert.True(gameLogic.carSound.horn.isPlaying);
		Press(GUIGameButton.GameButtonFunction.PlayHorn, false);
		Assert.False(gameLogic.carSound.horn.isPlaying);
	}

	[Fact]
	public void LightsMusicVolumeAndTheWayBackWithAnAd()
	{
		StartGame();
		CarVisuals visuals = gameLogic.instantiatedCar.GetComponent<CarVisuals>();
		Assert.False(visuals.LightProjectors.activeSelf);
		Press(GUIGameButton.GameButtonFunction.SwitchCarLights);
		Assert.True(gameLogic.lightsOn);
		Assert.True(visuals.LightProjectors.activeSelf && visuals.PositionLights.activeSelf);
		// Switching the lights on sends the flares to a target scale of 1, and switching them off
		// sends them to 0.
		Assert.Equal(1f, visuals.Flares.GetComponent<FrontFlares>().flares[0].targetScale);
		Press(GUIGameButton.GameButtonFunction.SwitchCarLights);
		Assert.False(visuals.LightProjectors.activeSelf || visuals.PositionLights.activeSelf);
		Assert.Equal(0f, visuals.Flares.GetComponent<FrontFlares>().flares[1].targetScale);

		GameObject slider = new GameObject("slider");
		slider.AddComponent<UISlider>().value = 0.25f;
		GameObject volume = GameStart.Child(slider, "btVolume");
		volume.AddComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.MusicVolumeSlider;
		// The volume button is a child of the slider, and releasing it stores the slider's value,
		// 0.25, as the music volume.
		volume.SendMessage("OnPress", false);
		Assert.Equal(0.25f, SettingsManager.GetMusicVolume());

		// With no delay required between regular ads, the interstitial is shown at once before the
		// game returns to the menu.
		Manager.Instance.remoteConfiguration.timeBetweenRegularAds = 0;
		Press(GUIGameButton.GameButtonFunction.BackWithAd);
		Assert.Contains(Host.Log, line => line.Contains("interstitial") && line.Contains("shown"));
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_MENU, 10));
	}

	[Fact]
	public void BackToMenuAndRestartLeaveOrReloadTheGame()
	{
		StartGame();
		gui.Restart();
		Host.Run(5);
		Assert.Equal(Manager.SCENE_GAME, Application.loadedLevel);
		Assert.NotNull(Manager.Instance.gameLogic.instantiatedCar);
		Manager.Instance.guiGameLogic.BackToMenu();
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_MENU, 10));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void DrivingFarEnoughUnlocksTheNextCar()
	{
		BootToTestMenu();
		PlayerCarPrefab();
		// A second car, id 9, priced at 500, becomes the next car to unlock.
		GameObject prize = CarPrefab("Car_Prize", 9);
		prize.GetComponent<InfoCar>().price = 500;
		Manager.Instance.carsInfoPrefabs = new[] { Manager.Instance.carsInfoPrefabs[0], prize.GetComponent<InfoCar>() };
		RegisterGameScene();
		// Uses base.Press because this class's own Press takes game buttons, not menu buttons.
		base.Press(GUIMenuButton.MenuButtonFunction.GoToGame);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 10));
		Host.Run(5);
		Assert.False(SettingsManager.IsCarBought("keyCar9"));

		// 600 meters of driving is expected to unlock the prize, store it as bought under
		// "keyCar9", show the unlock panel and add 600 to the first distance task.
		gameLogic.Driving(600);
		Host.Run(20);
		Assert.True(SettingsManager.IsCarBought("keyCar9"));
		Assert.Equal(9, Manager.Instance.carUnlockedId);
		Assert.True(gui.pnCarUnlocked.gameObject.activeSelf);
		Assert.Equal(600f, Manager.Instance.taskManager.taskDistance1.progress);
	}
}

public class CarMotionTests : GameSceneTest
{
	[Fact]
	public void GroundedDrivingCountsTheMetersAndAJumpDoesNot()
	{
		StartGame();
		CarLogic car = gameLogic.instantiatedCar.GetComponent<CarLogic>();
		// airState 1 is the state in which distance is counted. Each frame is run with a 0.15 s
		// delta, and the 10-unit move is counted as 10 meters.
		car.airState = 1;
		float start = Manager.Instance.stats.metersDrove;
		Host.Run(5, 0.15f);
		car.transform.position += new Vector3(10f, 0f, 0f);
		Host.Run(1, 0.15f);
		Assert.Equal(start + 10, Manager.Instance.stats.metersDrove, 3);

		car.airState = 0;
		Host.Run(2, 0.15f);
		// The 50-unit move happens while airState is 0 and must add nothing, even after the car is
		// set back to state 1.
		car.transform.position += new Vector3(50f, 0f, 0f);
		car.airState = 1;
		Host.Run(3, 0.15f);
		Assert.Equal(start + 10, Manager.Instance.stats.metersDrove, 3);
	}

	[Fact]
	public void CameraFollowsTheCarAndWidensWithSpeed()
	{
		StartGame();
		// The camera reads its height and tilt from this component on the target car; xAngle 12
		// should be copied into the camera.
		VehicleCameraValues values = gameLogic.instantiatedCar.AddComponent<VehicleCameraValues>();
		values.height = 2f;
		values.xAngle = 12f;
		GameObject cameraObject = new GameObject("VehicleCamera");
		Camera camera = cameraObject.AddComponent<Camera>();
		VehicleCamera follow = cameraObject.AddComponent<VehicleCamera>();
		SpeedFeedback feedback = cameraObject.AddComponent<SpeedFeedback>();
		Host.Run(3);
		Assert.Same(gameLogic.currentCar, follow.target);
		Assert.Equal(12f, follow.xAngle, 3);
		Assert.Equal(60f, camera.fieldOfView, 3);
		Assert.True(Vector3.Distance(cameraObject.transform.position, gameLogic.currentCar.position) < 7f);

		gameLogic.carControl.rigidbody.velocity = gameLogic.currentCar.forward * 20f;
		Host.Run(10);
		// At 20 m/s the field of view widens past 60 and the follow distance shrinks below 5.
		Assert.True(camera.fieldOfView > 60f);
		Assert.True(follow.distance < 5f);

		// Sliding to the left swings the camera to the left of the heading.
		gameLogic.carControl.rigidbody.velocity = gameLogic.currentCar.forward * 20f - gameLogic.currentCar.right * 10f;
		Host.Run(30);
		Assert.True(Mathf.DeltaAngle(gameLogic.currentCar.eulerAngles.y, cameraObject.transform.eulerAngles.y) < -10f);
	}
}
