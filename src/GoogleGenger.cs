/**
 * Used to store user information to and from GooglePlayGames.
 *
 * set the referenced key to nil to remove the data when calling SaveState
 */
public enum GoogleGenger
{
	/// <summary>
	/// The values are declared in descending order; Female is zero and is therefore the default.
	/// </summary>
	Unknown = 2,
	Male =1 ,
	Female = 0,
};
