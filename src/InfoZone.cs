using UnityEngine;

/// <summary>
/// Lives inside a loaded zone scene and, on Start, registers that zone's collectables and signs
/// with the game managers.
/// </summary>
public class InfoZone : MonoBehaviour
{
	public InfoWorkshop[] infoWorkshopArray;

	public GameObject collectablesZoneParent;

	public GameObject signs;

	public void DisableWorkshops()
	{
		foreach (InfoWorkshop infoWorkshop in infoWorkshopArray)
		{
			infoWorkshop.gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		// Set on every zone load, so the last zone to start wins.
		MySingleton<Manager>.Instance.gameLogic.actualZoneCollectablesParent = collectablesZoneParent;
		if (MySingleton<Manager>.Instance.isChallangeAvailable)
		{
			// Zone collectables are hidden while a challenge runs.
			if (MySingleton<Manager>.Instance.gameLogic.challangeInProgress && collectablesZoneParent)
			{
				collectablesZoneParent.SetActive(false);
			}
			if (MySingleton<Manager>.Instance.trafficSystem == Manager.TrafficSystem.Old)
			{
				// The challenge AI controller is taken from the traffic prefab only with the old
				// traffic system.
				if (MySingleton<Manager>.Instance.gameMode == Manager.GameMode.Traffic && MySingleton<Manager>.Instance.gameLogic.instanceTraffic.trafficPrefab)
				{
					MySingleton<Manager>.Instance.challangeModeManager._aiContollerCity = MySingleton<Manager>.Instance.gameLogic.instanceTraffic.trafficPrefab.GetComponent<AIContoller>();
				}
			}
			if (MySingleton<Manager>.Instance.guiGameLogic && MySingleton<Manager>.Instance.guiGameLogic.pnLevelLoading)
			{
				NGUITools.SetActive(MySingleton<Manager>.Instance.guiGameLogic.pnLevelLoading.gameObject, false);
			}
			if (MySingleton<Manager>.Instance.guiChallangeModeLogic)
			{
				MySingleton<Manager>.Instance.guiChallangeModeLogic.signs = signs;
			}
		}
		// Outside a challenge, ITS traffic is rebuilt after each zone load so it covers the new
		// geometry.
		if (MySingleton<Manager>.Instance.gameMode == Manager.GameMode.Traffic && MySingleton<Manager>.Instance.trafficSystem == Manager.TrafficSystem.ITStraffic && !MySingleton<Manager>.Instance.gameLogic.challangeInProgress)
		{
			GameObject trafficActivation = GameObject.Find("TrafficITSZoneActivation");
			if (trafficActivation != null)
			{
				trafficActivation.GetComponent<TrafficITSZoneActivation>().DeleteTraffic();
				trafficActivation.GetComponent<TrafficITSZoneActivation>().CreateTraffic();
			}
		}
	}
}
