/*
 * Reward that adds rewardAmount to the "credits" balance through Unibiller, then tells the current
 * GUI logic it was claimed.
 */
using UnityEngine;

public class RewardCredit : RewardItem {
	
	public RewardCredit ( int creditAmount ) {
		this.rewardAmount = creditAmount;
	}
	
	public override void GiveReward () {
		Unibiller.CreditBalance ( "credits", rewardAmount );
		Manager.Instance.guiCurrentLogic.OnRewardClaimed ( this );
	}
}
