/*
 * Tests for multiplayer that reach the lobby through the menu's connecting panel and then play in
 * a game scene built in code, with PhotonStandIn standing in for the network. MultiplayerTest
 * extends the menu and game scene setups: BootToMultiplayerMenu adds the network car and link
 * prefabs, registers a game scene with the chat, spawns, zone and persistent info the network game
 * looks up, and waits until the lobby panel shows. StartMultiplayerGame continues into a room and
 * the game scene. RemoteCarArrives and Bob fake a remote client's player and car so tests can
 * check how remote cars, chat, friends and reconnection data behave. Most waits use Host.RunUntil
 * with a step limit, so a stuck flow fails the assert instead of hanging.
 */
using GaldaRa.Network;
using UnityEngine;
using Xunit;

/// <summary>
/// Multiplayer on the Photon stand-in: connecting from the menu, the rooms, and the network game in
/// the game scene with the player's car and a remote player's.
/// </summary>
public abstract class MultiplayerTest : GameSceneTest
{
	/// <summary>
	/// The player's car prefab, given the network components that the network game instantiates
	/// from.
	/// </summary>
	private GameObject carPrefab;
	/// <summary>
	/// The single spawn point, at (-30, 0, 60); the first test expects the player's car to start
	/// exactly there.
	/// </summary>
	protected Transform spawn;

	/// <summary>
	/// The menu with its connecting panel, the network car prefabs in Resources and a game scene
	/// with the parts the network game looks up.
	/// </summary>
	protected void BootToMultiplayerMenu(System.Action addToScene = null, GUIMenuButton.MenuButtonFunction button = GUIMenuButton.MenuButtonFunction.GoToConnectingToMultiplayerModePanel)
	{
		BootToTestMenu();
		carPrefab = PlayerCarPrefab();
		// NetworkCarInitializer is on the prefab only; the first test expects it to be gone from
		// the instantiated local car.
		carPrefab.AddComponent<PhotonView>();
		carPrefab.AddComponent<NetworkCarInitializer>();
		CarVisuals visuals = carPrefab.GetComponent<CarVisuals>();
		visuals.interiorRoot = GameStart.Child(carPrefab, "interior");
		visuals.exteriorRoot = GameStart.Child(carPrefab, "exterior");
		visuals.colliderBase = visuals.exteriorRoot.AddComponent<BoxCollider>();
		GameObject link = Host.CreatePrefab("NetworkCarInstantiater");
		link.AddComponent<PhotonView>();
		link.AddComponent<NetworkCarInstantiater>();
		Host.RegisterAsset("NetworkCarInstantiater", link);
		// The builder runs each time the game scene loads, so every load gets new chat, spawn,
		// zone and persistent objects.
		RegisterGameScene(delegate
		{
			GameObject.Find("MainCamera").AddComponent<VehicleCamera>();
			ChatPanel chat = gui.pnChat.gameObject.AddComponent<ChatPanel>();
			Wire(chat);
			chat.inputNewMessage.label = GameStart.Child(chat.inputNewMessage.gameObject, "label").AddComponent<UILabel>();
			GameObject spawns = new GameObject("RandomSpawns");
			spawn = GameStart.Child(spawns, "spawn1").transform;
			spawn.position = new Vector3(-30f, 0f, 60f);
			spawns.AddComponent<RandomSpawns>().spawns = new[] { spawn };
			new GameObject("Zone").AddComponent<InfoZone>().infoWorkshopArray = new InfoWorkshop[0];
			GamePersistentInfo persistent = new GameObject("GamePersistentInfo").AddComponent<GamePersistentInfo>();
			persistent.collectablesAllZones = GameStart.Child(persistent.gameObject, "collectables");
			// Empty arrays give the game scene a network bounds list and a workshop list with no
			// entries.
			persistent.networkBounds = new GameObject[0];
			// The GUI gets a camera, presumably for the markers that place themselves on screen.
			gui.gameObject.AddComponent<Camera>();
			AchievementTests.AchievementsList(gui.pnAchievements);
			if (addToScene != null)
			{
				addToScene();
			}
		});
		// The connecting panel component is added after boot and must be added again after any
		// menu reload, as the lost connection test does.
		Wire(panels["pnConnecting"].AddComponent<ConnectToMultiplayeModePanel>());
		// One frame lets the new panel's Start run before it is used.
		Host.Frame();
		Press(button);
		// Allows up to 30 steps for connecting to the server and joining the lobby.
		Assert.True(Host.RunUntil(() => Shown("pnMultiplayer"), 30));
	}

