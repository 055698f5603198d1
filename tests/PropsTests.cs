/*
 * Exercises crashable props, spawner sensors, random spawn points and spline-following cameras on
 * objects built directly in the test host. Prop builds a prop whose onCrash and onReset lists log
 * into the shared events list and also forward to its spark particles, and Hit fakes a car contact
 * by sending the trigger and collision callbacks. The crash test checks layers, colliders and
 * rigidbody, the particle pool, reset after the prop moves far away, and reset of the earlier prop
 * once the active limit is passed, restoring the static limit in finally. Follower builds a spline
 * with a speed per control point and a controller, used by both camera tests.
 */
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;
using Xunit;

/// <summary>
/// The city's crashable props with their sparks, the spawner sensors and spawn points, and the
/// spline fly-through cameras.
/// </summary>
public class PropsTests : HostTest
{
	/// <summary>
	/// Ordered log of "&lt;name&gt; crash" and "&lt;name&gt; reset" strings from every Prop in a
	/// test; assertions compare it as a whole array, so order matters.
	/// </summary>
	private readonly List<string> events = new List<string>();

	private Crashable Prop(string name, Vector3 position)
	{
		GameObject prop = new GameObject(name);
		// Inactive so every component and list is set before Crashable starts.
		prop.SetActive(false);
		prop.transform.position = position;
		prop.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		prop.AddComponent<BoxCollider>();
		Crashable crashable = prop.AddComponent<Crashable>();
		// The recording delegates are in the lists first, so EventDelegate.Add appends the spark
		// handlers after them.
		crashable.onCrash = new List<EventDelegate> { new EventDelegate(() => events.Add(name + " crash")) };
		crashable.onReset = new List<EventDelegate> { new EventDelegate(() => events.Add(name + " reset")) };
		// As the editor leaves them after CrashableParticles.Reset.
		CrashableParticles sparks = prop.AddComponent<CrashableParticles>();
		sparks.particlesType = ParticleSystemCrasherType.Sparks;
		EventDelegate.Add(crashable.onCrash, new EventDelegate(sparks, "OnCrash"));
		EventDelegate.Add(crashable.onReset, new EventDelegate(sparks, "OnReset"));
		prop.SetActive(true);
		return crashable;
	}

	private static void Hit(Crashable prop)
	{
		// SendMessage reaches the non-public Unity callbacks by name; the new Collision carries no
		// contact data.
		prop.SendMessage("OnTriggerEnter", new GameObject("car").AddComponent<BoxCollider>());
		prop.SendMessage("OnCollisionEnter", new Collision());
	}

	[Fact]
	public void PropsTurnPhysicalWhenHitAndResetWhenFarOrWhenTooManyLieCrashed()
	{
		// The active list is static and outlives each test, so it is emptied first.
		Crashable.activeCrashables.Clear();
		GameObject sparksPrefab = Host.CreatePrefab("Sparks");
		// A one-second particle system; the pooled copy is expected to be inactive again 40 frames
		// after the crash.
		sparksPrefab.AddComponent<ParticleSystem>().duration = 1f;
		GameObject poolObject = new GameObject("CrashableParticlesPool");
		poolObject.SetActive(false);
		poolObject.AddComponent<CrashableParticlesPool>().sparksParticlesPrefab = sparksPrefab;
		poolObject.SetActive(true);

		Crashable bin = Prop("bin", new Vector3(5f, 0f, 5f));
		// One frame lets the prop start, which is expected to put it on the Crashable Off layer
		// with a trigger collider.
		Host.Frame();
		Assert.Equal(LayerMask.NameToLayer("Crashable Off"), bin.gameObject.layer);
		Assert.True(bin.collider.isTrigger);

		Hit(bin);
		Assert.Equal(LayerMask.NameToLayer("CrashableActive"), bin.gameObject.layer);
		Assert.False(bin.GetComponent<BoxCollider>().enabled);
		Assert.Equal(5f, bin.rigidbody.mass);
		// The added MeshCollider is expected to share the mesh filter's mesh instance.
		Assert.Same(bin.GetComponent<MeshFilter>().sharedMesh, bin.GetComponent<MeshCollider>().sharedMesh);
		Assert.Equal(new[] { "bin crash" }, events);
		Assert.Contains(bin, Crashable.activeCrashables);
		ParticleSystem playing = bin.GetComponentInChildren<ParticleSystem>();
		Assert.True(playing.isPlaying);
		Host.Run(40);
		Assert.False(playing.gameObject.activeSelf);

		// Moved 55 units along x from its start, then hit again: the prop is expected to snap back
		// to (5, 0, 5), drop its rigidbody and re-enable its box collider.
		bin.transform.position = new Vector3(60f, 0f, 5f);
		bin.SendMessage("OnCollisionEnter", new Collision());
		Host.Frame();
		Assert.Equal(new Vector3(5f, 0f, 5f), bin.transform.position);
		Assert.Null(bin.GetComponent<Rigidbody>());
		Assert.True(bin.GetComponent<BoxCollider>().enabled);
		Assert.Equal(LayerMask.NameToLayer("Crashable Off"), bin.gameObject.layer);
		Assert.Equal("bin reset", events[events.Count - 1]);

		int limit = Crashable.activeCrashablesLimit;
		// With a limit of 1, a second crashed prop pushes the count over the limit.
		Crashable.activeCrashablesLimit = 1;
		try
		{
			Crashable.activeCrashables.Clear();
			Crashable cone = Prop("cone", new Vector3(0f, 0f, 8f));
			Crashable sign = Prop("sign", new Vector3(0f, 0f, 12f));
			Host.Frame();
			events.Clear();
			Hit(cone);
			// Moved so its reset back to (0, 0, 8) can be seen.
			cone.transform.position = new Vector3(1f, 0f, 9f);
			Hit(sign);
			// The sign's crash comes before the cone's reset, and only the sign stays in the
			// active list.
			Assert.Equal(new[] { "cone crash", "sign crash", "cone reset" }, events);
			Assert.Equal(new Vector3(0f, 0f, 8f), cone.transform.position);
			Assert.Equal(new[] { sign }, Crashable.activeCrashables.ToArray());
		}
		finally
		{
			// The limit is static, so it is put back even when an assert fails.
			Crashable.activeCrashablesLimit = limit;
		}
	}

