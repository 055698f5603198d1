/*
 * Runs the multiplayer racing mini-game through its phases. StartRace builds the race prefab with
 * one track of two spawn points, two waypoints and one goal, registers the additive scene whose
 * load instantiates it into race, starts the multiplayer game with the racing screen wired in
 * setup, and keeps the first track. The tests add remote players with ready properties to drive
 * countdowns, send trigger messages to waypoints and goals, deliver goal RPCs and check phase,
 * screen sprites, ranking rows, credits and room flags. The last two join an existing room whose
 * properties set the race phase and the full flag.
 */
using GaldaRa.Network;
using GaldaRa.Network.Minigames;
using UnityEngine;
using Xunit;

/// <summary>
/// The racing mini-game of the multiplayer game: its screen in the game scene's mini-game panel, and
/// the additive scene with one track of two spawns, two waypoints and a goal.
/// </summary>
public class RacingTests : MultiplayerTest
{
	private GUIRacingMiniGameLogic screen;
	private RacingMiniGameLogic race;
	private Track track;

	private void StartRace(string room = null)
	{
		GameObject row = Host.CreatePrefab("rankingPosition");
		Wire(row.AddComponent<RankingPosition>());
		GameObject logic = Host.CreatePrefab("RacingMiniGame");
		logic.AddComponent<PhotonView>().viewID = 7;
		GameObject trackObject = GameStart.Child(GameStart.Child(logic, "Tracks"), "Track1");
		trackObject.AddComponent<Track>();
		foreach (string group in new[] { "SpawnPoints", "Waypoints", "Goals" })
		{
			GameObject parent = GameStart.Child(trackObject, group);
			// One goal and two of each other group.
			for (int i = 0; i < (group == "Goals" ? 1 : 2); i++)
			{
				GameObject point = GameStart.Child(parent, group + i);
				// z is ten times the group name's length: spawn points at z 110, waypoints at 90,
				// the goal at 50, and x is 0 or 4.
				point.transform.position = new Vector3(i * 4f, 0f, group.Length * 10f);
				point.AddComponent<BoxCollider>();
				if (group == "Waypoints")
				{
					point.AddComponent<Waypoint>();
				}
				else if (group == "Goals")
				{
					point.AddComponent<Goal>();
				}
			}
		}
		// The editor's Load Race Data, run on the scene's object before it is saved.
		logic.AddComponent<RacingMiniGameLogic>().LoadRaceData();
		// race is set only when this scene loads during the game start, so it is read after
		// StartMultiplayerGame returns.
		Host.RegisterScene(9, NetworkGame.RACING_ADDITIVE_SCENE, delegate
		{
			race = ((GameObject)Object.Instantiate(logic)).GetComponent<RacingMiniGameLogic>();
		});
		StartMultiplayerGame(delegate
		{
			GameObject panel = GameStart.Child(gui.miniGamesParent.gameObject, "pnRacingMiniGame");
			panel.SetActive(false);
			screen = panel.AddComponent<GUIRacingMiniGameLogic>();
			screen.rankingPositionPrefab = row;
			Wire(screen);
		}, MiniGameLogic.MiniGameType.Racing, room);
		RegisterMarkers();
		// Taken after the scene load fills race's track list.
		track = race.tracks[0];
	}

	private PhotonPlayer BobJoinsReadyAndTheCountdownRuns()
	{
		ExitGames.Client.Photon.Hashtable props = Bob();
		// Joining already ready, the second player is enough to start the waiting countdown.
		props[NetworkPlayer.PLAYERPROP_READY] = true;
		PhotonPlayer bob = PhotonStandIn.AddRemotePlayer("upidbob", props);
		RemoteCarArrives(bob);
		Assert.True(screen.spWaitCountdown.gameObject.activeSelf);
		// 300 frames run that countdown out into the preparing phase.
		Host.Run(300);
		return bob;
	}

	[Fact]
	public void TheRaceCountsDownLocksThePlacedCarsFollowsTheWaypointsRanksTheFinishAndWaitsForTheNext()
	{
		StartRace();
		Assert.Same(screen, gui.racingGUILogic);
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Waiting, race.currentPhase);
		Assert.True(screen.spWaitingForPlayers.gameObject.activeSelf);
		Assert.True(Manager.Instance.networkManager.player.isReady);

