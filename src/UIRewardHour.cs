/*
 * Hourly reward row that, on each refresh, shows the connection content or the no-connection
 * label, depending on whether internet time is available. It clears firstCheck the first time it
 * sees the task complete.
 */
using UnityEngine;

public class UIRewardHour : UIRewardRow {
	public UILabel lbNoConnection;
	public GameObject parentConnection;
	public bool firstCheck = true;
	
	protected override void OnRefresh () {
        bool hasConnection = Manager.Instance.timeManager.HasTimeFromInternet();
        if( task.IsComplete() && firstCheck ) {
            firstCheck = false;
        }
        
		NGUITools.SetActive ( parentConnection.gameObject, hasConnection );
		NGUITools.SetActive ( lbNoConnection.gameObject, !hasConnection );
	}

}
