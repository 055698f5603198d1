/*
 * Checks the challenge modes end to end on the game scene that GameSceneTest builds.
 * StartGameWithChallenge registers the circuit's track scene, then adds a challenge with one
 * circuit whose activation zone is at x = 100, together with the mode objects and the HUD. It
 * keeps the circuit, HUD and crash manager in fields for the test. A run starts with EnterAndPlay;
 * DriveTo then moves the car onto checkpoints, or triggers are sent directly with SendMessage.
 * Tests read the HUD labels, saved bests, credits and log. The later tests boot only the test menu
 * and check blueprints, the garage checklist and collectable totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ChallengeTests : GameSceneTest
{
	/// <summary>
	/// These are set inside StartGameWithChallenge's scene callback and stay null in tests that
	/// boot only the menu.
	/// </summary>
	private GUIChallangeMode hud;
	private ChallangeCircuit circuit;

	private CrashableChallangeManager crashes;

	/// <summary>
	/// The game scene with one circuit of a kind whose activation zone stands at x = 100; the
	/// circuit's own scene is built by buildTrack.
	/// </summary>
	private void StartGameWithChallenge(ChallangeKey key, ChallangeType type, ChallangeSceneIndex sceneIndex, Action buildTrack, ChallangeScoringSystem scoring = ChallangeScoringSystem.AvgProportionOrMoney)
	{
		// The scene is registered under index 6 with the enum name minus its first character, so
		// _2Game_Trial_01 loads as 2Game_Trial_01. That is the same name the track builders give
		// their root object and the one tests later look up with GameObject.Find.
		Host.RegisterScene(6, sceneIndex.ToString().Substring(1), buildTrack);
		StartGame(delegate
		{
			Manager.Instance.isChallangeAvailable = true;
			GameObject challengeObject = new GameObject("Challenge");
			// Components are added while the object is inactive, so Unity delays their Awake until
			// SetActive(true). By then key, type, scoring and circuits are already set.
			challengeObject.SetActive(false);
			Challange trial = challengeObject.AddComponent<Challange>();
			trial.key = key;
			trial.type = type;
			trial.scoringSystem = scoring;
			circuit = GameStart.Child(challengeObject, "circuit1").AddComponent<ChallangeCircuit>();
			circuit.sceneIndex = sceneIndex;
			circuit.activationZone = GameStart.Child(circuit.gameObject, "activationZone").transform;
			circuit.activationZone.position = new Vector3(100f, 0f, 0f);
			trial.circuits = new[] { circuit };
			challengeObject.SetActive(true);

			GameObject modeObject = new GameObject("ChallengeMode");
			modeObject.SetActive(false);
			modeObject.AddComponent<ChallangeModeManager>().challanges = new[] { trial };
			hud = modeObject.AddComponent<GUIChallangeMode>();
			Wire(hud);
			hud.spFlash.gameObject.AddComponent<TweenAlpha>();
			crashes = modeObject.AddComponent<CrashableChallangeManager>();
			modeObject.SetActive(true);
			gui.guiChallangeMode = hud;
		});
	}

	private void StartGameWithTrial(ChallangeScoringSystem scoring = ChallangeScoringSystem.AvgProportionOrMoney)
	{
		// Places two checkpoints at x = 100 + 20 · i, that is 120 and 140, so a run from the zone
		// at 100 is DriveTo(120) followed by DriveTo(140).
		StartGameWithChallenge(ChallangeKey.Trial, ChallangeType.Trial, ChallangeSceneIndex._2Game_Trial_01, delegate
		{
			GameObject track = new GameObject("2Game_Trial_01");
			track.SetActive(false);
			track.AddComponent<CheckpointMaster>();
			for (int i = 1; i <= 2; i++)
			{
				GameObject checkpoint = GameStart.Child(track, "checkpoint" + i);
				checkpoint.transform.position = new Vector3(100f + 20f * i, 0f, 0f);
				checkpoint.AddComponent<CheckpointScript>();
			}
			track.SetActive(true);
		}, scoring);
	}

	/// <summary>
	/// Enters the activation zone and presses Play.
	/// </summary>
	private void EnterAndPlay()
	{
		// The trigger gets a fresh car-tagged collider. One frame lets the zone panel appear
		// before Play is clicked, and three steps let the circuit load.
		circuit.SendMessage("OnTriggerEnter", CarCollider());
		Host.Frame();
		GameObject play = new GameObject("btPlay");
		play.AddComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.Play;
		play.SendMessage("OnClick");
		Host.Run(3);
	}

	private static Collider CarCollider()
	{
		// Each call makes a new object tagged TAG_CAR with a BoxCollider; tests pass it to any
		// trigger that has to see the car enter.
		GameObject carBody = new GameObject("carBodyCollider");
		carBody.tag = Manager.TAG_CAR;
		return carBody.AddComponent<BoxCollider>();
	}

	private void DriveTo(float x)
	{
		// Moves the car directly and runs three steps so that a checkpoint at that spot can
		// register it.
		gameLogic.currentCar.position = new Vector3(x, 0f, 0f);
		Host.Run(3);
	}

	[Fact]
	public void TrialGoesFromTheActivationZoneToASavedBestTime()
	{
		StartGameWithTrial();
		InfoCar prize = Manager.Instance.carsInfoPrefabs[2];
		UnityEngine.Object.FindObjectOfType<Challange>().infoCar = prize;
		// Entering the zone shows the panel with the circuit name "Trial 1" and a reward of "100%"
		// under the proportion scoring.
		circuit.SendMessage("OnTriggerEnter", CarCollider());
		Host.Frame();
		Assert.True(hud.pnActivationZone.gameObject.activeSelf);
		Assert.Equal("Trial 1", hud.lbCircuitName.text);
		Assert.Equal("100%", hud.lbReward.text);

		GameObject play = new GameObject("btPlay");
		play.AddComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.Play;
		play.SendMessage("OnClick");
		Host.Run(3);
		Assert.True(gameLogic.challangeInProgress);
		Assert.True(circuit.isLoaded);
		// Play moves the car to the activation zone at x = 100 and hides the zone panel.
		Assert.Equal(new Vector3(100f, 0f, 0f), gameLogic.currentCar.position);
		Assert.False(hud.pnActivationZone.gameObject.activeSelf);

		// After 60 steps, the first checkpoint alone leaves the result hidden. The second ends the
		// run, saves a best time the test expects between 1.9 and 2.5, shows it formatted in the
		// result label, and buys and unlocks the prize car.
		Host.Run(60);
		DriveTo(120f);
		Assert.False(hud.pnResult.gameObject.activeSelf);
		DriveTo(140f);
		Assert.True(hud.pnResult.gameObject.activeSelf);
		float best = SettingsManager.GetChallangeCircuitBestTime(ChallangeKey.Trial.ToString(), ChallangeSceneIndex._2Game_Trial_01);
		Assert.InRange(best, 1.9f, 2.5f);
		Assert.Equal(hud.lbResult.text, Converter.GetRaceTimeFromSeconds(best, true));
		Assert.True(prize.isBought);
		Assert.Equal(prize.id, Manager.Instance.carUnlockedId);

		// Going back ends the run and removes the track object.
		hud.BackToGame();
		Host.Run(2);
		Assert.False(gameLogic.challangeInProgress);
		Assert.Null(GameObject.Find("2Game_Trial_01"));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}

	[Fact]
	public void TrialWhoseGoalIsAtTheStartEndsOnlyBackAtTheGoalAfterEveryCheckpoint()
	{
		StartGameWithChallenge(ChallangeKey.Trial, ChallangeType.Trial, ChallangeSceneIndex._2Game_Trial_01, delegate
		{
			GameObject track = new GameObject("2Game_Trial_01");
			track.SetActive(false);
			// The goal is the third checkpoint, at x = 100 where the run starts, so reaching it
			// must not end the run until 120 and 140 have both been passed. Driving 120 then 100
			// leaves the result hidden; driving 140 then 100 ends the run.
			float[] places = { 120f, 140f, 100f };
			for (int i = 0; i < 3; i++)
			{
				GameObject checkpoint = GameStart.Child(track, (i + 1).ToString());
				checkpoint.transform.position = new Vector3(places[i], 0f, 0f);
				checkpoint.AddComponent<CheckpointScript>().isGoal = i == 2;
			}
			track.AddComponent<CheckpointMaster>();
			track.SetActive(true);
		});
		EnterAndPlay();
		Host.Run(30);
		Assert.False(hud.pnResult.gameObject.activeSelf);
		DriveTo(120f);
		DriveTo(100f);
		Assert.False(hud.pnResult.gameObject.activeSelf);
		DriveTo(140f);
		DriveTo(100f);
		Assert.True(hud.pnResult.gameObject.activeSelf);
	}

	[Fact]
	public void CircuitAfterAnInactiveOneShowsItsShareAndItsRunPaysTheCar()
	{
		StartGameWithTrial();
		Challange trial = UnityEngine.Object.FindObjectOfType<Challange>();
		// An inactive circuit0 is placed ahead of the active circuit. The zone still shows "100%",
		// and finishing the active circuit still buys the prize car.
		GameObject closed = GameStart.Child(trial.gameObject, "circuit0");
		closed.SetActive(false);
		ChallangeCircuit first = closed.AddComponent<ChallangeCircuit>();
		first.sceneIndex = ChallangeSceneIndex._2Game_Trial_02;
		trial.circuits = new[] { first, circuit };
		InfoCar prize = Manager.Instance.carsInfoPrefabs[2];
		trial.infoCar = prize;
		circuit.SendMessage("OnTriggerEnter", CarCollider());
		Host.Frame();
		Assert.Equal("100%", hud.lbReward.text);

		EnterAndPlay();
		Host.Run(60);
		DriveTo(120f);
		DriveTo(140f);
		Assert.True(hud.pnResult.gameObject.activeSelf);
		Assert.True(prize.isBought);
	}

	[Fact]
	public void RadarRunAddsTheSpeedsAtTheCamerasAndKeepsTheBest()
	{
		StartGameWithChallenge(ChallangeKey.Radar, ChallangeType.Radar, ChallangeSceneIndex._2Game_Radar_01, delegate
		{
			GameObject track = new GameObject("2Game_Radar_01");
			track.SetActive(false);
			RadarManager radars = track.AddComponent<RadarManager>();
			radars.radars = new ChallangeRadarLogic[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject camera = GameStart.Child(track, "radar" + i);
				camera.AddComponent<BoxCollider>();
				ChallangeRadarLogic radar = camera.AddComponent<ChallangeRadarLogic>();
				radar.index = i;
				radar.aura = GameStart.Child(camera, "aura");
				radar.target = camera.transform;
				radars.radars[i] = radar;
			}
			GameObject finish = GameStart.Child(track, "finish");
			finish.AddComponent<CheckpointScript>();
			finish.AddComponent<ChallangeFinalPoint>();
			radars.lastCheckpoint = finish.transform;
			track.SetActive(true);
		}, ChallangeScoringSystem.Money);
		// Credits are read before the run so the end can check that exactly this circuit's
		// configured money was added.
		decimal credits = Unibiller.GetCurrencyBalance("credits");
		EnterAndPlay();
		Assert.True(gameLogic.challangeInProgress);
		RadarManager manager = hud.radarManager;
		Assert.NotNull(manager);
		// A pointer at x = 10 with LookAtChekpoint turns toward negative x (forward.x about −1),
		// and the HUD arrow copies its local rotation.
		GameObject pointer = new GameObject("cameraPointer");
		pointer.transform.position = new Vector3(10f, 0f, 0f);
		pointer.AddComponent<LookAtChekpoint>();
		Host.Run(20);
		Assert.Equal(-1f, pointer.transform.forward.x, 2);
		Assert.Equal(pointer.transform.localRotation, gui.arrowTransform.localRotation);

		// The car's velocity is set before each radar trigger, 20 and then 30 along its forward
		// direction. After the second radar the next target is the finish, and crossing it ends
		// the run. The saved best must then match the HUD total, fall between 99 and 101, and come
		// with two per-radar scores.
		gameLogic.carControl.rigidbody.velocity = gameLogic.currentCar.forward * 20f;
		manager.radars[0].SendMessage("OnTriggerEnter", CarCollider());
		gameLogic.carControl.rigidbody.velocity = gameLogic.currentCar.forward * 30f;
		manager.radars[1].SendMessage("OnTriggerEnter", CarCollider());
		Assert.Same(manager.lastCheckpoint, manager.nextRadar);
		manager.lastCheckpoint.SendMessage("OnTriggerEnter", CarCollider());
		Host.Run(2);

		Assert.True(hud.pnResult.gameObject.activeSelf);
		float best = SettingsManager.GetChallangeRadarsBestSpeed(ChallangeKey.Radar.ToString(), ChallangeSceneIndex._2Game_Radar_01);
		Assert.Equal(hud.radarTotalSpeedMPS, best, 3);
		Assert.InRange(best, 99f, 101f);
		Assert.Equal(2, hud.radarScoresMPS.Length);
		Assert.Equal(credits + (decimal)ChallangeConfiguration.GetChallangeCircuit_Money(ChallangeKey.Radar, ChallangeSceneIndex._2Game_Radar_01), Unibiller.GetCurrencyBalance("credits"));
		Assert.True(circuit.completed);
	}

	[Fact]
	public void RadarZoneScoredByTrackShowsTheTrackShare()
	{
		StartGameWithChallenge(ChallangeKey.Radar, ChallangeType.Radar, ChallangeSceneIndex._2Game_Radar_02, delegate
		{
			new GameObject("2Game_Radar_02");
		}, ChallangeScoringSystem.ProportionOrMoney);
		circuit.SendMessage("OnTriggerEnter", CarCollider());
		Host.Frame();
		Assert.Equal("25%", hud.lbReward.text);
	}

	[Fact]
	public void CrashRunCountsTheCrashesUntilTheTimeIsOver()
	{
		StartGameWithChallenge(ChallangeKey.Crashable, ChallangeType.Crashable, ChallangeSceneIndex._2Game_Crashable_01, delegate
		{
			new GameObject("2Game_Crashable_01");
		}, ChallangeScoringSystem.Money);
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		config.timeBetweenRegularAds = 0;
		// With start and end placement off and maxChallengeTrysAds = 1, entering the run shows no
		// interstitial; by the end of the run exactly one has shown.
		config.globalAdplacementStartEndChallenges = false;
		config.maxChallengeTrysAds = 1;
		int ads = AdsTests.InterstitialsShown();
		decimal credits = Unibiller.GetCurrencyBalance("credits");
		EnterAndPlay();
		Assert.True(gameLogic.challangeInProgress);
		Assert.Equal(ads, AdsTests.InterstitialsShown());
		gameLogic.carControl.rigidbody.velocity = gameLogic.currentCar.forward * 10f;
		Host.Run(2);
		GameObject crashable = new GameObject("box");
		ChallangeCrashable box = crashable.AddComponent<ChallangeCrashable>();
		box.parts = new GameObject[0];
		box.lod = GameStart.Child(crashable, "lod");
		// Three OnCrash calls on a box with no parts show a count of three out of 30 on the HUD.
		for (int i = 0; i < 3; i++)
		{
			box.OnCrash();
		}
		Assert.Equal("3 / 30", hud.lbCrashablesCounter.text);
		// 30 one-second steps leave the run open and 31 more end it. The best of 3 is saved, shown
		// as "3", and the money is paid.
		Host.Run(30, 1f);
		Assert.False(hud.pnResult.gameObject.activeSelf);
		Host.Run(31, 1f);
		Assert.True(hud.pnResult.gameObject.activeSelf);
		Assert.Equal(3, SettingsManager.GetChallangeBestCrashables(ChallangeKey.Crashable.ToString(), ChallangeSceneIndex._2Game_Crashable_01));
		Assert.Equal("3", hud.lbResult.text);
		Assert.Equal(ads + 1, AdsTests.InterstitialsShown());
		Assert.Equal(credits + (decimal)ChallangeConfiguration.GetChallangeCircuit_Money(ChallangeKey.Crashable, ChallangeSceneIndex._2Game_Crashable_01), Unibiller.GetCurrencyBalance("credits"));
	}

	[Fact]
	public void CrashRunEndsAfterTheDurationItIsGiven()
	{
		StartGameWithChallenge(ChallangeKey.Crashable, ChallangeType.Crashable, ChallangeSceneIndex._2Game_Crashable_01, delegate
		{
			new GameObject("2Game_Crashable_01");
		}, ChallangeScoringSystem.Money);
		circuit.SendMessage("OnTriggerEnter", CarCollider());
		Host.Frame();
		PressGame(GUIGameButton.GameButtonFunction.Play);
		// Init is given 20 as the duration, so 25 one-second steps already end the run, well short
		// of the 61 in the test above.
		crashes.Init(20f, 5);
		gameLogic.carControl.rigidbody.velocity = gameLogic.currentCar.forward * 10f;
		Host.Run(25, 1f);
		Assert.True(hud.pnResult.gameObject.activeSelf);
	}

	[Fact]
	public void CrashZoneShowsItsMoneyAndARestartedRunScoresEachBoxOnce()
	{
		// activeCrashablesLimit and activeCrashables are static. The limit is saved, set to 2 and
		// restored in finally, and the list is cleared so that boxes from earlier tests do not
		// count against it.
		int limit = Crashable.activeCrashablesLimit;
		Crashable.activeCrashablesLimit = 2;
		Crashable.activeCrashables.Clear();
		try
		{
			StartGameWithChallenge(ChallangeKey.Crashable, ChallangeType.Crashable, ChallangeSceneIndex._2Game_Crashable_01, delegate
			{
				GameObject track = new GameObject("2Game_Crashable_01");
				track.SetActive(false);
				for (int i = 0; i < 2; i++)
				{
					GameObject box = GameStart.Child(track, "box" + i);
					box.AddComponent<MeshFilter>().sharedMesh = new Mesh();
					box.AddComponent<BoxCollider>();
					ChallangeCrashable scored = box.AddComponent<ChallangeCrashable>();
					scored.parts = new GameObject[0];
					scored.lod = GameStart.Child(box, "lod");
					Crashable crashable = box.AddComponent<Crashable>();
					crashable.onCrash = new List<EventDelegate> { new EventDelegate(scored, "OnCrash") };
					crashable.onReset = new List<EventDelegate>();
				}
				track.SetActive(true);
			}, ChallangeScoringSystem.Money);
			circuit.SendMessage("OnTriggerEnter", CarCollider());
			Host.Frame();
			// With Money scoring, the zone shows the configured money as a whole number instead of
			// a percentage.
			Assert.Equal(((int)ChallangeConfiguration.GetChallangeCircuit_Money(ChallangeKey.Crashable, ChallangeSceneIndex._2Game_Crashable_01)).ToString(), hud.lbReward.text);

			EnterAndPlay();
			// Each of the two boxes is hit twice, yet the counter reads "2 / 30", one per box.
			// After the restart, one box hit twice reads "1 / 30", so the count starts over and
			// the box scores once again.
			foreach (Crashable box in UnityEngine.Object.FindObjectsOfType<Crashable>())
			{
				HitTwice(box);
			}
			Assert.Equal("2 / 30", hud.lbCrashablesCounter.text);
			PressGame(GUIGameButton.GameButtonFunction.RestartCircuit);
			Host.Run(3);
			HitTwice(UnityEngine.Object.FindObjectsOfType<Crashable>()[0]);
			Assert.Equal("1 / 30", hud.lbCrashablesCounter.text);
		}
		finally
		{
			Crashable.activeCrashablesLimit = limit;
		}
	}

	private static void HitTwice(Crashable box)
	{
		// Each hit is a trigger enter with a car collider followed by a collision enter; repeating
		// it checks that a box is not counted twice.
		for (int i = 0; i < 2; i++)
		{
			box.SendMessage("OnTriggerEnter", CarCollider());
			box.SendMessage("OnCollisionEnter", new Collision());
		}
	}

	[Fact]
	public void RunAsksForAnAdAtItsStartAndEndAndEveryFewRetries()
	{
		StartGameWithTrial();
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		config.timeBetweenRegularAds = 0;
		// With maxChallengeTrysAds = 2 there is one interstitial at the start and one at the end,
		// none on the first restart, and one on the second restart.
		config.maxChallengeTrysAds = 2;
		int ads = AdsTests.InterstitialsShown();
		EnterAndPlay();
		Assert.Equal(ads + 1, AdsTests.InterstitialsShown());
		Host.Run(30);
		DriveTo(120f);
		DriveTo(140f);
		Assert.Equal(ads + 2, AdsTests.InterstitialsShown());
		PressGame(GUIGameButton.GameButtonFunction.RestartCircuit);
		Host.Run(3);
		Assert.Equal(ads + 2, AdsTests.InterstitialsShown());
		PressGame(GUIGameButton.GameButtonFunction.RestartCircuit);
		Host.Run(3);
		Assert.Equal(ads + 3, AdsTests.InterstitialsShown());
	}

	[Fact]
	public void SlowerRunKeepsTheBestAndACompletedCircuitPaysItsMoney()
	{
		StartGameWithTrial(ChallangeScoringSystem.AvgProportionOrMoney);
		decimal money = (decimal)ChallangeConfiguration.GetChallangeCircuit_Money(ChallangeKey.Trial, ChallangeSceneIndex._2Game_Trial_01);
		Assert.True(money > 0);
		decimal credits = Unibiller.GetCurrencyBalance("credits");
		EnterAndPlay();
		// The first finish after 30 steps marks the circuit completed and saves a best time but
		// pays nothing. The slower run after 90 steps keeps that best and pays the money. The run
		// after 5 steps lowers the best.
		Host.Run(30);
		DriveTo(120f);
		DriveTo(140f);
		float first = SettingsManager.GetChallangeCircuitBestTime(ChallangeKey.Trial.ToString(), ChallangeSceneIndex._2Game_Trial_01);
		Assert.Equal(credits, Unibiller.GetCurrencyBalance("credits"));
		Assert.True(circuit.completed);

		hud.Restart();
		Host.Run(3);
		Host.Run(90);
		DriveTo(120f);
		DriveTo(140f);
		Assert.Equal(first, SettingsManager.GetChallangeCircuitBestTime(ChallangeKey.Trial.ToString(), ChallangeSceneIndex._2Game_Trial_01));
		Assert.Equal(credits + money, Unibiller.GetCurrencyBalance("credits"));

		hud.Restart();
		Host.Run(3);
		Host.Run(5);
		DriveTo(120f);
		DriveTo(140f);
		Assert.True(SettingsManager.GetChallangeCircuitBestTime(ChallangeKey.Trial.ToString(), ChallangeSceneIndex._2Game_Trial_01) < first);
	}
	[Fact]
	public void PickingUpTheLastBlueprintCountsItAndUnlocksItsCar()
	{
		BootToTestMenu();
		// The blueprint car takes 2 Baylon pieces, and piece 1 is already counted. Before the
		// pickup the car is not bought and the type's maximum list is [2].
		PlayerCarPrefab();
		GameObject blueprintCar = CarPrefab("Car_Blueprint", 12);
		InfoCar blueprintInfo = blueprintCar.GetComponent<InfoCar>();
		blueprintInfo.collectableType = Collectables.CollectableType.Baylon;
		blueprintInfo.quantity = 2;
		blueprintInfo.price = 1;
		Manager.Instance.carsInfoPrefabs = new[] { Manager.Instance.carsInfoPrefabs[0], blueprintInfo };
		Manager.Instance.stats.collectablesCounter[Collectables.CollectableType.Baylon] = new System.Collections.Generic.List<int> { 1 };
		Collectables piece = null;
		RegisterGameScene(delegate
		{
			GameObject pieceObject = new GameObject("blueprint2");
			pieceObject.SetActive(false);
			piece = pieceObject.AddComponent<Collectables>();
			piece.collectableType = Collectables.CollectableType.Baylon;
			piece.collectableId = 2;
			pieceObject.SetActive(true);
		});
		Press(GUIMenuButton.MenuButtonFunction.GoToGame);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 10));
		Host.Run(5);
		gameLogic.Driving(10);
		Assert.False(blueprintInfo.isBought);
		Assert.Equal(new[] { 2 }, Manager.Instance.stats.maxCollectables[Collectables.CollectableType.Baylon].ToArray());

		// Picking up piece 2 hides it, saves [1, 2], shows "2/1" in the remaining label, buys and
		// unlocks car 12, and records a blueprint_found event.
		piece.SendMessage("OnTriggerEnter", CarCollider());
		Assert.False(piece.gameObject.activeSelf);
		Assert.Equal(new[] { 1, 2 }, SettingsManager.GetCollectablesStatus()[Collectables.CollectableType.Baylon].ToArray());
		Assert.Equal("2/1", gui.lbCollectablesLeft.text);
		Assert.True(blueprintInfo.isBought);
		Assert.Equal(12, Manager.Instance.carUnlockedId);
		Assert.Equal("blueprint_found", Amplitude.Instance.events.FindLast(e => e.Key == "blueprint_found").Key);
	}

	[Fact]
	public void RunButtonsRespawnRestartAndLeaveTheCircuit()
	{
		StartGameWithTrial();
		EnterAndPlay();
		Host.Run(3);
		DriveTo(120f);
		// Respawn brings the car back from x = 500 to the last checkpoint passed, at 120.
		// Restarting from the pause menu unpauses the game and puts the car back at the zone, at
		// 100.
		gameLogic.currentCar.position = new Vector3(500f, 0f, 0f);
		PressGame(GUIGameButton.GameButtonFunction.RespawnLastCheckpoint);
		Assert.Equal(new Vector3(120f, 0f, 0f), gameLogic.currentCar.position);

		PressGame(GUIGameButton.GameButtonFunction.Pause);
		Assert.False(Chronometer.IsRunning() && !Chronometer.IsPaused());
		PressGame(GUIGameButton.GameButtonFunction.RestartCircuitFromMenu);
		Host.Run(3);
		Assert.False(Manager.Instance.paused);
		Assert.True(gameLogic.challangeInProgress);
		Assert.Equal(new Vector3(100f, 0f, 0f), gameLogic.currentCar.position);

		// BreakRoute ends the run and removes the track. BackToGameFromMenu, pressed from pause,
		// unpauses, ends the run and records challenge_ends. The garage button loads the menu
		// scene.
		PressGame(GUIGameButton.GameButtonFunction.BreakRoute);
		Host.Run(2);
		Assert.False(gameLogic.challangeInProgress);
		Assert.Null(GameObject.Find("2Game_Trial_01"));

		EnterAndPlay();
		PressGame(GUIGameButton.GameButtonFunction.Pause);
		PressGame(GUIGameButton.GameButtonFunction.BackToGameFromMenu);
		Host.Run(2);
		Assert.False(Manager.Instance.paused);
		Assert.False(gameLogic.challangeInProgress);
		Assert.Equal("challenge_ends", Amplitude.Instance.events.FindLast(e => e.Key == "challenge_ends").Key);

		EnterAndPlay();
		PressGame(GUIGameButton.GameButtonFunction.GoToGarajeFromChallange);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_MENU, 10));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}
	[Fact]
	public void GarageShowsTheChecklistOfAChallengeRewardCarNotYetOwned()
	{
		// Bests saved before the boot are 61 on Trial_02 and 31 crashes on Crashable_03, which
		// tick row 2 of the trial list and row 3 of the destruction list; every other row stays
		// unticked.
		SettingsManager.SetChallangeCircuitBestTime(ChallangeKey.Trial.ToString(), ChallangeSceneIndex._2Game_Trial_02, 61f);
		SettingsManager.SetChallangeBestCrashables(ChallangeKey.Crashable.ToString(), ChallangeSceneIndex._2Game_Crashable_03, 31);
		BootToTestMenu();
		InfoCar trialPrize = CarPrefab("Car_TrialPrize", 12).GetComponent<InfoCar>();
		trialPrize.challegeRewardType = InfoCar.ChallengeRewardType.TRIAL;
		trialPrize.challangeExtension = new ChallangeInfoCarExtension { challangeKey = ChallangeKey.Trial };
		InfoCar crashPrize = CarPrefab("Car_CrashPrize", 13).GetComponent<InfoCar>();
		crashPrize.challegeRewardType = InfoCar.ChallengeRewardType.CRASHABLE;
		crashPrize.challangeExtension = new ChallangeInfoCarExtension { challangeKey = ChallangeKey.Crashable };
		Manager.Instance.carsInfoPrefabs = new[] { Manager.Instance.carsInfoPrefabs[0], trialPrize, crashPrize };
		Transform checklist = menu.coChallangeChk.transform.parent;

		// The first car shows no checklist. Each prize car shows four rows for its challenge key,
		// and a bought prize hides the list once the player moves away and back.
		Press(GUIMenuButton.MenuButtonFunction.SelectCar);
		Assert.False(checklist.gameObject.activeSelf);
		Press(GUIMenuButton.MenuButtonFunction.NextCar);
		Assert.True(checklist.gameObject.activeSelf);
		Assert.Equal(new[] { "Trial 1:checkbox_not_marked", "Trial 2:checkbox_marked", "Trial 3:checkbox_not_marked", "Trial 4:checkbox_not_marked" }, Ticks(checklist));
		Press(GUIMenuButton.MenuButtonFunction.NextCar);
		Assert.Equal(new[] { "Destruction 1:checkbox_not_marked", "Destruction 2:checkbox_not_marked", "Destruction 3:checkbox_marked", "Destruction 4:checkbox_not_marked" }, Ticks(checklist));
		crashPrize.isBought = true;
		Press(GUIMenuButton.MenuButtonFunction.PreviousCar);
		Press(GUIMenuButton.MenuButtonFunction.NextCar);
		Assert.False(checklist.gameObject.activeSelf);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}

	private static string[] Ticks(Transform checklist)
	{
		// Reads each active row as "description:sprite name" in child order, skipping inactive
		// rows.
		List<string> ticks = new List<string>();
		foreach (Transform row in checklist)
		{
			if (row.gameObject.activeSelf)
			{
				ticks.Add(row.Find("lbDescription").GetComponent<UILabel>().text + ":" + row.Find("spTick").GetComponent<UISprite>().spriteName);
			}
		}
		return ticks.ToArray();
	}

	private static CollectablesInfoList Collection(Collectables.CollectableType type, params int[] ids)
	{
		GameObject listObject = new GameObject("collection" + type);
		// The list is filled while inactive and activated at the end, so its component starts with
		// collectablesList already set.
		listObject.SetActive(false);
		CollectablesInfoList list = listObject.AddComponent<CollectablesInfoList>();
		list.collectablesList = new List<CollectablesInfo>();
		foreach (int id in ids)
		{
			CollectablesInfo piece = GameStart.Child(listObject, "piece" + id).AddComponent<CollectablesInfo>();
			piece.collectableType = type;
			piece.collectableID = id;
			list.collectablesList.Add(piece);
		}
		listObject.SetActive(true);
		return list;
	}

	[Fact]
	public void CollectableTotalsAtLaunchMarkWhatWasFoundAndCompletedZones()
	{
		BootToTestMenu();
		Manager manager = Manager.Instance;
		// Baylon has both its ids, 1 and 2, found, and Hommer one of its ids, 5 and 6.
		// CheckCollectables therefore sets the counts to 2 and 1 and writes only the zone 1 key.
		// Zone 2 is incomplete, so no all-collectables key is written.
		manager.stats.collectablesCounter[Collectables.CollectableType.Baylon] = new List<int> { 1, 2 };
		manager.stats.collectablesCounter[Collectables.CollectableType.Hommer] = new List<int> { 5 };
		CollectablesInfoList baylon = Collection(Collectables.CollectableType.Baylon, 1, 2);
		CollectablesInfoList hommer = Collection(Collectables.CollectableType.Hommer, 5, 6);
		manager.collectablesCollection = new List<CollectablesInfoList> { baylon, hommer };
		manager.collectablesZone1 = new List<CollectablesInfoList> { baylon };
		manager.collectablesZone2 = new List<CollectablesInfoList> { hommer };
		manager.collectablesZone3 = new List<CollectablesInfoList>();

		new GameObject("CollectablesInfo").AddComponent<CollectablesManagerInfo>().CheckCollectables();
		Assert.Equal(2, baylon.numberCollected);
		Assert.Equal(1, hommer.numberCollected);
		Assert.True(PlayerPrefs.HasKey("AllCollectablesZone1Got"));
		Assert.False(PlayerPrefs.HasKey("AllCollectablesZone2Got"));
		Assert.False(PlayerPrefs.HasKey("AllCollectablesGot"));
	}
}
