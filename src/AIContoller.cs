/*
 * Keeps a fixed pool of traffic cars, where a car's active flag alone marks it as in use. Awake
 * sizes the array from maxCars, and InstantiateCars fills it with hidden, painted cars under the
 * shared parent. Only after that can cars be lent out as the first inactive one, or returned by
 * hiding them.
 */
using UnityEngine;

public class AIContoller : MonoBehaviour
{
	[HideInInspector]
	public int numCars;
	public int maxCars;
	LayerMask invisible;
	LayerMask visible;
	
	public float bigWaypointsDetectionArea = 120f;
	public float smallWaypointsDetectionArea = 80f;
	public float stopDistanceParkCars = 8f;
	public float timeForUpdateTrafficInstantiate = .25f;
	
	/// <summary>
	/// Pooled cars are created 100 units below the origin, out of view until they are placed.
	/// </summary>
	Vector3 initialPosition = Vector3.up * -100f;
	
	public float minSideLength = 0;
	public float maxSideLength = 0;
	
	public GameObject[] aiCarPrefabs;
	[HideInInspector]
	public GameObject[] aiCarsInstantiated;
		
	// Use this for initialization
	void Awake ()
	{		
		// These overwrite any inspector values, so the range is always -0.5 to 0.5.
		minSideLength = -0.5f;
		maxSideLength = 0.5f;
		
		numCars = 0;
		
		aiCarsInstantiated = new GameObject[maxCars];
	}

	/// <summary>
	/// Instatiate the cars 
	/// </summary>
	public void InstantiateCars()
	{	
		GameObject carsParent = Manager.Instance.gameLogic.carsParent;
		carsParent.SetActive(true);
		for(int i = 0; i != maxCars; i++)
		{
			// Prefabs repeat in turn: with 3 prefabs and 5 cars, the prefab indices are 0, 1, 2,
			// 0, 1.
			GameObject go =  Instantiate(aiCarPrefabs[i % aiCarPrefabs.Length], initialPosition, Quaternion.identity) as GameObject;
			go.transform.parent = carsParent.transform;
			
			NGUITools.SetActive(go, false);
			
			go.name += i;

			Color colors 	= gameObject.GetComponent <CarsColors> ().GetColorGroup(go);
			go.GetComponent<PaintCar>().IniPaintMaterials(colors);
			
			aiCarsInstantiated[i] = go;
		}
	}
	
	/// <summary>
	/// Get the first car inactive
	/// </summary>
	/// <returns>1er car inactivo de la pool</returns>
	public GameObject GetCarForActiveTraffic()
	{
		GameObject go = null;
		
		foreach(GameObject car in aiCarsInstantiated)
		{
			if(!car.activeSelf)
			{
				go = car;
				break;
			}
		}
		
		// Null comes back when every car is active; clearing both velocities stops motion left
		// over from the car's previous use.
		if (go)
		{
			go.rigidbody.velocity        = Vector3.zero;
			go.rigidbody.angularVelocity = Vector3.zero;
		}
			
		return go;
	}
	
	/// <summary>
	/// Deactivates the given car and returns it to the pool
	/// </summary>
	/// <param name="aiCarActive">Car from the active list</param>
	public void GetCarForInactiveTraffic(GameObject aiCarActive)
	{
		for(int i = 0; i != maxCars; i++)
		{
			GameObject  go =  aiCarsInstantiated[i];
			// Matches by reference, so a car outside the pool changes nothing.
			if(go == aiCarActive)
			{
				
				//Desactivamos el coche
				NGUITools.SetActive(aiCarsInstantiated[i], false);	
				
				break;
			}
		}
	}
	
	/// <summary>
	/// In NFS momemnts we need this method for deactive all cars
	/// </summary>
	public void SetAllCarForInactiveTraffic()
	{
		foreach(GameObject go in aiCarsInstantiated)
		{
			NGUITools.SetActive(go, false);	
		}
	}	
}
