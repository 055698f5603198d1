/// <summary>
/// Challenge goals, with None as value zero and therefore the default.
/// </summary>
public enum Challenge
{
    None,
    Distance,
    Collectables,
    Trial,
    Radar,
    Crasheable
}
