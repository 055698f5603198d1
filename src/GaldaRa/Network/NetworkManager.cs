/*
 * Holds inspector-set settings; Awake copies sendRate and sendRateOnSerialize into PhotonNetwork,
 * and Connect passes serverVersion to ConnectUsingSettings.
 */
using UnityEngine;
using ExitGames.Client.Photon;

namespace GaldaRa.Network
{
	public partial class NetworkManager : MonoBehaviour
	{
		//ATTRIBUTES
		public bool _connected;
		public bool _connecting;
		public bool _offline;
		public bool _inLobby;
		public string serverVersion;
		public int sendRate = 20;
		public int sendRateOnSerialize = 10;
		public PhotonLogLevel logLevel;
	}
}
