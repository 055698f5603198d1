/*
 * Plays one footstep on the root character each time this foot touches tagged ground. A 0.05-unit
 * ray along the foot's forward axis finds the surface, and a tag that matches a stepSounds entry
 * copies that clip pair into the motor and sends OnFootLift.
 */
using UnityEngine;

public class CollisionFoot : MonoBehaviour
{
	[HideInInspector] public GameObject effect = null;
	NormalCharacterMotor playerScript;

	void Start ()
	{
		playerScript = transform.root.GetComponent<NormalCharacterMotor>();
	}
	
	void Update ()
	{
		Vector3 fwd = transform.TransformDirection (Vector3.forward);
		RaycastHit hit;
		
		if (Physics.Raycast (transform.position, fwd, out hit, 0.05f))
		{
			for(int i=0; i<playerScript.stepSounds.Length; i++)
			{
				if(hit.collider.CompareTag(playerScript.stepSounds[i].tag) && !activeStep)
				{
					playerScript.step1c = playerScript.stepSounds[i].step1;
					playerScript.step2c = playerScript.stepSounds[i].step2;
					transform.root.SendMessage("OnFootLift", SendMessageOptions.DontRequireReceiver);
					activeStep = true;
				}
			}
		}
		else
		{
			// Only a miss rearms activeStep, so a foot resting on the ground triggers a single
			// step.
			activeStep = false;
		}
	}
	
	bool activeStep;
}
