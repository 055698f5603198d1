// Stand-in for iTS traffic (TSTrafficAI, TSNavigation, TSPoints, TSSimpleCar, TSSimpleCar_Wheel): navigation follows its waypoints and the AI raises OnUpdateAI with steering, brake and throttle toward the current one. Not the real library; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TSPoints
{
	public Vector3 point;

	public TSPoints() { }
	public TSPoints(Vector3 point) { this.point = point; }
}

public class TSNavigation : MonoBehaviour
{
	public TSPoints[] waypoints = new TSPoints[0];
	public int currentWaypoint;
	public bool physicalLocomotion = true;
	/// <summary>How near the car must come to a waypoint before the next one is aimed at.</summary>
	public float reachDistance = 3f;
	public bool loop = true;

	void Update()
	{
		if (waypoints == null || waypoints.Length == 0) return;
		currentWaypoint = Mathf.Clamp(currentWaypoint, 0, waypoints.Length - 1);
		TSPoints p = waypoints[currentWaypoint];
		if (p == null || Vector3.Distance(transform.position, p.point) > reachDistance) return;
		if (currentWaypoint + 1 < waypoints.Length) currentWaypoint++;
		else if (loop) currentWaypoint = 0;
	}

	/// <summary>Lanes are not reserved here, so there is nothing to free.</summary>
	public void UnreserveAll(bool all) { }
}

public class TSTrafficAI : MonoBehaviour
{
	public delegate void UpdateAIDelegate(float steering, float brake, float throttle, bool isUpSideDown);
	public delegate void CarSpeedDelegate(out float carSpeed);
	public delegate void TurnDelegate(bool isTurning);

	public event UpdateAIDelegate OnUpdateAI;
	public event CarSpeedDelegate UpdateCarSpeed;
	public event TurnDelegate OnTurnLeft;
	public event TurnDelegate OnTurnRight;

	public Rigidbody[] bodies = new Rigidbody[0];
	public bool physicalLocomotion = true;
	/// <summary>Cruise speed in metres a second, and the steering angle that counts as full lock.</summary>
	public float maxSpeed = 14f;
	public float maxSteerAngle = 35f;

	TSNavigation navigation;
	bool turningLeft;
	bool turningRight;

	void Awake() { navigation = GetComponent<TSNavigation>(); }

	void Update()
	{
		if (navigation == null) navigation = GetComponent<TSNavigation>();
		if (navigation == null || navigation.waypoints == null || navigation.waypoints.Length == 0) return;
		int index = Mathf.Clamp(navigation.currentWaypoint, 0, navigation.waypoints.Length - 1);
		TSPoints target = navigation.waypoints[index];
		if (target == null) return;

		Vector3 local = transform.InverseTransformPoint(target.point);
		float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
		float steering = Mathf.Clamp(angle / maxSteerAngle, -1f, 1f);

		float speed = 0f;
		if (UpdateCarSpeed != null) UpdateCarSpeed(out speed);
		else if (bodies != null && bodies.Length > 0 && bodies[0] != null) speed = bodies[0].velocity.magnitude;

		// Slower into sharp turns: the wanted speed falls with the steering.
		float wanted = maxSpeed * (1f - 0.5f * Mathf.Abs(steering));
		float throttle = speed < wanted ? 1f : 0f;
		float brake = speed > wanted * 1.1f ? 1f : 0f;
		bool upSideDown = Vector3.Dot(transform.up, Vector3.up) < 0f;

		SetTurning(steering < -0.3f, steering > 0.3f);
		if (OnUpdateAI != null) OnUpdateAI(steering, brake, throttle, upSideDown);
	}

	void SetTurning(bool left, bool right)
	{
		if (left != turningLeft)
		{
			turningLeft = left;
			if (OnTurnLeft != null) OnTurnLeft(left);
		}
		if (right != turningRight)
		{
			turningRight = right;
			if (OnTurnRight != null) OnTurnRight(right);
		}
	}
}

public class TSSimpleCar : MonoBehaviour
{
	public Rigidbody body;
	public Rigidbody[] bodies = new Rigidbody[0];
	public WheelCollider[] FrontWheels = new WheelCollider[0];
	public WheelCollider[] BackWheels = new WheelCollider[0];
	public float throttle;
	public float brake;
	public float steering;
	public float speed;

	void Update()
	{
		if (body != null) speed = body.velocity.magnitude;
	}
}

public class TSSimpleCar_Wheel : MonoBehaviour
{
}
