/*
 * Turns a click into one call on the store logic, picked by the function set on the button in the
 * inspector. The logic is read from the Manager at each click rather than kept in a field, so the
 * Manager's guiStoreLogic must be set before any press.
 */
using UnityEngine;

/// <summary>
/// NGUI button of the store screen: NGUI's click reaches OnClick, which runs the chosen store
/// action on GUIStoreLogic.
/// </summary>
public class GUIStoreButton : MonoBehaviour
{
	/// <summary>
	/// Unity stores the chosen member as its number. With None at -1, ExitStore is 0 and each later
	/// member counts up from there, so inserting or reordering members changes what buttons already
	/// placed in scenes do.
	/// </summary>
	public enum StoreButtonFunction
	{
		None = -1,
		ExitStore,
		BackToPackStore,
		HideInfoPanel,
		HideInfoPurchaseFailed,
		HideInternetFailPanel,
		ShowDailyRewardsPanel,
		HideDailyRewardsPanel,
		ClaimReward,
		ShowEarnedCar,
		ShowOffersPanel,
		HideOffersPanel,
		CloseStarterPack,
		CloseStarterPackBought,
		BuyThisPack,
		BuyThisCar,
		NextCar,
		PreviousCar,
		ShowVideoRewardForCredits
	}

	public StoreButtonFunction function;

	private GUIStoreLogic logic
	{
		get { return Manager.Instance.guiStoreLogic; }
	}

	public void OnClick()
	{
		// There is no default branch: None, or any number outside the enum, makes the click do
		// nothing.
		switch (function)
		{
		case StoreButtonFunction.ExitStore:
			logic.ExitStore();
			break;
		case StoreButtonFunction.BackToPackStore:
			logic.BackToPackStore();
			break;
		case StoreButtonFunction.HideInfoPanel:
			logic.HideInfoPanel();
			break;
		case StoreButtonFunction.HideInfoPurchaseFailed:
			logic.HideInfoPurchaseFailedPanel();
			break;
		case StoreButtonFunction.HideInternetFailPanel:
			logic.ShowInternetFailedPanel(false);
			break;
		case StoreButtonFunction.ShowDailyRewardsPanel:
			logic.ShowDailyRewardsPanel(true);
			break;
		case StoreButtonFunction.HideDailyRewardsPanel:
			logic.ShowDailyRewardsPanel(false);
			break;
		case StoreButtonFunction.ClaimReward:
			logic.ClaimReward();
			break;
		case StoreButtonFunction.ShowEarnedCar:
			logic.ShowEarnedCar();
			break;
		case StoreButtonFunction.ShowOffersPanel:
			logic.ShowOffersPanel(true);
			break;
		case StoreButtonFunction.HideOffersPanel:
			logic.ShowOffersPanel(false);
			break;
		case StoreButtonFunction.CloseStarterPack:
			logic.CloseStarterPackPanel();
			break;
		case StoreButtonFunction.CloseStarterPackBought:
			logic.CloseStarterPackBought();
			break;
		case StoreButtonFunction.BuyThisPack:
			logic.BuyThisPack();
			break;
		case StoreButtonFunction.BuyThisCar:
			logic.BuyThisCar();
			break;
		// Both arrows share SelectCar, stepping by 1 or -1.
		case StoreButtonFunction.NextCar:
			logic.SelectCar(1);
			break;
		case StoreButtonFunction.PreviousCar:
			logic.SelectCar(-1);
			break;
		case StoreButtonFunction.ShowVideoRewardForCredits:
			logic.ShowVideoRewardForCredits();
			break;
		}
	}
}
