/*
 * Writes network manager events to the Unity console and draws a debug overlay on screen. Start
 * caches the network manager and, if it exists, subscribes one handler per event; each handler
 * logs a single line starting with TAG. OnGUI works from the selected minigame. With none
 * selected, it lists frame rate, login, mode and connection flags, then lobby rooms and friends or
 * the current room and its players. In Racing, it draws a table with one column per player and a
 * block of room properties. Awake removes the component at once.
 */
using UnityEngine;
using GaldaRa.Network;
using GaldaRa.Network.Minigames;

public class NetworkLog : MonoBehaviour 
{
    /// <summary>
    /// Prefix put at the start of every console line this class writes.
    /// </summary>
    private const string TAG = "[NET] ";

	/// <summary>
	/// Set in Start and read in OnGUI for connection state, ping, the local player and the room
	/// list.
	/// </summary>
	private GaldaRa.Network.NetworkManager networkManager;

	void Awake()
	{
	    // DestroyImmediate takes the component off its GameObject straight away instead of at the
	    // end of the frame.
	    DestroyImmediate(this);
	}

    void Start()
    {
        networkManager = Manager.Instance.networkManager;

		// Unity's bool conversion on the manager is false when the reference is null or destroyed,
		// and in that case no handlers are subscribed.
		if(networkManager)
		{
			// Conexión al servidor
			networkManager.OnAIMConnect += OnConnectLog;
			networkManager.OnAIMDisconnect += OnDisconnectLog;

			networkManager.OnAIMConnectToMasterServer += OnConnectToMasterServerLog;
			networkManager.OnAIMConnectionFail += OnConnectionFailLog;
			networkManager.OnAIMFailedToConnect += OnFailedToConnectLog;

			networkManager.OnAIMCreateRoom += OnCreateRoomLog;
			networkManager.OnAIMLeftRoom += OnLeftRoomLog;
			networkManager.OnAIMCreateRoomFailed += OnCreateRoomFailedLog;
			networkManager.OnAIMJoinRoomFailed += OnJoinRoomFailedLog;

			networkManager.OnAIMJoinedLobby += OnJoinedLobbyLog;
			networkManager.OnAIMLeftLobby += OnLeftLobbyLog;

			networkManager.OnAIMMasterClientSwitched += OnMasterClientSwitchedLog;
			networkManager.OnAIMReceiveRoomListUpdate += OnReceiveRoomListUpdateLog;
			networkManager.OnAIMPlayerConnected += OnPlayerConnectedLog;
			networkManager.OnAIMPlayerDisconnected += OnPlayerDisconnectedLog;

			networkManager.OnAIMRandomJoinFailed += OnRandomJoinFailedLog;
			
			networkManager.OnAIMMaxCccuReached += OnMaxCccuReachedLog;
			networkManager.OnAIMRoomPropertiesChanged += OnRoomPropertiesChangedLog;
			networkManager.OnAIMPlayerPropertiesChanged += OnPlayerPropertiesChangedLog;
        }
	}

	private void OnConnectLog()
	{
		Debug.Log(TAG + "Conectado a servidor");
	}

	private void OnDisconnectLog()
	{
		Debug.Log(TAG + "Desconectado del servidor");
	}

	private void OnConnectToMasterServerLog()
	{
		Debug.Log(TAG + "Conectado a MasterServer");
	}

	private void OnConnectionFailLog(DisconnectionCause cause)
	{
		Debug.Log(TAG + "La conexión actual ha fallado. Causa: " + cause);
	}

	private void OnFailedToConnectLog(DisconnectionCause cause)
	{
		Debug.Log(TAG + "Intento de conexión fallido. Causa: " + cause);
	}

	private void OnCreateRoomLog()
	{
		Debug.Log(TAG + "Room creada");
	}

	private void OnLeftRoomLog()
	{
		Debug.Log(TAG + "Room abandonada.");
	}

	private void OnCreateRoomFailedLog(object[] codeAndMsg)
	{
		// Expects the error code at index 0 and the message at index 1. Unboxing to short only
		// works if the boxed value really is a short; any other type throws InvalidCastException.
		Debug.Log(TAG + "Error al crear Room. Error: " + (short)codeAndMsg[0] + " - " + codeAndMsg[1]);
	}

	private void OnJoinRoomFailedLog(object[] codeAndMsg)
	{
		// The array can arrive empty, which logs the plain message. When at least one entry is
		// present, both the code and the message are read.
		if(codeAndMsg.Length > 0)
		{
			Debug.Log(TAG + "Error al entrar en la Room. Error: " + (short)codeAndMsg[0] + " - " + codeAndMsg[1]);
		}
		else
		{
			Debug.Log(TAG + "Error al entrar en la Room.");
		}
	}

	private void OnJoinedLobbyLog()
	{
		Debug.Log(TAG + "Te has conectado al Lobby.");
	}

	private void OnLeftLobbyLog()
	{
		Debug.Log(TAG + "Te has desconectado del Lobby.");
	}

