/*
 * Drives a traffic car by moving its transform directly each frame instead of through physics,
 * using the steering, brake and throttle that TSTrafficAI pushes in through its OnUpdateAI event.
 * Update works out speed from the engine and brake figures in TSCommonProperties. It then pitches
 * the body around the rear wheel toward the current TSNavigation waypoint so the car follows
 * slopes, and finally moves and yaws the car. Enabling the component hooks it to the AI's events
 * and marks locomotion as non-physical, and disabling unhooks it and hands locomotion back, so the
 * two must stay paired. Crash and flip state live in TSCommonProperties and are shared with other
 * components.
 */
using UnityEngine;
using System.Collections;

public class TSNoPhysicCar : MonoBehaviour {

	public Renderer[] brakeLigths;
	public bool enableDisableBrakeLights = false;
	public Shader brakeLightsShader = null;
	public GameObject turnRightLight;
	public GameObject turnLeftLight;

	private float steering;
	private float steerAngle;
	public float throttle; //[0,1]
	public float brake;  //[0,1]
	public float turnSpeed = 3.0f;
	public float maxSpeed=50,  brakeIntensityRate = 0.2f;

	public Vector3 velo = Vector3.zero,  lastPosition;

	bool blinking = false;

	public Transform myTransform;
	public TSTrafficAI trafficAI;
	public float speed = 0;
	public float maxSpeedToTurn = 0.2f;

	/// <summary>
	/// Forwards to TSCommonProperties, so it needs Awake to have run first, and the value is seen
	/// by every component reading that object.
	/// </summary>
	public bool upSideDown {
		get {
			return commonProperties.upSideDown;
		}
		set {
			commonProperties.upSideDown = value;
		}
	}

	public bool crashed {
		get {
			return commonProperties.crashed;
		}
		set {
			commonProperties.crashed = value;
		}
	}
	
	private AudioSource audioSource;
	public TSNavigation navigation;
	public Transform rearWheel;
	public Transform[] frontTires;
	public Transform[] rearTires;
	private TSCommonProperties commonProperties;

	public bool engineAudioEnabled = true;
	public string propertyName = "_Intensity";

	public float v0, v; // velocidad inicial y final [m/s]
	public float a; // aceleracion [m/s^2]
	public float t; // tiempo [s]
	public float engineForce;

	TSPoints nextWaypoint;
	Vector3 fixedForward;

	public float angle = 0;
	
	void Awake() {
		
		myTransform = transform;
		commonProperties = GetComponent<TSCommonProperties> ();
		trafficAI = GetComponent<TSTrafficAI> ();
		audioSource = GetComponent<AudioSource> ();
		navigation = GetComponent<TSNavigation> ();
		// always disable engine sound if there is no audioSource
		if(audioSource == null)
			engineAudioEnabled = false;
	
		// While this component is enabled the car moves only by its transform, so a Rigidbody is
		// removed at once; if the component starts disabled, the Rigidbody stays.
		if(rigidbody && enabled)
			DestroyImmediate(rigidbody);
	} 
	
	void OnEnable() {
		myTransform = transform;
		if(trafficAI)
		{
			// The AI is told there are no bodies and that physical locomotion is off, and its
			// events are routed here; OnDisable removes exactly these handlers, so repeated enable
			// cycles never stack them.
			trafficAI.bodies = new Rigidbody[0];
			trafficAI.physicalLocomotion = false;
			trafficAI.OnUpdateAI += OnAIUpdate;
			trafficAI.UpdateCarSpeed += UpdateCarSpeed;
			trafficAI.OnTurnLeft += OnTurnLeft;
			trafficAI.OnTurnRight += OnTurnRight;
		}
		// special hacks for flipped and crashed car after re-enabling
		if (!crashed && !upSideDown) {
			// Clears any roll left over from earlier tilting, while a crashed or flipped car keeps
			// its pose.
			myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, 0.0f);
		}
		
