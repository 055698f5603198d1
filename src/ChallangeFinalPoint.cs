/*
 * Reports that all checkpoints were passed, using the radar's last checkpoint, whenever any
 * collider enters this trigger.
 */
using UnityEngine;

public class ChallangeFinalPoint : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		
		Manager.Instance.guiChallangeModeLogic.OnPassThroughAllCheckpoint(
			Manager.Instance.guiChallangeModeLogic.radarManager.lastCheckpoint.GetComponent<CheckpointScript>());
	}
}
