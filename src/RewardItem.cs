/// <summary>
/// Base reward: a credit amount that rows display, and a GiveReward each subclass supplies.
/// </summary>
public abstract class RewardItem : IRewardItem {
	
	public int rewardAmount;
	
	public abstract void GiveReward ();
}
