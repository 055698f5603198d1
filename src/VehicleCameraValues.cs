/*
 * Per-car distance, height and pitch, copied over by VehicleCamera.ChangeTarget.
 */
using UnityEngine;

public class VehicleCameraValues : MonoBehaviour
{
	public float distance = 5.0f;
    public float height = 1.2f;
	public float xAngle = 10.0f;
}
