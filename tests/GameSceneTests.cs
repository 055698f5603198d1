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
	protected GameLogic gameLogic;
	protected GUIGameLogic gui;

	/// <summary>
	/// Gives each unset inspector field (public or [SerializeField]) that holds an object or an engine
	/// or UI component a new child carrying it.
	/// </summary>
	protected static void Wire(Component owner)
	{
		foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
		{
			if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
			{
				continue;
			}
			Type type = field.FieldType;
			bool isObject = type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(GameObject).Assembly);
			if (!isObject || field.IsInitOnly || (UnityEngine.Object)field.GetValue(owner) != null)
			{
				continue;
			}
			GameObject child = GameStart.Child(owner.gameObject, field.Name);
			object value = type == typeof(GameObject) ? (object)child : type == typeof(Transform) ? (object)child.transform : child.AddComponent(type);
			field.SetValue(owner, value);
		}
	}

	protected static GameObject CarPrefab(string idName, int id)
	{
		GameObject car = Host.CreatePrefab(idName);
		car.AddComponent<Rigidbody>();
		InfoCar info = car.AddComponent<InfoCar>();
		info.idName = idName;
		info.id = id;
		CarControl control = car.AddComponent<CarControl>();
		foreach (string wheel in new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" })
		{
			GameObject wheelObject = GameStart.Child(car, wheel);
			wheelObject.AddComponent<WheelCollider>();
			typeof(CarControl).GetField(wheel).SetValue(control, wheelObject.transform);
		}
		car.AddComponent<CarSettings>();
		Wire(car.AddComponent<CarSound>());
		car.AddComponent<CarCameras>();
		car.AddComponent<CarDamage>();
		CarVisuals visuals = car.AddComponent<CarVisuals>();
		visuals.Body = GameStart.Child(car, "Body");
		visuals.Body.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Car"));
		visuals.shadow = GameStart.Child(car, "shadow");
		car.AddComponent<CarExternalInputRandom>();
		car.AddComponent<CarLogic>();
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
		Manager.Instance.carsInfoPrefabs[0] = car.GetComponent<InfoCar>();
		return car;
	}

	protected void RegisterGameScene(Action addToScene = null)
	{
		Host.RegisterScene(Manager.SCENE_GAME, "2Game", delegate
		{
			if (addToScene != null)
			{
				addToScene();
			}
			GameObject camera = new GameObject("MainCamera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject logicObject = new GameObject("GameLogic");
			logicObject.AddComponent<AudioSource>();
			gameLogic = logicObject.AddComponent<GameLogic>();
			gameLogic.mainArrowPointer = GameStart.Child(logicObject, "mainArrowPointer").transform;
			gameLogic.firstSpawnPoint = GameStart.Child(logicObject, "firstSpawnPoint").transform;
			gameLogic.firstSpawnPoint.position = new Vector3(10f, 0f, 20f);
			gameLogic.carsParent = GameStart.Child(logicObject, "carsParent");

			GameObject uiRoot = new GameObject("UI Root");
			uiRoot.AddComponent<UIRoot>();
			GameObject guiObject = GameStart.Child(uiRoot, "GUIGameLogic");
			guiObject.SetActive(false);
			gui = guiObject.AddComponent<GUIGameLogic>();
			Wire(gui);
			gui.collectablesAllZones = new GameObject[0];
			gui.btUnits.gameObject.AddComponent<GUIGameButton>();
			gui.btNextToUnlock.gameObject.AddComponent<GUIGameButton>();
			guiObject.SetActive(true);
		});
	}

	protected void StartGame()
	{
		BootToTestMenu();
		PlayerCarPrefab();
		RegisterGameScene();
		Press(GUIMenuButton.MenuButtonFunction.GoToGame);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 10));
		Host.Run(5);
	}
}

