/*
 * Wraps a PhotonPlayer and keeps per-player game state in its custom properties. Each getter reads
 * one key through GetProperty and falls back to a default when the key is absent or holds another
 * type. Each setter sends a one-key table through SetCustomProperties, so keys it does not name
 * are left as they are.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class NetworkPlayer
{
	public const string DEFAULT_PLAYER_NAME = "New Player";
	public const string PLAYERPROP_VERSION = "version";
	public const string PLAYERPROP_DATE_VERSION = "dateVersion";
	public const string PLAYERPROP_COLOR = "color";
	public const string PLAYERPROP_OBSOLETE = "obsolete";
	public const string PLAYERPROP_PUBLIC_NAME = "pName";
	public const string PLAYERPROP_UPID = "upid";
	public const string PLAYERPROP_SPECTATOR = "spectator";
	public const string PLAYERPROP_READY = "ready";

	public PhotonPlayer player;

	public NetworkPlayer(PhotonPlayer player)
	{
		this.player = player;
	}

	public string name{get{return GetPublicName();} set{SetPublicName(value);}}
	public int ID{get{return player.ID;}}
	public string UPID
	{
		get
		{
			return GetUPID();
		}
		// Stores the value, then copies it into player.name and, for the local player,
		// PhotonNetwork.playerName; both copies are read back through GetUPID, which yields
		// SettingsManager.DEFAULT_UPID while the property is absent.
		set
		{
			SetUPID (value);
			player.name = GetUPID ();
			if (isLocal) {
				PhotonNetwork.playerName = GetUPID ();
			}
		}
	}
	public bool isIgnored
	{
		get {
			string ignorePlayers = SettingsManager.GetIgnorePlayers ();
			// Each entry ends in "-", so with a leading "-" only a whole entry matches.
			ignorePlayers = "-" + ignorePlayers;
			// Example: a stored list "Bob-Ann-" becomes "-Bob-Ann-", which contains "-Ann-" but
			// not "-An-", so a player named An is not ignored. Both the public name and the UPID
			// are tested.
			return ignorePlayers.Contains("-" + name + "-") || ignorePlayers.Contains("-" + UPID + "-");
		}
	}
	public bool isLocal{get{return player.isLocal;}}
	public bool isMaster{get{return player.isMasterClient;}}
    public Hashtable properties{get{return player.customProperties;}}
	public bool isSpectator{get{return GetSpectator();} set{SetSpectator(value);}}
	public bool isReady{get{return GetIsReady();} set{SetIsReady(value);}}

    /// <summary>
    /// Hash and equality both defer to the wrapped PhotonPlayer, so separate wrappers of one
    /// player, as created by every callback and every playerList read, act as a single key in sets
    /// and dictionaries.
    /// </summary>
    public override int GetHashCode()
    {
        return player.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        NetworkPlayer p = obj as NetworkPlayer;
		return (p != null) && (player.Equals (p.player));
    }

    public string ToStringFull()
    {
        return player.ToStringFull();
    }

    //PROPERTIES GETTER / SETTERS
    public V GetProperty<V>(string key, V defaultValue)
	{
        object v = player.customProperties[key];
        // A value of another type falls back too; for example a stored int requested as bool
        // returns defaultValue.
        if (v != null && v is V)
        {
            return (V)v;
        }
        return defaultValue;
	}

	public void SetProperty<V>(string key, V value)
	{
		Hashtable props = new Hashtable();
		props.Add (key, value);
		player.SetCustomProperties (props);
	}

	public Color GetColor()
	{
        // Defaults to opaque blue. The stored array is read in r, g, b, a order, the order
        // SetColor writes, and needs at least four elements.
        float[] col = this.GetProperty(PLAYERPROP_COLOR, new float[] { 0f, 0f, 1f, 1f });
        Color color = new Color(col[0], col[1], col[2], col[3]);

        return color;
	}

	public void SetColor(Color color)
	{
        float[] col = new float[] { color.r, color.g, color.b, color.a };
		this.SetProperty (PLAYERPROP_COLOR, col);
	}

    public int GetVersion()
    {
        return this.GetProperty(PLAYERPROP_VERSION, SettingsManager.GetMultiplayerVersion());
    }

	public void SetVersion(int version)
    {
		this.SetProperty (PLAYERPROP_VERSION, version);
    }

    public string GetDateVersion()
    {
        return this.GetProperty(PLAYERPROP_DATE_VERSION, SettingsManager.GetMultiplayerDateVersion());
    }

    public void SetDateVersion(string version)
    {
		this.SetProperty (PLAYERPROP_DATE_VERSION, version);
    }

    public bool GetIsObsolete()
    {
        return this.GetProperty(PLAYERPROP_OBSOLETE, false);
    }

    public void SetIsObsolete(bool obsolete)
    {
		this.SetProperty (PLAYERPROP_OBSOLETE, obsolete);
    }

	private string GetUPID()
	{
		return this.GetProperty(PLAYERPROP_UPID, SettingsManager.DEFAULT_UPID);
	}

	private void SetUPID(string upid)
	{
		this.SetProperty (PLAYERPROP_UPID, upid);
	}

	private string GetPublicName()
	{
		return this.GetProperty(PLAYERPROP_PUBLIC_NAME, DEFAULT_PLAYER_NAME);
	}

	private void SetPublicName(string name)
	{
		this.SetProperty (PLAYERPROP_PUBLIC_NAME, name);
	}

	private bool GetSpectator()
	{
		return this.GetProperty(PLAYERPROP_SPECTATOR, false);
	}

	private void SetSpectator(bool spectator)
	{
		this.SetProperty (PLAYERPROP_SPECTATOR, spectator);
	}

	private bool GetIsReady()
	{
		return this.GetProperty(PLAYERPROP_READY, false);
	}

	private void SetIsReady(bool ready)
	{
		this.SetProperty (PLAYERPROP_READY, ready);
	}
}
