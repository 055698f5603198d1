/// <summary>
/// Plain data for one challenge row, read by ChallengeEntryBehaviour and passed in lists to
/// ChallengeCategoryBehaviour.
/// </summary>
public class ChallengeEntryInfo
{
    public string challengeName;
    public string challengeLeaderboardKey;

    public ChallengeKind challengeCategory;

    public string challengeCategoryIconName;

    public bool challengeCompleted;
    public float challengeScore;

    public InfoCar carRewardInfo;
}