	[Fact]
	public void SpawnerSensorsRaiseTheirMasterOnceForAMatchingLayerOrTagAndSpawnsPickAFreePoint()
	{
		GameObject masterObject = new GameObject("SpawnerMaster");
		SpawnerMaster master = masterObject.AddComponent<SpawnerMaster>();
		master.tagsCompare = new[] { "Player" };
		// The master accepts a collider tagged Player or on the Car layer.
		master.layerMaskCompare = 1 << LayerMask.NameToLayer("Car");
		GameObject sensorObject = GameStart.Child(masterObject, "sensor");
		sensorObject.AddComponent<BoxCollider>();
		SpawnerSensor sensor = sensorObject.AddComponent<SpawnerSensor>();
		List<Vector3> raised = new List<Vector3>();
		master.OnSpawnerMasterEnter += raised.Add;

		GameObject traffic = new GameObject("traffic");
		traffic.layer = LayerMask.NameToLayer(Manager.LAYER_TRAFFIC);
		// The traffic layer matches neither the tag nor the mask, so nothing is raised.
		sensor.SendMessage("OnTriggerEnter", traffic.AddComponent<BoxCollider>());
		Assert.Empty(raised);
		GameObject tagged = new GameObject("tagged");
		tagged.tag = "Player";
		tagged.transform.position = new Vector3(1f, 2f, 3f);
		// The tagged object is raised with its own position, (1, 2, 3).
		sensor.SendMessage("OnTriggerEnter", tagged.AddComponent<BoxCollider>());
		GameObject car = new GameObject("car");
		car.layer = LayerMask.NameToLayer("Car");
		// The car's layer matches, yet with checkOnce at its default nothing more is raised.
		sensor.SendMessage("OnTriggerEnter", car.AddComponent<BoxCollider>());
		Assert.Equal(new[] { new Vector3(1f, 2f, 3f) }, raised);
		// Without checkOnce the same car raises the master a second time.
		master.checkOnce = false;
		sensor.SendMessage("OnTriggerEnter", car.AddComponent<BoxCollider>());
		Assert.Equal(2, raised.Count);

		GameObject spawnsObject = new GameObject("RandomSpawns");
		spawnsObject.SetActive(false);
		RandomSpawns spawns = spawnsObject.AddComponent<RandomSpawns>();
		Transform taken = GameStart.Child(spawnsObject, "taken").transform;
		taken.position = new Vector3(50f, 0f, 0f);
		Transform free = GameStart.Child(spawnsObject, "free").transform;
		free.position = new Vector3(80f, 0f, 0f);
		spawns.spawns = new[] { taken, free };
		// Activated only after the spawns array is set.
		spawnsObject.SetActive(true);
		// The car is 1 unit from taken and 29 from free, so all ten picks must return free.
		car.transform.position = new Vector3(51f, 0f, 0f);
		for (int i = 0; i < 10; i++)
		{
			Assert.Same(free, spawns.GetSpawn());
		}
		// Now 1 unit from free, which leaves only taken.
		car.transform.position = new Vector3(80f, 0f, 1f);
		Assert.Same(taken, spawns.GetSpawn());
	}

