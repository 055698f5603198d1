using UnityEngine;


/// <summary>
/// This class stores the data of the collectables, the icon of the collectable, id of the reward related to that collectable (unlocking new cars) 
/// </summary>
[System.Serializable]
public class CollectablesInfo : MonoBehaviour  {
	/// <summary>
	/// Per-collectable data, set up on a component in the scene.
	/// </summary>
	public CollectableZone zone; // The zone of the collectable
	public Collectables.CollectableType collectableType; // The type of the collectable
	public string collectableIconName; // The sprite of the icon for the collectable
	public int collectableID; // the ID of the collectable
	public int collectionID; // The ID of the collection related to the collectable (if any)
	/// <summary>
	/// The reward is tied to this collectable. The list type holds the reward for collecting a
	/// whole list.
	/// </summary>
	public int rewardID; // The ID of the reward related to the collectable
	/// <summary>
	/// Each collectable has its own total. CollectablesInfoList counts entries, not this field.
	/// </summary>
	public int totalCollectables; // THe total number of collectables for this information
	public bool collected; // boolean to check if the collectable is collected or not

}
