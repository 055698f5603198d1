/**
 * An Achievements type.
 *
 * @param TYPE_STANDARD A standard achievement
 * @param TYPE_INCREMENTAL An incremental achievement
 */
public enum GPAchievementType 
{
  /// <summary>
  /// TYPE_STANDARD is zero and is therefore the default type.
  /// </summary>
  TYPE_STANDARD = 0,
  TYPE_INCREMENTAL = 1
};
