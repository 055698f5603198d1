/*
 * Reports distance driven by a car to GameLogic and offers helpers to read its motion or lock it
 * in place. While the component is enabled, UpdateJumpAndDrift runs every 0.15 seconds. Each
 * grounded tick sends GameLogic the straight-line distance since the previous tick. An airborne
 * tick clears the stored position, so distance covered in the air is not counted.
 */
using UnityEngine;

public class CarLogic : MonoBehaviour
{
	public const 	float MAX_VEL_FOR_REPOSITION 		= 3f;
    public const 	float MAX_ANG_VEL_FOR_REPOSITION	= 3f;
	private const 	string NAME_GAME_OBJECT_NITRO_PARTICLES = "NitroParticlesParent";
	private const 	string NAME_GAME_OBJECT_BRAKE_LIGHT_PARENT = "BrakelightsParent";
	private const 	string NAME_GAME_OBJECT_BRAKE_LIGHT_EMISSIVE_MAT = "BrakelightsMat";
	private const 	string EMISSIVE_PROPERTY_NAME_SHADER = "_EmissiveAmount";
    private const 	float MIN_VELOCITY_REVERSE_FOR_BRAKE_LIGHT = 2f;
    private const 	float TIME_UPDATE_JUMP_AND_DRIFT = 0.15f;	
	private const 	float VEL_MAX_STOPED_CAR = 0.5f;
	private const 	float MAX_ANGLE_STRAIGHT = 0.99f;
	private const 	float MAX_VEL_BURNOUT = 8f;
	private const 	float MAX_ANGLE_DRIFTING = 0.978f;
	
    public enum Stunt
    {
        None,
        Drifting,
        Jumping,
		Burning
    }

    public bool isAiring
    {
        get
        {
            // airState is set elsewhere; any value below 1 counts as airborne.
            return this.airState < 1;
        }
    }

    public bool isSliding
    {
        get
        {
			return this.wheelsSlidingValue > 0;
        }
    }

    public float speedInMetersPerSec
    {
        get
        {
            // Signed: the value is negative while reversing, since only the component along the
            // car's forward axis is kept.
            return Vector3.Dot(this.rigidbody.velocity, this.transform.forward);
        }
    }


	public GameLogic gameLogic;
	WheelCollider wheelFL;
	WheelCollider wheelFR;
	WheelCollider wheelRL;
	WheelCollider wheelRR;
	[HideInInspector]
	public CarControl carControl;
	Transform myTransform;

	bool isJumping = false;
	public int airState; 

	float metersDrive;

	Vector3? lastPositionDrive = null;

	bool isDriving;

	int lastWheelsSlidingValue;
	public int wheelsSlidingValue;
     
    private Vector2 forwardCar = Vector3.zero;
    private Vector2 forwardVelCar = Vector3.zero;

	Rigidbody myRigidbody;

	Transform[] brakesLights;
    public Material materialEmissive;

	int emissivePropertyId = Shader.PropertyToID(EMISSIVE_PROPERTY_NAME_SHADER);

	void Awake ()
	{
		carControl = GetComponent<CarControl>();
		
		// A collider is looked up only for wheels assigned on CarControl; otherwise the field
		// stays null.
		if(carControl.WheelFL)
			wheelFL = carControl.WheelFL.GetComponent<WheelCollider>();
		if(carControl.WheelFR)
			wheelFR = carControl.WheelFR.GetComponent<WheelCollider>();
		if(carControl.WheelRL)
			wheelRL = carControl.WheelRL.GetComponent<WheelCollider>();
		if(carControl.WheelRR)
			wheelRR = carControl.WheelRR.GetComponent<WheelCollider>();
		
		myTransform = transform;
	}
	
	/// <summary>
	/// Passing true zeroes both velocities and freezes X/Z position and Y rotation. Passing false
	/// clears every constraint, including any set elsewhere.
	/// </summary>
	public void LockXZMovements(bool state)
	{
		if(state)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationY|
									RigidbodyConstraints.FreezePositionZ|RigidbodyConstraints.FreezePositionX;
		}
		else
		{
			rigidbody.constraints = RigidbodyConstraints.None;
		}
	}
	


    void OnEnable()
    {
		gameLogic = GameObject.FindObjectOfType(typeof(GameLogic)) as GameLogic;
        // Paired with CancelInvoke in OnDisable so repeated enable cycles don't stack ticks.
        InvokeRepeating("UpdateJumpAndDrift", 0f, TIME_UPDATE_JUMP_AND_DRIFT);
    }

    void OnDisable()
    {
        CancelInvoke("UpdateJumpAndDrift");
    }

    void UpdateJumpAndDrift()
    {
		// Counts as grounded when airState is at least 1 or any wheel touches the ground. The
		// wheels are only read while isAiring is true.
		if((!isAiring) ||
			(wheelFL.isGrounded) || (wheelFR.isGrounded) || (wheelRL.isGrounded) || (wheelRR.isGrounded))
		{
			if(!isDriving)
			{
				isDriving = true;
			}

			// The first grounded tick only records a baseline and reports 0. Later ticks report
			// per-tick distance, not a running total: at 20 m/s, about 3 m per tick.
			if(!lastPositionDrive.HasValue)
			{
				lastPositionDrive = myTransform.position;
				metersDrive = 0;
			}
			else
			{
				metersDrive = Vector3.Distance(lastPositionDrive.Value, myTransform.position);
				lastPositionDrive = myTransform.position;
			}

			gameLogic.Driving(metersDrive);
		}
		else
		{
			if(isDriving)
			{
				isDriving = false;
				lastPositionDrive = null;
			}
		}
    }
}
