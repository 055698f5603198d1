/*
 * Labels one in-app pack row at start: the title is the localized text keyed by the enum name, and
 * the reward label shows a fixed amount for that pack. The label is then recentered if it has a
 * UIAutoResizeLabel.
 */
using UnityEngine;

public class UIRewardRowInApp : MonoBehaviour {

	public enum Item {
		miniPack,
		smallPack,
		mediumPack,
		bigPack,
		megaPack,
		exclusivePack
	}
	[SerializeField] UILabel taskTitle;
	[SerializeField] UILabel reward;
	public Item item;

	// Use this for initialization
	void Start () {
		RefreshGUI();
	}

	void RefreshGUI () {
		taskTitle.text = Localization.Get(item.ToString());
		switch (item) {
		case Item.miniPack:
			reward.text = (1000m).ToString();
			break;
		case Item.smallPack:
			reward.text = (5500m).ToString();
			break;
		case Item.mediumPack:
			reward.text = (11500m).ToString();
			break;
		case Item.bigPack:
			reward.text = (24000m).ToString();
			break;
		case Item.megaPack:
			reward.text = (62500m).ToString();
			break;
		case Item.exclusivePack:
			reward.text = (200000m).ToString();
			break;
		}
		UIAutoResizeLabel auto = reward.GetComponent<UIAutoResizeLabel>();
		if (auto)
			auto.RecenterInParent ();
	}
}
