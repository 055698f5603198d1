/*
 * A chase camera that sits behind a target and turns toward the target's direction of travel when
 * it slides or reverses. Each frame it smooths its yaw toward the target's heading plus the slip
 * angle, and its pitch toward the target's pitch plus xAngle. It then places itself distance units
 * behind a point height units above the target. ChangeTarget sets the target and copies per-car
 * values from VehicleCameraValues.
 */
using UnityEngine;

public class VehicleCamera : MonoBehaviour
{
	public Transform target;
	public float smooth = 0.3f;
	public float xSmooth = 0.5f;
	public float distance = 5.0f;
    public float height = 1.2f;
	public float xAngle = 10.0f;
	private float yVelocity = 0.0f;
	private float xVelocity = 0.0f;
	private Rigidbody targetRigidbody;

	void Start()
	{
		ChangeTarget(Manager.Instance.gameLogic.currentCar);
	}
	
	void Update ()
	{
		// Any time scale other than 1, such as a pause, freezes the camera.
		if(Time.timeScale != 1.0f)
			return;
		
		float yAngle = target.eulerAngles.y;
		
		if(targetRigidbody!=null)
		{	
			// Squared speed above 1 means moving faster than 1 unit per second; below that, only
			// the heading is used.
			if(targetRigidbody.rigidbody.velocity.sqrMagnitude > 1)
			{
				Vector3 sped = target.rigidbody.velocity;
				sped.y = 0;
				// Signed angle between heading and flat velocity, negative when the car slides to its
				// left. Reversing gives about 180, which swings the camera to face the direction of
				// travel.
				float myAngle = Vector3.Angle(target.forward, sped) * Mathf.Sign(Vector3.Dot(target.right, sped));
				yAngle += myAngle;
			}			
		}

		float yAngleCamera = Mathf.SmoothDampAngle(transform.eulerAngles.y, yAngle, ref yVelocity, smooth);
		
		float xAngleCamera = xAngle;
		
		if(xSmooth>0)
		{
			xAngleCamera = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x+xAngle, ref xVelocity, xSmooth);
			// The pitch is held between half and one and a half times xAngle, which is 5 to 15
			// degrees for the default of 10.
			xAngleCamera = Mathf.Clamp(xAngleCamera, xAngle/2, xAngle*1.5f);
		}
		
		Vector3 postion = target.position;
		
		postion += Quaternion.Euler(xAngleCamera, yAngleCamera, 0) * new Vector3(0.0f, 0.0f, -distance);
		
		transform.eulerAngles = new Vector3(xAngleCamera, yAngleCamera, 0.0f);
		
		/*physical camera*/
		Vector3 refDir = transform.rotation * -Vector3.forward;
		
		Vector3 refObjRealPos = target.position + Vector3.up * height;
		
		// refDir is the camera's backward axis, so the camera ends up distance units behind the
		// raised point while looking at it.
		transform.position = refObjRealPos + (refDir * distance);
	}
	
	void ApplyValuesFromCar(VehicleCameraValues camValues)
	{
		if(camValues!=null)
		{
			height = camValues.height;
			distance = camValues.distance;
			xAngle = camValues.xAngle;
		}
	}
	
	public void ChangeTarget(Transform t)
	{
		target = t;
		if(target)
		{
			targetRigidbody = target.GetComponent<Rigidbody>();
			// A target without VehicleCameraValues keeps the current height, distance and xAngle.
			VehicleCameraValues camValues = target.GetComponent<VehicleCameraValues>();
			ApplyValuesFromCar(camValues);
		}
	}
}
