using UnityEngine;
using System.Collections.Generic;

public class PanelUnlockCars : MonoBehaviour {
	public GameObject carEntrySource;
	
	
	public UIGrid carEntryGrid;	
	
	public GameObject[] carEntryArray;
	
	public GameObject collectablesPanel;

	public GameObject collectablesTab;
	public GameObject challengesPanel;

	public GameObject challengesTab;

	public GameObject patherPanel;

    public UIScrollView carsScroll;
	
	private int carEntryNumber;
	// Use this for initialization
	
	void Start () {
	
	}

        

	/// <summary>
	/// Init the car entries from the specified carList.
	/// </summary>
	/// <param name="carList">Car info list.</param>
	public void Init(List<CarEntryInfo> carList ){	
		int carEntryCount = carList.Count;
	
		
		carEntryArray = new GameObject[carEntryCount];
		for (int i=1; i<carEntryCount;i++) {
			carEntryArray[i] = Instantiate(carEntrySource) as GameObject;
			carEntryArray[i].transform.parent = carEntryGrid.transform;
			carEntryArray[i].transform.localScale = Vector3.one;
				
				
				CarEntryInfo carInfo = carList[i];
				carEntryArray[i].GetComponent<CarEntryBehaviour>().Init(carInfo);
				

			
		}
		// Filled after the clones, so the source object is copied before its own data is applied.
		carEntryArray [0] = carEntrySource;
		carEntryArray [0].GetComponent<CarEntryBehaviour> ().Init (carList[0]);
		
		carEntryGrid.repositionNow=true;
	}


	
	
	/// <summary>
	/// This method destroys all the car entries
	/// (with the exception of the first one, that is the "source" for the other entries).
	/// After this it sets the default values to the first car entry
	/// </summary>
	public void ClearAll(){
		
		// Init must have run, or the array is null.
		int carNumber= carEntryArray.Length ;
		GameObject source= carEntryArray[0];
		for (int i=1; i<carNumber;i++) {
			
			// The clones are destroyed at once. The source object is kept, reset and reused by the
			// next Init.
			GameObject.DestroyImmediate(carEntryArray[i], true);
		}
		carEntryArray = null;
		source.GetComponent<CarEntryBehaviour>().SetToDefault();
		carEntrySource= source;

	}

	public void GoToCollectables(){
		// The panel and its tab button are switched together, so the highlighted tab matches the
		// panel that is shown.
		patherPanel.GetComponent<UIAchievementsBehaviour> ().OnTabClicked (collectablesPanel);
		patherPanel.GetComponent<UIAchievementsBehaviour> ().OnButtonTabClicked (collectablesTab);
	}


	public void GoToChallenges(){
		patherPanel.GetComponent<UIAchievementsBehaviour> ().OnTabClicked (challengesPanel);
			patherPanel.GetComponent<UIAchievementsBehaviour> ().OnButtonTabClicked (challengesTab);
	}

	public void GoToGarage(){
		// The car to show is chosen before leaving this screen.
		Manager.Instance.carUnlockedId=Manager.Instance.indexCurrentCar;
		// Outside the menu scene, control goes back to the menu. Inside it, the progress panel
		// closes and car selection opens straight away.
		if(Application.loadedLevelName!="1Menu"){
			Manager.Instance.guiGameLogic.BackToMenu();
		}
		else { 
		Manager.Instance.guiMenuLogic.ActiveProgressPanel(false);
		Manager.Instance.guiMenuLogic.ShowSelectCar(true, true);
	
	}}
	public void HidePanel(){
		// This only deactivates the parent object. The other UI Root and camera stay hidden,
		// unlike OnExitClicked, which shows them again.
		patherPanel.gameObject.SetActive(false);
	}
}
