/*
 * Describes one zone: its workshops, its collectables root and its signs. On Start it registers
 * the collectables root as the current zone's collectables with the game logic. When challenges
 * are available, it hides those collectables if a challenge is running and picks the challenge AI
 * controller under the old traffic system. It also closes the level-loading panel and gives the
 * signs to the challenge GUI. In Traffic mode with the ITS system and no challenge running, it
 * rebuilds traffic through a scene object found by name.
 */
using UnityEngine;

public class InfoZone : MonoBehaviour
{
	public InfoWorkshop[] infoWorkshopArray;

	public GameObject collectablesZoneParent;

	public GameObject signs;

	/// <summary>
	/// Deactivates the object of every workshop in infoWorkshopArray.
	/// </summary>
	public void DisableWorkshops()
	{
		foreach (InfoWorkshop infoWorkshop in infoWorkshopArray)
		{
			infoWorkshop.gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		Manager.Instance.gameLogic.actualZoneCollectablesParent = collectablesZoneParent;
		if (Manager.Instance.isChallangeAvailable)
		{
			if (Manager.Instance.gameLogic.challangeInProgress && collectablesZoneParent)
			{
				collectablesZoneParent.SetActive(false);
			}
			if (Manager.Instance.trafficSystem == Manager.TrafficSystem.Old)
			{
				// The challenge AI controller is taken from the traffic prefab only with the old
				// traffic system.
				if (Manager.Instance.gameMode == Manager.GameMode.Traffic && Manager.Instance.gameLogic.instanceTraffic.trafficPrefab)
				{
					Manager.Instance.challangeModeManager._aiContollerCity = Manager.Instance.gameLogic.instanceTraffic.trafficPrefab.GetComponent<AIContoller>();
				}
			}
			if (Manager.Instance.guiGameLogic && Manager.Instance.guiGameLogic.pnLevelLoading)
			{
				NGUITools.SetActive(Manager.Instance.guiGameLogic.pnLevelLoading.gameObject, false);
			}
			if (Manager.Instance.guiChallangeModeLogic)
			{
				Manager.Instance.guiChallangeModeLogic.signs = signs;
			}
		}
		if (Manager.Instance.gameMode == Manager.GameMode.Traffic && Manager.Instance.trafficSystem == Manager.TrafficSystem.ITStraffic && !Manager.Instance.gameLogic.challangeInProgress)
		{
			// Delete is called before create, so the traffic is rebuilt for the zone that just
			// started. Nothing happens if no object with this name exists.
			GameObject trafficActivation = GameObject.Find("TrafficITSZoneActivation");
			if (trafficActivation != null)
			{
				trafficActivation.GetComponent<TrafficITSZoneActivation>().DeleteTraffic();
				trafficActivation.GetComponent<TrafficITSZoneActivation>().CreateTraffic();
			}
		}
	}
}
