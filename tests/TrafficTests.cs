/*
 * Drives traffic mode through StartGame and the GoToTrafficGame button, using waypoints, pooled
 * traffic cars and the ITS cars built by the helpers here. StartTrafficGame puts an InstantiateAI
 * child on the first car info prefab and a three-car pool prefab on InstanceTraffic, then adds the
 * fact's own objects, and reads the pool back afterwards. The first two facts move a pooled car by
 * hand to just before a waypoint or Crossing and run a few frames to see which point it targets
 * next. The last fact switches Manager to ITStraffic and follows one car from no-physics driving
 * into physics and back.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Traffic mode on the old system: InstanceTraffic's pool (AIContoller), the player's InstantiateAI
/// ring, the waypoints and the CarController AI.
/// </summary>
public class TrafficTests : GameSceneTest
{
	/// <summary>
	/// Set at the end of StartTrafficGame from the InstanceTraffic prefab's AIContoller, so it
	/// stays null in facts that never call that method.
	/// </summary>
	private AIContoller pool;

	/// <summary>
	/// Makes a waypoint at y 0 with a SphereCollider added before TrafficWaypoint; callers link
	/// way_next and way_before themselves, so a new point has no link in either direction.
	/// </summary>
	private static TrafficWaypoint Waypoint(string name, float x, float z)
	{
		GameObject point = new GameObject(name);
		point.transform.position = new Vector3(x, 0f, z);
		point.AddComponent<SphereCollider>();
		return point.AddComponent<TrafficWaypoint>();
	}

	/// <summary>
	/// Builds the one car prefab the pool copies: tagged Car on the Manager traffic layer, with a
	/// Rigidbody, a BoxCollider and a CarController whose four wheel and three hit transforms are
	/// named children.
	/// </summary>
	private static GameObject TrafficCarPrefab()
	{
		GameObject car = Host.CreatePrefab("TrafficCar");
		car.tag = "Car";
		car.layer = LayerMask.NameToLayer(Manager.LAYER_TRAFFIC);
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>();
		CarController controller = car.AddComponent<CarController>();
		controller.wheelFR_LOD0 = GameStart.Child(car, "wheelFR").transform;
		controller.wheelFL_LOD0 = GameStart.Child(car, "wheelFL").transform;
		controller.wheelRR_LOD0 = GameStart.Child(car, "wheelRR").transform;
		controller.wheelRL_LOD0 = GameStart.Child(car, "wheelRL").transform;
		controller.hitFront = GameStart.Child(car, "hitFront").transform;
		// hitFront sits 2 m ahead on local z, and the first fact later stops its car 2 m short of
		// each waypoint.
		controller.hitFront.localPosition = new Vector3(0f, 0f, 2f);
		controller.hitRight = GameStart.Child(car, "hitRight").transform;
		controller.hitLeft = GameStart.Child(car, "hitLeft").transform;
		GameObject body = GameStart.Child(car, "body");
		// The body renderer gets its own Car shader material and is PaintCar's only renderer, so
		// the pool's single color, red, can be read from paintRenderers[0].
		MeshRenderer paint = body.AddComponent<MeshRenderer>();
		paint.sharedMaterial = new Material(Shader.Find("Car"));
		car.AddComponent<PaintCar>().paintRenderers = new Renderer[] { paint };
		return car;
	}

	/// <summary>
	/// The pool and InstantiateAI setup run inside the StartGame callback before addToScene adds
	/// the fact's objects; pool can be read only after StartGame returns, once
	/// gameLogic.instanceTraffic has been set.
	/// </summary>
	private void StartTrafficGame(System.Action addToScene)
	{
		StartGame(delegate
		{
			// The InstantiateAI child is tagged and deactivated before InstantiateAICar is added,
			// so that component is added to an inactive object.
			GameObject instantiater = GameStart.Child(Manager.Instance.carsInfoPrefabs[0].gameObject, "InstantiateAI");
			instantiater.tag = Manager.TAG_INSTANTIATE;
			instantiater.SetActive(false);
			instantiater.AddComponent<InstantiateAICar>();

			GameObject poolPrefab = Host.CreatePrefab("TrafficPool");
			AIContoller poolController = poolPrefab.AddComponent<AIContoller>();
			// The fact asserts three pooled cars, and three active ones with numCars 3 after ten
			// frames.
			poolController.maxCars = 3;
			poolController.aiCarPrefabs = new[] { TrafficCarPrefab() };
			poolPrefab.AddComponent<CarsColors>().colors = new[] { Color.red };
			gameLogic.instanceTraffic = new GameObject("InstanceTraffic").AddComponent<InstanceTraffic>();
			gameLogic.instanceTraffic.trafficPrefab = poolPrefab;
			addToScene();
		}, GUIMenuButton.MenuButtonFunction.GoToTrafficGame);
		pool = gameLogic.instanceTraffic.trafficPrefab.GetComponent<AIContoller>();
	}

	[Fact]
	public void TrafficCarsComeFromThePoolDriveAlongTheirLaneAndGoBackWhenFar()
	{
		TrafficWaypoint first = null, second = null, last = null;
		GameObject parking = null;
		StartTrafficGame(delegate
		{
			// The player starts at (10, 0, 20): these stand in the ring between 80 and 120 m.
			first = Waypoint("first", 110f, 20f);
			second = Waypoint("second", 110f, 50f);
			last = Waypoint("last", 110f, 80f);
			first.way_next = second.transform;
			second.way_next = last.transform;
			second.way_before = first.transform;
			last.way_before = second.transform;
			parking = new GameObject("parking");
			parking.transform.position = new Vector3(10f, 0f, 120f);
			parking.AddComponent<SphereCollider>();
			parking.AddComponent<SpawnCarParked>();
		});
		Assert.Same(Object.FindObjectOfType(typeof(AIContoller)), pool);
		Assert.Equal(3, pool.aiCarsInstantiated.Length);
		Assert.All(pool.aiCarsInstantiated, car => Assert.Equal(Color.red, car.GetComponent<PaintCar>().paintRenderers[0].material.color));
		Assert.Equal(Manager.GameMode.Traffic, Manager.Instance.gameMode);

		// Ten frames let the pool place its cars: one stands empty at the SpawnCarParked point,
		// one drives from first toward second, and none starts at last.
		Host.Run(10);
		GameObject[] active = System.Array.FindAll(pool.aiCarsInstantiated, car => car.activeSelf);
		Assert.Equal(3, active.Length);
		Assert.Equal(3, pool.numCars);
		CarController parked = System.Array.Find(active, car => car.transform.position == parking.transform.position).GetComponent<CarController>();
		Assert.Equal(CarMode.Empty, parked.carMode);
		Assert.All(active, car => Assert.True(float.IsFinite(car.GetComponentInChildren<WheelCollider>().forwardFriction.stiffness)));
		CarController driving = System.Array.Find(active, car => car.GetComponent<CarController>().currentPoint == first.transform).GetComponent<CarController>();
		Assert.Equal(CarMode.AICar, driving.carMode);
		Assert.Same(second.transform, driving.next_point);
		Assert.True(driving.GetComponentInChildren<WheelCollider>().motorTorque > 0f);
		Assert.Null(System.Array.Find(active, car => car.GetComponent<CarController>().currentPoint == last.transform));

		// Facing +z, 2 m before second, the car targets last two frames later. Placed 2 m before
		// last, which has no way_next, it keeps last as its current point with next_point null,
		// and nothing is logged as an exception.
		driving.transform.rotation = Quaternion.identity;
		driving.transform.position = second.transform.position - new Vector3(0f, 0f, 2f);
		Host.Run(2);
		Assert.Same(last.transform, driving.next_point);
		driving.transform.position = last.transform.position - new Vector3(0f, 0f, 2f);
		Host.Run(2);
		Assert.Same(last.transform, driving.currentPoint);
		Assert.Null(driving.next_point);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));

		// Moving the player to x -500 must return every pooled car: none active and numCars back
		// to 0 after two frames.
		gameLogic.currentCar.position = new Vector3(-500f, 0f, 20f);
		Host.Run(2);
		Assert.DoesNotContain(pool.aiCarsInstantiated, car => car.activeSelf);
		Assert.Equal(0, pool.numCars);
	}

	[Fact]
	public void AnAICarAtACrossingTakesAWayOtherThanTheOneItCameFrom()
	{
		TrafficWaypoint start = null, onward = null;
		Crossing crossing = null;
		StartTrafficGame(delegate
		{
			// start leads to the crossing 30 m further along z. The crossing's way1 is start
			// itself, so onward, 30 m east, is the only other way.
			start = Waypoint("start", 110f, 20f);
			crossing = new GameObject("crossing").AddComponent<Crossing>();
			crossing.transform.position = new Vector3(110f, 0f, 50f);
			start.way_next = crossing.transform;
			// The AI reads a way's direction from its name: 1 follows way_next.
			onward = Waypoint("1", 140f, 50f);
			crossing.way1 = start.transform;
			crossing.way2 = onward.transform;
		});
		Host.Run(10);
		CarController car = System.Array.Find(pool.aiCarsInstantiated, c => c.activeSelf).GetComponent<CarController>();
		Assert.Same(crossing.transform, car.next_point);

		// Put 8 m before the crossing facing +z, the car reaches it in two frames, makes it its
		// current point, picks onward rather than start, and sets myStatue to next.
		car.transform.rotation = Quaternion.identity;
		car.transform.position = crossing.transform.position - new Vector3(0f, 0f, 8f);
		Host.Run(2);
		Assert.Same(crossing.transform, car.currentPoint);
		Assert.Same(onward.transform, car.next_point);
		Assert.Equal("next", car.myStatue);
	}

	/// <summary>
	/// The prefab has no Rigidbody and its TSSimpleCar starts disabled, so TSNoPhysicCar drives at
	/// first. Each of the one front and one back WheelCollider has a tyre child, and the back wheel
	/// is the no-physics car's rearWheel. The body child, tagged carcollider, holds the BoxCollider
	/// later fed to the player's trigger.
	/// </summary>
	private static GameObject ItsCarPrefab()
	{
		GameObject car = Host.CreatePrefab("ItsCar");
		TSCommonProperties properties = car.AddComponent<TSCommonProperties>();
		properties.engineTorque = 4f;
		properties.maxAcceleration = 5f;
		properties.maxSpeed = 15f;
		TSNavigation navigation = car.AddComponent<TSNavigation>();
		navigation.loop = false;
		car.AddComponent<TSTrafficAI>();
		TSSimpleCar simple = car.AddComponent<TSSimpleCar>();
		simple.enabled = false;
		simple.FrontWheels = new[] { GameStart.Child(car, "wheelF").AddComponent<WheelCollider>() };
		simple.BackWheels = new[] { GameStart.Child(car, "wheelB").AddComponent<WheelCollider>() };
		GameStart.Child(simple.FrontWheels[0].gameObject, "tyre").AddComponent<TSSimpleCar_Wheel>();
		GameStart.Child(simple.BackWheels[0].gameObject, "tyre").AddComponent<TSSimpleCar_Wheel>();
		car.AddComponent<TSNoPhysicCar>().rearWheel = simple.BackWheels[0].transform;
		car.AddComponent<TSCarLocomotionSwitcher>();
		GameObject body = GameStart.Child(car, "body");
		body.tag = "carcollider";
		body.AddComponent<BoxCollider>();
		return car;
	}

	[Fact]
	public void ItsTrafficIsMadeAroundTheCarDrivesWithoutPhysicsAndSwitchesToPhysicsNearThePlayer()
	{
		Transform near = null, far = null;
		GameObject prefab = null;
		StartGame(delegate
		{
			Manager.Instance.trafficSystem = Manager.TrafficSystem.ITStraffic;
			prefab = ItsCarPrefab();
			near = new GameObject("spawnNear").transform;
			near.position = new Vector3(10f, 0f, 80f);
			far = new GameObject("spawnFar").transform;
			far.position = new Vector3(10f, 0f, 900f);
			// TrafficITSZoneActivation sits on the first car info prefab with two spawn points, at
			// z 80 and z 900, and an InfoZone named Zone_City is added to the scene.
			TrafficITSZoneActivation activation = GameStart.Child(Manager.Instance.carsInfoPrefabs[0].gameObject, "TrafficITSZoneActivation").AddComponent<TrafficITSZoneActivation>();
			activation.trafficCarPrefabs = new[] { prefab };
			activation.spawnPoints = new[] { near, far };
			new GameObject("Zone_City").AddComponent<InfoZone>();
		}, GUIMenuButton.MenuButtonFunction.GoToTrafficGame);
		// Only the near spawn point gets a car, and its z is compared at zero decimals.
		TSNoPhysicCar[] cars = (TSNoPhysicCar[])Object.FindObjectsOfType(typeof(TSNoPhysicCar));
		Assert.Single(cars);
		TSNoPhysicCar car = cars[0];
		Assert.Equal(near.position.z, car.transform.position.z, 0);

		// A single waypoint at z 200 gives the car a target ahead. After 30 frames it must be
		// moving forward under throttle and still have no Rigidbody.
		car.navigation.waypoints = new[] { new TSPoints(new Vector3(10f, 0f, 200f)) };
		Vector3 start = car.transform.position;
		Host.Run(30);
		Assert.True(car.speed > 0f && car.throttle > 0f);
		Assert.True(car.transform.position.z > start.z);
		Assert.Null(car.GetComponent<Rigidbody>());

		// Braking to a slow road speed stops at zero, not below.
		car.GetComponent<TSCommonProperties>().brakeTorque = 100f;
		// With maxSpeed 1 and the speed set to 2, the car is over its limit, so a single frame
		// brakes.
		car.GetComponent<TSTrafficAI>().maxSpeed = 1f;
		car.speed = 2f;
		Host.Frame();
		Assert.True(car.brake > 0f);
		Assert.Equal(0f, car.speed);

		// The player's TestSwitcher is driven by hand with the body collider. Entering turns on
		// TSSimpleCar with a Rigidbody that takes the no-physics car's velo. Exiting switches back
		// after a frame and removes the Rigidbody.
		TestSwitcher detector = gameLogic.currentCar.GetComponentInChildren<TestSwitcher>();
		Collider body = car.transform.Find("body").collider;
		detector.SendMessage("OnTriggerEnter", body);
		TSSimpleCar simple = car.GetComponent<TSSimpleCar>();
		Assert.True(simple.enabled);
		Assert.False(car.enabled);
		Assert.NotNull(car.GetComponent<Rigidbody>());
		Assert.Equal(car.velo, simple.body.velocity);
		detector.SendMessage("OnTriggerExit", body);
		Host.Frame();
		Assert.False(simple.enabled);
		Assert.True(car.enabled);
		Assert.Null(car.GetComponent<Rigidbody>());

		// Rolled 180 degrees about z, the car lies upside down; one frame later it counts as
		// crashed, its throttle is 0 and its tag is Car.
		car.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
		Host.Frame();
		Assert.True(car.crashed);
		Assert.Equal(0f, car.throttle);
		Assert.Equal("Car", car.tag);
	}
}
