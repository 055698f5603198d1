/// <summary>
/// Anything that grants a reward through a single GiveReward call.
/// </summary>
public interface IRewardItem
{
    void GiveReward();
}
