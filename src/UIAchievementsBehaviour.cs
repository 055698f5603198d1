using UnityEngine;
using System.Collections.Generic;

public class UIAchievementsBehaviour : MonoBehaviour {
		public PanelUnlockCars panelCars;
		public PanelChallengeScores panelScores;
		public PanelCollectables panelCollectables;
		public PanelAchievements panelAchievements;

		public GameObject[] TabsButtons;
		public GameObject[] TabsPanels;
		// The game object of the Panels
		
		public UIGrid tabsGrid;
		// The grid of the Tab buttons
		
		public int tabButtonSelectedHeight = 70;

		/// <summary>
		/// Tab names must end in "-N", with N starting at 1.
		/// </summary>
		private string CurrentTabName = string.Empty;
		// Represents the current tab name, to change it if you press a different button	
		private int CurrentTabIndex;
		// The index of the current tab: the number after '-' in the tab name, minus one
		
		private int tabButtonStandarHeight;
		//  Represents the tab buttons height , since currently we do not need to change it
		private const string UI_ROOT_NAME_GAME_OBJECT ="UI Root";

		private GameObject currentUIRootDisabled;
		//Reference to the current UI root that has been disabled when achievements panel is up
		public GameObject MainCameraGame2;
		//Reference to the main camera game
		// Use this for initialization
		void Start () {
			// The scene's own UI is found by name and hidden while this screen is up.
			// OnExitClicked shows it again.
			currentUIRootDisabled = GameObject.Find(UI_ROOT_NAME_GAME_OBJECT);
			HideOtherUIRoot(true);
		// The first tab's height is taken as the normal height, so every tab must start at the
		// same height.
		tabButtonStandarHeight = TabsButtons[0].GetComponent<UISprite>().height;
		// The default scale of the button
		
		TabsButtons[0].GetComponent<UISprite>().height = tabButtonStandarHeight + tabButtonSelectedHeight;
		// The first button is always selected at the start of the component, so we scale it.
				panelCars.gameObject.SetActive(true);
		
				panelScores.gameObject.SetActive(false);
		panelCollectables.gameObject.SetActive(false);
		panelAchievements.gameObject.SetActive(false);

		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		/// <summary>
		/// All four lists must be non-empty, as each panel reads its first entry.
		/// </summary>
		public void Init( List<CarEntryInfo> carList, List<List<ChallengeEntryInfo>> challengeList,List<List<CollectablesEntryInfo>> collectionsList, List<List<AchievementsEntryInfo>> achievementsList ){
		
		panelCars.Init (carList);
		
				panelScores.Init (challengeList);
panelCollectables.Init(collectionsList);
panelAchievements.Init(achievementsList);
		
		}

		/// <summary>
		/// The collectables and achievements panels are not cleared here.
		/// </summary>
		public void ClearAll(){
			panelCars.ClearAll ();
			panelScores.ClearPanel ();

		
	}
		/// <summary>
		/// Method that is called when one of the panel buttons is clicked.     
		/// </summary>
		/// <param name="origen">The button that is clicked.</param>
		public void OnTabClicked (GameObject origen){
			CurrentTabName = origen.name;
			
			string[] name_index = CurrentTabName.Split('-');
			// A name like "Tab-2" gives index 1. A name without "-" throws here.
			CurrentTabIndex = System.Convert.ToInt32(name_index[1])-1;
			foreach (GameObject tab in TabsPanels){
				
				if (tab != origen){
					tab.SetActive (false);
				}
				// Runs once for every panel, so the clicked one ends up active no matter where it
				// sits in the array.
				origen.SetActive(true);
			}
		}
		/// <summary>
		/// Method that is called when a mode button is clicked on the menu. Changes the selected button's scale   
		/// </summary>
		/// <param name="Button">The button that is clicked.</param>
		public void OnButtonTabClicked(GameObject Button){
			
			// Every tab is reset first, so only the clicked one stays raised.
			foreach (GameObject tabButton in TabsButtons){
				tabButton.GetComponent<UISprite>().height = tabButtonStandarHeight;
			}
			Button.GetComponent<UISprite> ().height = tabButtonStandarHeight + tabButtonSelectedHeight;
		}
		
		/// <summary>
		/// Method that is called when the user clicks on the exit button at the top of the panel. It makes the panel go
		/// and go back to the previous scene (menu)
		/// </summary>
		public void OnExitClicked(){
			HideOtherUIRoot (false);
			// Whichever GUI logic exists in the current scene closes the panel. The menu one is
			// tried first.
			if( Manager.Instance.guiMenuLogic ){
				Manager.Instance.guiMenuLogic.ActiveProgressPanel (false);
			} else if( Manager.Instance.guiGameLogic){
				Manager.Instance.guiGameLogic.ActiveProgressPanel(false);
			}
		}
		
		
		private void HideOtherUIRoot( bool active ){

				// This only logs the problem. A missing UI Root still leads to a null access on
				// the next line.
				if( currentUIRootDisabled == null ){
						Debug.LogError( "Revisar que el UI Root de la escena se llama como indica la constante UI_ROOT_NAME_GAME_OBJECT" );
				}

				// Passing true hides the other UI Root and camera. Passing false shows them again.
				NGUITools.SetActive( currentUIRootDisabled, !active );

				NGUITools.SetActive( MainCameraGame2, !active );
				
		}
	// This method is to set the cameragame1 to the panel
		public void SetCamera (GameObject camera) {
			MainCameraGame2 = camera;
		}
}
