// Stand-in for Photon PUN classic and its cloud server (multiplayer): an in-process server. Operations take effect on the next frame and PUN's callbacks are sent by name to every active MonoBehaviour, as PUN does. Not the real library; see README.
using System;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

internal static class PhotonServer
{
	internal static bool connected;
	internal static bool connecting;
	internal static bool inLobby;
	internal static bool offline;
	internal static Room currentRoom;
	internal static List<FriendInfo> friends = new List<FriendInfo>();
	internal static readonly List<Room> rooms = new List<Room>();
	internal static readonly Dictionary<string, string> onlineUsers = new Dictionary<string, string>();
	internal static DisconnectCause? failNextConnect;

	static PhotonPlayer local = new PhotonPlayer(true, -1, "");
	static int lastViewNumber;
	static readonly Queue<Action> pending = new Queue<Action>();
	static PhotonStandInHandler handler;

	internal static PhotonPlayer LocalPlayer { get { return local; } }

	internal static void Reset()
	{
		connected = connecting = inLobby = offline = false;
		currentRoom = null;
		friends = new List<FriendInfo>();
		rooms.Clear();
		onlineUsers.Clear();
		failNextConnect = null;
		local = new PhotonPlayer(true, -1, "");
		lastViewNumber = 0;
		pending.Clear();
		if (handler != null) UnityEngine.Object.Destroy(handler.gameObject);
		handler = null;
		PhotonNetwork.autoJoinLobby = true;
	}

	// ---- the callback queue ----

