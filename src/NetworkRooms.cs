/*
 * Finds, joins and creates multiplayer rooms through Manager.Instance.networkManager, and reads
 * and writes the room's shared custom properties (latency group, level, game mode, track, game
 * status, full flag). Start subscribes the callbacks to the network manager's events and builds
 * defaultRoomOptions. Play then joins a named target room, joins a random room when any are
 * listed, or creates a new one. When a random join fails, a room is created from targetRoomOptions
 * if FindRoomByLatencyGroupAndPlay prepared them, or from the defaults otherwise. A successful
 * join switches to multiplayer mode and loads the game scene. The property getters and setters act
 * on currentRoom, so they need a joined room.
 */
using UnityEngine;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class NetworkRooms : MonoBehaviour {

	/// <summary>
	/// Keys of the room's custom properties. All six are declared as lobby properties in
	/// GenerateDefaultRoomProperties, which lets random joins filter on them.
	/// </summary>
	public const string ROOMPROP_LATENCYGROUP = "lg";
	public const string ROOMPROP_LEVELNAME	= "level";
	public const string ROOMPROP_GAMEMODE = "gameMode";
	public const string ROOMPROP_TRACK = "track";
	public const string ROOMPROP_GAMESTATUS = "gameStatus";
	public const string ROOMPROP_CUSTOMFULL = "customFull";
	
	/// <summary>
	/// Built in Start. CreateRoom without an argument and JoinRoom with a name both use it.
	/// </summary>
	public RoomOptions defaultRoomOptions;
	
	/// <summary>
	/// When it is non-empty, Play joins this room by name. OnJoinToRoomFailedCallback clears it.
	/// </summary>
	public string targetRoom;
	/// <summary>
	/// Set by FindRoomByLatencyGroupAndPlay and used at most once: the random-join failure callback
	/// creates the room from it and then sets it back to null.
	/// </summary>
	public RoomOptions targetRoomOptions;
	
	public RoomInfo[] roomList {
		get {
			return Manager.Instance.networkManager.roomList;
		}
	}
	
	public int roomsCount {
		get {
			return roomList.Length;
		}
	}
	
	public Room currentRoom {
		get {
			return Manager.Instance.networkManager.currentRoom;
		}	
	}

	// Use this for initialization
	void Start () {
		// The Unity object test skips the subscriptions if there is no network manager; in that
		// case none of the callbacks below ever runs.
		if(Manager.Instance.networkManager) {
			Manager.Instance.networkManager.OnAIMJoinedRoom += OnJoinedRoomCallback;
			Manager.Instance.networkManager.OnAIMReceiveRoomListUpdate += OnRoomListUpdatedCallback;
			Manager.Instance.networkManager.OnAIMJoinRoomFailed += OnJoinToRoomFailedCallback;
			Manager.Instance.networkManager.OnAIMCreateRoomFailed += OnCreateRoomFailedCallback;
			Manager.Instance.networkManager.OnAIMRandomJoinFailed += OnRandomJoinRoomFailedCallback;
		}
			
		defaultRoomOptions = GenerateDefaultRoomProperties();				
		defaultRoomOptions.isOpen = true;
		defaultRoomOptions.isVisible = true;
		// The cast to byte drops high bits, so a setting of 256 would become 0.
		defaultRoomOptions.maxPlayers = (byte)Manager.Instance.connection.maxPlayersPerRoom;
	}
	
	/// <summary>
	/// Example: with targetRoom "abc", it joins "abc". With a null or empty target and 3 listed
	/// rooms, it joins at random. With no listed rooms, it creates a room from defaultRoomOptions.
	/// </summary>
	public void Play() {
		if(targetRoom != null && targetRoom.Length > 0) {
			JoinRoom(targetRoom);
		} else if(roomsCount > 0) {
			JoinRoom(null);
		} else {
			CreateRoom();
		}
	}
	
	// INTERNAL --------------------------------------------------------------
	RoomOptions GenerateDefaultRoomProperties() {
		RoomOptions roomOptions = new RoomOptions();
		
		// Lists every property key, so every one of them can be used in a lobby filter.
		string[] lobbyProps = new string[]{ ROOMPROP_LATENCYGROUP, ROOMPROP_LEVELNAME, ROOMPROP_CUSTOMFULL, ROOMPROP_GAMEMODE, ROOMPROP_TRACK, ROOMPROP_GAMESTATUS };
		// Values are boxed bytes, but gameMode is an int, as the room filter and Friend read it. A
		// filter value must have the same boxed type as the stored one to match, so a byte 1 and
		// an int 1 are different.
		Hashtable props = new Hashtable(){
			{ROOMPROP_LATENCYGROUP, (byte)1},
			{ROOMPROP_LEVELNAME, GetDefaultLevelByGame(Manager.Instance.selectedGame)},
			{ROOMPROP_CUSTOMFULL, (byte)0},
			{ROOMPROP_GAMEMODE, 1},
			{ROOMPROP_TRACK, (byte)0},
			{ROOMPROP_GAMESTATUS, (byte)0}
		};
			
		roomOptions.customRoomProperties = props;
		roomOptions.customRoomPropertiesForLobby = lobbyProps;
			
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = (byte)Manager.Instance.connection.maxPlayersPerRoom;
		
		return roomOptions;
	}

	/// <summary>
	/// Only ExtremeSUVDriving maps to level 1; every other game, including any value not listed,
	/// gets 0. The byte type matches the level value the filter adds.
	/// </summary>
	byte GetDefaultLevelByGame(Manager.SelectedGame game) {
		switch(game) {
			case Manager.SelectedGame.ExtremeCarDriving:
				return 0;
			case Manager.SelectedGame.ExtremeSUVDriving:
				return 1;
			case Manager.SelectedGame.MultiplayerDriving:
				return 0;
			case Manager.SelectedGame.SanFrancisco:
				return 0;
		}
		return 0;
	}

	Hashtable GetFilterByLatencyGroup(byte group) {
		Hashtable hashFilter = new Hashtable();
		hashFilter.Add(ROOMPROP_LATENCYGROUP,group);
		return hashFilter;
	}
	
	// OWNERSHIP -------------------------------------------------------------
	public void SetTrackSelected(byte trackIndex) {
		Hashtable track = new Hashtable();
		track.Add(ROOMPROP_TRACK,trackIndex);
		currentRoom.SetCustomProperties(track);
	}
	
	public byte GetSelectedTrack() {
		// The unboxing cast needs a stored byte. A value stored as any other type, such as int,
		// throws InvalidCastException.
		return (byte)currentRoom.customProperties[ROOMPROP_TRACK];
	}
	
	public bool GetCustomFull() {
		byte customFull = (byte)currentRoom.customProperties[ROOMPROP_CUSTOMFULL];
		return customFull == 1;
	}
	
	public void SetCustomFull(bool isFull) {
		// Stored as byte 0 or 1 rather than bool, so that it matches the (byte)0 that the
		// random-join filter asks for. Setting it to true therefore hides the room from
		// FindRoomByLatencyGroupAndPlay.
		byte customFull = 0;
		if(isFull) {
			customFull = 1;
		}
		Hashtable props = new Hashtable();
		props.Add(ROOMPROP_CUSTOMFULL,customFull);

		currentRoom.SetCustomProperties(props);
	}
	
	public byte GetGameStatus() {
		return (byte)currentRoom.customProperties[ROOMPROP_GAMESTATUS];
	}
	
	public void SetGameStatus(byte status) {
		Hashtable props = new Hashtable();
		props.Add(ROOMPROP_GAMESTATUS,status);

		currentRoom.SetCustomProperties(props);
			
	}
	
	// METHODS ---------------------------------------------------------------
	
	public void FindRoomByLatencyGroupAndPlay(byte latencyGroup) {	
		// Overrides the latency group and game mode in the fallback options. A room created after
		// a failed search then carries the same values that the filter looked for, so later
		// searches can find it.
		targetRoomOptions = GenerateDefaultRoomProperties();
		targetRoomOptions.customRoomProperties[ROOMPROP_LATENCYGROUP] = latencyGroup;
		targetRoomOptions.customRoomProperties[ROOMPROP_GAMEMODE] = (int)Manager.Instance.networkGame.miniGameSelected;
		
		Hashtable hashFilter = new Hashtable();
		hashFilter.Add(ROOMPROP_LATENCYGROUP,latencyGroup);
		// The level, game mode and full flag are added with the same boxed types as the stored
		// properties (byte, int, byte); a different type would match no room.
		hashFilter.Add(ROOMPROP_LEVELNAME,GetDefaultLevelByGame(Manager.Instance.selectedGame));
		hashFilter.Add(ROOMPROP_GAMEMODE, (int)Manager.Instance.networkGame.miniGameSelected);
		hashFilter.Add(ROOMPROP_CUSTOMFULL, (byte)0);
		
		// A fixed 6 is passed as the expected player limit alongside the property filter; it does
		// not come from connection.maxPlayersPerRoom.
		byte maxPlayersFilter = 6;
		Debug.Log("[NET]Buscando partida con el siguiente filtro:\n" + maxPlayersFilter + " jugadores de límite.\nPropiedades:" + hashFilter);
		Manager.Instance.networkManager.JoinRandomRoom(hashFilter, maxPlayersFilter);			
	}
	
	// Create a room.
	public void CreateRoom(RoomOptions roomOptions = null) {
		// A null argument falls back to defaultRoomOptions, which Start has built by then.
		if(roomOptions == null) {
			Manager.Instance.networkManager.CreateRoom(defaultRoomOptions, null, null);
		} else {
			Manager.Instance.networkManager.CreateRoom(roomOptions, null, null);
		}
	}
	
	public void JoinRoom(string roomName = null) {
		// A null or empty name leads to an unfiltered random join.
		if(roomName != null && roomName != string.Empty) {
			Manager.Instance.networkManager.JoinRoom(roomName, defaultRoomOptions);
		}	else {
			Manager.Instance.networkManager.JoinRandomRoom();
		}
	}
	
	//// CALLBACKS ////////////////////////////////////////////////////////////
	
	void OnJoinedRoomCallback() {
		// The mode is set before the level load begins, so the game scene starts with Multiplayer
		// already selected.
		Manager.Instance.gameMode = Manager.GameMode.Multiplayer;
		Manager.Instance.networkManager.LoadLevel(Manager.SCENE_GAME);
	}
	
	void OnCreateRoomFailedCallback(object[] codeAndMsg) {
		Debug.LogError("Error al crear la sala.\nError: " + (short)codeAndMsg[0] + "\nMensaje:" + (string)codeAndMsg[1]);
	}
	
	void OnJoinToRoomFailedCallback(object[] codeAndMsg) {
		Debug.LogError("Error al unirse a sala.\nError: " + (short)codeAndMsg[0] + "\nMensaje:" + (string)codeAndMsg[1]);
		// Error code 32765 leads to the room-full notification. Any other code shows the
		// multiplayer panel if the client is still connected, or the connecting panel if it is
		// not.
		if((short)codeAndMsg[0] == 32765) {
			Manager.Instance.guiMenuLogic.ShowMultiplayerNotification(MultiplayerNotificationPanel.NotificationType.RoomFull);		
		} else if(Manager.Instance.networkManager.connected) {
			Manager.Instance.guiMenuLogic.ShowMultiplayerPanel();
		} else {
			Manager.Instance.guiMenuLogic.ShowConnectingToMultiplayerModePanel();	
		}
		// Clearing the target makes the next Play fall back to a random join or creating a room,
		// instead of retrying the same name.
		targetRoom = null;
	}
	
	void OnRandomJoinRoomFailedCallback(object[] codeAndMsg) {
		Debug.LogWarning("Error al unirse a sala random.\nError: " + (short)codeAndMsg[0] + "\nMensaje:" + (string)codeAndMsg[1]);
		// Consuming the prepared options creates a room that matches the latency group and game
		// mode just searched for.
		if(targetRoomOptions != null) {
			CreateRoom(targetRoomOptions);
			targetRoomOptions = null;
		} else {
			CreateRoom();
		}
	}
	
	void OnRoomListUpdatedCallback() {
	
	}

	public RoomInfo GetRoom(string name) {
		RoomInfo room = null;
		// Linear scan that keeps the first room whose name matches. It returns null when there is
		// none, including when the list is empty.
		for(int i = 0; i < roomList.Length; i++) {
			if(roomList[i].name == name) {
				room = roomList[i];
				break;
			}
		}
		return room;		
	}

	/// <summary>
	/// x holds the current player count and y the maximum. Example: 3 players of 6 gives (3, 6). An
	/// unknown room name gives (0, 0).
	/// </summary>
	public Vector2 GetPlayersInRoom(string roomName) {
		Vector2 playersInRoom = Vector2.zero;
		RoomInfo room = GetRoom(roomName);
		if(room != null) {
			playersInRoom.x = room.playerCount;
			playersInRoom.y = room.maxPlayers;
		}
		return playersInRoom;
	}
	
}