	/// <summary>
	/// Control points are spaced 10 units along z, one per speed: three speeds give points at z 0,
	/// 10 and 20.
	/// </summary>
	private static CurvyFollowSplineController Follower(string name, float interpolationTime, params float[] speeds)
	{
		GameObject splineObject = new GameObject(name + "Spline");
		splineObject.SetActive(false);
		CurvySpline spline = splineObject.AddComponent<CurvySpline>();
		splineObject.AddComponent<CurvySplineExtension>().interpolationTime = interpolationTime;
		for (int i = 0; i < speeds.Length; i++)
		{
			GameObject point = GameStart.Child(splineObject, "cp" + i);
			point.transform.position = new Vector3(0f, 0f, 10f * i);
			point.AddComponent<CurvySplineSegment>();
			CurvySplineSegmentExtension extension = point.AddComponent<CurvySplineSegmentExtension>();
			extension.desireSpeed = speeds[i];
			// Each point carries its desired speed, which the follower is expected to take on as
			// it passes.
			extension.ignoreTimeToCome = false;
		}
		splineObject.SetActive(true);
		GameObject follower = new GameObject(name);
		follower.SetActive(false);
		// The spline is set while the follower is inactive, before the controller starts.
		follower.AddComponent<FollowSpline>().Spline = spline;
		CurvyFollowSplineController controller = follower.AddComponent<CurvyFollowSplineController>();
		follower.SetActive(true);
		return controller;
	}

	[Fact]
	public void SplineCamerasFlyAtTheControlPointsSpeedsAndReportTheEnd()
	{
		// Its easing toward 0 at the last control point ends before the segment does.
		CurvyFollowSplineController path = Follower("camera", 0.5f, 0f, 10f, 3f);
		Camera flyCamera = path.gameObject.AddComponent<Camera>();
		CurvyFollowSplineController target = Follower("target", 0f, 0f, 20f, 20f);
		GameObject masterObject = new GameObject("CircuitSplineMaster");
		masterObject.SetActive(false);
		// Wired while inactive, so the master starts with both controllers assigned.
		CircuitSplineMaster master = masterObject.AddComponent<CircuitSplineMaster>();
		master.cameraSplineController = path;
		master.cameraTargetSplineController = target;
		masterObject.SetActive(true);
		int finished = 0;
		master.finishCallbackEvent += () => finished++;
		Camera gameCamera = new GameObject("gameCamera").AddComponent<Camera>();
		// Before Play the fly camera is off and the speed is the first point's 0.
		Host.Frame();
		Assert.False(flyCamera.enabled);
		Assert.Equal(0f, path.GetComponent<FollowSpline>().Speed);

		// Play swaps cameras: the fly camera is enabled and the game camera disabled.
		master.Play(gameCamera);
		Assert.True(flyCamera.enabled);
		Assert.False(gameCamera.enabled);
		Host.Run(15);
		FollowSpline pathFollow = path.GetComponent<FollowSpline>();
		// After 15 frames the follower has the second point's speed of 10 and is about halfway,
		// between z 4 and 6, along the first segment.
		Assert.Equal(10f, pathFollow.Speed);
		Assert.InRange(pathFollow.transform.position.z, 4f, 6f);
		Assert.Equal(0, finished);

		// Near the end of the first segment, two more frames give a speed strictly between 3 and
		// 10, that is, still easing.
		Assert.True(Host.RunUntil(() => pathFollow.CurrentSegmentF > 0.9f && pathFollow.CurrentSegment.name == "cp0", 60));
		Host.Run(2);
		Assert.InRange(pathFollow.Speed, 2.1f, 9.9f);
		// Up to 600 frames for the end; both controllers must then be finalized and playing
		// stopped.
		Assert.True(Host.RunUntil(() => finished > 0, 600));
		Assert.True(path.IsFinalized() && target.IsFinalized());
		Assert.False(path.isPlaying);

		master.Stop();
		Assert.True(gameCamera.enabled);
		Assert.False(flyCamera.enabled);
		// Disabling all clears finalized and deactivates the fly camera's object.
		master.SetEnableAll(false);
		Assert.False(path.IsFinalized());
		Assert.False(flyCamera.gameObject.activeSelf);

		// An easing that ends before the segment does holds the next speed to its end.
		CurvyFollowSplineController quick = Follower("quick", 0.1f, 0f, 3f, 1f);
		FollowSpline quickFollow = quick.GetComponent<FollowSpline>();
		quick.Play();
		Assert.True(Host.RunUntil(() => quickFollow.CurrentSegmentF > 0.9f, 200));
		Host.Run(5);
		// With 0.1 interpolation the easing from 3 to 1 is over before the first segment ends, so
		// the speed is already 1 there.
		Assert.Equal("cp0", quickFollow.CurrentSegment.name);
		Assert.Equal(1f, quickFollow.Speed);
	}

	[Fact]
	public void ASplineFollowerLooksAtItsTarget()
	{
		// Two points at z 0 and 10.
		CurvyFollowSplineController path = Follower("path", 0f, 0f, 10f);
		CurvyFollowSplineAndLookAtTarget looking = new GameObject("camera").AddComponent<CurvyFollowSplineAndLookAtTarget>();
		looking.Spline = path.GetComponent<FollowSpline>().Spline;
		looking.LookAtTarget = new GameObject("car").transform;
		looking.LookAtTarget.position = new Vector3(10f, 0f, 0f);
		// From the spline start at the origin, a target at x = 10 lies straight along +x.
		looking.Refresh();
		Assert.Equal(Vector3.right, looking.transform.forward);
	}
}
