/*
 * Turns on the manager's rolling screenshot mode while this widget is held and turns it off on
 * release.
 */
using UnityEngine;

public class DisableCameraRotation : MonoBehaviour {

	void OnPress (bool pressed) {
		if(pressed){
			Manager.Instance.isRollingScreenshotMode = true;
		}else{
			Manager.Instance.isRollingScreenshotMode = false;
		}
	}

	
}
