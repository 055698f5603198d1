/*
 * Handles colliders entering and leaving this trigger. Each handler checks whether the collider is
 * on the "Car" layer and then whether its grandparent is also on that layer. Entering always
 * writes a debug log line, whatever the layer.
 */
using UnityEngine;

public class LightsControlIluminateCar : MonoBehaviour {
	private int carLayer;

	// Use this for initialization
	void Start () {
		// Cached once at start so the comparisons made on every trigger contact don't look up the
		// name; NameToLayer returns -1 when no layer is named "Car".
		carLayer = LayerMask.NameToLayer("Car");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnTriggerEnter(Collider myTrigger )
	{
		if(myTrigger.gameObject.layer == carLayer)
		{
			Transform padre = myTrigger.transform.parent;

			if (padre != null){
				padre = padre.transform.parent;

				if(padre != null && padre.gameObject.layer == carLayer)
				{
				}
			}
		}
		Debug.Log ("Yeeeee");
	}

	void OnTriggerExit(Collider myTrigger)
	{
		if(myTrigger.gameObject.layer == carLayer )
		{
			Transform padre = myTrigger.transform.parent;
			
			if (padre != null){
				padre = padre.transform.parent;

				if(padre != null && padre.gameObject.layer == carLayer)
				{
				}
			}
		}
	}
}
