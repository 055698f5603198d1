// Stand-in for Photon PUN classic (multiplayer): PhotonNetwork, the client's API, over an in-process server (PhotonServer). Not the real library; see README.
using System;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;

	public static bool autoJoinLobby = true;
	public static int sendRate = 20;
	public static int sendRateOnSerialize = 10;
	public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;

	public static bool connected { get { return PhotonServer.connected; } }
	public static bool connecting { get { return PhotonServer.connecting; } }
	public static bool insideLobby { get { return PhotonServer.inLobby; } }
	public static bool inRoom { get { return PhotonServer.currentRoom != null; } }
	public static Room room { get { return PhotonServer.currentRoom; } }
	public static PhotonPlayer player { get { return PhotonServer.LocalPlayer; } }
	public static bool isMasterClient { get { return player.isMasterClient; } }
	public static List<FriendInfo> Friends { get { return PhotonServer.friends; } }

	public static bool offlineMode
	{
		get { return PhotonServer.offline; }
		set { PhotonServer.SetOffline(value); }
	}

	public static string playerName
	{
		get { return player.name; }
		set { player.name = value; }
	}

	public static PhotonPlayer[] playerList
	{
		get
		{
			Room r = PhotonServer.currentRoom;
			return r != null ? r.players.ToArray() : new PhotonPlayer[] { player };
		}
	}

	public static PhotonPlayer[] otherPlayers
	{
		get { return Array.FindAll(playerList, p => !p.isLocal); }
	}

	/// <summary>The server's clock in seconds; here this machine's time since the start.</summary>
	public static double time { get { return Time.realtimeSinceStartup; } }

	public static bool ConnectUsingSettings(string gameVersion) { return PhotonServer.Connect(gameVersion); }

	public static void Disconnect() { PhotonServer.Disconnect(); }

	/// <summary>
	/// The ping is a fixed 20 while connected, where PUN measures the round trip to the server.
	/// </summary>
	public static int GetPing() { return PhotonServer.connected ? 20 : 0; }

	public static RoomInfo[] GetRoomList() { return PhotonServer.RoomList(); }

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		// The lobby argument is ignored here, while PUN lists the room in the given lobby.
		return PhotonServer.CreateRoom(roomName, roomOptions);
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return PhotonServer.JoinOrCreateRoom(roomName, roomOptions);
	}

	public static bool JoinRandomRoom() { return PhotonServer.JoinRandomRoom(null, 0); }

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		return PhotonServer.JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers);
	}

	public static bool LeaveRoom() { return PhotonServer.LeaveRoom(); }

	public static bool FindFriends(string[] friendsToFind) { return PhotonServer.FindFriends(friendsToFind); }

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer) { return PhotonServer.SetMaster(masterClientPlayer); }

	/// <summary>
	/// Loads the level directly. PUN's LoadLevel also pauses the message queue and, with
	/// automaticallySyncScene on, publishes the level to the room.
	/// </summary>
	public static void LoadLevel(int levelNumber) { Application.LoadLevel(levelNumber); }

	public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }

	/// <summary>Nothing is waiting to go out: every call reaches the in-process server at once.</summary>
	public static void SendOutgoingCommands() { }

	public static int AllocateViewID() { return PhotonServer.AllocateViewID(); }

	/// <summary>Clones the Resources prefab; its PhotonViews get new ids, the local player as owner, and the data.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		// Only a connection or offline mode is required here. PUN also requires a joined room and
		// refuses a prefab without a PhotonView.
		if (!connected && !offlineMode)
		{
			Debug.LogError("PhotonNetwork.Instantiate: not connected");
			return null;
		}
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("PhotonNetwork.Instantiate: no prefab named " + prefabName + " in Resources");
			return null;
		}

		// The prefab's views get the new values before cloning, so the clone's Awake sees them.
		PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
		int[] oldIds = new int[prefabViews.Length];
		object[][] oldData = new object[prefabViews.Length][];
		int[] oldGroups = new int[prefabViews.Length];
		for (int i = 0; i < prefabViews.Length; i++)
		{
			oldIds[i] = prefabViews[i].viewID;
			oldData[i] = prefabViews[i].instantiationData;
			oldGroups[i] = prefabViews[i].group;
			prefabViews[i].viewID = AllocateViewID();
			prefabViews[i].instantiationData = data;
			prefabViews[i].group = group;
		}
		GameObject go;
		try
		{
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		}
		finally
		{
			for (int i = 0; i < prefabViews.Length; i++)
			{
				prefabViews[i].viewID = oldIds[i];
				prefabViews[i].instantiationData = oldData[i];
				prefabViews[i].group = oldGroups[i];
			}
		}
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
		PhotonMessageInfo info = new PhotonMessageInfo(player, time, views.Length > 0 ? views[0] : null);
		go.SendMessage("OnPhotonInstantiate", info, SendMessageOptions.DontRequireReceiver);
		return go;
	}
}
