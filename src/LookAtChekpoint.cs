/*
 * Turns this object smoothly toward the next radar target while a radar challenge runs. On enable
 * it registers its transform as the GUI camera pointer, or disables itself when challenges are
 * unavailable or there is no GUI logic.
 */
using UnityEngine;

public class LookAtChekpoint : MonoBehaviour {

	private Transform mTrans;
	public float speed = 8.0f;

	void Awake ()
	{ 
	    mTrans = transform; 
	    
	}

	void OnEnable() { 
		if (!Manager.Instance.isChallangeAvailable || !Manager.Instance.guiGameLogic) { 
			enabled = false;
		}else{
			Manager.Instance.guiGameLogic.cameraPointerTransform = mTrans; 
	}
	}

	void LateUpdate () 
	{
		if(Manager.Instance.gameLogic.challangeInProgress && Manager.Instance.challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Radar
		   && Manager.Instance.guiChallangeModeLogic.radarManager)
		{
			// Figure out the vector to the target
			Vector3 relativePos = Manager.Instance.guiChallangeModeLogic.radarManager.nextRadar.position - mTrans.position;
			float distToTarget = relativePos.magnitude;
		
			if (distToTarget > 0.001f)
			{
				Quaternion tarRot = Quaternion.LookRotation(relativePos);
				// Clamp01 caps the slerp fraction at 1, so with speed 8 a frame of 0.125 s or
				// longer snaps straight to the target, while at 60 fps each frame closes about 13%
				// of the remaining angle.
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, tarRot, Mathf.Clamp01(speed * Time.deltaTime));
			}
		}
	}
}