	/// <summary>
	/// The lobby's own panel, with the friend entry that its list is made of.
	/// </summary>
	protected MultiplayerPanel Lobby()
	{
		// The friend entry prefab is what the lobby's grid is filled with, one entry per listed
		// friend.
		GameObject entryPrefab = Host.CreatePrefab("friendEntry");
		entryPrefab.AddComponent<UISprite>();
		Wire(entryPrefab.AddComponent<FriendEntry>());
		// The UIPanel comes before MultiplayerPanel, which may need it when it wakes.
		panels["pnMultiplayer"].AddComponent<UIPanel>();
		MultiplayerPanel lobby = panels["pnMultiplayer"].AddComponent<MultiplayerPanel>();
		lobby.friendEntryPrefab = entryPrefab;
		Wire(lobby);
		// One frame lets the lobby's Start run before the test uses it.
		Host.Frame();
		return lobby;
	}

	/// <summary>
	/// A tap on an NGUI button that the scene points at a method.
	/// </summary>
	protected static void Click(UIButton button, MonoBehaviour target, string method)
	{
		// Each call adds another delegate, so clicking the same button twice through this helper
		// calls the method twice on the second click.
		button.onClick.Add(new EventDelegate(target, method));
		button.SendMessage("OnClick");
	}

	/// <summary>
	/// The mini game and target room are set before Play because Play reads them when it searches
	/// for or joins a room; a null room leaves no target.
	/// </summary>
	protected void StartMultiplayerGame(System.Action addToScene = null, GaldaRa.Network.Minigames.MiniGameLogic.MiniGameType miniGame = GaldaRa.Network.Minigames.MiniGameLogic.MiniGameType.None, string room = null)
	{
		BootToMultiplayerMenu(addToScene);
		Manager.Instance.networkGame.miniGameSelected = miniGame;
		Manager.Instance.networkRooms.targetRoom = room;
		Manager.Instance.networkRooms.Play();
		// Waits up to 30 steps for the room join and the game scene load, then lets the network
		// game spawn the car.
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 30));
		Host.Run(5);
	}

	/// <summary>
	/// The radar, name and race icon markers that a remote car puts up.
	/// </summary>
	protected static void RegisterMarkers()
	{
		// The markers are registered as assets by name, presumably so the network game loads them
		// when a remote car arrives; tests that need them call this before the car arrives.
		GameObject radarMarker = Host.CreatePrefab("Marker");
		radarMarker.AddComponent<UITexture>();
		Host.RegisterAsset("Marker", radarMarker);
		foreach (string name in new[] { "PlayerNameMarker", "PlayerIconMarker" })
		{
			GameObject marker = Host.CreatePrefab(name);
			marker.AddComponent<UILabel>();
			marker.AddComponent<UIFollowTarget>();
			Host.RegisterAsset(name, marker);
		}
	}

	/// <summary>
	/// The remote player's client instantiates his link object and sends its car to everyone.
	/// </summary>
	protected static GameObject RemoteCarArrives(PhotonPlayer player)
	{
		// View ids belonging to a player are the player id times MAX_VIEW_IDS plus a small number:
		// 1 for the link object and 2 for its car. For example, with a MAX_VIEW_IDS of 1000,
		// player 2 gets views 2001 and 2002.
		PhotonView linkView = Resources.Load<GameObject>("NetworkCarInstantiater").GetComponent<PhotonView>();
		linkView.viewID = player.ID * PhotonNetwork.MAX_VIEW_IDS + 1;
		GameObject link = (GameObject)Object.Instantiate(linkView.gameObject);
		// The id is set on the prefab only for the Instantiate above, then cleared so later copies
		// of the prefab do not get the same view id.
		linkView.viewID = 0;
		// Delivers InstantiateCarEveryWhere on the link's view as if sent by the remote player,
		// with the car prefab, a spawn at (5, 0, 5), the car's view id and its owner.
		PhotonStandIn.ReceiveRpc(link.GetComponent<PhotonView>(), "InstantiateCarEveryWhere", player, GameStart.CAR_PREFAB, new Vector3(5f, 0f, 5f), Quaternion.identity, player.ID * PhotonNetwork.MAX_VIEW_IDS + 2, player);
		Host.Run(2);
		// Throws KeyNotFoundException if the network game did not register a car for the player
		// within the two steps.
		return Manager.Instance.networkGame.carsByPlayers[new NetworkPlayer(player)].gameObject;
	}

	protected static ExitGames.Client.Photon.Hashtable Bob()
	{
		// Properties of a remote player with a public name, a UPID and a colour of red (1, 0, 0,
		// 1). The remote car test checks that its body comes out Color.red.
		return new ExitGames.Client.Photon.Hashtable { { NetworkPlayer.PLAYERPROP_PUBLIC_NAME, "Bob" }, { NetworkPlayer.PLAYERPROP_UPID, "upidbob" }, { NetworkPlayer.PLAYERPROP_COLOR, new[] { 1f, 0f, 0f, 1f } } };
	}
}

