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
		if (Manager.Instance.gameMode == Manager.GameMode.Traffic && Manager.Instance.trafficSystem == Manager.TrafficSystem.Old && trafficPrefab != null)
		{
			trafficPrefab = Instantiate(trafficPrefab) as GameObject;
			trafficPrefab.GetComponent<AIContoller>().InstantiateCars();
			if (Manager.Instance.gameLogic.trafficModeInstantiater != null)
			{
				Manager.Instance.gameLogic.trafficModeInstantiater.SetActive(true);
			}
		}
	}
}
