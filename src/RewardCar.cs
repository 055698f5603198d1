using UnityEngine;

public class RewardCar : RewardItem {
	
	private InfoCar rewardCar;
	
	public RewardCar ( InfoCar car ) {
		rewardCar = car;
	}
	
	/// <summary>
	/// Gives the car: it is stored as bought and announced as the car just unlocked.
	/// </summary>
	public override void GiveReward () {
		if ( Debug.isDebugBuild ) {
			Debug.Log ( "REgalar COCHE" );
		}
		rewardCar.isBought = true;
		Manager.Instance.carUnlockedId = rewardCar.id;
	}
}
