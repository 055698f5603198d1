using UnityEngine;

/// <summary>
/// Sets up the old traffic system in traffic mode: the pool object is made from trafficPrefab (an
/// AIContoller) and fills itself with cars. trafficPrefab then names the live pool, so every
/// caller reaches the same object. The player's car's InstantiateAI child, which GameLogic leaves
/// off, is then switched on to place the cars around it.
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
			if (MySingleton<Manager>.Instance.gameLogic.trafficModeInstantiater != null)
			{
				MySingleton<Manager>.Instance.gameLogic.trafficModeInstantiater.SetActive(true);
			}
		}
	}
}
