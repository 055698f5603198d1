/*
 * Makes its object a trigger sphere on the TrafficAI layer with radius radiusDetection. Cars whose
 * carcollider-tagged collider enters it switch to simple locomotion, and they switch back to
 * no-physics locomotion when they leave.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class TestSwitcher : MonoBehaviour {
	
	public float radiusDetection = 30.0f;
	
	void Awake()
	{
		gameObject.layer = LayerMask.NameToLayer("TrafficAI");
		((SphereCollider)gameObject.collider).radius = radiusDetection;
		collider.isTrigger = true;
	}
	
	void OnTriggerEnter(Collider c)
	{
		if (c.tag == "carcollider")
		{
			// The tagged collider may sit on a child object, so the switcher is searched for on
			// its parents as well.
			TSCarLocomotionSwitcher carLocomotionSwitcher = c.transform.GetComponentInParent<TSCarLocomotionSwitcher>();
			
			if (carLocomotionSwitcher)
				carLocomotionSwitcher.SwitchToSimple();
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		if (c.tag == "carcollider")
		{
			TSCarLocomotionSwitcher carLocomotionSwitcher = c.transform.GetComponentInParent<TSCarLocomotionSwitcher>();
			
			if (carLocomotionSwitcher)
				carLocomotionSwitcher.SwitchToNoPhysics();
		}
	}
	
}
