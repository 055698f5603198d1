/*
 * Turns the object about its Y axis at a frame-rate-independent speed.
 */
using UnityEngine;

public class ActRotatorExample : MonoBehaviour {

	[Range(1,100)]
	public float speed = 5;

	void Update () {
	
		transform.Rotate(0,speed * Time.deltaTime,0);
	}
}
