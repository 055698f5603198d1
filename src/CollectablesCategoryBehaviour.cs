/*
 * Fills one collectables category row: sets its icon and name, turns every entry into an entry
 * object under the grid and shows the summed progress. The source object serves as entry 0, and
 * copies of it serve the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectablesCategoryBehaviour : MonoBehaviour {
	public GameObject collectableEntrySource;
	public GameObject[] collectableEntryArray;
	public UIGrid collectableEntryGrid;
	public UILabel collectableCategoryNameLabel;
	public UIProgressBar collectableCategoryProgressBar;


	
	public UILabel progressLabel;
	/// <summary>
	/// Represents the category icon
	/// </summary>
	public UISprite collectableCategorySprite;

	
	private int collectableNumber;
	private int collectableCompleted;

	public void Init (List<CollectablesEntryInfo> entryList, string categorySpriteName ) {
		
				if (collectableCategorySprite != null) {
						collectableCategorySprite.spriteName = categorySpriteName;		
						}
						
						// The name comes from the first entry, so the list needs at least one
						// entry.
						CollectablesEntryInfo entryInfo = entryList[0];
		collectableCategoryNameLabel.text=entryInfo.categoryName;
	
	
		collectableEntryArray = new GameObject[entryList.Count];
		// Copies start at 1; each is parented to the grid and set to unit scale, and its counts
		// are added to the totals.
		for (int i=1; i<entryList.Count;i++) {
			collectableEntryArray[i] = Instantiate(collectableEntrySource) as GameObject;
			collectableEntryArray[i].GetComponent<CollectableEntryBehaviour>().Init(entryList[i]);
			collectableEntryArray[i].transform.parent = collectableEntryGrid.transform;
			collectableEntryArray[i].transform.localScale = Vector3.one;
			
			collectableNumber +=entryList[i].collectablesTotal;
			collectableCompleted +=entryList[i].collectablesGot;
			
			
		}
		collectableEntryArray [0] = collectableEntrySource;
		collectableEntryArray [0].GetComponent<CollectableEntryBehaviour> ().Init (entryList [0]);
		collectableNumber +=entryList[0].collectablesTotal;
		collectableCompleted +=entryList[0].collectablesGot;
		
		// With 3 got of 10, the label reads 3/10 and the bar 0.3; the float cast keeps the
		// division from being integer.
		progressLabel.text = string.Empty + collectableCompleted + "/" + collectableNumber;
		collectableCategoryProgressBar.value = (float)collectableCompleted/collectableNumber;
		
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
