/*
 * Keeps traffic and parked cars appearing around this object while the scene's AIContoller allows
 * more cars. Enabling finds the AIContoller and repeats UpdateTrafficInstantiate at its
 * timeForUpdateTrafficInstantiate interval. Disabling cancels that and tells the AIContoller to
 * set all cars inactive. Each tick asks every waypoint or parked-car spawner in a ring around this
 * object to instantiate a car.
 */
using UnityEngine;

public class InstantiateAICar : MonoBehaviour 
{
    AIContoller ACScript; //script q contiene informacion del trafico
	AIContoller aiContoller;
	
	public LayerMask layerMask = -1; //Layermask q colisiona con los area de instanciacion  
	
	public void OnEnable ()
	{
        ACScript = GameObject.FindObjectOfType(typeof(AIContoller)) as AIContoller;
		
        if(!ACScript)
		{
            Debug.LogError("La escena no tiene configuradas las rutas para el trafico");
			// Without an AIContoller there are no routes, so the component switches itself off
			// before scheduling anything.
			enabled = false;
			return;
		}
		
		InvokeRepeating("UpdateTrafficInstantiate" , 0 ,  ACScript.timeForUpdateTrafficInstantiate);
    }
	
	public void OnDisable ()
	{
		
		CancelInvoke("UpdateTrafficInstantiate");
		if(ACScript)ACScript.SetAllCarForInactiveTraffic();
		else //para el codigo cuando no esta AIContoller en la escena
		{
            enabled = false;
			return;
		}
	}
	
    private void UpdateTrafficInstantiate() 
	{
        Collider [] hitColliders = Physics.OverlapSphere(transform.position,  ACScript.bigWaypointsDetectionArea, layerMask);
        
		if(ACScript.numCars < ACScript.maxCars)
		{
            foreach (Collider hit in hitColliders)
            {
				float distance = Vector3.Distance(transform.position,hit.transform.position);
                // OverlapSphere can return colliders whose centre lies outside its radius, so both
                // bounds are tested on centre distance. With radii 100 and 30, centres at 20 or
                // 105 are skipped and one at 50 spawns.
                if(distance < ACScript.bigWaypointsDetectionArea && distance > ACScript.smallWaypointsDetectionArea)
                {
                    if(hit.GetComponent<TrafficWaypoint>())
                    {
                        hit.GetComponent<TrafficWaypoint>().InstantiateCar();
                    }
                    else if(hit.GetComponent<SpawnCarParked>())
                    {
                        hit.GetComponent<SpawnCarParked>().InstantiateCar();
                    }
                }
            }
        }
    }
}
