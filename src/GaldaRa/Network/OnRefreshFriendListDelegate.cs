namespace GaldaRa.Network
{
	/// <summary>
	/// Raised by NetworkFriends once the friends' online state has been refreshed.
	/// </summary>
	public delegate void OnRefreshFriendListDelegate();
}
