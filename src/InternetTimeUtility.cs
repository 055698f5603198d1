using UnityEngine;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System;


/// <summary>
/// Polls the NTP servers in order, keeping the first UTC time that comes back. Later reads add the
/// real time elapsed since then.
/// </summary>
public class InternetTimeUtility : MonoBehaviour {

	private const float TIME_FOR_TRY_AGAIN = 5;
	private const float TIME_BETWEEN_SERVER = 0.5f;
	private const float TIME_OUT_IN_SECONDS = 4.5f;

	public string[] servers;

	private float timeWhenTimeUpdated = -1;
	DateTime? timeFromInternet;
	private bool receiving;

	public static event InternetTimeIsReady OnInternetTimeIsReady;

	/// <summary>
	/// A launch that fetches no configuration file asks the servers stored by an earlier one; the
	/// first launch waits for its file.
	/// </summary>
	void Start() {
		if (Manager.Instance.remoteConfiguration.lastRefresh != DateTime.MinValue) {
			Init();
		}
	}

	public void Init() {
		// Runs on every remote configuration load too, starting a fresh query with the server list
		// from that load.
		servers = Manager.Instance.timeManager.GetTimeServers();
		timeFromInternet = null;
		StartCoroutine(UpdateTimeFromInternet());
	}

	void OnEnable() {
		RemoteConfiguration.OnRemoteConfigurationLoad += Init;
	}

	void OnDisable() {
		RemoteConfiguration.OnRemoteConfigurationLoad -= Init;
		timeFromInternet = null;
		timeWhenTimeUpdated = -1;
		StopCoroutine(UpdateTimeFromInternet());
	}

	public bool HasTimeFromInternet(){
		return timeFromInternet != null;
	}

	public DateTime GetTimeFromInternet(){
		DateTime time = DateTime.MinValue;
		if(timeFromInternet != null){
			// Adds the real seconds elapsed since the reply arrived, so the result advances
			// without another network request.
			time = timeFromInternet.Value.AddSeconds( Time.realtimeSinceStartup - timeWhenTimeUpdated);
		}else{
			Debug.LogError("Se esta intentando usar la hora de internet cuando no se ha podido obtener. Usar HasTimeFromInternet antes de llamar a este metodo");
		}
		return time;
	}

	public DateTime GetTimeFromInternetPlusLocalTimenZone() {
		DateTime time = GetTimeFromInternet();
		// The local UTC offset is added in whole minutes, so a +5:30 zone adds 5 hours 30 minutes.
		return time.AddMinutes(Math.Round(DateTime.Now.Subtract(DateTime.UtcNow).TotalMinutes));
	}

	IEnumerator UpdateTimeFromInternet() {
		int i = 0;
		while (timeFromInternet == null) {
			// Each server gets a query, then a wait of TIME_BETWEEN_SERVER before the result is
			// checked. After a full pass with no result, it waits TIME_FOR_TRY_AGAIN and starts
			// the list again.
			for ( i = 0; i < servers.Length; i++) {
				float time = Time.realtimeSinceStartup;
				StartCoroutine(GetNetworkTime(servers[i]));

				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(TIME_BETWEEN_SERVER));

				// receivedTime is shared by all queries, so a reply that arrives late from an
				// earlier server is also taken here.
				if (receivedTime != null) {
					timeFromInternet = receivedTime;
					StopCoroutine(UpdateTimeFromInternet());
					timeWhenTimeUpdated = Time.realtimeSinceStartup;
					print("Son las " + GetTimeFromInternet() + " UTC desde " + servers[i] + " En " + (Time.realtimeSinceStartup - time));
					if (OnInternetTimeIsReady != null) {
						OnInternetTimeIsReady(GetTimeFromInternet());
					}
					StopCoroutine(UpdateTimeFromInternet());
					yield break;
				}
			}
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(TIME_FOR_TRY_AGAIN));
		}
	}

	IEnumerator GetNetworkTime(string server) {
		bool receivedPackage = false;
		bool starvation = false;
		Socket socket = null;


		// NTP message size - 16 bytes of the digest (RFC 2030)
		byte[] ntpData = new byte[48];

		//Setting the Leap Indicator, Version Number and Mode values
		ntpData[0] = 0x1B; //00 for Leap Indicator, 011 for Version Number and 011 for Mode (3=client)

		try {
			//The UDP port number assigned to NTP is 123
			IPAddress[] addresses = Dns.GetHostEntry(server).AddressList;
			IPEndPoint ipEndPoint = new IPEndPoint(addresses[0], 123);
		
			socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.Connect(ipEndPoint);
			socket.SendTimeout = 3500;
			socket.Send(ntpData);
			socket.ReceiveTimeout = 3500;



			// receiving and the timeout start are fields shared by every query, and
			// ReceiveCallback clears receiving.
			receiving = true;
			starvation = false;
			currentTimeStartTimeOut = Time.realtimeSinceStartup;
			socket.BeginReceive(ntpData, 0, ntpData.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), ntpData);

		} catch (System.Exception ex) {

			if (socket != null) {
				socket.Close ();
			}

			print(server + " ERROR En primer catch" + ex.ToString());
			receivedTime = null;
			receivedPackage = true;
		} 

		if (!receivedPackage) {

			while (true) {
				// A query is abandoned after TIME_OUT_IN_SECONDS of real time, and its buffer is
				// never parsed.
				if (Time.realtimeSinceStartup - currentTimeStartTimeOut > TIME_OUT_IN_SECONDS) {
					starvation = true;
					print("ERROR time out expired");
					break;
				}else if(!receiving){
					break;
				}
				yield return null;
				
			}


			receiving = false;
			if (!starvation)
			{
				try {

					socket.Close();

					//Offset to get to the "Transmit Timestamp" field (time at which the reply 
					//departed the server for the client, in 64-bit timestamp format."
					//Get the seconds part
					ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];

					//Get the seconds fraction
					ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];

					// The fraction is scaled from units of 1/2^32 seconds to milliseconds. NTP
					// seconds count from 1900-01-01 UTC.
					ulong milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
				
				    //**UTC** time
	
					DateTime networkTime = new DateTime(1900, 1, 1).AddMilliseconds((long)milliseconds);

					// A reply whose transmit timestamp is all zeros decodes to the epoch itself
					// and is ignored.
					if (networkTime != new DateTime(1900, 1, 1)) {
						receivedTime = networkTime;
					}

				} catch (System.Exception ex) {

					if (socket != null) {
						socket.Close ();
					}

					print(server + " ERROR en el segundo catch" + ex.ToString());
					receivedTime = null;
				}
			}

			yield return null;
		}
	}

	private void ReceiveCallback(IAsyncResult ar) {
		receiving = false;		 
	}

	private float currentTimeStartTimeOut;
	DateTime? receivedTime;
}
