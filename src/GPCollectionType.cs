/**
 * Public collections that can be queries from GooglePlayGames.
 *
 * @param GLOBAL Global scores
 * @param FRIENDS Scores from friends
 */
public enum GPCollectionType
{
  /// <summary>
  /// GLOBAL has the implicit value zero and is therefore the default.
  /// </summary>
  GLOBAL,
  FRIENDS
};