		PhotonPlayer bob = BobJoinsReadyAndTheCountdownRuns();
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Preparing, race.currentPhase);
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Preparing, (RacingMiniGameLogic.MiniGamePhase)Manager.Instance.networkRooms.GetGameStatus());
		// The local car is expected on the first spawn with its control off.
		Assert.Equal(track.spawns[0].position, gameLogic.currentCar.position);
		Assert.False(gameLogic.currentCar.GetComponent<CarControl>().enabled);
		Assert.True(screen.spStartCountdown.gameObject.activeSelf);

		// 100 more frames end the start countdown and hand control back.
		Host.Run(100);
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Running, race.currentPhase);
		Assert.True(gameLogic.currentCar.GetComponent<CarControl>().enabled);
		Assert.True(track.waypoints[0].gameObject.activeSelf);
		Assert.True(screen.wayPointArrow.gameObject.activeSelf);
		gui.cameraPointerTransform.localRotation = Quaternion.Euler(0f, 30f, 0f);
		Host.Frame();
		// The arrow is expected to copy the camera pointer's rotation each frame.
		Assert.Equal(gui.cameraPointerTransform.localRotation, screen.wayPointArrow.localRotation);

		Collider car = gameLogic.currentCar.GetComponent<CarVisuals>().colliderBase;
		// Waypoints are passed in order: each trigger hides the current one and shows the next as
		// the arrow's target.
		track.waypoints[0].SendMessage("OnTriggerEnter", car);
		Assert.False(track.waypoints[0].gameObject.activeSelf);
		Assert.True(track.waypoints[1].gameObject.activeSelf);
		Assert.Same(track.waypoints[1].transform, screen.currentTargetArrowTransform);
		track.waypoints[1].SendMessage("OnTriggerEnter", car);
		track.goals[0].SendMessage("OnTriggerEnter", car);
		Host.Run(2);
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Finishing, race.currentPhase);
		Assert.True(screen.pnFinalResults.gameObject.activeSelf);
		Assert.False(screen.wayPointArrow.gameObject.activeSelf);
		RankingPosition first = Assert.Single(screen.rankingGrid.GetComponentsInChildren<RankingPosition>());
		Assert.Equal("1.", first.lbPosition.text);
		// With only the local player finished, one row reads "1." and the reward label shows 50.
		Assert.Equal("50", screen.lbReward.text);

		// A remote goal RPC is expected to add a second ranking row.
		PhotonStandIn.ReceiveRpc(race.GetComponent<PhotonView>(), "RPC_GoalReached", bob, PhotonNetwork.time);
		Host.Run(2);
		Assert.Equal(2, screen.rankingGrid.GetComponentsInChildren<RankingPosition>().Length);
		decimal credits = Unibiller.GetCurrencyBalance("credits");
		Manager.Instance.ads.disabledAds = true;
		// With ads disabled, 340 frames pay out the 50 credits and return to waiting.
		Host.Run(340);
		Assert.Equal(credits + 50, Unibiller.GetCurrencyBalance("credits"));
		// With no ad to wait for, the player is ready again at once, and with everyone ready the
		// break ends.
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Waiting, race.currentPhase);
		Assert.True(Manager.Instance.networkManager.player.isReady);
		Assert.True(screen.spWaitCountdown.gameObject.activeSelf);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}

	[Fact]
	public void WhenAnotherPlayerWinsTheScreenNamesHimANonFinisherGetsNoRewardAndAfterAnAdWaitsForTheNext()
	{
		StartRace();
		PhotonPlayer bob = BobJoinsReadyAndTheCountdownRuns();
		Host.Run(100);
		// The remote player finishes first, so the local player never reaches a goal.
		PhotonStandIn.ReceiveRpc(race.GetComponent<PhotonView>(), "RPC_GoalReached", bob, PhotonNetwork.time);
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Finishing, race.currentPhase);
		Assert.True(screen.spPlayerWon.gameObject.activeSelf);
		Assert.Contains("Bob", screen.lbPlayerWonText.text);
		// The first waypoint stays shown because the local car never passed it.
		Assert.True(track.waypoints[0].gameObject.activeSelf);
		Host.Run(90);
		Assert.False(screen.spPlayerWon.gameObject.activeSelf);
		Assert.True(screen.spFinalCountdown.gameObject.activeSelf);

		decimal credits = Unibiller.GetCurrencyBalance("credits");
		// Up to 250 frames to reach the ad break; a non-finisher's balance is unchanged.
		Assert.True(Host.RunUntil(() => race.currentPhase == RacingMiniGameLogic.MiniGamePhase.ShowingAds, 250));
		Assert.Equal(credits, Unibiller.GetCurrencyBalance("credits"));
		// With ads on, the break shows an interstitial, and its end readies the player for the next race.
		Host.Run(5);
		Assert.Contains(Host.Log, line => line.Contains("interstitial") && line.Contains("shown"));
		Assert.True(Manager.Instance.networkManager.player.isReady);
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Waiting, race.currentPhase);
	}

	[Fact]
	public void FourReadyPlayersFillTheRoomAndTheWaitingCountdownStopsWhenTheOthersLeave()
	{
		StartRace();
		PhotonPlayer[] others = new PhotonPlayer[3];
		for (int i = 0; i < others.Length; i++)
		{
			ExitGames.Client.Photon.Hashtable props = Bob();
			props[NetworkPlayer.PLAYERPROP_READY] = true;
			others[i] = PhotonStandIn.AddRemotePlayer("upid" + i, props);
		}
		Host.Frame();
		// Four ready players are expected to set the room's full flag and show the wait countdown.
		Assert.True(Manager.Instance.networkRooms.GetCustomFull());
		Assert.True(screen.spWaitCountdown.gameObject.activeSelf);

		PhotonStandIn.RemoveRemotePlayer(others[0]);
		Host.Frame();
		// One leaving clears the flag again.
		Assert.False(Manager.Instance.networkRooms.GetCustomFull());
		PhotonStandIn.RemoveRemotePlayer(others[1]);
		PhotonStandIn.RemoveRemotePlayer(others[2]);
		// With everyone else gone, 330 frames leave the race waiting with the countdown hidden.
		Host.Run(330);
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Waiting, race.currentPhase);
		Assert.True(screen.spWaitingForPlayers.gameObject.activeSelf);
		Assert.False(screen.spWaitCountdown.gameObject.activeSelf);
	}

	/// <summary>
	/// Alice's room, with her race in the given phase and its full flag.
	/// </summary>
	private void JoinAlicesRace(RacingMiniGameLogic.MiniGamePhase phase, byte customFull)
	{
		RoomOptions options = new RoomOptions();
		// gameStatus carries the phase as a byte and customFull the full flag; both are read on
		// joining.
		options.customRoomProperties = new ExitGames.Client.Photon.Hashtable { { "lg", (byte)1 }, { "level", "2Game" }, { "customFull", customFull }, { "gameMode", 1 }, { "track", (byte)0 }, { "gameStatus", (byte)phase } };
		PhotonStandIn.AddRoom("alicesrace", options, "Alice");
		StartRace("alicesrace");
	}

	[Fact]
	public void APlayerJoiningARaceAtItsStartWatchesAsASpectator()
	{
		JoinAlicesRace(RacingMiniGameLogic.MiniGamePhase.Preparing, 0);
		Assert.Equal(RacingMiniGameLogic.MiniGamePhase.Preparing, race.currentPhase);
		NetworkPlayer player = Manager.Instance.networkManager.player;
		Assert.True(player.isSpectator);
		Assert.False(player.isReady);
		Assert.True(screen.spSpectatorMode.gameObject.activeSelf);
		Assert.False(screen.spStartCountdown.gameObject.activeSelf);
		// A spectator is expected not to be placed on the first spawn.
		Assert.NotEqual(track.spawns[0].position, gameLogic.currentCar.position);
	}

	[Fact]
	public void APlayerJoiningARoomMarkedFullLeavesItForTheMenu()
	{
		JoinAlicesRace(RacingMiniGameLogic.MiniGamePhase.Waiting, 1);
		// A full flag of 1 is expected to make the joiner leave the room at once.
		Assert.False(Manager.Instance.networkManager.inRoom);
		Assert.Equal(DisconnectionCause.DisconnectBecauseOfRoomIsFull, Manager.Instance.connection.connectionLostCause);
		// Up to 10 frames to load the menu scene, then three more with no logged exception.
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_MENU, 10));
		Host.Run(3);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}
}
