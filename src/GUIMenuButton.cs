/*
 * Maps one inspector-chosen action per button to calls on the shared menu logic. NGUI's click
 * message reaches OnClick, which logs the action and switches on it. Most cases forward straight
 * to GUIMenuLogic, which is fetched from the Manager singleton and cached. A few cases also touch
 * Manager state directly, such as the restore-purchases flag and the Unibill restore call, or read
 * a CarButtonInfo on the same object.
 */
using UnityEngine;

public class GUIMenuButton : MonoBehaviour
{
	/// <summary>
	/// Unity stores enum fields by their integer value, so the explicit values at RemoveAds (20)
	/// and ShowExit (30) keep existing button assignments stable. Inserting a member before either
	/// one would shift every later value and remap buttons already set in scenes. No member has the
	/// value 19 or any of 26 to 29.
	/// </summary>
	public enum MenuButtonFunction
	{
		None = -1,

		GoToGame,
		Endless,
		MoreGames,
		Close,
		RateYes,
		RateNo,
		ExitYes,
		ShowMenuPanel,
		Airplane,
		Leaderboard,
		RatePanel,
		GameModePanel,
		GoToCheckpointGame,
		GoToTrafficGame,
		SelectCar,
		SelectThisCar,
		PreviousCar,
		NextCar,
		BuyThisCar,
		RemoveAds = 20,
		RestorePurchases,
		FacebookLogin,
		ShowCar,
		FacebookInvite,
		FacebookLoginLock,
		ShowExit = 30,
		GoToMenuFromGarage,
		OpenStore,
		PurchaseCar,
		HidePurchaseInfo,
		OpenCompleteTask,
		OpenPackStore,
		OpenDailyRewards,
		GoToMenuFromGameMode,
		GoToMultiplayerPanel,
		GoToConnectingToMultiplayerModePanel,
		GoToConnectionTestPanel,
		RefreshFriendList,
		FacebookLogout,
		Update,
		ShowScreenshotPanel,
		HideScreenshotPanel,
		GoToRaceMode,
		ClosePolicy,
		OpenPolicy,
		CloseAchievementPanel,
		OpenAchievementPanel,
		OpenProgressPanel,
		CloseProgressPanel,
		CloseYesNoPopUp,
		BuyStarterPack,
		CloseStarterPack,
		HidePopup,
		DownloadPopupCrosspromoGame



	}

	private GUIMenuLogic _logic;
	public GUIMenuLogic logic 
	{
		get
		{
			// Unity's overloaded null check also treats a destroyed logic object as null, so it is
			// looked up again from the Manager rather than reused.
			if(_logic == null)
			{
				_logic = Manager.Instance.guiMenuLogic;
			}
			return _logic;
		}
	}

	public MenuButtonFunction function;
	