		nextWaypoint = null;
		angle = 0;
	}
	
	void  OnDisable () {
		
		if(trafficAI)
		{
			trafficAI.physicalLocomotion = true;
			trafficAI.OnUpdateAI -= OnAIUpdate;
			trafficAI.UpdateCarSpeed -= UpdateCarSpeed;
			trafficAI.OnTurnLeft -= OnTurnLeft;
			trafficAI.OnTurnRight -= OnTurnRight;
		}
		nextWaypoint = null;
	}
	
	void Start() {
		// disable turn left and right lights
		if(turnLeftLight != null)
			turnLeftLight.SetActive(false);
		
		if(turnRightLight != null)
			turnRightLight.SetActive(false);

		if (brakeLightsShader == null) 
		{
			brakeLightsShader = Shader.Find("Car/LightsEmmissive");
		}
	}
	
	void Update() {
		// special fixes when crashed or flipped
		if (!crashed && !upSideDown) {
			// Reset first, so that when CheckPitch finds no waypoint there is no pitch correction
			// this frame.
			angle = 0;
			CheckPitch();
			speed = GetSpeed();

			if (angle > 1.5 || angle < -1.5)
			{
				// Pitch is applied before the move so the forward step follows the corrected
				// slope; for example, speed 10, angle 5 and deltaTime 0.02 tilt the body by 1
				// degree this frame. Angles within 1.5 degrees are ignored.
				myTransform.RotateAround(rearWheel.position, myTransform.right, speed * angle * Time.deltaTime);
			}
			
			lastPosition = myTransform.position;
			var desiredPosition = lastPosition + myTransform.forward * speed * Time.deltaTime;
			// This works out to forward times speed, kept public for other code to read.
			velo = (desiredPosition - lastPosition) / Time.deltaTime;
			transform.position = desiredPosition;

			if (speed > maxSpeedToTurn)
			{
				// Yaws by turnSpeed times steering degrees each frame, and only above
				// maxSpeedToTurn, so a stopped car does not spin in place.
				var turnAngle = Quaternion.Euler (new Vector3 (0f, turnSpeed * steering, 0f));
				myTransform.rotation = myTransform.rotation * turnAngle;	
			}
		}

		if(Mathf.Abs(Mathf.DeltaAngle(0f, transform.localEulerAngles.x)) >= 20.0f)
			Debug.LogError ("inclinacion excesiva - error");
	}

	float GetSpeed()
	{
		// Acceleration is engineTorque times throttle, minus brakeTorque times brake only while
		// speed is positive, and is capped above by maxAcceleration. For example, engineTorque 4
		// and throttle 0.5 give a = 2, so with deltaTime 0.02 a speed of 10 becomes 10.04, which
		// is then kept between 0, where braking stops the car, and maxSpeed.
		a=0;
		v0 = speed;
		if (throttle > 0) {
			a = commonProperties.engineTorque * throttle;
		}
			if (brake > 0 && speed > 0) {
			a -= commonProperties.brakeTorque * brake;
		}

		a = Mathf.Min(a,commonProperties.maxAcceleration);

		engineForce =  a * commonProperties.mass;

		t =  Time.deltaTime;
		v =  v0 + a * t;

		v =  Mathf.Clamp(v,0,commonProperties.maxSpeed);

		return v;
	}

	void CheckPitch()
	{
		nextWaypoint = navigation.waypoints[navigation.currentWaypoint];
		
		if (nextWaypoint == null)
			return;
		
		// Aims 0.3 units above the waypoint, removes the sideways component, then measures the
		// signed pitch about the rear wheel's right axis, limited to ±30 degrees.
		fixedForward = nextWaypoint.point + (Vector3.up * 0.3f) - rearWheel.position;
		fixedForward = Vector3.ProjectOnPlane(fixedForward, rearWheel.right);
		angle = SignedAngleBetween(rearWheel.forward, fixedForward, rearWheel.right);		
		
		angle = Mathf.Clamp(angle,-30,30);
	}
	
	[ContextMenu("Unreserve")]
	public void UnreserveAll()
	{
		navigation.UnreserveAll(true);		
	}

	float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
	{
		var angle = Vector3.Angle(a, b);
		// Vector3.Angle is unsigned, so the direction of the cross product along n supplies the
		// sign; Mathf.Sign returns 1 for zero.
		var sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a,b)));
		return sign * angle;
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		
		if(nextWaypoint != null)
			Gizmos.DrawSphere(nextWaypoint.point, .5f);
		
		Gizmos.color = Color.red;
		Gizmos.DrawRay(rearWheel.position, fixedForward * 4);
		
		Gizmos.color = Color.green;
		Gizmos.DrawRay(rearWheel.position, myTransform.forward * 4);
	}

	void OnTurnRight(bool isTurning)
	{
		if (turnRightLight != null)
		 {
			if (isTurning)
			{
				StartCoroutine(LightBlinking(turnRightLight, 0.2f));
			}
			else
			{
				blinking = false;
				turnRightLight.SetActive(false);
			}
		}
	}

	void OnTurnLeft(bool isTurning)
	{
		if (turnLeftLight != null)
		{
			if (isTurning)
			{
				StartCoroutine(LightBlinking(turnLeftLight, 0.2f));
			}
			else
			{
				blinking = false;
				turnLeftLight.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The blinking flag is shared by both indicators, so switching either one off ends every
	/// running blink loop, and each loop then turns its own light off.
	/// </summary>
	IEnumerator LightBlinking(GameObject blinkingLight, float blinkingTiming)
	{
		blinking = true;

		while(blinking)
		{
			if(blinkingLight.activeSelf)
				blinkingLight.SetActive(false);
			else
				blinkingLight.SetActive(true);
			
			yield return new WaitForSeconds(blinkingTiming);
		}
		
		blinkingLight.SetActive(false);
	}

	
	public void UpdateCarSpeed(out float carSpeed)
	{
		carSpeed = speed;
	}

	public void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
	{
		upSideDown = isUpSideDown;
		crashed = upSideDown;

		this.steering = steering;
		// Steering in [-1,1] maps to a wheel angle of up to 55 degrees either way.
		steerAngle = 55.0f * Mathf.Clamp(steering, -1, 1);
		
		this.throttle = throttle;
		this.brake = brake;
		
		// A crashed car shows straight wheels, is retagged, and releases its navigation
		// reservations.
		if(crashed)
		{
			steerAngle = 0;
			this.throttle = 0;
			this.steering = 0;
			gameObject.tag = "Car";
			UnreserveAll();		
		}
		
		RotateVisualWheels(steerAngle);
	}

	private float rotation;
	private Vector3 rotationAmount;
	private void RotateVisualWheels(float steering)
	{
		// Treats speed*1.6*deltaTime as radians; at speed 10 and deltaTime 0.02 that is 0.32 rad,
		// about 18 degrees. Front tires get the accumulated spin plus steer as absolute angles,
		// while rear tires get only the increment.
		float angularVelocity = speed* 1.6f * Time.deltaTime;
		rotation += angularVelocity;
		rotationAmount = Vector3.right * angularVelocity * Mathf.Rad2Deg;
		
		for (int i = 0; i < frontTires.Length; i++)
		{
			frontTires[i].localEulerAngles =new Vector3(rotation*Mathf.Rad2Deg, steering, 0);
		}

		for (int i = 0; i < rearTires.Length; i++)
			rearTires[i].Rotate(rotationAmount);
	}
}