public class MultiplayerTests : MultiplayerTest
{
	[Fact]
	public void PlayCreatesARoomAndStartsTheNetworkGameWithThePlayersNetworkCar()
	{
		int zoneBuilds = 0;
		// The zone scene is registered under index 5 and counts how often it is built; the test
		// expects exactly one build once the game starts in multiplayer.
		Host.RegisterScene(5, "Zone_City", delegate { zoneBuilds++; });
		BootToMultiplayerMenu(delegate
		{
			LevelZone zone = new GameObject("ZoneCity").AddComponent<LevelZone>();
			zone.nameSceneZone = "Zone_City";
			gameLogic.firstLevelZone = zone;
		});
		Assert.True(Manager.Instance.networkManager.inLobby);
		// The network manager's player carries the nickname, while the network player's name is
		// the UPID until a Facebook login replaces it.
		Assert.Equal(SettingsManager.GetPlayername(), Manager.Instance.networkManager.player.name);
		Assert.Equal(SettingsManager.GetUPID(), PhotonNetwork.player.name);

		Manager.Instance.networkRooms.Play();
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 30));
		Host.Run(5);
		Assert.Equal(Manager.GameMode.Multiplayer, Manager.Instance.gameMode);
		Assert.True(Manager.Instance.networkManager.inRoom);

		// The local car gets the synchronizer and the inactivity timeout, the chat shares that
		// same timeout, the initializer is removed, and the car is the only CarControl in the
		// scene.
		GameObject car = gameLogic.instantiatedCar;
		Assert.NotNull(car.GetComponent<NetworkCarSynchronizer>());
		Assert.NotNull(car.GetComponent<NetworkCarTimeout>());
		Assert.Same(car.GetComponent<NetworkCarTimeout>(), car.GetComponent<Chat>().carTimeout);
		Assert.Null(car.GetComponent<NetworkCarInitializer>());
		Assert.Equal(spawn.position, car.transform.position);
		Assert.Single(Object.FindObjectsOfType(typeof(CarControl)));
		Assert.True(car.GetComponent<CarControl>().enabled);
		// Multiplayer shows the network-only GUI elements and hides those meant for free mode.
		Assert.True(gui.exclusiveNetworkElements.activeSelf);
		Assert.False(gui.exclusiveFreeElements.activeSelf);
		Assert.Equal(1, zoneBuilds);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}

	[Fact]
	public void ARemoteFriendsCarArrivesWithoutPhysicsInItsColourWithMarkersAndLeavesWithThePlayer()
	{
		StartMultiplayerGame();
		RegisterMarkers();
		Manager.Instance.networkFriends.friends.Add(new Friend("upidbob", "Bob", false));

		PhotonPlayer bob = PhotonStandIn.AddRemotePlayer("upidbob", Bob());
		Host.Frame();
		UITextList chat = gui.pnChat.GetComponent<ChatPanel>().textList;
		Assert.Contains(chat.lines, line => line.Contains("Bob"));
		Assert.Equal(1, SettingsManager.GetAchievement(AchievementManager.Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND.ToString()));

		GameObject bobsCar = RemoteCarArrives(bob);
		Assert.NotSame(gameLogic.instantiatedCar, bobsCar);
		// A remote car is only moved by its synchronizer, so it has no Rigidbody, no wheel
		// colliders, disabled control and no timeout. It is tagged and layered as a remote car and
		// coloured from its owner's properties.
		Assert.Null(bobsCar.GetComponent<Rigidbody>());
		Assert.Empty(bobsCar.GetComponentsInChildren<WheelCollider>());
		Assert.False(bobsCar.GetComponent<CarControl>().enabled);
		Assert.Equal(Color.red, bobsCar.GetComponent<CarVisuals>().Body.renderer.material.color);
		Assert.Equal("RemotePlayer", bobsCar.GetComponent<CarVisuals>().colliderBase.tag);
		Assert.Equal(LayerMask.NameToLayer("RemoteCar"), bobsCar.GetComponent<CarVisuals>().exteriorRoot.layer);
		Assert.NotNull(bobsCar.GetComponent<NetworkCarSynchronizer>());
		Assert.Null(bobsCar.GetComponent<NetworkCarTimeout>());
		// The remote car puts up one radar texture and a 3D name label with the player's name.
		Assert.Single(gui.pnNetworkRadar.GetComponentsInChildren<UITexture>());
		Assert.Contains("Bob", gui.ui3DRoot.GetComponentInChildren<UILabel>().text);

		PhotonStandIn.RemoveRemotePlayer(bob);
		Host.Frame();
		Assert.False(Manager.Instance.networkGame.carsByPlayers.ContainsKey(new NetworkPlayer(bob)));
		// Two lines with the name: one for the join and one for the departure.
		Assert.Equal(2, chat.lines.FindAll(line => line.Contains("Bob")).Count);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}

	[Fact]
	public void TheFullRoomFriendAchievementComesOnlyWhenFriendsFillTheRoom()
	{
		StartMultiplayerGame();
		string fullRoom = AchievementManager.Achievement.MULTIPLAYER_PLAY_FACEBOOK_FRIEND_FULL_ROOM.ToString();
		// The loop adds maxPlayersPerRoom minus 1 friends. Together with the local player, the
		// last one fills the room, so with a maximum of 4 three friends join. The achievement must
		// stay 0 until that last join.
		for (int i = 1; i < Manager.Instance.connection.maxPlayersPerRoom; i++)
		{
			Assert.Equal(0, SettingsManager.GetAchievement(fullRoom));
			Manager.Instance.networkFriends.friends.Add(new Friend("upid" + i, "Friend" + i, false));
			PhotonStandIn.AddRemotePlayer("upid" + i, new ExitGames.Client.Photon.Hashtable { { NetworkPlayer.PLAYERPROP_UPID, "upid" + i } });
			Host.Frame();
		}
		Assert.Equal(1, SettingsManager.GetAchievement(fullRoom));
	}

	[Fact]
	public void ThePlayerListAddsAFriendWhoStaysSavedAndIgnoresAPlayer()
	{
		StartMultiplayerGame();
		GameObject entryPrefab = Host.CreatePrefab("playerEntry");
		Wire(entryPrefab.AddComponent<PlayerEntry>());
		gui.pnPlayers = GameStart.Child(gui.gameObject, "pnPlayers").AddComponent<PlayersPanel>();
		gui.pnPlayers.grid = GameStart.Child(gui.pnPlayers.gameObject, "grid").AddComponent<UIGrid>();
		gui.pnPlayers.scrollView = GameStart.Child(gui.pnPlayers.gameObject, "scroll").AddComponent<UIScrollView>();
		gui.pnPlayers.playerEntryPrefab = entryPrefab;
		// Logs in to Facebook with empty callbacks before the player list is opened.
		Manager.Instance.facebookManager.Login(() => { }, () => { }, () => { });
		PhotonStandIn.AddRemotePlayer("upidbob", Bob());
		Host.Frame();

		PressGame(GUIGameButton.GameButtonFunction.Pause);
		PressGame(GUIGameButton.GameButtonFunction.GotoPlayersList);
		Assert.False(gui.pnPause.gameObject.activeSelf);
		// The steps let the player list fill its grid, one entry for the local player and one for
		// the remote player.
		Host.Run(5);
		PlayerEntry[] entries = gui.pnPlayers.grid.GetComponentsInChildren<PlayerEntry>();
		Assert.Equal(2, entries.Length);
		PlayerEntry bob = System.Array.Find(entries, entry => entry.lbPlayerName.text == "Bob");
		Assert.True(bob.btAddFriend.gameObject.activeSelf);
		// Only the remote player's entry offers adding a friend.
		Assert.False(System.Array.Find(entries, entry => entry != bob).btAddFriend.gameObject.activeSelf);

		bob.ShowAddFriendNotification();
		Assert.True(gui.pnAddPlayerConfirmation.activeSelf);
		PressGame(GUIGameButton.GameButtonFunction.ConfirmateAddFriend);
		Assert.False(gui.pnAddPlayerConfirmation.activeSelf);
		Assert.True(gui.pnPlayers.gameObject.activeSelf);
		Assert.False(bob.btAddFriend.gameObject.activeSelf);
		// The confirmed friend is saved, so the saved list holds exactly that UPID.
		Assert.Equal("upidbob", Assert.Single(SettingsManager.GetFriends()).upid);

		bob.IgnorePlayer();
		// An ignored player is stored as the UPID followed by a dash; unignoring removes the entry
		// again.
		Assert.Contains("upidbob-", SettingsManager.GetIgnorePlayers());
		Assert.True(bob.btUnMutePlayer.gameObject.activeSelf);
		bob.UnignorePlayer();
		Assert.DoesNotContain("upidbob", SettingsManager.GetIgnorePlayers());

		PressGame(GUIGameButton.GameButtonFunction.BackToPauseFromPlayersList);
		Assert.True(gui.pnPause.gameObject.activeSelf);
		// Returning to pause makes the back button resume the game.
		Assert.Equal(GUIGameButton.GameButtonFunction.Resume, gui.backButton.function);

		Manager.Instance.networkFriends.RemoveFriend("upidbob");
		// Reloading from prefs after removal shows the removal was saved, not only applied in
		// memory.
		Manager.Instance.networkFriends.LoadPlayerPrefsFriends();
		Assert.Empty(Manager.Instance.networkFriends.friends);
	}

	[Fact]
	public void TheRoomSearchFindsARoomMadeWithTheDefaultOptionsAndAFullRoomShowsItsNotice()
	{
		BootToMultiplayerMenu();
		// A one-player room created by another player is already full. Targeting it shows the
		// room-full notice, clears the target so the next Play searches normally, and leaves the
		// player out of any room.
		RoomOptions full = new RoomOptions { maxPlayers = 1, isOpen = true, isVisible = true };
		PhotonStandIn.AddRoom("fullRoom", full, "upidann");
		Manager.Instance.networkRooms.targetRoom = "fullRoom";
		Manager.Instance.networkRooms.Play();
		Host.Run(3);
		Assert.True(menu.pnMultiplayerNotification.gameObject.activeSelf);
		Assert.Equal("The room is full.", menu.pnMultiplayerNotification.lbMessage.text);
		Assert.Null(Manager.Instance.networkRooms.targetRoom);
		Assert.False(Manager.Instance.networkManager.inRoom);

		// A closed room cannot be joined, so the player stays in the lobby panel.
		PhotonStandIn.AddRoom("closedRoom", new RoomOptions { maxPlayers = 4, isOpen = false, isVisible = true }, "upidann");
		Manager.Instance.networkRooms.targetRoom = "closedRoom";
		Manager.Instance.networkRooms.Play();
		Host.Run(3);
		Assert.True(Shown("pnMultiplayer"));
		Assert.False(Manager.Instance.networkManager.inRoom);

		// A room made with the default options is what the latency group search for group 1 is
		// expected to find and join.
		PhotonStandIn.AddRoom("bobsRoom", Manager.Instance.networkRooms.defaultRoomOptions, "upidbob");
		Manager.Instance.networkGame.miniGameSelected = GaldaRa.Network.Minigames.MiniGameLogic.MiniGameType.Racing;
		Manager.Instance.networkRooms.FindRoomByLatencyGroupAndPlay(1);
		Assert.True(Host.RunUntil(() => Manager.Instance.networkManager.inRoom, 10));
		Assert.Equal("bobsRoom", Manager.Instance.networkManager.currentRoom.name);
		Assert.Equal(Manager.GameMode.Multiplayer, Manager.Instance.gameMode);
	}

	[Fact]
	public void ALostConnectionTakesThePlayerBackToTheMenuMarkedAsLostInGameWhereTheMultiplayerButtonConnectsAgain()
	{
		StartMultiplayerGame();
		// A non-negative ping shows the connection was measured before the drop.
		Assert.True(Manager.Instance.connection.averagePing >= 0);
		PhotonStandIn.DropConnection(DisconnectCause.DisconnectByServerTimeout);
		// A server timeout while in game returns to the menu, marked as lost and lost in game, and
		// disconnects.
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_MENU, 30));
		Assert.True(Manager.Instance.connection.connectionLost);
		Assert.True(Manager.Instance.connection.lostInGame);
		Assert.False(Manager.Instance.networkManager.connected);

		// The menu reload rebuilt the panels, so the connecting panel component must be added
		// again before pressing.
		Wire(panels["pnConnecting"].AddComponent<ConnectToMultiplayeModePanel>());
		Host.Frame();
		Press(GUIMenuButton.MenuButtonFunction.GoToConnectingToMultiplayerModePanel);
		Assert.True(Host.RunUntil(() => Shown("pnMultiplayer"), 30));
		Assert.True(Manager.Instance.networkManager.inLobby);
	}

	[Fact]
	public void LeavingTheGameLeavesTheRoomTheServerAndTheMultiplayerMode()
	{
		StartMultiplayerGame();
		// Leaving on purpose returns to the menu disconnected and out of the room, not marked as
		// lost, and back in free mode.
		PressGame(GUIGameButton.GameButtonFunction.Back);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_MENU, 30));
		Host.Run(3);
		Assert.False(Manager.Instance.networkManager.connected);
		Assert.False(Manager.Instance.networkManager.inRoom);
		Assert.False(Manager.Instance.connection.connectionLost);
		Assert.Equal(Manager.GameMode.Free, Manager.Instance.gameMode);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}

	[Fact]
	public void LoggingInToFacebookFromTheLobbyReconnectsWithItsIdAndListsTheFacebookFriendsWhoPlay()
	{
		// Two Facebook friends are registered before boot. The lobby lists them by first name
		// only, as the expected names show, each with the Facebook badge active.
		FB.AddFriend("200000000000002", "Ann");
		FB.AddFriend("200000000000003", "Jean-Luc Picard");
		BootToMultiplayerMenu();
		MultiplayerPanel lobby = Lobby();
		Click(new GameObject("btLoginFacebook").AddComponent<UIButton>(), lobby, "LoginFacebook");
		Host.Run(5);
		Assert.True(Shown("pnMultiplayer"));
		Assert.True(Manager.Instance.networkManager.inLobby);
		// After the login reconnects, the network player's name is the Facebook id instead of the
		// UPID.
		Assert.Equal(Manager.Instance.facebookManager.ID, PhotonNetwork.player.name);
		FriendEntry[] entries = lobby.grid.GetComponentsInChildren<FriendEntry>();
		Assert.Equal(new[] { "Ann", "Jean-Luc" }, System.Array.ConvertAll(entries, entry => entry.name.text));
		Assert.All(entries, entry => Assert.True(entry.isFBFriend.gameObject.activeSelf));
	}

	[Fact]
	public void JoinOnAFriendsEntryTakesThePlayerIntoHisRoomAndGame()
	{
		BootToMultiplayerMenu();
		MultiplayerPanel lobby = Lobby();
		Manager.Instance.networkFriends.AddFriend("upidbob", "Bob", false);
		Manager.Instance.networkFriends.AddFriend("upidann", "Ann", false);
		// Both rooms use game mode 0. One friend's room allows 6 players; the other's allows 1 and
		// is already full with its creator, so that friend's join button is disabled.
		RoomOptions options = new RoomOptions { maxPlayers = 6, customRoomProperties = new ExitGames.Client.Photon.Hashtable { { "gameMode", 0 } } };
		PhotonStandIn.AddRoom("bobsRoom", options, "upidbob");
		PhotonStandIn.AddRoom("annsRoom", new RoomOptions { maxPlayers = 1, customRoomProperties = options.customRoomProperties }, "upidann");
		// Refreshing the friend list lets the lobby find which room each friend is in before the
		// entries are checked.
		Press(GUIMenuButton.MenuButtonFunction.RefreshFriendList);
		Host.Run(3);
		FriendEntry[] entries = lobby.grid.GetComponentsInChildren<FriendEntry>();
		Assert.False(System.Array.Find(entries, entry => entry.name.text == "Ann").btJoin.isEnabled);
		FriendEntry bob = System.Array.Find(entries, entry => entry.name.text == "Bob");
		Assert.True(bob.btJoin.isEnabled);
		Click(bob.btJoin, bob, "OnClickJoin");
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 30));
		Assert.Equal("bobsRoom", Manager.Instance.networkManager.currentRoom.name);
		Assert.Equal(Manager.GameMode.Multiplayer, Manager.Instance.gameMode);
	}

	[Fact]
	public void TheRaceModeButtonSelectsTheRaceAndGoesToTheLobby()
	{
		// Entering through the race mode button selects the racing mini game; pressing the plain
		// multiplayer entry afterwards resets it to None.
		BootToMultiplayerMenu(null, GUIMenuButton.MenuButtonFunction.GoToRaceMode);
		Assert.Equal(GaldaRa.Network.Minigames.MiniGameLogic.MiniGameType.Racing, Manager.Instance.networkGame.miniGameSelected);
		Assert.True(Manager.Instance.networkManager.inLobby);
		Press(GUIMenuButton.MenuButtonFunction.GoToConnectingToMultiplayerModePanel);
		Assert.Equal(GaldaRa.Network.Minigames.MiniGameLogic.MiniGameType.None, Manager.Instance.networkGame.miniGameSelected);
	}

	[Fact]
	public void TheConnectionTestButtonRunsTheTestAndAGoodResultJoinsAGame()
	{
		BootToMultiplayerMenu();
		// The connection test panel is added under the UI root, next to the other panels, and
		// starts hidden.
		GameObject panel = GameStart.Child(panels["pnMenu"].transform.parent.gameObject, "pnConnectionTest");
		panel.SetActive(false);
		menu.pnConnectionTest = panel.AddComponent<ConnectionTestPanel>();
		Wire(menu.pnConnectionTest);
		Press(GUIMenuButton.MenuButtonFunction.GoToConnectionTestPanel);
		Assert.True(panel.activeSelf);
		Assert.False(Shown("pnMultiplayer"));
		Press(GUIMenuButton.MenuButtonFunction.GoToMultiplayerPanel);
		Assert.False(panel.activeSelf);
		Press(GUIMenuButton.MenuButtonFunction.GoToConnectionTestPanel);
		// A failed connect while the test runs shows the back label and the minimum requirement
		// message.
		Manager.Instance.networkManager.SendMessage("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
		Assert.True(menu.pnConnectionTest.lbBack.gameObject.activeSelf);
		Assert.Equal(Localization.Get("minimum_req_connection"), menu.pnConnectionTest.lbResume.text);

		// A second run with a working connection joins a game whose room is in latency group 1.
		// The higher limit of 200 steps allows for the test run before the join.
		Press(GUIMenuButton.MenuButtonFunction.GoToConnectionTestPanel);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 200));
		Assert.Equal((byte)1, Manager.Instance.networkManager.currentRoom.customProperties[NetworkRooms.ROOMPROP_LATENCYGROUP]);
	}

	[Fact]
	public void AnIdleCarIsDisconnectedForInactivityAndGoesBackToTheMenu()
	{
		StartMultiplayerGame();
		// After 110 one-second steps the idle car is still in game. Within 20 more it is sent to
		// the menu with Inactivity as the cause, so the idle limit lies between 110 and 130
		// seconds.
		Host.Run(110, 1f);
		Assert.Equal(Manager.SCENE_GAME, Application.loadedLevel);
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_MENU, 20, 1f));
		Assert.Equal(DisconnectionCause.Inactivity, Manager.Instance.connection.connectionLostCause);
		Assert.False(Manager.Instance.networkManager.connected);
	}

	[Fact]
	public void ChatMessagesAreMaskedAndShownWithTheSendersNameExceptFromIgnoredPlayers()
	{
		BootToMultiplayerMenu();
		// Marks the build as obsolete, which after the 40 steps puts a new version notice in the
		// chat.
		SettingsManager.SetIsObsolete(true);
		Manager.Instance.networkRooms.Play();
		Assert.True(Host.RunUntil(() => Application.loadedLevel == Manager.SCENE_GAME, 30));
		Host.Run(40);
		ChatPanel chat = gui.pnChat.GetComponent<ChatPanel>();
		Assert.Contains(chat.textList.lines, line => line.Contains("A new version of the game is available."));
		chat.inputNewMessage.value = "you idiot";
		chat.OnSubmit();
		// The sent line ends with the player's name, the closing colour tags and the text with the
		// bad word masked by stars of the same length: five for a five-letter word.
		Assert.EndsWith(SettingsManager.GetPlayername() + "[-][/c]: you *****", chat.textList.lines[chat.textList.lines.Count - 1]);
		Assert.Equal("", chat.inputNewMessage.value);

		PhotonPlayer bob = PhotonStandIn.AddRemotePlayer("upidbob", Bob());
		PhotonView bobsView = gameLogic.instantiatedCar.GetComponent<PhotonView>();
		// The RPC comes in on the local car's view, yet the line carries the remote sender's name,
		// so the name comes from the sender, not from the view.
		PhotonStandIn.ReceiveRpc(bobsView, "RPC_SendMessageToChat", bob, "hi there");
		Assert.EndsWith("Bob[-][/c]: hi there", chat.textList.lines[chat.textList.lines.Count - 1]);
		Manager.Instance.networkGame.SetIgnorePlayer(new NetworkPlayer(bob), true);
		int lines = chat.textList.lines.Count;
		PhotonStandIn.ReceiveRpc(bobsView, "RPC_SendMessageToChat", bob, "still here");
		// Once the sender is ignored, their messages add no line at all.
		Assert.Equal(lines, chat.textList.lines.Count);
	}

	[Fact]
	public void TheNicknameLosesSymbolsAndBadWordsAndIsRefilledWhenLeftEmpty()
	{
		BootToMultiplayerMenu();
		MultiplayerPanel multiplayer = panels["pnMultiplayer"].AddComponent<MultiplayerPanel>();
		Wire(multiplayer);
		CheckNicknameFocus focus = multiplayer.inputNickname.gameObject.AddComponent<CheckNicknameFocus>();
		focus.multiplayerPanel = multiplayer;
		Host.Frame();
		// Leading spaces and the underscore are dropped and the bad word becomes six stars, giving
		// "****** Max", which is saved and also given to the network player.
		multiplayer.inputNickname.value = "  Stupid Max_";
		multiplayer.OnChangeNickname();
		Assert.Equal("****** Max", SettingsManager.GetPlayername());
		Assert.Equal("****** Max", Manager.Instance.networkManager.player.name);

		multiplayer.inputNickname.value = " ";
		// Losing focus with only a space in the field puts back the default nickname.
		focus.SendMessage("OnSelect", false);
		Assert.Equal("New Player", multiplayer.inputNickname.value);
	}

	[Fact]
	public void TheCarsPositionGoesToTheOthersARemoteCarGlidesToWhatArrivesAndTheReconnectDataFollowsTheCar()
	{
		StartMultiplayerGame();
		RegisterMarkers();
		PhotonPlayer bob = PhotonStandIn.AddRemotePlayer("upidbob", Bob());
		Host.Frame();
		GameObject bobsCar = RemoteCarArrives(bob);

		NetworkCarSynchronizer mine = gameLogic.instantiatedCar.GetComponent<NetworkCarSynchronizer>();
		PhotonStream outgoing = new PhotonStream(true, null);
		mine.OnPhotonSerializeView(outgoing, new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, mine.GetComponent<PhotonView>()));
		// The local synchronizer writes the position, the rotation and a counter that starts at 0,
		// in that order.
		Assert.Equal(new object[] { gameLogic.currentCar.position, gameLogic.currentCar.rotation, 0 }, outgoing.ToArray());

		NetworkCarSynchronizer remote = bobsCar.GetComponent<NetworkCarSynchronizer>();
		PhotonView view = bobsCar.GetComponent<PhotonView>();
		Vector3[] path = { new Vector3(5f, 0f, 6f), new Vector3(5f, 0f, 7f) };
		for (int i = 0; i < path.Length; i++)
		{
			// Two states one unit apart arrive 0.1 seconds apart. After ten steps the remote car
			// should be within 0.5 of the last state, showing it moves towards incoming states.
			remote.OnPhotonSerializeView(new PhotonStream(false, new object[] { path[i], Quaternion.identity, i }), new PhotonMessageInfo(bob, PhotonNetwork.time + i * 0.1, view));
		}
		Host.Run(10);
		Assert.InRange(Vector3.Distance(path[1], bobsCar.transform.position), 0f, 0.5f);

		// With a shorter sync delay, four more states ending at z = 11 arrive, and the car again
		// settles within 0.5 of the last.
		remote.syncDelay = 0.03f;
		for (int i = 2; i < 6; i++)
		{
			remote.OnPhotonSerializeView(new PhotonStream(false, new object[] { new Vector3(5f, 0f, 6f + i), Quaternion.identity, i }), new PhotonMessageInfo(bob, PhotonNetwork.time + i * 0.1, view));
		}
		Host.Run(10);
		Assert.InRange(Vector3.Distance(new Vector3(5f, 0f, 11f), bobsCar.transform.position), 0f, 0.5f);

		gameLogic.currentCar.position = new Vector3(40f, 0f, 40f);
		// Three one-second steps let the connection copy the car's new position and the current
		// room name into its reconnection data.
		Host.Run(3, 1f);
		Assert.Equal(new Vector3(40f, 0f, 40f), Manager.Instance.connection.reconnectionData.position);
		Assert.Equal(Manager.Instance.networkManager.currentRoom.name, Manager.Instance.connection.reconnectionData.roomName);
	}
}
