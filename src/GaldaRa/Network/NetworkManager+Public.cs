/*
 * Exposes PUN's global connection state and actions as instance members of this component. The
 * properties read PhotonNetwork on every access and keep no copy. The actions start asynchronous
 * operations whose results come back through the events raised by the callback methods, such as
 * OnAIMJoinedRoom after JoinRoom.
 */
using UnityEngine;
using ExitGames.Client.Photon;

namespace GaldaRa.Network
{
	public partial class NetworkManager
	{
		public bool connected
		{
			get
			{
				// Reports false in offline mode even when PhotonNetwork.connected is true.
				return PhotonNetwork.connected && !offline;
			}
		}

		public bool connecting
		{
			get
			{
				return PhotonNetwork.connecting;
			}
		}

		public bool offline
		{
			get
			{
				return PhotonNetwork.offlineMode;
			}
			set
			{
				PhotonNetwork.offlineMode = value;
			}
		}

		public bool inLobby
		{
			get
			{
				return PhotonNetwork.insideLobby;
			}
		}

		public bool inRoom
		{
			get
			{
				return PhotonNetwork.inRoom;
			}
		}

		public int ping
		{
			get
			{
				return PhotonNetwork.GetPing();
			}
		}

		public NetworkPlayer player
		{
			get
			{
				return new NetworkPlayer(PhotonNetwork.player);
			}
		}

		public int playersCount
		{
			get
			{
				return PhotonNetwork.playerList.Length;
			}
		}
		public System.Collections.Generic.List<FriendInfo> friends{get{return PhotonNetwork.Friends;}}

		public NetworkPlayer[] playerList
		{
			get
			{
				// Builds a new array of new wrappers on each read; read it once into a local when
				// looping rather than reading the property repeatedly.
				NetworkPlayer[] players = new NetworkPlayer[PhotonNetwork.playerList.Length];
                for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
                {
                    players[i] = new NetworkPlayer(PhotonNetwork.playerList[i]);
                }
                return players;
			}
		}

		public Room currentRoom{get{return PhotonNetwork.room;}}

		public RoomInfo[] roomList {
			get {
				return PhotonNetwork.GetRoomList ();
			}
		}

		void Awake()
		{
			// Copies the inspector rates into PUN at component start-up, so changing the fields
			// afterwards has no effect on PUN.
			PhotonNetwork.sendRate = sendRate;
			PhotonNetwork.sendRateOnSerialize = sendRateOnSerialize;
		}

		void Update() 
		{
			
		}

		#region CALLBACKS

		//PUBLIC CALLBACKS
		public void Connect(bool autoJoinLobby)
		{
			// Set before connecting so this connection uses the requested lobby behaviour;
			// progress is reported through OnAIMConnectToMasterServer and OnAIMJoinedLobby.
			PhotonNetwork.autoJoinLobby = autoJoinLobby;
			PhotonNetwork.ConnectUsingSettings(serverVersion);
		}

		public void Disconnect()
		{
			PhotonNetwork.Disconnect();
		}

		public void CreateRoom(RoomOptions roomOptions, string roomName = null, TypedLobby typedLobby = null)
		{
			// A null name becomes a fresh GUID string, so rooms created without a name get
			// distinct names.
			string nameToUse = (roomName != null) ? roomName : System.Guid.NewGuid().ToString();
			TypedLobby lobbyToUse = (typedLobby != null) ? typedLobby : TypedLobby.Default;
			PhotonNetwork.CreateRoom(nameToUse, roomOptions, lobbyToUse);
		}

		public void JoinRoom(string roomName, RoomOptions fallbackRoomOptions = null)
		{
			// JoinOrCreateRoom creates the room with these options when it does not exist; a null
			// argument falls back to the defaults held by Manager.Instance.networkRooms.
			RoomOptions optionsToUse = (fallbackRoomOptions != null) ? fallbackRoomOptions : Manager.Instance.networkRooms.defaultRoomOptions;
			PhotonNetwork.JoinOrCreateRoom(roomName, optionsToUse, TypedLobby.Default);
		}

		public void JoinRandomRoom()
		{
			PhotonNetwork.JoinRandomRoom();
		}

		public void JoinRandomRoom(Hashtable filter, byte maxPlayers)
		{
			PhotonNetwork.JoinRandomRoom(filter, maxPlayers);
		}

		public void LoadLevel(string sceneName) //THIS IS USED TO JUST LOAD A SCENE
		{
			PhotonNetwork.LoadLevel(sceneName);
		}

		public void LoadLevel(int sceneNumber) //THIS IS USED TO JUST LOAD A SCENE
		{
			PhotonNetwork.LoadLevel(sceneNumber);
		}

		public GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group = 0, object[] data = null)
		{
			return PhotonNetwork.Instantiate (prefabName, position, rotation, group, data);
		}

		public void FindFriends(string[] friendsToFind)
		{
			PhotonNetwork.FindFriends (friendsToFind);
		}

		#endregion
	}
}
