using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The streamed city zones, their triggers and the lifeguard that brings a fallen car back.
/// </summary>
public class ZoneTests : GameSceneTest
{
	private readonly Dictionary<string, int> builds = new Dictionary<string, int>();
	private LevelZone city;
	private LevelZone port;
	private GameObject zoneCollectables;

	private LevelZone Zone(string name, string scene, int index)
	{
		builds[scene] = 0;
		Host.RegisterScene(index, scene, delegate
		{
			builds[scene]++;
			GameObject root = new GameObject(scene);
			zoneCollectables = GameStart.Child(root, "collectables");
			root.AddComponent<InfoZone>().collectablesZoneParent = zoneCollectables;
		});
		GameObject zoneObject = new GameObject(name);
		zoneObject.SetActive(false);
		LevelZone zone = zoneObject.AddComponent<LevelZone>();
		zone.nameSceneZone = scene;
		zone.isBigZone = true;
		zone.statusLevel = LevelZone.StatusLevel.Unloaded;
		zone.spawnTransformZone = GameStart.Child(zoneObject, "spawn").transform;
		zone.spawnTransformZone.position = new Vector3(3f, 1f, 4f);
		zoneObject.SetActive(true);
		return zone;
	}

	private static void Send(LevelZone zone, LevelZoneTrigger.TriggerMode mode, string message, Collider car)
	{
		GameObject trigger = GameStart.Child(zone.gameObject, mode.ToString());
		trigger.AddComponent<LevelZoneTrigger>().triggerMode = mode;
		trigger.SendMessage(message, car);
	}

	private void StartInTheCity()
	{
		StartGame(delegate
		{
			city = Zone("ZoneCity", "Zone_City", 5);
			port = Zone("ZonePort", "Zone_Port", 6);
			port.needInstall = true;
			port.needMiniLoading = true;
			gameLogic.firstLevelZone = city;
			gameLogic.allZones = new[] { city, port };
			gui.spMiniLoading.gameObject.AddComponent<TweenAlpha>();
		});
	}

	[Fact]
	public void ZoneInstallsOnceThenStreamsBehindTheMiniLoadingWhileTheLimitHoldsTheGame()
	{
		StartInTheCity();
		Assert.Same(city, Manager.Instance.levelZone);
		Collider car = gameLogic.instantiatedCar.AddComponent<BoxCollider>();

		Send(port, LevelZoneTrigger.TriggerMode.TriggerForLoad, "OnTriggerEnter", car);
		Host.Run(5);
		Assert.Equal(1, builds["Zone_Port"]);
		Assert.True(port.isLoaded);
		Assert.Same(port, Manager.Instance.levelZone);
		IDictionary<string, object> changed = Amplitude.Instance.events.FindLast(e => e.Key == "zone_changed").Value;
		Assert.Equal("ZonePort", changed["zone"]);
		Assert.Equal("ZoneCity", changed["previous_zone"]);
		Assert.Same(zoneCollectables, gameLogic.actualZoneCollectablesParent);
		Assert.True(gui.pnHud.gameObject.activeSelf);

		Send(port, LevelZoneTrigger.TriggerMode.TriggerForUnload, "OnTriggerExit", car);
		Host.Run(1);
		Assert.Null(GameObject.Find("Zone_Port"));
		Assert.True(port.isUnloaded);

		Send(port, LevelZoneTrigger.TriggerMode.TriggerForLoad, "OnTriggerEnter", car);
		Send(port, LevelZoneTrigger.TriggerMode.TriggerLimitLoadingZone, "OnTriggerEnter", car);
		Assert.True(port.isLoading);
		Assert.True(gui.pnLoadingBg.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(gui.pnHud.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => Time.timeScale == 1f, 30));
		Assert.Equal(2, builds["Zone_Port"]);
		Assert.True(port.isLoaded);
		Assert.False(gui.pnLoadingBg.gameObject.activeSelf);
		Assert.True(gui.pnHud.gameObject.activeSelf);
	}

	[Fact]
	public void CarThatFellOutOfTheWorldIsBroughtBackToTheZoneSpawn()
	{
		StartInTheCity();
		Transform car = gameLogic.currentCar;
		car.position = new Vector3(50f, -70f, 50f);
		Host.Run(40);
		Assert.Equal(-70f, car.position.y);

		car.position = new Vector3(50f, -90f, 50f);
		car.rigidbody.velocity = Vector3.down * 30f;
		Host.Run(40);
		Assert.Equal(new Vector3(3f, 1f, 4f), car.position);
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
		Assert.Equal(2, builds["Zone_City"]);
		Assert.NotNull(GameObject.Find("Zone_City"));
	}
}

/// <summary>
/// The checkpoint game mode: the checkpoints prefab is placed and passing one shows the next.
/// </summary>
public class CheckpointModeTests : GameSceneTest
{
	private static GameObject Shown(int index)
	{
		return Object.FindObjectOfType<CheckpointLogic>().checkpointsSorted[index].gameObject;
	}

	[Fact]
	public void PassingACheckpointShowsTheNextAndTheProgressOutlivesTheSceneReload()
	{
		BootToTestMenu();
		GameObject prefab = Host.CreatePrefab("Checkpoints");
		CheckpointLogic logic = prefab.AddComponent<CheckpointLogic>();
		logic.checkpointsSorted = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject checkpoint = GameStart.Child(prefab, "checkpoint" + i);
			checkpoint.AddComponent<Checkpoint>();
			checkpoint.SetActive(i == 0);
			logic.checkpointsSorted[i] = checkpoint.transform;
		}
		Manager.Instance.checkPointPrefab = prefab;
		PlayerCarPrefab();
		RegisterGameScene();
		Press(GUIMenuButton.MenuButtonFunction.GoToCheckpointGame);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 10));
		Host.Run(5);
		Assert.True(Shown(0).activeSelf);

		GameObject body = GameStart.Child(gameLogic.instantiatedCar, "body");
		body.tag = Manager.TAG_CAR;
		Shown(0).SendMessage("OnTriggerEnter", body.AddComponent<BoxCollider>());
		Assert.False(Shown(0).activeSelf);
		Assert.True(Shown(1).activeSelf);

		Application.LoadLevel(Manager.SCENE_GAME);
		Host.Run(10);
		Assert.Same(Manager.Instance.gameLogic, gameLogic);
		Assert.False(Shown(0).activeSelf);
		Assert.True(Shown(1).activeSelf);
	}
}