	/// <summary>Queues a step; queued steps run in order on the next frame.</summary>
	internal static void Later(Action step)
	{
		pending.Enqueue(step);
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonStandIn");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonStandInHandler>();
		}
	}

	/// <summary>Queues one of PUN's callbacks, sent by name to every active MonoBehaviour.</summary>
	internal static void Send(string message, object argument = null)
	{
		bool hasArgument = argument != null;
		Later(() => Broadcast(message, argument, hasArgument));
	}

	internal static void SendNoArgument(string message) { Later(() => Broadcast(message, null, false)); }

	static void Broadcast(string message, object argument, bool hasArgument)
	{
		HashSet<GameObject> done = new HashSet<GameObject>();
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (mb == null) continue;
			GameObject go = mb.gameObject;
			if (!done.Add(go)) continue;
			if (hasArgument) go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}

	internal static void RunPending()
	{
		// A bound, so a callback that queues more work cannot keep one frame busy forever.
		for (int i = 0; i < 1000 && pending.Count > 0; i++)
		{
			Action step = pending.Dequeue();
			try { step(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	// ---- connection ----

	internal static bool Connect(string gameVersion)
	{
		if (connected || connecting)
		{
			Debug.LogWarning("ConnectUsingSettings: already connected or connecting");
			return false;
		}
		if (offline)
		{
			Debug.LogWarning("ConnectUsingSettings: offline mode is switched off");
			SetOffline(false);
		}
		connecting = true;
		Later(() =>
		{
			connecting = false;
			if (failNextConnect.HasValue)
			{
				DisconnectCause cause = failNextConnect.Value;
				failNextConnect = null;
				// A failed connect gives only OnFailedToConnectToPhoton here, while PUN follows
				// that callback with OnDisconnectedFromPhoton.
				Broadcast("OnFailedToConnectToPhoton", cause, true);
				return;
			}
			connected = true;
			Broadcast("OnConnectedToPhoton", null, false);
			ToMasterServer();
		});
		return true;
	}

	/// <summary>Back on the master server: the lobby is joined when autoJoinLobby is on.</summary>
	static void ToMasterServer()
	{
		if (PhotonNetwork.autoJoinLobby)
		{
			inLobby = true;
			Broadcast("OnJoinedLobby", null, false);
			Broadcast("OnReceivedRoomListUpdate", null, false);
		}
		else
		{
			Broadcast("OnConnectedToMaster", null, false);
		}
	}

	internal static void Disconnect()
	{
		if (offline)
		{
			offline = false;
			Later(() =>
			{
				LeaveCurrentRoom();
				Broadcast("OnDisconnectedFromPhoton", null, false);
			});
			return;
		}
		if (!connected && !connecting) return;
		connected = connecting = inLobby = false;
		Later(() =>
		{
			bool wasInRoom = currentRoom != null;
			LeaveCurrentRoom();
			if (wasInRoom) Broadcast("OnLeftRoom", null, false);
			Broadcast("OnDisconnectedFromPhoton", null, false);
		});
	}

	internal static void DropConnection(DisconnectCause cause)
	{
		Later(() =>
		{
			if (!connected) return;
			LeaveCurrentRoom();
			connected = connecting = inLobby = false;
			Broadcast("OnConnectionFail", cause, true);
			Broadcast("OnDisconnectedFromPhoton", null, false);
		});
	}

	internal static void SetOffline(bool value)
	{
		if (value == offline) return;
		if (value && (connected || connecting))
		{
			Debug.LogError("Can't start OFFLINE mode while connected!");
			return;
		}
		offline = value;
		if (value)
		{
			local.ID = -1;
			SendNoArgument("OnConnectedToMaster");
		}
		else
		{
			currentRoom = null;
			local.ID = -1;
		}
	}

	// ---- rooms ----

	internal static RoomInfo[] RoomList()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		foreach (Room r in rooms) if (r.visible && r.players.Count > 0) list.Add(r);
		return list.ToArray();
	}

	static bool CanOperate(string operation)
	{
		if (!offline && !connected)
		{
			Debug.LogError(operation + ": not connected");
			return false;
		}
		if (currentRoom != null)
		{
			Debug.LogError(operation + ": already in a room");
			return false;
		}
		return true;
	}

	static Room FindRoom(string name)
	{
		foreach (Room r in rooms) if (r.name == name) return r;
		return null;
	}

	internal static bool CreateRoom(string roomName, RoomOptions options)
	{
		if (!CanOperate("CreateRoom")) return false;
		string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
		Later(() =>
		{
			if (!offline && FindRoom(name) != null)
			{
				Broadcast("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." }, true);
				return;
			}
			Room room = new Room(name, options);
			if (!offline) rooms.Add(room);
			Enter(room, true);
		});
		return true;
	}

	internal static bool JoinOrCreateRoom(string roomName, RoomOptions options)
	{
		if (!CanOperate("JoinOrCreateRoom")) return false;
		if (string.IsNullOrEmpty(roomName))
		{
			Debug.LogError("JoinOrCreateRoom: a room name is needed");
			return false;
		}
		Later(() =>
		{
			Room room = offline ? null : FindRoom(roomName);
			if (room == null)
			{
				room = new Room(roomName, options);
				if (!offline) rooms.Add(room);
				Enter(room, true);
			}
			else if (!room.open)
				Broadcast("OnPhotonJoinRoomFailed", new object[] { (short)32764, "Game closed" }, true);
			else if (room.IsFull)
				Broadcast("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game full" }, true);
			else
				Enter(room, false);
		});
		return true;
	}

	internal static bool JoinRandomRoom(Hashtable expected, byte maxPlayers)
	{
		if (!CanOperate("JoinRandomRoom")) return false;
		Later(() =>
		{
			if (offline)
			{
				Enter(new Room(Guid.NewGuid().ToString(), null), true);
				return;
			}
			foreach (Room r in rooms)
			{
				if (!r.open || !r.visible || r.IsFull || r.players.Count == 0) continue;
				if (maxPlayers != 0 && r.maxPlayers != maxPlayers) continue;
				if (!Matches(r, expected)) continue;
				Enter(r, false);
				return;
			}
			Broadcast("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }, true);
		});
		return true;
	}

	/// <summary>Only properties listed for the lobby can be matched, with values of the same type.</summary>
	static bool Matches(Room r, Hashtable expected)
	{
		if (expected == null) return true;
		foreach (KeyValuePair<object, object> kv in expected)
		{
			string key = kv.Key as string;
			if (key == null || Array.IndexOf(r.propsListedInLobby, key) < 0) return false;
			if (!Equals(r.customProperties[key], kv.Value)) return false;
		}
		return true;
	}

	static void Enter(Room room, bool created)
	{
		local.ID = room.nextActorID++;
		room.players.Add(local);
		if (room.players.Count == 1 || PhotonPlayer.FindIn(room, room.masterClientId) == null) room.masterClientId = local.ID;
		currentRoom = room;
		inLobby = false;
		if (created) Broadcast("OnCreatedRoom", null, false);
		Broadcast("OnJoinedRoom", null, false);
	}

	internal static bool LeaveRoom()
	{
		if (currentRoom == null) return false;
		Later(() =>
		{
			if (currentRoom == null) return;
			LeaveCurrentRoom();
			Broadcast("OnLeftRoom", null, false);
			if (connected && !offline) ToMasterServer();
		});
		return true;
	}

	static void LeaveCurrentRoom()
	{
		Room room = currentRoom;
		currentRoom = null;
		if (room == null) return;
		room.players.Remove(local);
		if (room.players.Count == 0) rooms.Remove(room);
		else if (room.masterClientId == local.ID) room.masterClientId = LowestId(room);
		local.ID = -1;
	}

	static int LowestId(Room room)
	{
		int id = int.MaxValue;
		foreach (PhotonPlayer p in room.players) if (p.ID < id) id = p.ID;
		return room.players.Count > 0 ? id : 0;
	}

	internal static bool SetMaster(PhotonPlayer player)
	{
		Room room = currentRoom;
		if (room == null || player == null || !room.Has(player)) return false;
		if (!PhotonNetwork.isMasterClient)
		{
			Debug.LogError("SetMasterClient: only the master client can pass the role on");
			return false;
		}
		Later(() =>
		{
			if (currentRoom != room || !room.Has(player)) return;
			room.masterClientId = player.ID;
			Broadcast("OnMasterClientSwitched", player, true);
		});
		return true;
	}

	// ---- friends, views, RPCs ----

	internal static bool FindFriends(string[] names)
	{
		if (offline || !connected || names == null) return false;
		Later(() =>
		{
			List<FriendInfo> found = new List<FriendInfo>();
			foreach (string name in names)
			{
				FriendInfo info = new FriendInfo { Name = name };
				string roomName;
				if (name == local.name && connected)
				{
					info.IsOnline = true;
					info.Room = currentRoom != null ? currentRoom.name : "";
				}
				else if (onlineUsers.TryGetValue(name, out roomName))
				{
					info.IsOnline = true;
					info.Room = roomName ?? "";
				}
				else
				{
					foreach (Room r in rooms)
						foreach (PhotonPlayer p in r.players)
							if (!p.isLocal && p.name == name) { info.IsOnline = true; info.Room = r.name; }
				}
				found.Add(info);
			}
			friends = found;
			Broadcast("OnUpdatedFriendList", null, false);
		});
		return true;
	}

	internal static int AllocateViewID()
	{
		int actor = local.ID > 0 ? local.ID : 0;
		// The view number cycles from 1 up to MAX_VIEW_IDS - 1 and then starts again at 1, with no
		// check for ids that views still hold. PUN skips ids that are in use and fails when none
		// is free.
		lastViewNumber = lastViewNumber % (PhotonNetwork.MAX_VIEW_IDS - 1) + 1;
		return actor * PhotonNetwork.MAX_VIEW_IDS + lastViewNumber;
	}

	internal static void ExecuteRpc(PhotonView view, string methodName, PhotonPlayer sender, object[] parameters)
	{
		if (view == null) return;
		view.Invoke(methodName, parameters, new PhotonMessageInfo(sender, PhotonNetwork.time, view));
	}

	// ---- remote players, for the host ----

	internal static PhotonPlayer AddRemote(Room room, string name, Hashtable properties)
	{
		PhotonPlayer p = new PhotonPlayer(false, room.nextActorID++, name);
		if (properties != null) foreach (KeyValuePair<object, object> kv in properties) p.customProperties[kv.Key] = kv.Value;
		room.players.Add(p);
		if (room.players.Count == 1) room.masterClientId = p.ID;
		if (room == currentRoom) Send("OnPhotonPlayerConnected", p);
		return p;
	}

	internal static void RemoveRemote(PhotonPlayer p)
	{
		foreach (Room room in rooms.ToArray())
		{
			if (!room.players.Remove(p)) continue;
			bool wasMaster = room.masterClientId == p.ID;
			if (room.players.Count == 0) { rooms.Remove(room); continue; }
			if (wasMaster) room.masterClientId = LowestId(room);
			if (room == currentRoom)
			{
				Send("OnPhotonPlayerDisconnected", p);
				if (wasMaster) Send("OnMasterClientSwitched", PhotonPlayer.FindIn(room, room.masterClientId));
			}
		}
	}

	internal static Room AddRoom(string name, RoomOptions options)
	{
		Room room = new Room(name, options);
		rooms.Add(room);
		return room;
	}

	internal static void RoomListChanged()
	{
		if (inLobby) SendNoArgument("OnReceivedRoomListUpdate");
	}
}

/// <summary>Runs the stand-in server's queued work once a frame.</summary>
public sealed class PhotonStandInHandler : MonoBehaviour
{
	void Update() { PhotonServer.RunPending(); }
}
