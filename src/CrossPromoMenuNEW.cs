/*
 * Runs the menu cross-promotion entry. On enable and on each remote configuration load it parses
 * the stored menu JSON and passes the inner object to Init. On disable it writes the element's
 * current data back as JSON. Init hides the standard more-games object when the icon is "DEFAULT"
 * or the menu promo was clicked.
 */
using UnityEngine;
using GaldaRa.Utils.MiniJSON;
using System.Collections.Generic;

public class CrossPromoMenuNEW : MonoBehaviour {
	public CrossPromoNEW element;
	public GameObject standardMoreGame;
	
	Dictionary<string, object> menuPromoDict;

	void Awake()
	{
		menuPromoDict = new Dictionary<string, object>();
	}

	void OnEnable()
	{
		LoadData();
		// LoadData runs once before subscribing, so the entry is filled even if the configuration
		// loaded earlier.
		RemoteConfiguration.OnRemoteConfigurationLoad += LoadData;
	}

	void OnDisable()
	{
		RemoteConfiguration.OnRemoteConfigurationLoad -= LoadData;
		SaveData();
	}

	public void Init(Dictionary<string, object> data)
	{
		bool hideStandardMoreGames = data["icon"].ToString().Equals("DEFAULT") || Manager.Instance.remoteConfiguration.crossPromoMenuClicked;
		standardMoreGame.SetActive(!hideStandardMoreGames);
		element.Init(data);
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
		
		menuPromoDict[RemoteConfiguration.KEY_CROSSPROMO_MENU] = menu;
		// The object is stored under the same key LoadData reads, so a save followed by a load
		// returns the same fields.
		Manager.Instance.remoteConfiguration.crossPromoMenu = Json.Serialize(menuPromoDict);
	}

	void LoadData()
	{
		string jsonString = Manager.Instance.remoteConfiguration.crossPromoMenu;
		var jsonData = (Dictionary<string, object>)GaldaRa.Utils.MiniJSON.Json.Deserialize (jsonString);
		
		var menuData = (Dictionary<string, object>)jsonData[RemoteConfiguration.KEY_CROSSPROMO_MENU];
		Init (menuData);
	}
}
