/**
 * Used with stateChangedAction() to determine the new state
 */
public enum GPConnectionState
{
	/// <summary>
	/// STATE_UNCONFIGURED is zero, so an unassigned state reads as unconfigured.
	/// </summary>
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3,
};
