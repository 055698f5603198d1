/*
 * Holds per-car tuning values and crash and upside-down flags as plain fields.
 */
using UnityEngine;

public class TSCommonProperties : MonoBehaviour {
	public float mass;
	public float engineTorque;
	public float brakeTorque;
	public float maxSpeed;
	public float maxAcceleration;
	public bool crashed;
	public bool upSideDown;
}
