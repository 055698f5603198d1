/*
 * Runs the menu cross-promotion popup with the same load and save cycle as the menu entry, but
 * under the popup key. Init records whether the icon is "DEFAULT" and lets MustShow decide whether
 * the more-games object appears. MustShow also raises a shared counter in the remote
 * configuration, so each load counts as one chance to show.
 */
using UnityEngine;
using GaldaRa.Utils.MiniJSON;
using System.Collections.Generic;

public class CrossPromoMenuPopupNEW : MonoBehaviour {
	public CrossPromoNEW element;
	public GameObject standardMoreGame;
	Dictionary<string, object> menuPromoDict;
	bool disabled;
	void Awake()
	{
		menuPromoDict = new Dictionary<string, object>();
	}

	void OnEnable()
	{
		LoadData();
		RemoteConfiguration.OnRemoteConfigurationLoad += LoadData;
	}
	
	void OnDisable()
	{
		RemoteConfiguration.OnRemoteConfigurationLoad -= LoadData;
		SaveData();
	}
	
	public void Init(Dictionary<string, object> data)
	{

		// Each load sets disabled afresh, so a later load with a real icon shows the popup again.
		disabled = data["icon"].ToString().Equals("DEFAULT");
		standardMoreGame.SetActive(MustShow());
		element.Init(data);
	}

	public void Close()
	{
		// Hides only the more-games object, not this component's own object.
		standardMoreGame.SetActive(false);
	}

	public void OpenMoreGames()
	{
		Application.OpenURL(Manager.Instance.remoteConfiguration.crosspromoMoreGameslink);
	}

	void SaveData()
	{
		Dictionary<string, object> menu = new Dictionary<string, object> ();
		menu["icon"] = element.crossPromoData.icon;
		menu["link"] = element.crossPromoData.link;
		menu["title"] = element.crossPromoData.title;
		menu["promoted"] = element.crossPromoData.promoted;
		
		menuPromoDict[RemoteConfiguration.KEY_CROSSPROMO_MENU_POPUP] = menu;
		Manager.Instance.remoteConfiguration.crossPromoMenuPopup = Json.Serialize(menuPromoDict);
	}

	void LoadData()
	{
		string jsonString = Manager.Instance.remoteConfiguration.crossPromoMenuPopup;
		var jsonData = (Dictionary<string, object>)GaldaRa.Utils.MiniJSON.Json.Deserialize (jsonString);
		
		var popupData = (Dictionary<string, object>)jsonData[RemoteConfiguration.KEY_CROSSPROMO_MENU_POPUP];
		Init (popupData);
	}


	/// <summary>
	/// Returns false without counting once the popup was clicked or disabled. Otherwise it raises
	/// the counter and shows when the counter equals menuPopupFirstTime, then whenever counter plus
	/// menuPopupFirstTime is a multiple of menuPopupFrequency. Example with first time 3 and
	/// frequency 4: counts 3, 5, 9 and 13 show, while 4, 6, 7 and 8 don't.
	/// </summary>
	bool MustShow(){
		if(Manager.Instance.remoteConfiguration.crossPromoMenuPopupClicked || disabled){
			return false;
		}
		
		Manager.Instance.remoteConfiguration.menuPopupShowTimes+=1;
		
		if(Manager.Instance.remoteConfiguration.menuPopupShowTimes == Manager.Instance.remoteConfiguration.menuPopupFirstTime){
			return true;
		}else if(Manager.Instance.remoteConfiguration.menuPopupShowTimes > Manager.Instance.remoteConfiguration.menuPopupFirstTime){
			if((Manager.Instance.remoteConfiguration.menuPopupShowTimes + Manager.Instance.remoteConfiguration.menuPopupFirstTime) % 
			   Manager.Instance.remoteConfiguration.menuPopupFrequency==0){
				
				return true;
				
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
}
