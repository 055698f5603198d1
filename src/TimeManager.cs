using UnityEngine;
using System;
using System.Collections.Generic;
using GaldaRa.Utils.MiniJSON;

/// <summary>
/// Sits on the Manager object and answers time questions from the InternetTimeUtility beside it.
/// The NTP servers come from the remote configuration ({"servers":[...]}).
/// </summary>
public class TimeManager : MonoBehaviour
{
	private InternetTimeUtility internetTime
	{
		get { return GetComponent<InternetTimeUtility>(); }
	}

	public bool HasTimeFromInternet()
	{
		return internetTime.HasTimeFromInternet();
	}

	public DateTime GetTimeFromInternet()
	{
		return internetTime.GetTimeFromInternet();
	}

	public DateTime GetTimeFromInternetPlusLocalTimenZone()
	{
		return internetTime.GetTimeFromInternetPlusLocalTimenZone();
	}

	/// <summary>
	/// An unreadable list gives no servers.
	/// </summary>
	public string[] GetTimeServers()
	{
		List<string> servers = new List<string>();
		Dictionary<string, object> json = Json.Deserialize(Manager.Instance.remoteConfiguration.timeServers) as Dictionary<string, object>;
		if (json != null && json.ContainsKey(RemoteConfiguration.KEY_TIME_SERVERS) && json[RemoteConfiguration.KEY_TIME_SERVERS] is List<object>)
		{
			foreach (object server in (List<object>)json[RemoteConfiguration.KEY_TIME_SERVERS])
			{
				servers.Add(server.ToString());
			}
		}
		return servers.ToArray();
	}
}
