/// <summary>
/// Value type bundling a reward's proportion, money, progress, type and completion flag; each copy
/// is independent.
/// </summary>
public struct ChallangeReward
{
    public float proportion;
    public float money;
    public float progress;
    public ChallangeRewardType rewardType;
    public bool completed;
}
