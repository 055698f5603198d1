/*
 * Lists the disconnection reasons NetworkManager reports to listeners; ParseDisconnectionCause
 * maps Photon's DisconnectCause onto these, falling back to Exception.
 */
namespace GaldaRa.Network
{
	public enum DisconnectionCause
	{
		GameMismatch,
		ExceptionOnConnect,
		DisconnectByClientTimeout,
		InternalReceiveException,
		DisconnectByServerTimeout,
		DisconnectByClientLogic,
		DisconnectByServerLogic,
		DisconnectByServerUserLimit,
		Exception,
		InvalidRegion,
		MaxCcuReached,
		InvalidAuthentication,
		CustomAuthenticationFailed,
		AuthenticationTicketExpired,
		Inactivity,
		LatencyTooHigh,
		DisconnectByClient,
		DisconnectBecauseOfRoomIsFull,
	}
}
