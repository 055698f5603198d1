using UnityEngine;

public class RewardCar : RewardItem {
	
	private InfoCar rewardCar;
	
	/// <summary>
	/// The car is only stored; GiveReward here just logs in debug builds.
	/// </summary>
	public RewardCar ( InfoCar car ) {
		rewardCar = car;
	}
	
	public override void GiveReward () {
		if ( Debug.isDebugBuild ) {
			Debug.Log ( "REgalar COCHE" );
		}
	}
}
