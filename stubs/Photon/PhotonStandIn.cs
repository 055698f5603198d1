// Stand-in for Photon PUN classic's cloud server (multiplayer): the host's side of the in-process server, for example/ and tests/ only; the game's code never calls it. Not the real library; see README.
using System;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonStandIn
{
	/// <summary>Forgets every connection, room, player and queued callback.</summary>
	public static void Reset() { PhotonServer.Reset(); }

	/// <summary>Runs the queued server work and callbacks now instead of on the next frame.</summary>
	public static void DispatchNow() { PhotonServer.RunPending(); }

	/// <summary>A remote player joins the room the local player is in; OnPhotonPlayerConnected follows.</summary>
	public static PhotonPlayer AddRemotePlayer(string name, Hashtable properties = null)
	{
		if (PhotonServer.currentRoom == null)
			throw new InvalidOperationException("AddRemotePlayer: the local player is in no room");
		return PhotonServer.AddRemote(PhotonServer.currentRoom, name, properties);
	}

	/// <summary>A remote player leaves; OnPhotonPlayerDisconnected (and OnMasterClientSwitched if it was the master) follow.</summary>
	public static void RemoveRemotePlayer(PhotonPlayer player) { PhotonServer.RemoveRemote(player); }

	/// <summary>A room made by other players, listed in the lobby, with those players in it.</summary>
	public static Room AddRoom(string name, RoomOptions options, params string[] playerNames)
	{
		Room room = PhotonServer.AddRoom(name, options);
		foreach (string p in playerNames) PhotonServer.AddRemote(room, p, null);
		PhotonServer.RoomListChanged();
		return room;
	}

	/// <summary>A user the server knows as online (FindFriends answers from these), in a room or not.</summary>
	public static void AddOnlineUser(string name, string roomName = null) { PhotonServer.onlineUsers[name] = roomName; }

	/// <summary>The next ConnectUsingSettings fails with OnFailedToConnectToPhoton(cause).</summary>
	public static void FailNextConnect(DisconnectCause cause) { PhotonServer.failNextConnect = cause; }

	/// <summary>The connection drops: OnConnectionFail(cause), then OnDisconnectedFromPhoton.</summary>
	public static void DropConnection(DisconnectCause cause) { PhotonServer.DropConnection(cause); }

	/// <summary>A remote player's RPC arrives at a view of this client.</summary>
	public static void ReceiveRpc(PhotonView view, string methodName, PhotonPlayer sender, params object[] parameters)
	{
		PhotonServer.ExecuteRpc(view, methodName, sender, parameters);
	}
}
