/**
 * The visibilty data of an achievement.
 *
 * @param unlocked It has been unlocked
 * @param revealed It has been revealed (shape of icon and title are visible, but the description is hidden)
 * @param HIDDEN The achievement information is completely hidden
 */
public enum GPAchievementState 
{
	/// <summary>
	/// Explicit codes 0 to 2 fix each state's value; STATE_UNLOCKED, being zero, is what an
	/// unassigned field holds.
	/// </summary>
	STATE_UNLOCKED = 0 ,
	STATE_REVEALED = 1 ,	
	STATE_HIDDEN = 2,
};
