/*
 * Checks the world outside traffic: streamed LevelZones and their triggers, the lifeguard for a
 * fallen car, checkpoint progress over a scene reload, the day-night cycle, car hit effects,
 * flares and sprites, moving props and the on-foot character. GameSceneTest facts mostly build
 * their objects inside the StartGame callback, so these exist when the game scene starts. Each
 * fact then sends Unity messages such as OnTriggerEnter, OnCollisionStay or OnBecameVisible with
 * SendMessage and advances time with Host.Run or Host.Frame. The prop and on-foot facts derive
 * from HostTest and build everything by hand, without the game scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The streamed city zones, their triggers and the lifeguard that brings a fallen car back.
/// </summary>
public class ZoneTests : GameSceneTest
{
	/// <summary>
	/// Counts how often each registered zone scene has been built; Zone sets a scene's count to 0
	/// when it registers it.
	/// </summary>
	private readonly Dictionary<string, int> builds = new Dictionary<string, int>();
	private LevelZone city;
	private LevelZone port;
	/// <summary>
	/// Overwritten by each zone build, so it always holds the collectables child of the most
	/// recently built zone root.
	/// </summary>
	private GameObject zoneCollectables;

	/// <summary>
	/// Registers a build callback for scene at the given build index. Each build bumps the count
	/// and makes a root named after the scene, holding an InfoZone and a collectables child. The
	/// LevelZone object stays inactive while its scene name, unloaded status and spawn at (3, 1, 4)
	/// are set, and is activated last, so the component wakes with those values in place.
	/// </summary>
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

	/// <summary>
	/// Adds a new child named after the mode with a LevelZoneTrigger in that mode, then sends it
	/// the message with the car collider. Every call adds another child, even for a mode already
	/// used.
	/// </summary>
	private static void Send(LevelZone zone, LevelZoneTrigger.TriggerMode mode, string message, Collider car)
	{
		GameObject trigger = GameStart.Child(zone.gameObject, mode.ToString());
		trigger.AddComponent<LevelZoneTrigger>().triggerMode = mode;
		trigger.SendMessage(message, car);
	}

	/// <summary>
	/// The city uses build index 5 and the port 6. Only the port needs install and the mini
	/// loading, the city is the first level zone, and a TweenAlpha goes on the mini loading sprite.
	/// </summary>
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

		// Entering the port's load trigger builds it once within five frames and makes it the
		// current zone. It also records an Amplitude zone_changed event naming the new and the
		// previous zone, and hands the port's collectables parent to gameLogic.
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

		// Leaving the unload trigger destroys the Zone_Port root within one frame.
		Send(port, LevelZoneTrigger.TriggerMode.TriggerForUnload, "OnTriggerExit", car);
		Host.Run(1);
		Assert.Null(GameObject.Find("Zone_Port"));
		Assert.True(port.isUnloaded);

		// Reaching the limit trigger while the port is still loading holds the game: time scale 0,
		// the loading background shown and the HUD hidden. Within 30 frames a second build
		// finishes, time scale returns to 1 and the HUD comes back.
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
		// A car at y -70 stays put for 40 frames, while one at y -90 is rescued, so the cutoff
		// lies between those two heights.
		car.position = new Vector3(50f, -70f, 50f);
		Host.Run(40);
		Assert.Equal(-70f, car.position.y);

		car.position = new Vector3(50f, -90f, 50f);
		// The rescue puts the car at the zone spawn (3, 1, 4) with zero velocity, and builds the
		// city scene a second time.
		car.rigidbody.velocity = Vector3.down * 30f;
		Host.Run(40);
		Assert.Equal(new Vector3(3f, 1f, 4f), car.position);
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
		Assert.Equal(2, builds["Zone_City"]);
		Assert.NotNull(GameObject.Find("Zone_City"));

		// With no current zone, the car goes to gameLogic.firstSpawnPoint instead, and nothing is
		// logged as an exception.
		Manager.Instance.levelZone = null;
		car.position = new Vector3(50f, -90f, 50f);
		Host.Run(40);
		Assert.Equal(gameLogic.firstSpawnPoint.position, car.position);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}
}

/// <summary>
/// The checkpoint game mode: the checkpoints prefab is placed and passing one shows the next.
/// </summary>
public class CheckpointModeTests : GameSceneTest
{
	/// <summary>
	/// Looks up CheckpointLogic again on every call, so it still works after the scene reloads.
	/// </summary>
	private static GameObject Shown(int index)
	{
		return Object.FindObjectOfType<CheckpointLogic>().checkpointsSorted[index].gameObject;
	}

	[Fact]
	public void PassingACheckpointShowsTheNextAndTheProgressOutlivesTheSceneReload()
	{
		// Builds a prefab with three checkpoints, only the first active, and sets it as Manager's
		// checkpoint prefab before the game scene is registered and started from the menu.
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
		// Entering checkpoint 0 with a collider on a car-tagged body hides it and shows checkpoint
		// 1.
		Shown(0).SendMessage("OnTriggerEnter", body.AddComponent<BoxCollider>());
		Assert.False(Shown(0).activeSelf);
		Assert.True(Shown(1).activeSelf);

		// Reloading the game scene keeps the same gameLogic and the progress: checkpoint 0 stays
		// hidden and 1 stays shown.
		Application.LoadLevel(Manager.SCENE_GAME);
		Host.Run(10);
		Assert.Same(Manager.Instance.gameLogic, gameLogic);
		Assert.False(Shown(0).activeSelf);
		Assert.True(Shown(1).activeSelf);
	}
}

/// <summary>
/// Day and night: the cycle's light and materials, the street lamps, traffic car lights and the
/// player's car lights that follow it, and a zone's lightmapped materials joining it.
/// </summary>
public class DayNightTests : GameSceneTest
{
	private RealTimeLight cycle;
	private Material road;
	private GameObject lamp;
	private TSCarLights traffic;

	/// <summary>
	/// The host's reset drops the scene without OnDestroy, which takes the cycle off the
	/// challenges' static event.
	/// </summary>
	public override void Dispose()
	{
		// The check covers facts where StartWithTheCycle never ran.
		if (cycle != null)
		{
			Object.DestroyImmediate(cycle.gameObject);
		}
		base.Dispose();
	}

	/// <summary>
	/// The starter pack flag is set first. The sun stays inactive while its RealTimeLight gets sun
	/// and moon transforms, an empty material list and the road as its only fixed material, and is
	/// then activated. A street lamp and a traffic car with front lights come after.
	/// </summary>
	private void StartWithTheCycle(bool starterPackOver = false)
	{
		StartGame(delegate
		{
			SettingsManager.SetStarterPackBoughtOrEnded(starterPackOver);
			GameObject sun = new GameObject("Sun");
			sun.SetActive(false);
			sun.AddComponent<Light>();
			cycle = sun.AddComponent<RealTimeLight>();
			cycle.sunLightTransform = GameStart.Child(sun, "sunLight").transform;
			cycle.moonLightTransform = GameStart.Child(sun, "moonLight").transform;
			cycle.moonLightTransform.rotation = Quaternion.Euler(90f, 0f, 0f);
			cycle.allDNMaterials = new List<Material>();
			road = new Material(Shader.Find("Road"));
			cycle.fixedMaterials = new[] { road };
			sun.SetActive(true);
			lamp = new GameObject("StreetLamp");
			lamp.AddComponent<LightsControl>().LightCone = new GameObject("cone");
			traffic = new GameObject("TrafficCar").AddComponent<TSCarLights>();
			traffic.FrontLights = GameStart.Child(traffic.gameObject, "front");
		});
	}

	[Fact]
	public void DuskTurnsTheWorldToNightWithTheLampsAndCarLightsOn()
	{
		StartWithTheCycle();
		Assert.True(lamp.activeSelf && traffic.FrontLights.activeSelf);
		Assert.False(gameLogic.lightsOn);
		// 150 frames reach night, with the road's _DayNight at 1 and the player's lights forced
		// on.
		Host.Run(150);
		Assert.False(cycle.isDay);
		Assert.Equal(1f, road.GetFloat("_DayNight"));
		// The light follows the cycle a frame behind it.
		Assert.Equal(cycle.moonLightColor.r, cycle.light.color.r, 2);
		Assert.Equal(cycle.moonlightIntensity, cycle.light.intensity, 1);
		Assert.Equal(cycle.ambientLightColorNight.b, RenderSettings.ambientLight.b, 2);
		Assert.True(gameLogic.lightsOn);

		// 900 more frames bring day back, with _DayNight at 0, the sun color on the light, and
		// both the lamp and the traffic front lights turned off.
		Host.Run(900);
		Assert.True(cycle.isDay);
		Assert.Equal(0f, road.GetFloat("_DayNight"));
		Assert.False(lamp.activeSelf || traffic.FrontLights.activeSelf);
		Assert.Equal(cycle.sunLightColor.b, cycle.light.color.b, 2);
	}

	[Fact]
	public void CarLightsAreNotForcedOnOnceTheStarterPackIsOver()
	{
		// With the starter pack over, the same 150 frames reach night but leave gameLogic.lightsOn
		// false.
		StartWithTheCycle(true);
		Host.Run(150);
		Assert.False(cycle.isDay);
		Assert.False(gameLogic.lightsOn);
	}

	[Fact]
	public void TheCycleHoldsTheDayWhileAChallengeRuns()
	{
		StartWithTheCycle();
		Host.Run(150);
		// With isNewGUI set, playing a circuit at night makes it day at once and turns the lamp
		// off. 1200 frames later it is still day, with _DayNight 0 and the full sun color.
		Manager.Instance.isNewGUI = true;
		GameObject trial = new GameObject("Trial");
		trial.SetActive(false);
		ChallangeCircuit circuit = GameStart.Child(trial, "circuit").AddComponent<ChallangeCircuit>();
		circuit.activationZone = GameStart.Child(circuit.gameObject, "activationZone").transform;
		Challange challenge = trial.AddComponent<Challange>();
		challenge.circuits = new[] { circuit };
		trial.SetActive(true);
		Host.Frame();
		challenge.PlayCircuit(circuit);
		Assert.True(cycle.isDay);
		Assert.False(lamp.activeSelf);
		Host.Run(1200);
		Assert.True(cycle.isDay);
		Assert.Equal(0f, road.GetFloat("_DayNight"));
		Assert.Equal(cycle.sunLightColor, cycle.light.color);
	}

	[Fact]
	public void ZoneMaterialsAreSwappedAndJoinTheCycleUntilTheZoneGoes()
	{
		StartWithTheCycle();
		Host.Run(150);
		Material lightmapped = new Material(Shader.Find("Lightmapped"));
		Host.RegisterAsset("Zone1_Materials/Road_Zone1", lightmapped);
		GameObject zone = new GameObject("Zone1");
		MeshRenderer renderer = GameStart.Child(zone, "road").AddComponent<MeshRenderer>();
		renderer.sharedMaterials = new[] { new Material(Shader.Find("Road")) { name = "Road" } };
		// In one frame the configurator swaps the renderer's Road material for the registered
		// Zone1_Materials/Road_Zone1 asset. Because it is night, that material gets _DayNight 1
		// and joins allDNMaterials, and destroying the zone takes it out again.
		LightmapsConfigurator configurator = zone.AddComponent<LightmapsConfigurator>();
		configurator.sceneName = "Zone1";
		configurator.modifiedRenderers = new List<Renderer> { renderer };
		configurator.sceneMaterials = new List<Material> { lightmapped };
		configurator.commonMaterials = new List<Material>();
		Host.Frame();
		Assert.Same(lightmapped, renderer.sharedMaterials[0]);
		Assert.Equal(1f, lightmapped.GetFloat("_DayNight"));
		Assert.Contains(lightmapped, cycle.allDNMaterials);

		Object.Destroy(zone);
		Host.Frame();
		Assert.DoesNotContain(lightmapped, cycle.allDNMaterials);
	}
}

/// <summary>
/// What the player's car shows: dust, rubbish and sparks on hits, its headlight flares and the
/// sprites that face it.
/// </summary>
public class CarEffectsTests : GameSceneTest
{
	/// <summary>
	/// Makes a particle system on an object named and tagged with the given tag.
	/// </summary>
	private static ParticleSystem Particles(string tag)
	{
		GameObject particles = new GameObject(tag);
		particles.tag = tag;
		return particles.AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// Builds a collision with one contact on body at (1, 0.5, 12) with a backward normal, and a
	/// relative velocity of speed along body's forward.
	/// </summary>
	private static Collision Hit(Collider body, float speed)
	{
		ContactPoint contact = new ContactPoint { point = new Vector3(1f, 0.5f, 12f), normal = Vector3.back, thisCollider = body };
		return new Collision { relativeVelocity = body.transform.forward * speed, contacts = new[] { contact } };
	}

	[Fact]
	public void HardHitThrowsDustThenTheScrapeSparksWithAFlashAndTheSparksDetachWhenDone()
	{
		ParticleSystem rubbish = null, dust = null, sparks = null;
		GameObject flash = null;
		StartGame(delegate
		{
			rubbish = Particles("RubbishParticleSystem");
			rubbish.gameObject.AddComponent<RubbishParticles>().colors = new[] { Color.red };
			dust = Particles("DustParticleSystem");
			sparks = Particles("SparksParticleSystem");
			flash = GameStart.Child(sparks.gameObject, "flare");
			flash.SetActive(false);
			sparks.gameObject.AddComponent<SparksParticlesFlare>().flare = flash;
			sparks.gameObject.AddComponent<UnparentWhenParticleDie>();
		});
		GameObject car = gameLogic.instantiatedCar;
		car.AddComponent<VehicleParticlesController>();
		GameObject body = GameStart.Child(car, "body");
		body.tag = Manager.TAG_CAR;
		Collider bodyCollider = body.AddComponent<BoxCollider>();
		Host.Frame();

		// At speed 5, enter and stay start none of the three systems, though the rubbish already
		// takes the red color.
		car.SendMessage("OnCollisionEnter", Hit(bodyCollider, 5f));
		car.SendMessage("OnCollisionStay", Hit(bodyCollider, 5f));
		Assert.Equal(Color.red, rubbish.startColor);
		Assert.False(dust.isPlaying || rubbish.isPlaying || sparks.isPlaying);
		car.SendMessage("OnCollisionExit", Hit(bodyCollider, 5f));

		// At 20, enter plays the dust at the contact point, parented to the car. Stay starts the
		// rubbish and sparks and shows the flash, which is off again within ten frames. The sparks
		// leave the car only after they are stopped.
		car.rigidbody.velocity = car.transform.forward * 20f;
		car.SendMessage("OnCollisionEnter", Hit(bodyCollider, 20f));
		Assert.True(dust.isPlaying);
		Assert.Same(car.transform, dust.transform.parent);
		Assert.Equal(new Vector3(1f, 0.5f, 12f), dust.transform.position);
		car.SendMessage("OnCollisionStay", Hit(bodyCollider, 20f));
		Assert.True(rubbish.isPlaying && sparks.isPlaying);
		Assert.True(flash.activeSelf);
		Host.Run(10);
		Assert.False(flash.activeSelf);
		Assert.Same(car.transform, sparks.transform.parent);
		sparks.Stop();
		Host.Frame();
		Assert.Null(sparks.transform.parent);
	}

	[Fact]
	public void BodyShadingReturnsToTheReferenceLightFasterWhenTheCarIsFast()
	{
		CarLightRay shading = null;
		// CarLightRay is added disabled to the car prefab and is enabled on the spawned car.
		// Starting from 0.3, five standing frames raise the body intensity part way below 1, and
		// the same five frames at 30 m/s raise it more than 0.1 further.
		StartGame(delegate
		{
			new GameObject("Sun").AddComponent<Light>();
			GameObject prefab = (GameObject)Resources.Load(GameStart.CAR_PREFAB);
			shading = GameStart.Child(prefab, "lightRay").AddComponent<CarLightRay>();
			shading.rayOrigin = shading.transform;
			shading.enabled = false;
		});
		shading = gameLogic.currentCar.GetComponentInChildren<CarLightRay>();
		Assert.True(shading.enabled);
		Material body = gameLogic.currentCar.GetComponent<CarVisuals>().Body.renderer.material;
		body.SetFloat("_LightIntensity", 0.3f);
		Host.Run(5);
		float standing = body.GetFloat("_LightIntensity");
		Assert.True(standing > 0.3f && standing < 1f);

		body.SetFloat("_LightIntensity", 0.3f);
		gameLogic.currentCar.rigidbody.velocity = gameLogic.currentCar.forward * 30f;
		Host.Run(5);
		Assert.True(body.GetFloat("_LightIntensity") > standing + 0.1f);
	}

	[Fact]
	public void FlaresShowOnlyWhileTheLightsAreOnAndTheyFaceTheCamera()
	{
		// The flare keeps zero scale until the lights are switched on with the game button, then
		// grows to its size of 2. Moved from 10 m along -z of the camera to 10 m along +z, it
		// shrinks back to 0.
		StartGame();
		GameObject flareObject = new GameObject("flare");
		flareObject.SetActive(false);
		Billboard flare = flareObject.AddComponent<Billboard>();
		flare.billboardingMode = Billboard.BillboardingMode.BillboardInAngle;
		flare.playMode = Billboard.PlayMode.NoAnimation;
		flare.billboardAngle = 30f;
		flare.framesPerSecond = 30;
		flare.size = Vector3.one * 2f;
		Transform camera = Camera.main.transform;
		flareObject.transform.position = camera.position + Vector3.back * 10f;
		flareObject.SetActive(true);
		Host.Run(30);
		Assert.Equal(Vector3.zero, flareObject.transform.localScale);

		PressGame(GUIGameButton.GameButtonFunction.SwitchCarLights);
		Host.Run(30);
		Assert.Equal(2f, flareObject.transform.localScale.x, 2);

		flareObject.transform.position = camera.position + Vector3.forward * 10f;
		Host.Run(30);
		Assert.Equal(0f, flareObject.transform.localScale.x, 2);

		// Once made visible, a Billboard_02 turns within three frames to face the player's car,
		// comparing only the x and z of its forward.
		GameObject sign = new GameObject("sign");
		sign.AddComponent<Billboard_02>();
		sign.SendMessage("OnBecameVisible");
		Host.Run(3);
		Vector3 toCar = gameLogic.currentCar.position - sign.transform.position;
		Assert.Equal(toCar.normalized.x, sign.transform.forward.x, 3);
		Assert.Equal(toCar.normalized.z, sign.transform.forward.z, 3);
	}

	/// <summary>
	/// The frame a sprite sheet of one row shows, one per tick (ten a second).
	/// </summary>
	private static string Frames(Billboard.PlayMode mode, bool loop, int ticks)
	{
		GameObject spriteObject = new GameObject("sprite");
		spriteObject.SetActive(false);
		Billboard sprite = spriteObject.AddComponent<Billboard>();
		sprite.material = new Material(Shader.Find("Sprite"));
		sprite.billboardingMode = Billboard.BillboardingMode.Horizontal;
		sprite.playMode = mode;
		sprite.loop = loop;
		sprite.rows = 1;
		sprite.columns = 4;
		// Linear uses three of the four cells, so cell 3 never shows; the other modes use all
		// four.
		sprite.spriteCount = mode == Billboard.PlayMode.Linear ? 3 : 4;
		sprite.framesPerSecond = 10;
		spriteObject.SetActive(true);
		string frames = "";
		// Each 0.1 s frame is one tick at 10 fps. The loop ends early once a non-looping sprite
		// has deactivated its object, and then " off" is added. Offset x times 4 gives the cell
		// index, 0 to 3.
		for (int i = 0; i < ticks && spriteObject.activeSelf; i++)
		{
			Host.Frame(0.1f);
			frames += Mathf.RoundToInt(sprite.renderer.material.GetTextureOffset("_MainTex").x * 4);
		}
		Assert.Equal(Vector3.one, spriteObject.transform.localScale);
		return frames + (spriteObject.activeSelf ? "" : " off");
	}

	[Fact]
	public void AnimatedSpritesPlayFromTheirFirstFrame()
	{
		StartGame();
		// PingPong goes up to 3 and back down without repeating the end cells. Linear without
		// looping shows 0, 1 and 2, holds 2 for one more tick, then turns itself off.
		Assert.Equal("0123210123", Frames(Billboard.PlayMode.PingPong, true, 10));
		Assert.Equal("0122 off", Frames(Billboard.PlayMode.Linear, false, 10));
	}
}

/// <summary>
/// The city's moving props.
/// </summary>
public class WorldPropsTests : HostTest
{
	/// <summary>
	/// Makes a car root with a car-tagged body child holding the BoxCollider; callers use the
	/// collider and reach the root through transform.parent.
	/// </summary>
	private static Collider Car(string name)
	{
		GameObject car = new GameObject(name);
		GameObject body = GameStart.Child(car, "body");
		body.tag = Manager.TAG_CAR;
		return body.AddComponent<BoxCollider>();
	}

	[Fact]
	public void ElevatorCarriesTheCarWhileItIsOnThePlatform()
	{
		// Raising the platform 10 m moves the car root from (0, 0, 2) to (0, 10, 2) with no frame
		// run, so the root is parented to the platform on enter, and exit leaves it with no
		// parent.
		GameObject platform = new GameObject("Elevator");
		platform.AddComponent<Elevator>();
		Collider car = Car("car");
		car.transform.parent.position = new Vector3(0f, 0f, 2f);
		platform.SendMessage("OnTriggerEnter", car);
		platform.transform.position = Vector3.up * 10f;
		Assert.Equal(new Vector3(0f, 10f, 2f), car.transform.parent.position);
		platform.SendMessage("OnTriggerExit", car);
		Assert.Null(car.transform.parent.parent);
	}

	[Fact]
	public void MeshColliderIsOnWhileCarsAreInsideAndGoesOffASecondAfterTheLastLeaves()
	{
		GameObject bridge = new GameObject("Bridge");
		MeshCollider mesh = bridge.AddComponent<MeshCollider>();
		mesh.enabled = false;
		bridge.AddComponent<MeshColliderActivator>();
		// With two cars inside, one leaving keeps the collider on. After the last one leaves,
		// re-entering within 15 frames keeps it on for 45 more. Once the last car leaves for good
		// it is still on after 25 frames and off by 35.
		Collider first = Car("first"), second = Car("second");
		bridge.SendMessage("OnTriggerEnter", first);
		bridge.SendMessage("OnTriggerEnter", second);
		Assert.True(mesh.enabled);
		bridge.SendMessage("OnTriggerExit", first);
		Host.Run(45);
		Assert.True(mesh.enabled);

		bridge.SendMessage("OnTriggerExit", second);
		Host.Run(15);
		bridge.SendMessage("OnTriggerEnter", first);
		Host.Run(45);
		Assert.True(mesh.enabled);

		bridge.SendMessage("OnTriggerExit", first);
		Host.Run(25);
		Assert.True(mesh.enabled);
		Host.Run(10);
		Assert.False(mesh.enabled);
	}

	[Fact]
	public void WindmillTurnsOnlyWhileSeenAndAPropOrbitsItsPivotAtItsDistance()
	{
		// The windmill keeps its rotation until OnBecameVisible. Then 30 frames at speed 30 give
		// 30 degrees of yaw, and after OnBecameInvisible it holds that angle.
		WindmillRotator windmill = new GameObject("Windmill").AddComponent<WindmillRotator>();
		windmill.speed = 30f;
		Host.Run(30);
		Assert.Equal(Quaternion.identity, windmill.transform.rotation);
		windmill.SendMessage("OnBecameVisible");
		Host.Run(30);
		Assert.Equal(30f, windmill.transform.eulerAngles.y, 1);
		windmill.SendMessage("OnBecameInvisible");
		Host.Run(30);
		Assert.Equal(30f, windmill.transform.eulerAngles.y, 1);

		// The bird starts 5 m south of the pivot at (5, 0, 5). After 30 frames at 90 it is at (0,
		// 0, 5), a quarter turn later, still 5 m away.
		GameObject pivot = new GameObject("pivot");
		pivot.transform.position = new Vector3(5f, 0f, 5f);
		RotateAroundAxis bird = new GameObject("bird").AddComponent<RotateAroundAxis>();
		bird.pivot = pivot.transform;
		bird.angularSpeed = 90f;
		bird.transform.position = new Vector3(5f, 0f, 0f);
		Host.Run(30);
		Assert.Equal(5f, Vector3.Distance(pivot.transform.position, bird.transform.position), 3);
		Assert.Equal(new Vector3(0f, 0f, 5f), bird.transform.position);

		// Looking down at the pivot, the orbit stays level at its height.
		bird.transform.rotation = Quaternion.Euler(30f, 90f, 0f);
		// Pitched 30 degrees, the orbit rises to 2.5 m, which is 5 times sin 30, and the 5 m
		// radius is unchanged.
		Host.Run(30);
		Assert.Equal(2.5f, bird.transform.position.y, 3);
		Assert.Equal(5f, Vector3.Distance(pivot.transform.position, bird.transform.position), 3);
	}

	[Fact]
	public void LampTriggerTakesACarColliderAtTheTopOfItsCar()
	{
		GameObject lamp = new GameObject("lamp");
		lamp.AddComponent<LightsControlIluminateCar>();
		// The lamp gets one frame to start before a collider on the Car layer enters and leaves;
		// the fact only checks that nothing throws.
		Host.Frame();
		Collider car = Car("car");
		car.gameObject.layer = LayerMask.NameToLayer("Car");
		lamp.SendMessage("OnTriggerEnter", car);
		lamp.SendMessage("OnTriggerExit", car);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}
}

/// <summary>
/// The on-foot character: input turned into a facing and a move, its health and its footsteps.
/// </summary>
public class OnFootTests : HostTest
{
	[Fact]
	public void CharacterTurnsToTheStickRegainsHealthAndAlternatesItsSteps()
	{
		// The camera object is tagged MainCamera. The walker stays inactive while its components,
		// 60 health and two step clips are set.
		GameObject camera = new GameObject("MainCamera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject walker = new GameObject("walker");
		walker.SetActive(false);
		walker.AddComponent<CharacterController>();
		walker.AddComponent<Animator>();
		AudioSource steps = walker.AddComponent<AudioSource>();
		NormalCharacterMotor motor = walker.AddComponent<NormalCharacterMotor>();
		motor.HealthGUI = new GameObject("health").AddComponent<GUITexture>();
		motor.health = 60f;
		motor.step1c = new AudioClip();
		motor.step2c = new AudioClip();
		walker.AddComponent<PlatformCharacterController>();
		walker.SetActive(true);

		// A full right stick for 30 frames turns the walker to face +x, raises health from 60 to
		// 70 and leaves the health texture alpha at 0.3. Holding left shift halves the desired
		// movement to 0.5.
		Host.SetAxis("Horizontal", 1f);
		Host.Run(30);
		Assert.Equal(1f, walker.transform.forward.x, 3);
		Assert.Equal(70f, motor.health, 1);
		Assert.Equal(0.3f, motor.HealthGUI.color.a, 2);
		Assert.Equal(1f, motor.desiredMovementDirection.magnitude, 3);
		Host.SetKey(KeyCode.LeftShift, true);
		Host.Frame();
		Assert.Equal(0.5f, motor.desiredMovementDirection.magnitude, 3);

		// A second foot lift without stopping the source keeps step2c. After the source is
		// stopped, the next lift switches to step1c.
		walker.SendMessage("OnFootLift");
		Assert.Same(motor.step2c, steps.clip);
		walker.SendMessage("OnFootLift");
		Assert.Same(motor.step2c, steps.clip);
		steps.Stop();
		walker.SendMessage("OnFootLift");
		Assert.Same(motor.step1c, steps.clip);
	}
}
