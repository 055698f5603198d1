using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// Class used to create a list of collectables (CollectableInfo) associated with a category (e.g. Zone) 
/// Also has the information about the reward (the one unlocked when collecting all the collectables in the list)
/// </summary>
[System.Serializable]
public class CollectablesInfoList : MonoBehaviour {
	
		public string categoryName;
		public string categoryIconName;
		// The sprite of the icon
		public ListKind listKind;
		// The kind of the list, so we can seach in enum the value
		public CollectableZone zone;
		// The zone of the collectables
		public Collectables.CollectableType collectableType;
		// The type of collectable of the items of the list	
		public int collectionID; // The id of the collection of that list (if any)
		/// <summary>
		/// This reward is unlocked once every collectable in the list is collected.
		/// </summary>
		public int rewardID; // The id of the reward for that lis
		public int totalCollectables;
		//  The total number of collectables of that list
		public int numberCollected;
		// The number of collectables collected
		public List<CollectablesInfo> collectablesList;
		// The list of collectables
	

	


/// <summary>
/// This enum represent the kind of list (collectablesInfoList) we have.
/// For example, the panel and the manager can show you a list that contains all the collectables in the game
/// a list that contain the collectables grouped by zone
/// ,the collectables grouped by car. So with this enum, they sort of now the type of the list
/// and hence the structure of the list.
/// </summary>
	[System.Serializable]
	public enum ListKind{
			/// <summary>
			/// The kind tells readers of the list how its entries are grouped.
			/// </summary>
			NONE,
			BYCAR,	// List grouped by car
			BYZONE // list grouped by zone
	}

public void OnEnable(){
	// The counts are rebuilt on every enable, so they follow changes made to the collected flags
	// while the object was inactive.
	countdata();

}
public void countdata(){
// The total is the number of entries, not the sum of their totalCollectables. Any value set in the
// inspector is overwritten.
totalCollectables=collectablesList.Count;
numberCollected=0;
	foreach(CollectablesInfo collectable in collectablesList){
if(collectable.collected){
++numberCollected;
}
}

}
}
