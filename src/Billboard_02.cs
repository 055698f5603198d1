/*
 * Turns the object toward the current car every 0.05 seconds while it is visible to a camera, and
 * stops when it becomes invisible or is disabled.
 */
using UnityEngine;

public class Billboard_02 : MonoBehaviour {

	private void OnEnable () {
		CancelInvoke ( "UpdateBillboarding" );
	}

	private void OnDisable () {
		CancelInvoke ( "UpdateBillboarding" );
	}

	private void OnBecameVisible () {
		InvokeRepeating ( "UpdateBillboarding", 0, 0.05f );
	}

	private void OnBecameInvisible () {
		CancelInvoke ( "UpdateBillboarding" );
	}

	private void UpdateBillboarding () {
		transform.LookAt (  Manager.Instance.gameLogic.currentCar.position );
	}

}
