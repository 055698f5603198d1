/*
 * Holds and shows one cross-promotion item. Init builds or takes a data object, and UpdateGUI
 * copies its icon, title, link and promoted flag into the widgets. OnClick counts clicks against
 * the limit for the first role flag that is set and marks the promo clicked at the limit. It then
 * opens the stored link in every case.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CrossPromoNEW : MonoBehaviour {

	[System.Serializable] 
	public class CrossPromoNEWData{
		public string icon;
		public string link;
		public string title;
		public bool promoted;

		/// <summary>
		/// icon, link and title must be present or the indexer throws; promoted is optional, and
		/// only the text "True" sets it, so a missing key or "true" leaves it false.
		/// </summary>
		public CrossPromoNEWData(Dictionary<string, object> data){
			this.icon = data["icon"].ToString();
			this.link = data["link"].ToString();
			this.title = data["title"].ToString();
			if (data.ContainsKey("promoted"))
			{
				this.promoted = (data["promoted"].ToString() == "True");
			}
		}
		public CrossPromoNEWData(string icon, string link, string title, bool promoted){
			this.icon = icon;
			this.link = link;
			this.title = title;
			this.promoted = promoted;
		}
	}

	public CrossPromoNEWData crossPromoData;

	public bool isMenuCrosspromo;

	public bool isPausePromotedCrosspromo;

	public bool isMenuPopup;

	string link;

	[Header("GUI References")]
	public UILabel lbTitle;
	public UISprite spIcon;

	public UISprite spPromoted;

	public void Init(Dictionary<string, object> data){
		crossPromoData = new CrossPromoNEWData(data);
		UpdateGUI();
	}
	
	public void Init(CrossPromoNEWData crossPromoData){
		this.crossPromoData = crossPromoData;
		UpdateGUI();
	}

	void UpdateGUI ()
	{
		spIcon.spriteName = crossPromoData.icon;
		lbTitle.text = crossPromoData.title;
		link = crossPromoData.link;
		NGUITools.SetActive(spPromoted.gameObject, crossPromoData.promoted);
	}

	public void OnClick(){

		// The click that finds the count at max minus one marks the promo clicked. With max 3,
		// clicks one and two raise the count to 2, and the third finds 2 >= 2 and sets the flag. A
		// negative max never sets it, and the count stops rising.
		if(isMenuCrosspromo){
			if(Manager.Instance.remoteConfiguration.menuClickedTimes>=Manager.Instance.remoteConfiguration.menuMaxClickedTimes-1){
				if(Manager.Instance.remoteConfiguration.menuMaxClickedTimes>=0){
					Manager.Instance.remoteConfiguration.crossPromoMenuClicked = true;
					Close();
				}
			}else{
				Manager.Instance.remoteConfiguration.menuClickedTimes+=1;
			}
		}else if (isPausePromotedCrosspromo){
			if(Manager.Instance.remoteConfiguration.pauseClickedTimes>=Manager.Instance.remoteConfiguration.pauseMaxClickedTimes-1){
				if(Manager.Instance.remoteConfiguration.pauseMaxClickedTimes>=0){
					Manager.Instance.remoteConfiguration.crossPromoPauseClicked = true;
					Close();
				}
			}else{
				Manager.Instance.remoteConfiguration.pauseClickedTimes+=1;
			}
		}else if (isMenuPopup){
			if(Manager.Instance.remoteConfiguration.menuPopupClickedTimes>=Manager.Instance.remoteConfiguration.menuPopupMaxClickedTimes-1){
				if(Manager.Instance.remoteConfiguration.menuPopupMaxClickedTimes>=0){
					Manager.Instance.remoteConfiguration.crossPromoMenuPopupClicked = true;
				}
			}else{
				Manager.Instance.remoteConfiguration.menuPopupClickedTimes+=1;
			}
			// The popup closes after a short delay on every click, while the menu and pause cases
			// close only at the limit.
			Invoke("Close", 0.25f);
		}

		Application.OpenURL(link);
	}

	void Close()
	{
		gameObject.SetActive(false);
	}
}
