using UnityEngine;

/// <summary>
/// Drives the car's four wheels from the player's input in GameLogic: gas (0..1) and brakes
/// (0..-1) make the motor input, handbreak locks the rear wheels, and the steering comes from the
/// control mode chosen in Manager (buttons, on-screen wheel or accelerometer). gearInput is 1
/// going forward, -1 in reverse and 0 when stopped with no input.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CarControl : MonoBehaviour
{
	public Transform WheelFL;
	public Transform WheelFR;
	public Transform WheelRL;
	public Transform WheelRR;

	public float motorTorque = 1500f;
	public float brakeTorque = 3000f;
	public float handbrakeTorque = 5000f;
	public float steerMax = 35f;
	/// <summary>
	/// Below this forward speed (m/s) braking turns into reverse.
	/// </summary>
	public float reverseSpeed = 0.5f;

	[HideInInspector]
	public int gearInput;

	private GameLogic gameLogic;

	public void FindGameLogic()
	{
		gameLogic = Manager.Instance.gameLogic;
	}

	/// <summary>
	/// -1 (left) to 1 (right) from the current control mode.
	/// </summary>
	private float SteerInput()
	{
		switch (Manager.Instance.controls)
		{
		case Manager.Controls.Wheel:
			return gameLogic.steer != null ? gameLogic.steer.wheelAngleScaledToOne : 0f;
		case Manager.Controls.Accelerometer:
			return Mathf.Clamp(Input.acceleration.x, -1f, 1f);
		default:
			return Mathf.Clamp(gameLogic.dirLeft + gameLogic.dirRight, -1f, 1f);
		}
	}

	void FixedUpdate()
	{
		if (gameLogic == null)
		{
			return;
		}
		float motor = Mathf.Clamp(gameLogic.gas + gameLogic.brakes, -1f, 1f);
		float forwardSpeed = Vector3.Dot(rigidbody.velocity, transform.forward);
		float brake = 0f;

		if (motor > 0f)
		{
			gearInput = 1;
		}
		else if (motor < 0f)
		{
			if (forwardSpeed > reverseSpeed)
			{
				// Still rolling forward: the pedal brakes first.
				brake = -motor;
				motor = 0f;
			}
			else
			{
				gearInput = -1;
			}
		}
		else if (Mathf.Abs(forwardSpeed) < reverseSpeed)
		{
			gearInput = 0;
		}

		float steerAngle = SteerInput() * steerMax;
		SetWheel(WheelFL, 0f, brake * brakeTorque, steerAngle);
		SetWheel(WheelFR, 0f, brake * brakeTorque, steerAngle);
		float rearBrake = Mathf.Max(brake * brakeTorque, gameLogic.handbreak * handbrakeTorque);
		SetWheel(WheelRL, motor * motorTorque, rearBrake, 0f);
		SetWheel(WheelRR, motor * motorTorque, rearBrake, 0f);
	}

	private void SetWheel(Transform wheel, float motor, float brake, float steer)
	{
		if (wheel == null)
		{
			return;
		}
		WheelCollider collider = wheel.GetComponent<WheelCollider>();
		if (collider != null)
		{
			collider.motorTorque = motor;
			collider.brakeTorque = brake;
			collider.steerAngle = steer;
		}
	}
}
