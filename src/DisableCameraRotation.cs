using UnityEngine;

public class DisableCameraRotation : MonoBehaviour {

	/// <summary>
	/// The flag stays true for as long as the press is held.
	/// </summary>
	void OnPress (bool pressed) {
		if(pressed){
			MySingleton<Manager>.Instance.isRollingScreenshotMode = true;
		}else{
			MySingleton<Manager>.Instance.isRollingScreenshotMode = false;
		}
	}

	
}
