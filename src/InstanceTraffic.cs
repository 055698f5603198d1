using UnityEngine;

/// <summary>
/// Sets up the old traffic system in traffic mode: the pool object is made from trafficPrefab (an
/// AIContoller) and fills itself with cars. trafficPrefab then names the live pool, so every
/// caller reaches the same object.
/// </summary>
public class InstanceTraffic : MonoBehaviour
{
	public GameObject trafficPrefab;

	void Start()
	{
		if (MySingleton<Manager>.Instance.gameMode == Manager.GameMode.Traffic && MySingleton<Manager>.Instance.trafficSystem == Manager.TrafficSystem.Old && trafficPrefab != null)
		{
			trafficPrefab = Instantiate(trafficPrefab) as GameObject;
			trafficPrefab.GetComponent<AIContoller>().InstantiateCars();
		}
	}
}
