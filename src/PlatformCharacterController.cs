/*
 * Turns axis input into a camera-relative movement direction in the character's local space and
 * passes it to the CharacterMotor each frame. Shift switches between walking and full speed.
 */
using UnityEngine;

public class PlatformCharacterController : MonoBehaviour
{
	private CharacterMotor motor;
	public bool defaultIsWalk;
	public float walkMultiplier = 0.5f;
	
	// Use this for initialization
	void Start ()
	{
		motor = GetComponent(typeof(CharacterMotor))as CharacterMotor;
		if(motor == null)
		{
			Debug.Log("Motor is null!!");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//We store the Input as a vector (probably a shorter way for this)
		Vector3 desiredmove = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
		
		
		// Input is capped at length 1 before squaring, so a full diagonal stays at 1 and a half
		// tilt of 0.5 asks for 0.25.
		if(desiredmove.magnitude > 1f)
		{
			desiredmove = desiredmove.normalized;
		}
		
		//Square the input to make it feel better.
		desiredmove = desiredmove.normalized * Mathf.Pow(desiredmove.magnitude, 2);
		
		//Make movement input relative to camera instead of character.
		desiredmove = Camera.main.transform.rotation * desiredmove;
		
		//Create a quaternion that describes a rotation from the inverse of the camera forward (= camera.back) to the character's up.
		Quaternion rotation = Quaternion.FromToRotation(Camera.main.transform.forward * -1f, transform.up);
		// Apply this rotation to the desiredmove vector
		desiredmove = rotation * desiredmove;
		
		//Make movement vector relative to the direction, the character is facing.
		//Character forward will be (0, 0, 1) in local coordinate system = world coordinate system = zero rotation
		//Inverse = inverse zero rotation = zero rotation!
		//transform.rotation or Quaternion.LookRotation(tranform.forward) or Vector3.forward has the same effect, but it is not so fast.
		desiredmove = Quaternion.Inverse(transform.rotation) * desiredmove;
		
		
		// A multiplier of 1 would change nothing, so the key check is skipped.
		if(walkMultiplier != 1f)
		{
			// The input is scaled when shift differs from defaultIsWalk: with defaultIsWalk false,
			// shift walks, and with it true, shift gives full speed.
			if((Input.GetKey("left shift") || Input.GetKey("right shift")) != defaultIsWalk)
			{
				desiredmove *= walkMultiplier;
			}
		}
		
		// NormalCharacterMotor turns this local vector back into world space with
		// transform.rotation when it picks a facing direction.
		motor.desiredMovementDirection = desiredmove;
	}
}
