/*
 * Parents the parent of an entering Car-tagged collider to this object so the car rides along, and
 * unparents it on exit.
 */
using UnityEngine;

public class Elevator : MonoBehaviour 
{
	private bool reparented;
	
	void OnTriggerEnter (Collider other)
	{
		if(other.collider.tag == "Car" && !reparented)
		{
			reparented = true;
			other.transform.parent.transform.parent = transform;
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if(other.collider.tag == "Car" && reparented)
		{
			reparented = false;
			other.transform.parent.transform.parent = null;
		}
	}
}