public class GameStartTests : GameSceneTest
{
	[Fact]
	public void GameStartsWithTheSelectedCarAtTheFirstSpawnPoint()
	{
		StartGame();
		Assert.Equal("", string.Join("\n", Host.Log.FindAll(line => line.StartsWith("[Exception]"))));
		Assert.Same(gameLogic, Manager.Instance.gameLogic);
		Assert.Same(gui, Manager.Instance.guiGameLogic);
		GameObject car = gameLogic.instantiatedCar;
		Assert.True(car.activeSelf);
		Assert.Equal(new Vector3(10f, 0f, 20f), car.transform.position);
		Assert.True(car.GetComponent<CarControl>().enabled);
	}
}

public class WorkshopTests : GameSceneTest
{
	private WorkshopDoorLogic door;

	private void StartGameWithWorkshop(bool paintable)
	{
		BootToTestMenu();
		GameObject car = PlayerCarPrefab();
		car.GetComponent<InfoCar>().paintable = paintable;
		car.AddComponent<BoxCollider>();
		RegisterGameScene(delegate
		{
			GameObject city = new GameObject("2Game_Persistent_Additive");
			GameObject workshop = GameStart.Child(city, "Workshop7");
			workshop.AddComponent<InfoWorkshop>().Id = 7;
			door = workshop.AddComponent<WorkshopDoorLogic>();
			door.spawnPoint = GameStart.Child(workshop, "spawnPoint").transform;
			door.spawnPoint.position = new Vector3(-40f, 0f, 5f);
			workshop.AddComponent<BoxCollider>();
			city.AddComponent<InfoZone>().infoWorkshopArray = new[] { workshop.GetComponent<InfoWorkshop>() };
		});
		Host.RegisterScene(Manager.SCENE_WORKSHOP, "3Workshop", delegate
		{
			GameObject uiRoot = new GameObject("UI Root");
			uiRoot.AddComponent<UIRoot>();
			GUIWorkshopLogic workshop = GameStart.Child(uiRoot, "GUIWorkshopLogic").AddComponent<GUIWorkshopLogic>();
			workshop.colors = new[] { Color.red, Color.blue };
			workshop.carPosition = GameStart.Child(uiRoot, "carPosition").transform;
		});
		Press(GUIMenuButton.MenuButtonFunction.GoToGame);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 10));
		Host.Run(5);
	}

	[Fact]
	public void CarDrivesIntoTheWorkshopIsPaintedAndComesOutAtTheDoor()
	{
		StartGameWithWorkshop(true);
		door.SendMessage("OnTriggerEnter", gameLogic.instantiatedCar.GetComponent<Collider>());
		Assert.True(door.GetStatusBoolOpen());
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_WORKSHOP, 60));
		Host.Run(3);

		GUIWorkshopLogic workshop = Manager.Instance.guiWorkshopLogic;
		Assert.Same(workshop, Manager.Instance.guiCurrentLogic);
		workshop.SelectColor(1);
		new RewardPaintjob().GiveReward();
		Assert.Equal(Color.blue, SettingsManager.GetCarColor(1, Color.white));
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 10));
		Host.Run(5);

		GameObject car = Manager.Instance.gameLogic.instantiatedCar;
		Assert.Equal(new Vector3(-40f, 0f, 5f), car.transform.position);
		Assert.Equal(Color.blue, car.GetComponent<CarVisuals>().Body.renderer.material.color);
		Assert.False(Manager.Instance.returningFromWorkshop);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}

	[Fact]
	public void CarThatCannotBePaintedOnlyGetsTheNotice()
	{
		StartGameWithWorkshop(false);
		door.SendMessage("OnTriggerEnter", gameLogic.instantiatedCar.GetComponent<Collider>());
		Host.Run(60);
		Assert.False(door.GetStatusBoolOpen());
		Assert.Equal(Manager.SCENE_GAME, Application.loadedLevel);
		Assert.True(gui.pnCantPaint.gameObject.activeSelf);
	}
}
