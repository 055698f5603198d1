/*
 * Builds the challenge scores tab: one category object per inner list, each given its entries, the
 * icon, the car reward and a car-button flag taken from the list's first entry. ClearPanel undoes
 * Init by destroying the copies and resetting the source, so Init can run again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelChallengeScores : MonoBehaviour {
	public UIGrid challengeCategoryGrid;
	public GameObject challengeCategorySource;
	public GameObject[] challengeCategoryArray;
	
	private List<List<ChallengeEntryInfo>> challengesList;
	// Use this for initialization
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Init(List<List<ChallengeEntryInfo>> challengesList ){
		int categoryNumber = challengesList.Count;
		
		
		challengeCategoryArray = new GameObject[categoryNumber];
		// Slot 0 is the source object; copies fill slots 1 onward.
		for (int i=1; i<categoryNumber;i++) {
			challengeCategoryArray[i] = Instantiate(challengeCategorySource) as GameObject;
			challengeCategoryArray[i].transform.parent = challengeCategoryGrid.transform;
			challengeCategoryArray[i].transform.localScale = Vector3.one;
			
			List<ChallengeEntryInfo> entryList = challengesList[i];
			ChallengeEntryInfo entryInfo = entryList[0];
			bool buttonSprite=false;

			// The button flag is true only for a car reward not yet bought; a null or bought
			// reward gives false.
			if (entryInfo.carRewardInfo==null){
				buttonSprite =false;
			}
			else if (entryInfo.carRewardInfo.isBought==false){
				buttonSprite =true;
			}
			else {
				buttonSprite =false;
			}
			challengeCategoryArray[i].GetComponent<ChallengeCategoryBehaviour>().Init(challengesList[i],entryList[0].challengeCategoryIconName, buttonSprite,entryInfo.carRewardInfo );
			
		}
		List<ChallengeEntryInfo> firstEntryList = challengesList[0];
		ChallengeEntryInfo firstEntryInfo = firstEntryList[0];
		bool firstButtonSprite=false;
		// For category 0, as for the others, the button shows only for a car reward not yet bought.
		if (firstEntryInfo.carRewardInfo==null || firstEntryInfo.carRewardInfo.isBought){
			firstButtonSprite =false;
		}
		else{
		firstButtonSprite=true;
		}
		
		
		challengeCategoryArray [0] = challengeCategorySource;
		challengeCategoryArray [0].GetComponent<ChallengeCategoryBehaviour> ().Init (challengesList [0],firstEntryList[0].challengeCategoryIconName,firstButtonSprite, firstEntryInfo.carRewardInfo);
		// Alphabetic sorting makes the next layout order categories by object name, not by list
		// order.
		challengeCategoryGrid.sorting = UIGrid.Sorting.Alphabetic;
		
		
		challengeCategoryGrid.repositionNow=true;
		
	}
	
	

			
	

	/// <summary>
	/// Clears all the categories of the panel.
	/// </summary>
	public void ClearPanel(){
	
	  int numberCategories= challengeCategoryArray.Length ;
		GameObject source= challengeCategoryArray[0];
		// Needs a prior Init; every copy is destroyed while slot 0 is reset, its car button turned
		// off, and kept as the source.
		for (int i=1; i<numberCategories;i++) {
			
			GameObject.DestroyImmediate(challengeCategoryArray[i], true);
		}
		challengeCategoryArray = null;
		source.GetComponent<ChallengeCategoryBehaviour>().SetToDefault();
		source.GetComponent<ChallengeCategoryBehaviour>().carButtonEnable=false;
		challengeCategorySource=source;
		challengeCategoryGrid.repositionNow = true;
		challengesList=null;
	}
/// <summary>
/// Opens all leaderboards, or a login, through the shared manager.
/// </summary>
public void GoToLeaderboardsGeneral(){
		Manager.Instance.gameServicesManager.ShowAllLeaderboardOrLogin();
	}
}
