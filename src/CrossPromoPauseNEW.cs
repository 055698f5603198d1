/*
 * Fills the pause cross-promotion list and its single promoted slot from remote configuration
 * JSON. This happens on enable and on each configuration load, and both are written back as JSON
 * on disable. The promoted slot shows only when crossPromoPausePromoted is non-empty and the pause
 * promo hasn't been clicked. Init(List) activates one element per promo and hides the rest. The
 * parameterless Init reads the list from the parsed configuration data instead of the stored
 * string.
 */
using UnityEngine;
using System.Collections.Generic;
using GaldaRa.Utils.MiniJSON;

public class CrossPromoPauseNEW : MonoBehaviour {

	public CrossPromoNEW[] elements;
	public CrossPromoNEW elementPromoted;
	bool initialized;
	
	Dictionary<string, List<object>> jsonDataDict;
	
	void Awake()
	{
		jsonDataDict = new Dictionary<string, List<object>>();
	}
	
	void OnEnable(){
		LoadData();
		RemoteConfiguration.OnRemoteConfigurationLoad += LoadData;
	}

	void OnDisable(){
		SaveData();
		RemoteConfiguration.OnRemoteConfigurationLoad -= LoadData;
	}

	void SaveData()
	{
		SaveArray();
		SavePausePromoted();
	}

	void SaveArray ()
	{
		List < object > pausePromosData = new List<object> ();

		for(int i=0; i<elements.Length; i++){
			// Init activates a leading run of elements, so the first inactive one marks the end of
			// the list to save.
			if(!elements[i].gameObject.activeSelf) break;

			Dictionary < string, object > pauseElement = new Dictionary<string, object>();
			pauseElement["icon"] = elements[i].crossPromoData.icon;
			pauseElement["link"] = elements[i].crossPromoData.link;
			pauseElement["title"] = elements[i].crossPromoData.title;
			// promoted is written as "True" or "False", which the data constructor reads back by
			// comparing with "True".
			pauseElement["promoted"] = elements[i].crossPromoData.promoted.ToString();

			pausePromosData.Add(pauseElement);
		}

		jsonDataDict[RemoteConfiguration.KEY_CROSSPROMO_PAUSE] = pausePromosData;

		Manager.Instance.remoteConfiguration.crossPromoPause = Json.Serialize(jsonDataDict);
	}

	void SavePausePromoted ()
	{ 
		// With no promoted data stored, the value stays empty, so Init keeps hiding the promoted
		// slot.
		if (string.IsNullOrEmpty (Manager.Instance.remoteConfiguration.crossPromoPausePromoted))
						return;

		Dictionary<string, object> pausePromotedDict = new Dictionary<string, object>();

		Dictionary < string, object > pauseElementPromoted = new Dictionary<string, object>();
		pauseElementPromoted["icon"] = elementPromoted.crossPromoData.icon;
		pauseElementPromoted["link"] = elementPromoted.crossPromoData.link;
		pauseElementPromoted["title"] = elementPromoted.crossPromoData.title;
		pauseElementPromoted["promoted"] = elementPromoted.crossPromoData.promoted.ToString();
		
		pausePromotedDict[RemoteConfiguration.KEY_CROSSPROMO_PAUSE_PROMOTED] = pauseElementPromoted;
		
		Manager.Instance.remoteConfiguration.crossPromoPausePromoted = Json.Serialize(pausePromotedDict);
	}

	void LoadData ()
	{
		string jsonString = Manager.Instance.remoteConfiguration.crossPromoPause;
		var jsonData = GaldaRa.Utils.MiniJSON.Json.Deserialize (jsonString) as Dictionary<string, object>;
		
		var pauseData = (List<object>)jsonData[RemoteConfiguration.KEY_CROSSPROMO_PAUSE];
				Init (pauseData);
	}

	public void Init(List<object> promos)
	{
		if (Manager.Instance.remoteConfiguration.crossPromoPauseClicked || string.IsNullOrEmpty (Manager.Instance.remoteConfiguration.crossPromoPausePromoted)) {
			elementPromoted.gameObject.SetActive(false);
		}
		else {
			InitPausePromoPomoted();
			elementPromoted.gameObject.SetActive(true);
		}

		// elements must have at least promos.Count entries or indexing throws. Elements past the
		// list are deactivated, so promos a reload removed are neither shown nor saved.
		for(int i = 0; i<promos.Count; i++){
			elements[i].gameObject.SetActive(true);
			elements[i].Init((Dictionary<string, object>)promos[i]);
		}
		for(int i = promos.Count; i<elements.Length; i++){
			elements[i].gameObject.SetActive(false);
		}
	}

	void InitPausePromoPomoted ()
	{
		string jsonString = Manager.Instance.remoteConfiguration.crossPromoPausePromoted;
		var jsonData = Json.Deserialize (jsonString) as Dictionary<string, object>;
		elementPromoted.Init(jsonData[RemoteConfiguration.KEY_CROSSPROMO_PAUSE_PROMOTED] as Dictionary<string, object>);
	}

	public void Init(){
		// The key must be in the data dictionary and its value must be a list, because Init reads
		// promos.Count.
		var promos = Manager.Instance.remoteConfiguration.data[RemoteConfiguration.KEY_CROSSPROMO_PAUSE] as List<object>;
		Init (promos);
	}
}