	public void OnClick()
	{
		Debug.Log ("this.function==============="+function);
		// Members without a case here, including None, only produce the log line.
		switch(function)
		{
		case MenuButtonFunction.GoToGame:
			logic.GoToGame();
			break;
		case MenuButtonFunction.MoreGames:
			logic.ShowMoreGames();
			break;
		case MenuButtonFunction.RateYes:
			logic.RateYes();
			break;
		case MenuButtonFunction.RateNo:
			logic.RateNo();
			break;
		case MenuButtonFunction.ExitYes:
			logic.ExitYes();
			break;
		case MenuButtonFunction.ShowMenuPanel:
			logic.ShowMenu();
			break;
		case MenuButtonFunction.RatePanel:
			logic.ShowRateMe();
			break;
		case MenuButtonFunction.GameModePanel:
			logic.ShowGameMode();
			break;

		case MenuButtonFunction.GoToCheckpointGame:
			logic.GoToCheckpointGame();
			break;		

		case MenuButtonFunction.GoToTrafficGame:
			logic.GoToTrafficGame();
			break;
			
		case MenuButtonFunction.SelectCar:
			logic.ShowSelectCar(true, true);
			break;
			
		case MenuButtonFunction.SelectThisCar:
			logic.SelectThisCar();
			break;
			
		case MenuButtonFunction.PreviousCar:
			logic.ShowPreviousCar();
			break;
			
		case MenuButtonFunction.NextCar:
			logic.ShowNextCar();
			break;
			
		case MenuButtonFunction.BuyThisCar:
			logic.ShowConfirmationBuyCar(true, true);
			break;

		case MenuButtonFunction.RemoveAds:
			logic.RemoveAds();
			break;
			
		case MenuButtonFunction.RestorePurchases:
			// The flag is set true before the Unibill restore starts and is set false again by
			// OpenStore, so it records which of those two paths ran last.
			Manager.Instance.restorePurchases = true;
			Manager.Instance.unibill.RestorePurchases();
			break;
		case MenuButtonFunction.ShowCar:
			// Needs a CarButtonInfo on this same object, or the next line throws. After the car at
			// that array position is shown, its new-car badge is hidden.
			CarButtonInfo carButtonInfo = GetComponent<CarButtonInfo>();
			logic.ShowCar(carButtonInfo.arrayPos);
			carButtonInfo.newCarUnlocked.SetActive(false);
			break;
		case MenuButtonFunction.ShowExit:
			logic.ShowExit();
			break;
		case MenuButtonFunction.GoToMenuFromGarage:
			logic.GoMenuFromGarage();
			break;
		case MenuButtonFunction.OpenStore:
			logic.HidePurchaseInfoPanel();
			Manager.Instance.restorePurchases = false;
			logic.OpenStore(null);
			break;
		case MenuButtonFunction.PurchaseCar:
			logic.PurchaseCar();
			break;
		case MenuButtonFunction.HidePurchaseInfo:
			logic.HidePurchaseInfoPanel();
			break;
		case MenuButtonFunction.OpenCompleteTask:
			logic.OpenCompleteTask();
			break;
		case MenuButtonFunction.OpenPackStore:
			logic.OpenPackStore(InfoCar.PurchasablePack.none);
			// The flag is set after OpenPackStore returns, so that call still sees the previous
			// value.
			Manager.Instance.guiMenuLogic.openingPackStoreFromGaraje = true;
			break;
		case MenuButtonFunction.OpenDailyRewards:
			logic.OpenDailyRewards();
			break;
		case MenuButtonFunction.GoToMenuFromGameMode:
			logic.GoMenuFromGameMode();
			break;
		case MenuButtonFunction.Update:
			// With DontRequireReceiver, nothing happens and no error is logged if the logic object
			// has no UpdateGame method.
			logic.SendMessage("UpdateGame",null,SendMessageOptions.DontRequireReceiver);
			break;
		case MenuButtonFunction.ShowScreenshotPanel:
			logic.ShowScreenshotPanel(true);
			break;
		case MenuButtonFunction.HideScreenshotPanel:
			logic.ShowScreenshotPanel(false);
			break;
		case MenuButtonFunction.ClosePolicy:
			logic.ClosePolicy();
			break;
		case MenuButtonFunction.OpenPolicy:
			logic.OpenPolicy();
			break;
		case MenuButtonFunction.CloseAchievementPanel:
			logic.ActiveAchievementPanel(false);
			break;
		case MenuButtonFunction.OpenAchievementPanel:
			logic.ActiveAchievementPanel(true);
			break;
		case MenuButtonFunction.OpenProgressPanel:
			logic.ActiveProgressPanel(true);
			break;
		case MenuButtonFunction.CloseProgressPanel:
			logic.ActiveProgressPanel(false);
			break;
		case MenuButtonFunction.BuyStarterPack:
			logic.BuyStarterPack();
			break;
		case MenuButtonFunction.CloseStarterPack:
                logic.CloseStarterPack();
			break;
		case MenuButtonFunction.GoToMultiplayerPanel:
			logic.ShowMultiplayerPanel();
			break;
		case MenuButtonFunction.GoToConnectingToMultiplayerModePanel:
			logic.GoToMultiplayer(GaldaRa.Network.Minigames.MiniGameLogic.MiniGameType.None);
			break;
		case MenuButtonFunction.RefreshFriendList:
			logic.RefreshFriendList();
			break;
		case MenuButtonFunction.GoToConnectionTestPanel:
			logic.ShowConnectionTestPanel();
			break;
		case MenuButtonFunction.GoToRaceMode:
			logic.GoToMultiplayer(GaldaRa.Network.Minigames.MiniGameLogic.MiniGameType.Racing);
			break;
		}
	}

}
