/*
 * Builds the collectables tab: the global category takes slot 0, the source category slot 1 and
 * copies the rest, each fed its entries and its first entry's icon name.
 */
using UnityEngine;
using System.Collections.Generic;


public class PanelCollectables : MonoBehaviour {
	
	public UIGrid collectionCategoryGrid;

	public GameObject collectionCategoryGloval;
	
	
	public GameObject collectionCategorySource;
	public GameObject[] collectionCategoryArray;
	
	private List<List<CollectablesEntryInfo>> collectablesList;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init(List<List<CollectablesEntryInfo>> collectablesList){
		int categoryNumber = collectablesList.Count;
		
		
		collectionCategoryArray = new GameObject[categoryNumber];
		// Copies start at 2 because the two existing objects fill slots 0 and 1.
		for (int i=2; i<categoryNumber;i++) {
			collectionCategoryArray[i] = Instantiate(collectionCategorySource) as GameObject;
			collectionCategoryArray[i].transform.parent = collectionCategoryGrid.transform;
			collectionCategoryArray[i].transform.localScale = Vector3.one;
			
			List<CollectablesEntryInfo> entryList = collectablesList[i];
			collectionCategoryArray[i].GetComponent<CollectablesCategoryBehaviour>().Init(collectablesList[i],entryList[0].categoryIconName);
			
			
		}
		// With only one category the source is hidden, so just the global row shows; a null source
		// leaves slot 1 empty.
		if (categoryNumber > 1 && collectionCategorySource != null){
			List<CollectablesEntryInfo> sourceEntryList = collectablesList[1];
			
		
			collectionCategoryArray [1] = collectionCategorySource;

			collectionCategoryArray [1].GetComponent<CollectablesCategoryBehaviour> ().Init (collectablesList [1], sourceEntryList [0].categoryIconName);
		} else if (collectionCategorySource != null) {
			collectionCategorySource.SetActive (false);
		}

		// The global row always takes category 0, so the list needs at least one category with one
		// entry.
		List<CollectablesEntryInfo> globalEntryList = collectablesList[0];
		
		
		collectionCategoryArray[0] = collectionCategoryGloval;
		collectionCategoryArray[0].GetComponent<CollectablesCategoryBehaviour>().Init(collectablesList[0],globalEntryList[0].categoryIconName);
		
		
		collectionCategoryGrid.repositionNow=true;
		
	}
}
