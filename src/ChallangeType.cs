/// <summary>
/// Challenge types with implicit values 0 to 4 in declared order, Trial first.
/// </summary>
public enum ChallangeType
{
    Trial,
    Skillfulness,
    Radar,
    Crashable,
    Counterclock
} // DO NOT CHANGE THE ORDER!
