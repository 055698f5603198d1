using UnityEngine;
using Xunit;

/// <summary>
/// Traffic mode on the old system: InstanceTraffic's pool (AIContoller), the player's InstantiateAI
/// ring, the waypoints and the CarController AI.
/// </summary>
public class TrafficTests : GameSceneTest
{
	private AIContoller pool;

	private static TrafficWaypoint Waypoint(string name, float x, float z)
	{
		GameObject point = new GameObject(name);
		point.transform.position = new Vector3(x, 0f, z);
		point.AddComponent<SphereCollider>();
		return point.AddComponent<TrafficWaypoint>();
	}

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
		controller.hitFront.localPosition = new Vector3(0f, 0f, 2f);
		controller.hitRight = GameStart.Child(car, "hitRight").transform;
		controller.hitLeft = GameStart.Child(car, "hitLeft").transform;
		GameObject body = GameStart.Child(car, "body");
		MeshRenderer paint = body.AddComponent<MeshRenderer>();
		paint.sharedMaterial = new Material(Shader.Find("Car"));
		car.AddComponent<PaintCar>().paintRenderers = new Renderer[] { paint };
		return car;
	}

	private void StartTrafficGame(System.Action addToScene)
	{
		StartGame(delegate
		{
			GameObject instantiater = GameStart.Child(Manager.Instance.carsInfoPrefabs[0].gameObject, "InstantiateAI");
			instantiater.tag = Manager.TAG_INSTANTIATE;
			instantiater.SetActive(false);
			instantiater.AddComponent<InstantiateAICar>();

			GameObject poolPrefab = Host.CreatePrefab("TrafficPool");
			AIContoller poolController = poolPrefab.AddComponent<AIContoller>();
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

		Host.Run(10);
		GameObject[] active = System.Array.FindAll(pool.aiCarsInstantiated, car => car.activeSelf);
		Assert.Equal(3, active.Length);
		Assert.Equal(3, pool.numCars);
		CarController parked = System.Array.Find(active, car => car.transform.position == parking.transform.position).GetComponent<CarController>();
		Assert.Equal(CarMode.Empty, parked.carMode);
		CarController driving = System.Array.Find(active, car => car.GetComponent<CarController>().currentPoint == first.transform).GetComponent<CarController>();
		Assert.Equal(CarMode.AICar, driving.carMode);
		Assert.Same(second.transform, driving.next_point);
		Assert.True(driving.GetComponentInChildren<WheelCollider>().motorTorque > 0f);
		Assert.Null(System.Array.Find(active, car => car.GetComponent<CarController>().currentPoint == last.transform));

		driving.transform.rotation = Quaternion.identity;
		driving.transform.position = second.transform.position - new Vector3(0f, 0f, 2f);
		Host.Run(2);
		Assert.Same(last.transform, driving.next_point);
		driving.transform.position = last.transform.position - new Vector3(0f, 0f, 2f);
		Host.Run(2);
		Assert.Same(last.transform, driving.currentPoint);
		Assert.Null(driving.next_point);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));

		gameLogic.currentCar.position = new Vector3(-500f, 0f, 20f);
		Host.Run(2);
		Assert.DoesNotContain(pool.aiCarsInstantiated, car => car.activeSelf);
		Assert.Equal(0, pool.numCars);
	}
}