	private void OnMasterClientSwitchedLog(NetworkPlayer newMasterClient)
	{
		Debug.Log(TAG + newMasterClient.name + " es ahora el Master Client.");
	}

	private void OnReceiveRoomListUpdateLog()
	{
		Debug.Log(TAG + "Lista de Rooms actualizada.");
	}

	private void OnPlayerConnectedLog(NetworkPlayer player)
	{
		Debug.Log(TAG + "Jugador conectado. " + player.name + ":" + player.UPID);
	}

	private void OnPlayerDisconnectedLog(NetworkPlayer player)
	{
		Debug.Log(TAG + "Jugador desconectado. " + player.name+ ":" + player.UPID);
	}

	private void OnRandomJoinFailedLog(object[] codeAndMsg)
	{
		// Uses the same code-and-message layout as the create-room failure, with the code boxed as
		// a short.
		Debug.Log(TAG + "Error al entrar en una Room de forma aleatoria. Error: " + (short)codeAndMsg[0] + " - " + codeAndMsg[1]);
	}

	private void OnMaxCccuReachedLog()
	{
		Debug.Log(TAG + "Limite de jugadores concurrentes alcanzado");
	}

	private void OnRoomPropertiesChangedLog(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
	{
		// ToStringFull prints every changed key and its value, so the whole set appears in one log
		// entry.
		Debug.Log(TAG + "Propiedades de la Room actual modificados.\n" + propertiesThatChanged.ToStringFull());
	}

	private void OnPlayerPropertiesChangedLog(object[] codeAndMsg)
	{
		// Index 0 holds the PhotonPlayer that changed, wrapped in NetworkPlayer to read its name,
		// and index 1 holds only the changed keys.
		string message = TAG + "El jugador " + new NetworkPlayer((PhotonPlayer)codeAndMsg[0]).name + " ha cambiado sus propiedades";

		ExitGames.Client.Photon.Hashtable newProperties = codeAndMsg[1] as ExitGames.Client.Photon.Hashtable;

		message += "\nPropiedades nuevas: " + newProperties.ToStringFull();
		// Wraps the same player again to print all of its current properties, not just the changed
		// ones.
		message += "\nPropiedades totales: " + new NetworkPlayer((PhotonPlayer)codeAndMsg[0]).properties.ToStringFull();

		Debug.Log(message);
	}

	/// <summary>
	/// Unity can call OnGUI several times per frame, and the style is rebuilt on every call. The
	/// second fontSize assignment wins, so labels draw at size 25.
	/// </summary>
	void OnGUI()
    {
        GUIStyle textStyle = new GUIStyle(GUI.skin.label);
        textStyle.fontStyle = FontStyle.Bold;
        textStyle.fontSize = 12;
        textStyle.normal.textColor=Color.red;
        textStyle.fontSize = 25;

        // Only None and Racing draw anything, so other minigame types show no overlay.
        if(Manager.Instance.networkGame.miniGameSelected == MiniGameLogic.MiniGameType.None)
        {
          
            // The frame rate comes from an AutoQualityChooser, which must sit on the same
            // GameObject as this component.
            GUILayout.Label("Frame rate: " + GetComponent<AutoQualityChooser>().currentFramerate, textStyle);
            GUILayout.Label("FB Logged: " + Manager.Instance.facebookManager.isLoggedIn, textStyle);
            GUILayout.Label("Offline Mode: " + Manager.Instance.networkManager.offline, textStyle);
            GUILayout.Label("GameMode " + Manager.Instance.gameMode, textStyle);
            GUILayout.Label("Connection Lost: " + Manager.Instance.connection.connectionLost, textStyle);
            GUILayout.Label("Connected: " + Manager.Instance.networkManager.connected, textStyle);
            GUILayout.Label("In lobby: " + Manager.Instance.networkManager.inLobby, textStyle);

            // Ping and the local player's name and id are shown only while connected.
            if (networkManager.connected)
            {
                GUILayout.Label("Ping: " + networkManager.ping, textStyle);
                GUILayout.Label("Public name: " + networkManager.player.name, textStyle);
                GUILayout.Label("UPID: " + networkManager.player.UPID, textStyle);
                
                // Rooms and friends are listed while in the lobby, and room details and players
                // while in a room, both under the connected check.
                if (networkManager.inLobby)
                {
                    GUILayout.Label("Rooms", textStyle);
                    foreach (var room in networkManager.roomList)
                    {
                        GUILayout.Label(room.ToStringFull(), textStyle);
                    }

                    GUILayout.Label("Friends", textStyle);
                    foreach (GaldaRa.Network.Friend friend in Manager.Instance.networkFriends.friends)
                    {
                        GUILayout.Label(friend.ToString(), textStyle);
                    }
                }
                
                if (Manager.Instance.networkManager.inRoom)
                {
                    GUILayout.Label("Room properties", textStyle);
					GUILayout.Label(Manager.Instance.networkRooms.currentRoom.ToStringFull(), textStyle);

					GUILayout.Label("Players count " + networkManager.playersCount, textStyle);

					foreach (NetworkPlayer player in Manager.Instance.networkManager.playerList)
					{
						// The master client's entry gets an extra "Master" label drawn just above
						// it.
						if(player.isMaster)
						{
							GUILayout.Label("Master", textStyle);
						}
						GUILayout.Label(player.ToStringFull(), textStyle);
					}
                }
            }
            
        }
        else if (Manager.Instance.networkGame.miniGameSelected == MiniGameLogic.MiniGameType.Racing)
        {
            // Every Begin call must be paired with an End in the same order, or GUILayout reports
            // a mismatched layout. The first row holds a column of labels, a column of separators,
            // and then a value column plus a separator for each player, so each player's values
            // line up with the labels.
            GUILayout.BeginVertical();

                GUILayout.BeginHorizontal(textStyle);
                    GUILayout.BeginVertical(textStyle);
                        GUILayout.Label("Name:", textStyle);
                        GUILayout.Label("UPID:", textStyle);
                        GUILayout.Label("Ready:", textStyle);
                        GUILayout.Label("Spectator:", textStyle);
                        GUILayout.Label("Master:", textStyle);
                    GUILayout.EndVertical();

                    GUILayout.BeginVertical(textStyle);
                        GUILayout.Label("|", textStyle);
                        GUILayout.Label("|", textStyle);
                        GUILayout.Label("|", textStyle);
                        GUILayout.Label("|", textStyle);
                        GUILayout.Label("|", textStyle);
                    GUILayout.EndVertical();

                    // The loop uses playerCount as its bound and indexes playerList, both of which
                    // come from the network manager, so the list must hold at least that many
                    // entries.
                    for (int i = 0; i < Manager.Instance.networkGame.playerCount; i++)
                    {
                        NetworkPlayer player = Manager.Instance.networkGame.playerList[i];

                        GUILayout.BeginVertical(textStyle);
                            GUILayout.Label(player.name, textStyle);
                            GUILayout.Label(player.UPID, textStyle);
                            GUILayout.Label((player.isReady).ToString(), textStyle);
                            GUILayout.Label((player.isSpectator).ToString(), textStyle);
                            GUILayout.Label((player.isMaster).ToString(), textStyle);
                        GUILayout.EndVertical();

                        GUILayout.BeginVertical(textStyle);
                            GUILayout.Label("|", textStyle);
                            GUILayout.Label("|", textStyle);
                            GUILayout.Label("|", textStyle);
                            GUILayout.Label("|", textStyle);
                            GUILayout.Label("|", textStyle);
                        GUILayout.EndVertical();
                    }

                GUILayout.EndHorizontal();

                // The second row matches its six labels, in order, with six room values: the full
                // flag from GetCustomFull, game status, selected track, the game mode and
                // latency-group custom properties, and the room name.
                GUILayout.BeginHorizontal(textStyle);
                    GUILayout.BeginVertical(textStyle);
                        GUILayout.Label("cFull:", textStyle);
                        GUILayout.Label("GStatus:", textStyle);
                        GUILayout.Label("Track:", textStyle);
                        GUILayout.Label("GMode:", textStyle);
                        GUILayout.Label("LG:", textStyle);
                        GUILayout.Label("Name:", textStyle);
                    GUILayout.EndVertical();

                    GUILayout.BeginVertical();
                        GUILayout.Label("|", textStyle);
                        GUILayout.Label("|", textStyle);
                        GUILayout.Label("|", textStyle);
                        GUILayout.Label("|", textStyle);
                        GUILayout.Label("|", textStyle);
                        GUILayout.Label("|", textStyle);
                    GUILayout.EndVertical();

                    // Outside a room only the labels and separators of this row are drawn.
                    if (Manager.Instance.networkRooms.currentRoom != null)
                    {
                        GUILayout.BeginVertical(textStyle);
                            GUILayout.Label(Manager.Instance.networkRooms.GetCustomFull().ToString(), textStyle);

                            byte gameStatus = Manager.Instance.networkRooms.GetGameStatus();

                            GUILayout.Label(gameStatus.ToString(), textStyle);
                            GUILayout.Label(Manager.Instance.networkRooms.GetSelectedTrack().ToString(), textStyle);

                            GUILayout.Label(Manager.Instance.networkRooms.currentRoom.customProperties[
                                            NetworkRooms.ROOMPROP_GAMEMODE].ToString(), textStyle);

                            GUILayout.Label(Manager.Instance.networkRooms.currentRoom.customProperties[
                                            NetworkRooms.ROOMPROP_LATENCYGROUP].ToString(), textStyle);

                            GUILayout.Label(Manager.Instance.networkRooms.currentRoom.name, textStyle);
                        GUILayout.EndVertical();
                    }
                GUILayout.EndHorizontal();

            GUILayout.EndVertical();
        }
    }
}
