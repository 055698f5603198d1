using UnityEngine;

public class RotateAroundAxis : MonoBehaviour  {

	public Transform pivot;
	public float angularSpeed = 1.0f; // in degrees per second
	
	private float defaultDistance;
	
	void Start()
	{
		// The starting distance is kept as the fixed orbit radius.
		defaultDistance = (pivot.position - transform.position).magnitude;
	}

	// Update is called once per frame
	void Update () {
		transform.position = pivot.position;
		transform.Rotate(pivot.up, angularSpeed * Time.deltaTime, Space.World);
		// The object is placed on the pivot, turned, then stepped back along its new forward by
		// the radius.
		transform.position -= transform.forward * defaultDistance;
	}
}
