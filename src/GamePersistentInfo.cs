/*
 * On Start it hands the all-zones collectables root to the game logic. On request it activates
 * every object in networkBounds.
 */
using UnityEngine;

public class GamePersistentInfo : MonoBehaviour
{
	public GameObject collectablesAllZones;

	public GameObject[] networkBounds;

	public GameObject[] lods;

	private void Start()
	{
		Manager.Instance.gameLogic.persistentCollectablesParent = collectablesAllZones;
	}

	public void EnableNetworkBounds()
	{
		foreach (GameObject networkBound in networkBounds)
		{
			networkBound.SetActive(true);
		}
	}
}
