// Stand-in for Photon PUN classic (multiplayer): its data types (Hashtable, players, rooms, options, enums, stream). Not the real library; see README.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's Hashtable: a missing key reads as null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }
		public Hashtable(int capacity) : base(capacity) { }

		public new object this[object key]
		{
			get { object v; return key != null && TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}

		public string ToStringFull()
		{
			StringBuilder sb = new StringBuilder("{");
			bool first = true;
			foreach (KeyValuePair<object, object> kv in this)
			{
				if (!first) sb.Append(", ");
				first = false;
				sb.Append(Describe(kv.Key)).Append('=').Append(Describe(kv.Value));
			}
			return sb.Append('}').ToString();
		}

		static string Describe(object o)
		{
			if (o == null) return "null";
			return "(" + o.GetType().Name + ")" + o;
		}
	}
}

public enum DisconnectCause
{
	DisconnectByServerUserLimit = 1042,
	ExceptionOnConnect = 1023,
	DisconnectByServerTimeout = 1041,
	DisconnectByServerLogic = 1043,
	Exception = 1026,
	InvalidAuthentication = 32767,
	MaxCcuReached = 32757,
	InvalidRegion = 32756,
	SecurityExceptionOnConnect = 1022,
	DisconnectByClientTimeout = 1040,
	InternalReceiveException = 1039,
}

public enum PhotonLogLevel { ErrorsOnly, Informational, Full }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }

public enum OwnershipOption { Fixed, Takeover, Request }

public enum LobbyType { Default = 0, SqlLobby = 2 }

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();

	public string name = "";
	public LobbyType type = LobbyType.Default;

	public TypedLobby() { }
	public TypedLobby(string name, LobbyType type)
	{
		this.name = name;
		this.type = type;
	}
}

public class RoomOptions
{
	public bool isOpen = true;
	public bool isVisible = true;
	public byte maxPlayers;
	public bool cleanupCacheOnLeave = true;
	public ExitGames.Client.Photon.Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class FriendInfo
{
	public string Name { get; internal set; }
	public bool IsOnline { get; internal set; }
	public string Room { get; internal set; }
	public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }

	public override string ToString() { return Name + "\t" + (IsOnline ? "on" : "off") + (IsInRoom ? "\tin " + Room : ""); }
}

public class PhotonPlayer
{
	readonly bool local;
	string playerName = "";

	public int ID { get; internal set; }
	public bool isLocal { get { return local; } }
	public ExitGames.Client.Photon.Hashtable customProperties { get; internal set; }

	internal PhotonPlayer(bool isLocal, int actorID, string name)
	{
		local = isLocal;
		ID = actorID;
		playerName = name ?? "";
		customProperties = new ExitGames.Client.Photon.Hashtable();
	}

	public string name
	{
		get { return playerName; }
		// Here any player's name can be set, and null becomes an empty name. PUN's setter refuses
		// to rename a remote player and ignores an empty value.
		set { playerName = value ?? ""; }
	}

	public bool isMasterClient
	{
		get
		{
			Room room = PhotonNetwork.room;
			if (PhotonNetwork.offlineMode && local) return true;
			return room != null && room.masterClientId == ID && room.Has(this);
		}
	}

	/// <summary>Merges the given properties (a null value removes its key); in a room the change is announced to all.</summary>
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		ExitGames.Client.Photon.Hashtable changed = new ExitGames.Client.Photon.Hashtable();
		foreach (KeyValuePair<object, object> kv in propertiesToSet)
		{
			if (!(kv.Key is string)) continue;
			if (kv.Value == null) customProperties.Remove(kv.Key);
			else customProperties[kv.Key] = kv.Value;
			changed[kv.Key] = kv.Value;
		}
		Room room = PhotonNetwork.room;
		if (room != null && room.Has(this))
			PhotonServer.Send("OnPhotonPlayerPropertiesChanged", new object[] { this, changed });
	}

	internal static PhotonPlayer FindIn(Room room, int ID)
	{
		foreach (PhotonPlayer p in room.players) if (p.ID == ID) return p;
		return null;
	}

	public static PhotonPlayer Find(int ID)
	{
		foreach (PhotonPlayer p in PhotonNetwork.playerList) if (p.ID == ID) return p;
		return null;
	}

	public override bool Equals(object obj)
	{
		PhotonPlayer other = obj as PhotonPlayer;
		return other != null && other.ID == ID;
	}

	public override int GetHashCode() { return ID; }

	public override string ToString() { return string.Format("#{0:00} '{1}'{2}", ID, name, isMasterClient ? "(master)" : ""); }

	public string ToStringFull() { return ToString() + " " + customProperties.ToStringFull(); }
}

public class RoomInfo
{
	protected string roomName;
	protected ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();

	public string name { get { return roomName; } }
	public virtual int playerCount { get; internal set; }
	public byte maxPlayers { get; set; }
	public bool open { get; set; }
	public bool visible { get; set; }
	public bool removedFromList { get; internal set; }
	public ExitGames.Client.Photon.Hashtable customProperties { get { return properties; } }

	public override string ToString()
	{
		return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", name, visible ? "visible" : "hidden", open ? "open" : "closed", playerCount, maxPlayers);
	}

	public string ToStringFull() { return ToString() + "\ncustomProps: " + properties.ToStringFull(); }
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal string[] propsListedInLobby = new string[0];
	internal int nextActorID = 1;

	public int masterClientId { get; internal set; }

	internal Room(string roomName, RoomOptions options)
	{
		this.roomName = roomName;
		options = options ?? new RoomOptions();
		open = options.isOpen;
		visible = options.isVisible;
		maxPlayers = options.maxPlayers;
		if (options.customRoomProperties != null)
			foreach (KeyValuePair<object, object> kv in options.customRoomProperties) properties[kv.Key] = kv.Value;
		if (options.customRoomPropertiesForLobby != null) propsListedInLobby = options.customRoomPropertiesForLobby;
	}

	public override int playerCount { get { return players.Count; } internal set { } }

	internal bool Has(PhotonPlayer p) { return players.Contains(p); }
	internal bool IsFull { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }

	/// <summary>Merges the given properties (a null value removes its key) and announces the change.</summary>
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		ExitGames.Client.Photon.Hashtable changed = new ExitGames.Client.Photon.Hashtable();
		foreach (KeyValuePair<object, object> kv in propertiesToSet)
		{
			if (!(kv.Key is string)) continue;
			if (kv.Value == null) properties.Remove(kv.Key);
			else properties[kv.Key] = kv.Value;
			changed[kv.Key] = kv.Value;
		}
		if (PhotonNetwork.room == this)
			PhotonServer.Send("OnPhotonCustomRoomPropertiesChanged", changed);
	}
}

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}

	public override string ToString() { return string.Format("[PhotonMessageInfo: Sender='{1}' Senttime={0}]", timestamp, sender); }
}

/// <summary>The values one OnPhotonSerializeView writes or reads, in order.</summary>
public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	int readIndex;

	public PhotonStream(bool write, object[] incomingData)
	{
		this.write = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get { return write; } }
	public bool isReading { get { return !write; } }
	public int Count { get { return data.Count; } }

	public void SendNext(object obj)
	{
		if (!write) { Debug.LogError("PhotonStream: SendNext on a reading stream"); return; }
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (write) { Debug.LogError("PhotonStream: ReceiveNext on a writing stream"); return null; }
		// Reading past the last value gives null here. PUN's stream indexes its data list
		// directly, so it throws there.
		return readIndex < data.Count ? data[readIndex++] : null;
	}

	public object[] ToArray() { return data.ToArray(); }
}
