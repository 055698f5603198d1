/// <summary>
/// Numbering starts at 1, so a default value of zero matches no named member.
/// </summary>
public enum ChallengeKind
{
    Trial = 1,
    Radar = 2,
    Crash = 3
};
