/*
 * Runs a networked car race for up to four racing players as a chain of phases: Waiting,
 * Preparing, Running, Finishing, ShowingAds, then back to Waiting. The master client writes the
 * current phase and track into room properties, and every client applies changes through
 * OnRoomPropertiesChanged and ChangePhase. Each phase may start a coroutine countdown that counts
 * from currentServerTimestamp; the master broadcasts that value by RPC so all clients count from
 * the same moment. ChangePhase clears every countdown flag, which cancels any running countdown
 * loop on its next frame. Finish times arrive by RPC and are sorted into a ranking, and the local
 * player's place sets the credit reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GaldaRa.Network.Minigames
{
	public class RacingMiniGameLogic : MiniGameLogic
	{
		private const string GUILOGIC_NAME = "pnRacingMiniGame";

		/// <summary>
		/// Credits paid by CalculateReward for 1st, 2nd and 3rd place, and for any lower place.
		/// </summary>
		private const int REWARD_FIRST = 50;
		private const int REWARD_SECOND	= 30;
		private const int REWARD_THIRTH	= 20;
		private const int REWARD_FOURTH_OR_LOWER = 10;

		/// <summary>
		/// Countdown lengths in seconds. Each loop ends once the remaining time drops to 1, so
		/// Waiting runs about 9 seconds.
		/// </summary>
		private const int COUNTDOWN_WAITING = 10;
		private const int COUNTDOWN_START = 3;
		private const int COUNTDOWN_FINAL = 10;
		private const int COUNTDOWN_RESET = 50;

		public const byte MAX_REAL_PLAYER_COUNT = 4;

		/// <summary>
		/// Shared start time of whichever countdown is running. The master's RPC overwrites it on
		/// every client.
		/// </summary>
		public double currentServerTimestamp;
		/// <summary>
		/// Local 1-based finishing place; 0 means the local player has not reached the goal this
		/// round.
		/// </summary>
		int yourPosition;

		public int selectedTrack = 0;

		GUIRacingMiniGameLogic guiLogic;
		NetworkPlayer yourPlayer;
		/// <summary>
		/// Keyed by the network time at which each player reached the goal, so enumeration order is
		/// the finishing order.
		/// </summary>
		SortedDictionary<double,NetworkPlayer> playersByFinishTime;
		List<NetworkPlayer> playerRanking;

		public Track[] tracks;

		/// <summary>
		/// Stored in the room as a byte through SetGameStatus, so the numeric order of these values
		/// is part of the shared room state.
		/// </summary>
		public enum MiniGamePhase
		{
			None,
			Waiting,
			Preparing,
			Running,
			Finishing,
			ShowingAds,
		}

		public MiniGamePhase currentPhase;

		private int playerCount {get{ return Manager.Instance.networkGame.playerCount; }}
		/// <summary>
		/// Counts ready players among the first playerCount entries of the network player list.
		/// </summary>
		private int playersReadyCount
		{get
			{
				int count = 0;
				for (int i = 0; i < Manager.Instance.networkGame.playerCount; i++)
				{
					if (Manager.Instance.networkGame.playerList[i].isReady)
						count++;
				}
				return count;
			}
		}
		private int spectatorsCount
		{get
			{
				int count = 0;
				for (int i = 0; i < Manager.Instance.networkGame.playerCount; i++)
				{
					if (Manager.Instance.networkGame.playerList[i].isSpectator)
						count++;
				}
				return count;
			}
		}
		/// <summary>
		/// Read by OnNewCarInstantiated to decide whether a newly arrived client needs the
		/// countdown timestamp.
		/// </summary>
		private bool someCountdownIsActive { get { return waitingCountdownActive || startCountdownActive || finalCountdownActive || resetCountdownActive; } }

		private bool waitingCountdownActive;
		private bool startCountdownActive;
		private bool finalCountdownActive;
		private bool resetCountdownActive;
		private bool rewardGiven = false;
		private bool goalReached = false;

		/// <summary>
		/// Can be run from the editor's context menu. It collects every Track under the "Tracks"
		/// child and links each one back to this logic.
		/// </summary>
		[ContextMenu("Load Race Data")]
		public void LoadRaceData()
		{
			Transform tracksParent = transform.FindChild("Tracks");
			if(tracksParent)
			{
				tracks = tracksParent.GetComponentsInChildren<Track>();
				foreach (Track track in tracks)
				{
					track.raceLogic = this;
					track.LoadTrackData();
				}
			}
		}

		/// <summary>
		/// If the room is marked custom-full, the client disconnects and returns before any
		/// subscription or state setup. The GUI must be ready before the Decide calls, because they
		/// show countdowns and panels.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			if (Manager.Instance.networkRooms.GetCustomFull ())
			{
				Manager.Instance.connection.Disconnect(DisconnectionCause.DisconnectBecauseOfRoomIsFull);
				return;
			}

			playersByFinishTime = new SortedDictionary<double, NetworkPlayer>();
			playerRanking = new List<NetworkPlayer>();

			//Asignar componentes
			yourPlayer = Manager.Instance.networkManager.player;
			yourPosition = 0;

			//Obtener gui y activarla
			InitGUILogic();

			Manager.Instance.networkManager.OnAIMRoomPropertiesChanged += OnRoomPropertiesChanged;
			Manager.Instance.networkManager.OnAIMPlayerPropertiesChanged += OnPlayerPropertiesChanged;
			Manager.Instance.networkManager.OnAIMMasterClientSwitched += OnMasterClientChanged;

			// Adopts the phase already stored in the room, so a late joiner starts from where the
			// others are.
			currentPhase = (MiniGamePhase)Manager.Instance.networkRooms.GetGameStatus();

			DecideWhatToDoOnJoined();
			DecideWhatToDoOnPlayerCountChanged();
			// Applies spectator layers to cars that existed before this client joined.
			UpdatePlayersCarsOnAwake();
		}

		void InitGUILogic()
		{
			Transform gui = Manager.Instance.guiGameLogic.miniGamesParent.FindChild(GUILOGIC_NAME);
			guiLogic = gui.GetComponent<GUIRacingMiniGameLogic>();
			guiLogic.gameObject.SetActive(true);
		}

		/// <summary>
		/// A master joining an empty room opens Waiting. Any joiner during Waiting or ShowingAds
		/// becomes ready and reruns the phase locally. In ShowingAds, a room with no ready player
		/// causes a disconnect. Joiners in any other phase watch as spectators.
		/// </summary>
		void DecideWhatToDoOnJoined()
		{
			if (yourPlayer.isMaster && currentPhase == MiniGamePhase.None)
			{
				yourPlayer.isReady = true;
				ChangePhase(MiniGamePhase.Waiting);
			}
			else if (currentPhase == MiniGamePhase.Waiting)
			{
				yourPlayer.isReady = true;
				ChangePhase(currentPhase);
			}
			else if (currentPhase == MiniGamePhase.ShowingAds)
			{
				if (playersReadyCount == 0)
				{
					Manager.Instance.connection.Disconnect(DisconnectionCause.DisconnectBecauseOfRoomIsFull);
					return;
				}
				yourPlayer.isReady = true;
				ChangePhase(currentPhase);
			}
			else if (currentPhase != MiniGamePhase.Waiting)
			{
				yourPlayer.isReady = false;
				yourPlayer.isSpectator = true;
				ChangePhase(currentPhase);
				if (currentPhase == MiniGamePhase.Finishing)
				{
					if (!finalCountdownActive)
					{
						// When the phase is Finishing, ChangePhase has already started
						// FinalCountdown through Finish, so the flag check stops a second copy.
						StartCoroutine("FinalCountdown");
					}
				}
			}
		}

		/// <summary>
		/// Runs whenever a player joins, leaves, or changes ready state. Example: in Waiting, going
		/// from 1 to 2 ready players starts the countdown, and dropping back to 1 cancels it.
		/// </summary>
		void DecideWhatToDoOnPlayerCountChanged()
		{
			if (yourPlayer.isMaster)
				CheckCustomFull();

			if (currentPhase == MiniGamePhase.Waiting)
			{
				if (playersReadyCount > 1)
				{
					if (!waitingCountdownActive)
					{
						StartCoroutine("WaitingCountdown");
					}
				}
				else if (playersReadyCount <= 1)
				{
					if (waitingCountdownActive)
					{
						waitingCountdownActive = false;
					}
					guiLogic.ShowWaitingForPlayers();
				}
			}
			else if(currentPhase == MiniGamePhase.Running)
			{
				if (playersReadyCount == 0)
				{
					ChangePhase(MiniGamePhase.Waiting);
				}
			}
			else if (currentPhase == MiniGamePhase.ShowingAds)
			{
				if (yourPlayer.isMaster)
					SendFixedCountdownTimestamp(currentServerTimestamp);

				// Ends the ad break early once four players are ready or every player in the room
				// is ready.
				if (playersReadyCount == MAX_REAL_PLAYER_COUNT || playersReadyCount == playerCount)
					ChangePhase(MiniGamePhase.Waiting);
			}
		}

		void UpdatePlayersCarsOnAwake()
		{
			foreach(NetworkPlayer nPlayer in Manager.Instance.networkGame.carsByPlayers.Keys)
			{
				OnNewCarInstantiated(Manager.Instance.networkGame.carsByPlayers[nPlayer].gameObject, nPlayer);
			}
		}

		/// <summary>
		/// For the local player, this toggles the GUI and the collision between the Car and
		/// Spectator layers, and adds or removes the Spectator layer on the fixed cameras;
		/// RemoteCar stays visible in both cases. For a remote player, it moves that car's exterior
		/// and collider between the RemoteCar and Spectator layers.
		/// </summary>
		void SetPlayerAsSpectator(NetworkPlayer player, bool spectator)
		{
			if (player.isLocal)
			{
				if (spectator)
				{
					guiLogic.ShowSpectatorMode();
				}
				else
				{
					guiLogic.HideSpectatorMode();
				}
				Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Car"),LayerMask.NameToLayer("Spectator"), !spectator);

				Camera[] fixedCams = Manager.Instance.gameLogic.currentCar.GetComponent<CarCameras>().FixedCameras;
				for (int i = 0; i < fixedCams.Length; i++)
				{
					if(fixedCams[i])
					{
						if (spectator)
						{
							int camMask = LayerMask.GetMask("RemoteCar", "Spectator");
							fixedCams[i].cullingMask |= camMask;
						}
						else
						{
							int camMask = ~LayerMask.GetMask("Spectator");
							fixedCams[i].cullingMask &= camMask;
							camMask = LayerMask.GetMask("RemoteCar");
							fixedCams[i].cullingMask |= camMask;
						}
					}
				}
			}
			else
			{
				CarVisuals visuals = Manager.Instance.networkGame.carsByPlayers[player].GetComponent<CarVisuals>();
				if (spectator)
				{
					ReplaceLayerHierarchically(visuals.exteriorRoot.transform, "RemoteCar", "Spectator");
					visuals.colliderBase.gameObject.layer = LayerMask.NameToLayer("Spectator");

					// A remote spectator's markers are visible only when the local player is also
					// spectating.
					bool showMarkers = yourPlayer.isSpectator;
					visuals.nameMarker.SetActive(showMarkers);
					visuals.iconMarker.SetActive(showMarkers);
				}
				else
				{
					ReplaceLayerHierarchically(visuals.exteriorRoot.transform, "Spectator", "RemoteCar");
					visuals.colliderBase.gameObject.layer = LayerMask.NameToLayer("RemoteCar");

					visuals.nameMarker.SetActive(true);
					visuals.iconMarker.SetActive(false);
				}
			}
		}

		#region COUNTDOWNS
		/// <summary>
		/// The remaining time is recomputed each frame from network time. Example: with the
		/// timestamp at 100.0 and the time now 105.5, the remaining time is 4.5, so 4 is shown.
		/// Clearing the flag elsewhere sends the loop into the cancelled branch.
		/// </summary>
		private IEnumerator WaitingCountdown()
		{
			if (!waitingCountdownActive)
			{
				Debug.Log("Intento WaitingCountdown con exito");
				waitingCountdownActive = true;
				currentServerTimestamp = PhotonNetwork.time;
				if (yourPlayer.isMaster)
				{
					SendFixedCountdownTimestamp(currentServerTimestamp);
				}
				float countdown = COUNTDOWN_WAITING - (float)(PhotonNetwork.time - currentServerTimestamp);
				while (countdown > 1 && waitingCountdownActive)
				{
					countdown = COUNTDOWN_WAITING - (float)(PhotonNetwork.time - currentServerTimestamp);
					guiLogic.SetWaitCountdown((int)countdown);
					yield return null;
				}

				if (waitingCountdownActive)
				{
					Debug.Log("WaitingCountdown finalizada");
					waitingCountdownActive = false;
					// Moves to Preparing only if more than one player is still in the room when
					// the countdown ends.
					if (playerCount > 1)
					{
						ChangePhase(MiniGamePhase.Preparing);
					}
				}
				else
				{
					Debug.Log("WaitingCountdown cancelada");
				}
				guiLogic.HideWaitCountdown();
			}
			else
			{
				Debug.Log("Intento WaitingCountdown fallido");
			}
		}

		private IEnumerator StartCountdown()
		{
			if (!startCountdownActive)
			{
				Debug.Log("Intento StartCountdown con exito");
				startCountdownActive = true;
				currentServerTimestamp = PhotonNetwork.time;
				if (yourPlayer.isMaster)
				{
					SendFixedCountdownTimestamp(currentServerTimestamp);
				}
				// Starts at 4 so the display reads 3, 2, 1 and then 0. Example: 0.5 s after the
				// start, the value is 3.5 and 3 is shown.
				float startCountdown = COUNTDOWN_START + 1;
				while (startCountdown > 1 && startCountdownActive)
				{
					startCountdown = COUNTDOWN_START + 1 - (float)(PhotonNetwork.time - currentServerTimestamp);
					guiLogic.SetStartCountdown((int)startCountdown);
					yield return null;
				}
				if (startCountdownActive)
				{
					Debug.Log("StartCountdown finalizada");
					startCountdownActive = false;
					guiLogic.SetStartCountdown(0);
					ChangePhase(MiniGamePhase.Running);
					yield return new WaitForSeconds(1);
				}
				else
				{
					Debug.Log("StartCountdown cancelada");
				}
				guiLogic.HideStartCountdown();
			}
			else
			{
				Debug.Log("Intento StartCountdown fallido");
			}
		}

		private IEnumerator FinalCountdown()
		{
			if (!finalCountdownActive)
			{
				Debug.Log("Intento FinalCountdown con exito");
				finalCountdownActive = true;
				currentServerTimestamp = PhotonNetwork.time;
				if (yourPlayer.isMaster)
				{
					SendFixedCountdownTimestamp(currentServerTimestamp);
				}
				float finalCountdown = COUNTDOWN_FINAL - (float)(PhotonNetwork.time - currentServerTimestamp);
				while (finalCountdown > 1 && finalCountdownActive)
				{
					finalCountdown = COUNTDOWN_FINAL - (float)(PhotonNetwork.time - currentServerTimestamp);
					// A local player who already finished sees this countdown as the reset timer;
					// everyone else sees it as the time left to finish.
					if (!finished)
						guiLogic.SetFinalCountdown((int)finalCountdown);
					else
						guiLogic.SetResetCountdown((int)finalCountdown);
					yield return null;
				}
				if (finalCountdownActive)
				{
					Debug.Log("FinalCountdown finalizada");
					finalCountdownActive = false;
					// Marks the player not ready before the ad break, which sends them down
					// ShowAd's ad path. The reward uses yourPosition, which is 0 and pays nothing
					// if the player never finished.
					yourPlayer.isReady = false;
					GiveReward(yourPosition);
					yield return new WaitForSeconds(1);
					ChangePhase(MiniGamePhase.ShowingAds);
				}
				else
				{
					Debug.Log("FinalCountdown cancelada");
				}

				guiLogic.HideFinalCountdown();
				guiLogic.HideFinalResultPanel();
			}
			else
			{
				Debug.Log("Intento FinalCountdown fallido");
			}
		}

		/// <summary>
		/// Counts from the timestamp that ShowAd stored instead of taking a new one; the master
		/// sends that same value out again.
		/// </summary>
		private IEnumerator ResetCountdown()
		{
			if (!resetCountdownActive)
			{
				Debug.Log("Intento ResetCountdown con exito");
				resetCountdownActive = true;
				if (yourPlayer.isMaster)
				{
					SendFixedCountdownTimestamp(currentServerTimestamp);
				}
				float resetCountdown = COUNTDOWN_RESET - (float) (PhotonNetwork.time - currentServerTimestamp);
				while (resetCountdown > 1 && resetCountdownActive)
				{
					resetCountdown = COUNTDOWN_RESET - (float)(PhotonNetwork.time - currentServerTimestamp);
					guiLogic.SetFinalCountdown((int)resetCountdown);
					yield return null;
				}
				if (resetCountdownActive)
				{
					Debug.Log("ResetCountdown finalizada");
					resetCountdownActive = false;
					if (yourPlayer.isMaster)
					{
						// When some players in the room are not ready, the master clears the
						// custom-full flag so new players can join.
						if (playerCount > playersReadyCount)
							Manager.Instance.networkRooms.SetCustomFull(false);
					}
					ChangePhase(MiniGamePhase.Waiting);
				}
				else
				{
					Debug.Log("ResetCountdown cancelada");
				}

				guiLogic.HideFinalCountdown();
			}
			else
			{
				Debug.Log("Intento ResetCountdown fallido");
			}
		}
		#endregion

		#region PHASES
		/// <summary>
		/// Clears all four countdown flags before running the new phase's setup. Any countdown that
		/// setup starts sets its own flag again, and every older countdown loop ends as cancelled.
		/// Only the master publishes the phase to the room.
		/// </summary>
		private void ChangePhase(MiniGamePhase newPhase)
		{
			waitingCountdownActive = false;
			startCountdownActive = false;
			finalCountdownActive = false;
			resetCountdownActive = false;

			switch (newPhase)
			{
				case MiniGamePhase.None:
					Debug.LogError("Se eligió cambiar a Fase None");
					break;
				case MiniGamePhase.Waiting:
					ResetGame();
					break;
				case MiniGamePhase.Preparing:
					PrepareCarsToStart();
					break;
				case MiniGamePhase.Running:
					StartGame();
					break;
				case MiniGamePhase.Finishing:
					Finish();
					break;
				case MiniGamePhase.ShowingAds:
					ShowAd();
					break;
				default:
					break;
			}
			currentPhase = newPhase;

			if (yourPlayer.isMaster)
			{
				Manager.Instance.networkRooms.SetGameStatus((byte)newPhase);
			}
		}

		/// <summary>
		/// An index that is negative or out of range picks a random track. Example: with 3 tracks,
		/// Random.Range(0, 3) returns 0, 1 or 2. The choice is published as a byte room property.
		/// </summary>
		void SelectNextTrack(int index = -1)
		{
			int newIndex = 0;
			if (index < 0 || index >= tracks.Length)
			{
				newIndex = Random.Range(0, tracks.Length);
			}
			else
			{
				newIndex = index;
			}
			selectedTrack = newIndex;
			Manager.Instance.networkRooms.SetTrackSelected((byte)newIndex);
		}

		public void SetTargetForWaypointArrow(Transform newTarget = null)
		{
			guiLogic.currentTargetArrowTransform = newTarget;
			// A null target converts to false, which hides the arrow.
			guiLogic.arrowIsActive = guiLogic.currentTargetArrowTransform;
			guiLogic.wayPointArrow.gameObject.SetActive(guiLogic.arrowIsActive);
		}
		#endregion

		#region RPC Calls
		[RPC]
		void RPC_SendFixedCountdownTimestamp(double fixedTimestamp)
		{
			currentServerTimestamp = fixedTimestamp;
		}

		void SendFixedCountdownTimestamp(double fixedTimestamp)
		{
			// Sent to all clients, including the sender, so the master's own value also passes
			// through the RPC.
			networkView.RPC("RPC_SendFixedCountdownTimestamp", PhotonTargets.All, fixedTimestamp);
		}
		#endregion

		#region WINNING / RANKING / REWARDING
		/// <summary>
		/// The goalReached flag makes sure each round sends only one finish RPC. That RPC carries
		/// the local network time as the finish time.
		/// </summary>
		public void GoalReached()
		{
			if (!goalReached)
			{
				goalReached = true;
				finished = true;

				guiLogic.ShowFinalResultPanel();
				tracks[selectedTrack].DisableTrack();
				networkView.RPC("RPC_GoalReached", PhotonTargets.All, PhotonNetwork.time);
			}
		}

		/// <summary>
		/// The first finish to arrive moves every client to Finishing and announces the winner to
		/// the other players. Later finishes are only added to the ranking.
		/// </summary>
		[RPC]
		void RPC_GoalReached(double timestamp, PhotonMessageInfo info)
		{
			NetworkPlayer playerThatWon = new NetworkPlayer(info.sender);
			if (!hasWinner)
			{
				hasWinner = true;
				if (!playerThatWon.isLocal)
				{
					guiLogic.ShowPlayerWon(playerThatWon.name);
				}
				RegisterPlayerScore(playerThatWon, timestamp);
				ChangePhase(MiniGamePhase.Finishing);
			}
			else
			{
				RegisterPlayerScore(playerThatWon, timestamp);
			}
		}

		/// <summary>
		/// Equal finish times are split by adding 0.001 to the later one. The ranking is rebuilt in
		/// ascending time order. Example: A at 200.4 and B at 201.1 give the ranking [A, B]; if B
		/// is local, yourPosition is 2 and the reward is 30.
		/// </summary>
		void RegisterPlayerScore(NetworkPlayer player, double score)
		{
			if (playersByFinishTime.ContainsKey(score))
			{
				playersByFinishTime.Add(score + 0.001, player);
			}
			else
			{
				playersByFinishTime.Add(score, player);
			}
			playerRanking.Clear();
			foreach(double key in playersByFinishTime.Keys)
			{
				playerRanking.Add(playersByFinishTime[key]);
			}

			if(player.isLocal)
			{
				yourPosition = playerRanking.IndexOf(player)+1;
				guiLogic.SetFinalResultTextData(yourPosition, CalculateReward(yourPosition));
			}
			if (guiLogic.pnFinalResults.gameObject.activeSelf)
				guiLogic.SetRankingData(playerRanking);
		}

		/// <summary>
		/// Position 0 means the player did not finish and pays 0. Positions 4 and above all pay
		/// REWARD_FOURTH_OR_LOWER.
		/// </summary>
		int CalculateReward(int position)
		{
			if (position == 0)
				return 0;

			if (position == 1)
			{
				return REWARD_FIRST;
			}
			else if (position == 2)
			{
				return REWARD_SECOND;
			}
			else if (position == 3)
			{
				return REWARD_THIRTH;
			}
			else
			{
				return REWARD_FOURTH_OR_LOWER;
			}
		}

		void GiveReward(int position)
		{
			// Pays at most once per round; ResetGame clears the flag.
			if (!rewardGiven)
			{
				RewardCredit reward = new RewardCredit(CalculateReward(position));
				reward.GiveReward();
				rewardGiven = true;
			}
		}

		/// <summary>
		/// Sorts car transforms by PhotonView owner id in ascending order. Null or destroyed
		/// entries count as int.MaxValue, so they end up last.
		/// </summary>
		protected class ComparableByOwnerID : IComparer<Transform>{
			public int Compare(Transform x, Transform y)
			{
				if (!x && !y){
					return 0;
				}else if(!x){
					return int.MaxValue.CompareTo(y.GetComponent<PhotonView>().ownerId);
				}else if(!y){
					return x.GetComponent<PhotonView>().ownerId.CompareTo(int.MaxValue);
				}else{
					return x.GetComponent<PhotonView>().ownerId.CompareTo(y.GetComponent<PhotonView>().ownerId);
				}
			}
		}
		#endregion

		/// <summary>
		/// Example: 3 ready players plus 1 spectator make 4, so the room is marked full; the flag
		/// is written only when it changes. This is skipped during ShowingAds, because ShowAd holds
		/// the room full for the whole break.
		/// </summary>
		private void CheckCustomFull()
		{
			if (currentPhase != MiniGamePhase.ShowingAds)
			{
				Debug.Log("CHECK CFULL " + playersReadyCount + " + " + spectatorsCount + " >= " + MAX_REAL_PLAYER_COUNT + " && " + !Manager.Instance.networkRooms.GetCustomFull());
				if (playersReadyCount + spectatorsCount >= MAX_REAL_PLAYER_COUNT && !Manager.Instance.networkRooms.GetCustomFull())
				{
					Manager.Instance.networkRooms.SetCustomFull(true);
				}
				else if (playersReadyCount + spectatorsCount < MAX_REAL_PLAYER_COUNT && Manager.Instance.networkRooms.GetCustomFull())
				{
					Manager.Instance.networkRooms.SetCustomFull(false);
				}
			}
		}

		#region GAME PHASES
		/// <summary>
		/// Clears all per-round state and disables every track. It turns car collisions back on
		/// after StartGame and Finish switched them off. The master chooses the next track; other
		/// clients read the one already stored in the room.
		/// </summary>
		protected override void ResetGame()
		{
			base.ResetGame();
			Debug.Log ("Fase Waiting");
			if (yourPlayer.isSpectator)
				yourPlayer.isSpectator = false;
			if (!yourPlayer.isReady)
				yourPlayer.isReady = true;
			finished = false;
			hasWinner = false;
			rewardGiven = false;
			goalReached = false;
			yourPosition = 0;
			playerRanking.Clear();
			playersByFinishTime.Clear();

			foreach (Track track in tracks)
			{
				track.DisableTrack();
			}

			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Car"), LayerMask.NameToLayer("Car"), false);
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Car"), LayerMask.NameToLayer("RemoteCar"), false);

			if (playersReadyCount > 1)
			{
				StartCoroutine("WaitingCountdown");
			}
			else
			{
				waitingCountdownActive = false;
				guiLogic.ShowWaitingForPlayers();
			}

			if (Manager.Instance.networkManager.player.isMaster)
			{
				SelectNextTrack();
				CheckCustomFull();
			}
			else
			{
				selectedTrack = Manager.Instance.networkRooms.GetSelectedTrack();
			}
		}

		/// <summary>
		/// Gathers the cars of ready players and sorts them by owner id. playerCars[j] is then
		/// placed at spawnPoints[j] with its velocity cleared. The local car stays locked until
		/// StartGame.
		/// </summary>
		protected override void PrepareCarsToStart()
		{
			base.PrepareCarsToStart();
			Debug.Log ("Fase Prepare");
			
			tracks[selectedTrack].PrepareTrack();

			Manager.Instance.gameLogic.currentCar.GetComponent<CarLogic>().LockXZMovements(true);
			Manager.Instance.gameLogic.currentCar.GetComponent<CarControl>().enabled = false;
			int i = 0;
			foreach (NetworkPlayer player in Manager.Instance.networkGame.carsByPlayers.Keys)
			{
				if (player.isReady)
				{
					playerCars[i] = Manager.Instance.networkGame.carsByPlayers[player];
					i++;
				}
			}

			System.Array.Sort(playerCars, new ComparableByOwnerID());

			for (int j = 0; j < playerCars.Length; j++)
			{
				if (playerCars[j])
				{
					playerCars[j].position = spawnPoints[j].position;
					playerCars[j].rotation = spawnPoints[j].rotation;
					if (playerCars[j].rigidbody)
					{
						playerCars[j].rigidbody.velocity = Vector3.zero;
						playerCars[j].rigidbody.angularVelocity = Vector3.zero;
					}
				}
			}

			// Spectators never run the start countdown, so they enter Running only through the
			// room phase change.
			if(!yourPlayer.isSpectator)
				StartCoroutine("StartCountdown");
		}

		protected override void StartGame()
		{
			base.StartGame();
			Debug.Log ("Fase Start");
			// Cars do not collide with each other while the race runs.
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Car"), LayerMask.NameToLayer("Car"), true);
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Car"), LayerMask.NameToLayer("RemoteCar"), true);

			if (!yourPlayer.isSpectator)
			{
				Manager.Instance.gameLogic.currentCar.GetComponent<CarLogic>().LockXZMovements(false);
				Manager.Instance.gameLogic.currentCar.GetComponent<CarControl>().enabled = true;
				tracks[selectedTrack].StartTrack();
			}
		}

		protected override void Finish()
		{
			base.Finish();
			Debug.Log("Fase Finish");
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Car"), LayerMask.NameToLayer("Car"), true);
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Car"), LayerMask.NameToLayer("RemoteCar"), true);
 			// The ten-second window in which the remaining players can still finish.
 			StartCoroutine("FinalCountdown");
		}

		void ShowAd()
		{
			Debug.Log ("Fase ShowingAd");
			// The master closes the room for the break. The outgoing commands are flushed right
			// away, so that change is sent at once.
			if (yourPlayer.isMaster)
			{
				Manager.Instance.networkRooms.SetCustomFull(true);
			}
			tracks[selectedTrack].DisableTrack();
			currentServerTimestamp = PhotonNetwork.time;
			PhotonNetwork.SendOutgoingCommands();

			// Players who raced were set not ready by FinalCountdown, so they see the ad. A player
			// who joined during the break is ready and goes straight to the reset countdown.
			if(yourPlayer.isReady)
			{
				StartCoroutine("ResetCountdown");
			}
			else
			{
				// The break's interstitial comes from the Ads scheduler, which shows none when ads
				// are disabled or too soon.
				Manager.Instance.ads.ShowAdmobOrHeyzap(false, true, true);
				StartCoroutine("WaitForTheAdToEnd");
			}
		}

		IEnumerator WaitForTheAdToEnd()
		{
			// A shown ad holds the time still until Manager.AdsEnded gives it back.
			do
			{
				yield return null;
			}
			while (Time.timeScale == 0f);
			OnAdEnded();
		}
		#endregion GAME PHASES

		void ReplaceLayerHierarchically(Transform parentTransform, string previousLayerName, string newLayerName)
		{
			for (int i = 0; i < parentTransform.transform.childCount; i++)
			{
				Transform childTransform = parentTransform.GetChild(i);
				if (LayerMask.LayerToName(childTransform.gameObject.layer).Equals(previousLayerName))
				{
					childTransform.gameObject.layer = LayerMask.NameToLayer(newLayerName);
				}
				ReplaceLayerHierarchically(childTransform, previousLayerName, newLayerName);
			}
		}

		/// <summary>
		/// Sets the player not ready first, then waits one frame so ready flags from other players
		/// can arrive before the checks that follow.
		/// </summary>
		void OnAdEnded()
		{
			if (yourPlayer.isReady)
			{
				Debug.Log ("Este jugador ha vuelto del anuncio y estaba a ready.");
				yourPlayer.isReady = false;
			}
			StartCoroutine("WaitOneFrameToReceiveDelayedNetworkDataAndDoOnAdEnded");
		}

		IEnumerator WaitOneFrameToReceiveDelayedNetworkDataAndDoOnAdEnded()
		{
			yield return null;
			// If four players became ready during the break, no racing slot is left and this
			// client disconnects.
			if (playersReadyCount >= MAX_REAL_PLAYER_COUNT)
			{
				Manager.Instance.connection.Disconnect(DisconnectionCause.DisconnectBecauseOfRoomIsFull);
			}
			else
			{
				if(!yourPlayer.isReady)
					yourPlayer.isReady = true;
				// When this player is the only ready one, it becomes master and reopens the room
				// if fewer than four players are present.
				if (playersReadyCount == 1)
				{
					PhotonNetwork.SetMasterClient(yourPlayer.player);
					if (playerCount < MAX_REAL_PLAYER_COUNT)
						Manager.Instance.networkRooms.SetCustomFull(false);
				}
				StartCoroutine("ResetCountdown");
			}
		}

		protected override void OnNewPlayerJoin(NetworkPlayer player)
		{
			base.OnNewPlayerJoin(player);

			DecideWhatToDoOnPlayerCountChanged();
		}

		protected override void OnPlayerLeft(NetworkPlayer player)
		{
			base.OnPlayerLeft(player);

			DecideWhatToDoOnPlayerCountChanged();
		}

		protected override void OnNewCarInstantiated(GameObject car, NetworkPlayer owner)
		{
			base.OnNewCarInstantiated(car, owner);

			if (yourPlayer.isMaster && !owner.isLocal && someCountdownIsActive)
			{
				SendFixedCountdownTimestamp(currentServerTimestamp);
			}

			if (owner.isSpectator)
			{
				SetPlayerAsSpectator(owner, owner.isSpectator);
			}
		}

		/// <summary>
		/// If the room moved to Preparing while this client, not ready, was still in the ad break,
		/// the race started without it and it disconnects. A client in ShowingAds that is not ready
		/// ignores phase changes until it returns.
		/// </summary>
		void OnRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
		{
			bool phaseChanged = propertiesThatChanged.ContainsKey(NetworkRooms.ROOMPROP_GAMESTATUS);
			bool trackChanged = propertiesThatChanged.ContainsKey(NetworkRooms.ROOMPROP_TRACK);

			if (phaseChanged)
			{
				MiniGamePhase newPhase = (MiniGamePhase)Manager.Instance.networkRooms.GetGameStatus();
				if (newPhase == MiniGamePhase.Preparing && currentPhase == MiniGamePhase.ShowingAds)
				{
					if (!yourPlayer.isReady)
					{
						Manager.Instance.connection.Disconnect(DisconnectionCause.DisconnectBecauseOfRoomIsFull);
					}
				}

				if (newPhase != currentPhase)
				{
					if (currentPhase != MiniGamePhase.ShowingAds || yourPlayer.isReady)
					{
						ChangePhase(newPhase);
					}
				}
			}

			if (trackChanged)
			{
				selectedTrack = Manager.Instance.networkRooms.GetSelectedTrack();
			}
		}

		/// <summary>
		/// A newly promoted master writes its own phase into the room if the stored phase differs
		/// from it.
		/// </summary>
		void OnMasterClientChanged(NetworkPlayer player)
		{
			if (player.isLocal)
			{
				if (currentPhase != (MiniGamePhase)Manager.Instance.networkRooms.GetGameStatus())
				{
					Manager.Instance.networkRooms.SetGameStatus((byte)currentPhase);
				}
			}
		}

		/// <summary>
		/// The array holds the PhotonPlayer at index 0 and the table of changed properties at index
		/// 1.
		/// </summary>
		void OnPlayerPropertiesChanged(object[] codeAndMsg)
		{
			NetworkPlayer player = new NetworkPlayer((PhotonPlayer)codeAndMsg[0]);
			ExitGames.Client.Photon.Hashtable hash = codeAndMsg[1] as ExitGames.Client.Photon.Hashtable;
			bool spectatorChanged = hash.ContainsKey(NetworkPlayer.PLAYERPROP_SPECTATOR);
			bool readyChanged = hash.ContainsKey(NetworkPlayer.PLAYERPROP_READY);

			if (spectatorChanged)
			{
				SetPlayerAsSpectator(player, player.isSpectator);
				if (yourPlayer.isMaster)
					CheckCustomFull();
			}

			if (readyChanged)
			{
				DecideWhatToDoOnPlayerCountChanged();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Unsubscribes only while the manager instance is still present.
			if (Manager.Instance)
			{
				Manager.Instance.networkManager.OnAIMPlayerPropertiesChanged -= OnPlayerPropertiesChanged;
				Manager.Instance.networkManager.OnAIMRoomPropertiesChanged -= OnRoomPropertiesChanged;
				Manager.Instance.networkManager.OnAIMMasterClientSwitched -= OnMasterClientChanged;
			}
		}
	}
}
