/**
 * Time span to retrieve scores from, either 
 * TODAY (past 24 hours), WEEK (past week) or ALL_TIME (all time)
 *
 * @param TODAY Past 24 hours
 * @param WEEK Past week
 * @param ALL_TIME All time
 */
public enum GPBoardTimeSpan
{
  /// <summary>
  /// TODAY is first, so it has value zero and is what an unassigned span holds.
  /// </summary>
  TODAY,
  WEEK,
  ALL_TIME
};
