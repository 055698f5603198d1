/*
 * Relays PUN's networking callbacks to C# events. PUN calls each private On... method below by
 * name on this component. Each method checks its backing delegate for subscribers and forwards the
 * arguments, wrapping PhotonPlayer values in new NetworkPlayer objects and translating
 * DisconnectCause through ParseDisconnectionCause. Object arrays and property tables pass through
 * unchanged, for subscribers to unpack. No state is kept beyond the delegate fields.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace GaldaRa.Network
{
	public partial class NetworkManager
	{
		/// <summary>
		/// Parameterless signature for the events whose PUN callback carries no data.
		/// </summary>
		public delegate void NetworkCallback ();

		/// <summary>
		/// Receives the cause already translated into DisconnectionCause, never Photon's own enum.
		/// </summary>
		public delegate void NetworkCallbackWithCause (DisconnectionCause cause);

		/// <summary>
		/// Gets PUN's raw object array as is: the code-and-message pair for the failure callbacks,
		/// or the player-and-properties array for player property changes.
		/// </summary>
		public delegate void NetworkCallbackWithMsg (object[] codeAndMsg);

		/// <summary>
		/// Gets a fresh NetworkPlayer wrapper per call, so compare players with Equals, which
		/// checks the wrapped PhotonPlayer, rather than by reference.
		/// </summary>
		public delegate void NetworkCallbackWithPlayer (NetworkPlayer player);

		public delegate void NetworkCallbackWithProperties (Hashtable propertiesThatChanged);

		/// <summary>
		/// Each event uses explicit add and remove accessors over a private delegate field, so the
		/// callback methods below can test that field for null and invoke it. Subscribing the same
		/// handler twice makes it run twice per callback.
		/// </summary>
		public event NetworkCallback OnAIMConnect{add{connectCallback+=value;}remove{connectCallback-=value;}} private NetworkCallback connectCallback;

		public event NetworkCallback OnAIMDisconnect{add{disconnectCallback+=value;}remove{disconnectCallback-=value;}} private NetworkCallback disconnectCallback;

		public event NetworkCallback OnAIMConnectToMasterServer{add{connectToMasterServerCallback+=value;}remove{connectToMasterServerCallback-=value;}} private NetworkCallback connectToMasterServerCallback;

		public event NetworkCallbackWithCause OnAIMConnectionFail{add{connectionFailCallback+=value;}remove{connectionFailCallback-=value;}} private NetworkCallbackWithCause connectionFailCallback;

		public event NetworkCallbackWithCause OnAIMFailedToConnect{add{failedToConnectCallback+=value;}remove{failedToConnectCallback-=value;}} private NetworkCallbackWithCause failedToConnectCallback;

		public event NetworkCallback OnAIMCreateRoom{add{createRoomCallback+=value;}remove{createRoomCallback-=value;}} private NetworkCallback createRoomCallback;

		public event NetworkCallback OnAIMJoinedRoom{add{joinedRoomCallback+=value;}remove{joinedRoomCallback-=value;}} private NetworkCallback joinedRoomCallback;

		public event NetworkCallback OnAIMLeftRoom{add{leftRoomCallback+=value;}remove{leftRoomCallback-=value;}} private NetworkCallback leftRoomCallback;

		public event NetworkCallbackWithMsg OnAIMCreateRoomFailed{add{createRoomFailedCallback+=value;}remove{createRoomFailedCallback-=value;}} private NetworkCallbackWithMsg createRoomFailedCallback;

		public event NetworkCallbackWithMsg OnAIMJoinRoomFailed{add{joinRoomFailedCallback+=value;}remove{joinRoomFailedCallback-=value;}} private NetworkCallbackWithMsg joinRoomFailedCallback;

		public event NetworkCallback OnAIMJoinedLobby{add{joinedLobbyCallback+=value;}remove{joinedLobbyCallback-=value;}} private NetworkCallback joinedLobbyCallback;

		public event NetworkCallback OnAIMLeftLobby{add{leftLobbyCallback+=value;}remove{leftLobbyCallback-=value;}} private NetworkCallback leftLobbyCallback;

		public event NetworkCallbackWithPlayer OnAIMMasterClientSwitched{add{masterClientSwitchedCallback+=value;}remove{masterClientSwitchedCallback-=value;}} private NetworkCallbackWithPlayer masterClientSwitchedCallback;

		public event NetworkCallback OnAIMReceiveRoomListUpdate{add{receiveRoomListUpdateCallback+=value;}remove{receiveRoomListUpdateCallback-=value;}} private NetworkCallback receiveRoomListUpdateCallback;

		public event NetworkCallbackWithPlayer OnAIMPlayerConnected{add{playerConnectedCallback+=value;}remove{playerConnectedCallback-=value;}} private NetworkCallbackWithPlayer playerConnectedCallback;

		public event NetworkCallbackWithPlayer OnAIMPlayerDisconnected{add{playerDisconnectedCallback+=value;}remove{playerDisconnectedCallback-=value;}} private NetworkCallbackWithPlayer playerDisconnectedCallback;

		public event NetworkCallbackWithMsg OnAIMRandomJoinFailed{add{randomJoinFailedCallback+=value;}remove{randomJoinFailedCallback-=value;}} private NetworkCallbackWithMsg randomJoinFailedCallback;

		public event NetworkCallback OnAIMMaxCccuReached{add{maxCcuReachedCallback+=value;}remove{maxCcuReachedCallback-=value;}} private NetworkCallback maxCcuReachedCallback;

		public event NetworkCallbackWithProperties OnAIMRoomPropertiesChanged{add{roomPropertiesChangedCallback+=value;}remove{roomPropertiesChangedCallback-=value;}} private NetworkCallbackWithProperties roomPropertiesChangedCallback;

		/// <summary>
		/// Typed with NetworkCallbackWithMsg, so subscribers get PUN's object array unwrapped
		/// rather than a NetworkPlayer.
		/// </summary>
		public event NetworkCallbackWithMsg OnAIMPlayerPropertiesChanged{add{playerPropertiesChangedCallback+=value;}remove{playerPropertiesChangedCallback-=value;}} private NetworkCallbackWithMsg playerPropertiesChangedCallback;

		public event NetworkCallback OnAIMUpdateFriendsList{add{updateFriendsListCallback+=value;}remove{updateFriendsListCallback-=value;}} private NetworkCallback updateFriendsListCallback;

		#region CALLBACKS

		/// <summary>
		/// PUN invokes these methods by name, so renaming one stops it being called. Each checks
		/// for null first because invoking a delegate with no subscribers throws
		/// NullReferenceException.
		/// </summary>
		void OnConnectedToPhoton()
		{
			if (connectCallback != null) {
				connectCallback ();
			}
		}

		void OnLeftRoom()
		{
			if (leftRoomCallback != null) {
				leftRoomCallback ();
			}
		}

		/// <summary>
		/// The NetworkPlayer wrapper is allocated only when someone is listening.
		/// </summary>
		void OnMasterClientSwitched(PhotonPlayer newMasterClient)
		{
			if (masterClientSwitchedCallback != null) {
				masterClientSwitchedCallback (new NetworkPlayer (newMasterClient));
			}
		}

		void OnPhotonCreateRoomFailed(object[] codeAndMsg)
		{
			if (createRoomFailedCallback != null) {
				createRoomFailedCallback (codeAndMsg);
			}
		}

		void OnPhotonJoinRoomFailed(object[] codeAndMsg)
		{
			if (joinRoomFailedCallback != null) {
				joinRoomFailedCallback (codeAndMsg);
			}
		}

		void OnCreatedRoom()
		{
			if (createRoomCallback != null) {
				createRoomCallback ();
			}
		}

		void OnJoinedLobby()
		{
			if (joinedLobbyCallback != null) {
				joinedLobbyCallback ();
			}
		}

		void OnLeftLobby()
		{
			if (leftLobbyCallback != null) {
				leftLobbyCallback ();
			}
		}

		/// <summary>
		/// Translates Photon's cause before raising the event; for example
		/// DisconnectCause.MaxCcuReached arrives as DisconnectionCause.MaxCcuReached.
		/// </summary>
		void OnFailedToConnectToPhoton(DisconnectCause cause)
		{
			if (failedToConnectCallback != null) {
				failedToConnectCallback (ParseDisconnectionCause (cause));
			}
		}

		/// <summary>
		/// Uses the same translation as OnFailedToConnectToPhoton, so both events report identical
		/// values for identical Photon causes.
		/// </summary>
		void OnConnectionFail(DisconnectCause cause)
		{
			if (connectionFailCallback != null) {
				connectionFailCallback (ParseDisconnectionCause (cause));
			}
		}

		void OnDisconnectedFromPhoton()
		{
			if (disconnectCallback != null) {
				disconnectCallback ();
			}
		}

		void OnReceivedRoomListUpdate()
		{
			if (receiveRoomListUpdateCallback != null) {
				receiveRoomListUpdateCallback ();
			}
		}

		void OnJoinedRoom()
		{
			if (joinedRoomCallback != null) {
				joinedRoomCallback ();
			}
		}

		/// <summary>
		/// Each player event builds a new NetworkPlayer, so two events for one player deliver
		/// different objects that are still Equal and share a hash code.
		/// </summary>
		void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
			if (playerConnectedCallback != null) {
				playerConnectedCallback (new NetworkPlayer(newPlayer));
			}
		}

		void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
			if (playerDisconnectedCallback != null) {
				playerDisconnectedCallback (new NetworkPlayer(otherPlayer));
			}
		}

		void OnPhotonRandomJoinFailed(object[] codeAndMsg)
		{
			if (randomJoinFailedCallback != null) {
				randomJoinFailedCallback (codeAndMsg);
			}
		}

		void OnConnectedToMaster()
		{
			if (connectToMasterServerCallback != null) {
				connectToMasterServerCallback ();
			}
		}

		void OnPhotonMaxCccuReached()
		{
			if (maxCcuReachedCallback != null) {
				maxCcuReachedCallback ();
			}
		}

		/// <summary>
		/// Every subscriber in the chain receives the same table instance PUN passed in, so a
		/// change made by one handler is visible to the handlers after it.
		/// </summary>
		void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
		{
			if (roomPropertiesChangedCallback != null) {
				roomPropertiesChangedCallback (propertiesThatChanged);
			}
		}

		/// <summary>
		/// No NetworkPlayer is built here, unlike the other player callbacks; subscribers cast the
		/// array elements themselves.
		/// </summary>
		void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
		{
			if (playerPropertiesChangedCallback != null) {
				playerPropertiesChangedCallback (playerAndUpdatedProps);
			}
		}

		void OnUpdatedFriendList()
		{
			if (updateFriendsListCallback != null) {
				updateFriendsListCallback ();
			}
		}

		#endregion

		//DISCONNECTION CAUSE
		DisconnectionCause ParseDisconnectionCause(DisconnectCause cause)
		{
			// Maps each named Photon cause to the member of the same name. This method never
			// yields GameMismatch, DisconnectByClientLogic, CustomAuthenticationFailed,
			// AuthenticationTicketExpired, DisconnectByClient or DisconnectBecauseOfRoomIsFull.
			switch (cause) {
			case DisconnectCause.ExceptionOnConnect:
				return DisconnectionCause.ExceptionOnConnect;
			case DisconnectCause.Exception:
				return DisconnectionCause.Exception;
			case DisconnectCause.InvalidRegion:
				return DisconnectionCause.InvalidRegion;
			case DisconnectCause.DisconnectByClientTimeout:
				return DisconnectionCause.DisconnectByClientTimeout;
			case DisconnectCause.InternalReceiveException:
				return DisconnectionCause.InternalReceiveException;
			case DisconnectCause.DisconnectByServerTimeout:
				return DisconnectionCause.DisconnectByServerTimeout;
			case DisconnectCause.MaxCcuReached:
				return DisconnectionCause.MaxCcuReached;
			case DisconnectCause.DisconnectByServerLogic:
				return DisconnectionCause.DisconnectByServerLogic;
			case DisconnectCause.DisconnectByServerUserLimit:
				return DisconnectionCause.DisconnectByServerUserLimit;
			case DisconnectCause.InvalidAuthentication:
				return DisconnectionCause.InvalidAuthentication;
			// Raw values 0 and 1 are matched by cast and reported as Inactivity and
			// LatencyTooHigh.
			case (DisconnectCause)0:
				return DisconnectionCause.Inactivity;
			case (DisconnectCause)1:
				return DisconnectionCause.LatencyTooHigh;
			// Any value not listed above is reported as Exception, so receiving Exception does not
			// mean Photon sent DisconnectCause.Exception.
			default:
				return DisconnectionCause.Exception;
			}
		}
	}
}
