using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The iTS traffic around the player's car (a child of the car of this name): CreateTraffic puts a
/// car on each spawn point within reach, DeleteTraffic removes them, as the zones load and unload.
/// </summary>
public class TrafficITSZoneActivation : MonoBehaviour
{
	public GameObject[] trafficCarPrefabs;
	public Transform[] spawnPoints;
	public float radius = 150f;

	private List<GameObject> cars = new List<GameObject>();

	public void CreateTraffic()
	{
		if (trafficCarPrefabs == null || trafficCarPrefabs.Length == 0 || spawnPoints == null)
		{
			return;
		}
		foreach (Transform point in spawnPoints)
		{
			if (point != null && Vector3.Distance(point.position, transform.position) <= radius)
			{
				GameObject prefab = trafficCarPrefabs[cars.Count % trafficCarPrefabs.Length];
				cars.Add(Instantiate(prefab, point.position, point.rotation) as GameObject);
			}
		}
	}

	public void DeleteTraffic()
	{
		foreach (GameObject car in cars)
		{
			if (car != null)
			{
				Destroy(car);
			}
		}
		cars.Clear();
	}
}
