/*
 * Builds the achievements tab, one category object per inner list, all under one grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelAchievements : MonoBehaviour {
public UIGrid achievementsCategoryGrid;
	public GameObject achievementsCategorySource;
	public GameObject[] achievementsCategoryArray;
	
	private List<List<AchievementsEntryInfo>> achievementsList;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Init(List<List<AchievementsEntryInfo>> achievementsList){
	int categoryNumber = achievementsList.Count;
	
	
		achievementsCategoryArray = new GameObject[categoryNumber];
		// Slot 0 is the source object itself, so copies are made only for categories 1 onward,
		// each parented to the grid at unit scale.
		for (int i=1; i<categoryNumber;i++) {
			achievementsCategoryArray[i] = Instantiate(achievementsCategorySource) as GameObject;
			achievementsCategoryArray[i].transform.parent = achievementsCategoryGrid.transform;
			achievementsCategoryArray[i].transform.localScale = Vector3.one;

			achievementsCategoryArray[i].GetComponent<AchievementsCategoryBehaviour>().Init(achievementsList[i]);

		}
	
	achievementsCategoryArray [0] = achievementsCategorySource;
	achievementsCategoryArray [0].GetComponent<AchievementsCategoryBehaviour> ().Init (achievementsList [0]);



	
	
	// Asks the grid to lay out its children again now that copies were added.
	achievementsCategoryGrid.repositionNow=true;
}
}
