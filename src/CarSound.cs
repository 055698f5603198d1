using UnityEngine;

/// <summary>
/// The engine model behind the HUD's gear and revs: the gear follows the car's speed in steps of
/// gearSpeed, and the revs climb from idle to the up-shift point within each gear. Also holds the
/// horn.
/// </summary>
public class CarSound : MonoBehaviour
{
	public int gearCount = 5;
	/// <summary>
	/// Speed range (m/s) of each gear.
	/// </summary>
	public float gearSpeed = 10f;
	public float engineIdleRPM = 800f;
	public float engineGearUpRPM = 6300f;
	public AudioSource horn;

	[HideInInspector]
	public float currentGear = 1;
	[HideInInspector]
	public float engineRPM;

	void Start()
	{
		engineRPM = engineIdleRPM;
	}

	void Update()
	{
		float speed = Mathf.Abs(Vector3.Dot(rigidbody.velocity, transform.forward));
		currentGear = Mathf.Clamp(1 + (int)(speed / gearSpeed), 1, gearCount);
		float inGear = Mathf.Clamp01((speed - (currentGear - 1) * gearSpeed) / gearSpeed);
		engineRPM = Mathf.Lerp(engineIdleRPM, engineGearUpRPM, inGear);
	}
}
