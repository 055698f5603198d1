/// <summary>
/// Challenge families whose implicit values are Trial 0, Radar 1 and Crashable 2.
/// </summary>
public enum ChallangeKey
{
    Trial,
    Radar,
    Crashable
} // DO NOT CHANGE THE ORDER!
