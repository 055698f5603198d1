using UnityEngine;

public class LightsControlIluminateCar : MonoBehaviour {
	private int layerMask;

	// Use this for initialization
	void Start () {
		layerMask = LayerMask.NameToLayer("Car");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnTriggerEnter(Collider myTrigger )
	{
		// Compares the layer against the index taken from the "Car" name.
		if(myTrigger.gameObject.layer == layerMask)
		{
			Transform padre = myTrigger.transform.parent;

			if (padre != null){
				padre = padre.transform.parent;

				if(padre != null && padre.gameObject.layer == layerMask)
				{
				}
			}
		}
		// Logs on every trigger entry, whatever the layer.
		Debug.Log ("Yeeeee");
	}

	void OnTriggerExit(Collider myTrigger)
	{
		if(myTrigger.gameObject.layer == layerMask )
		{
			Transform padre = myTrigger.transform.parent;
			
			if (padre != null){
				padre = padre.transform.parent;

				if(padre != null && padre.gameObject.layer == layerMask)
				{
				}
			}
		}
	}
}
