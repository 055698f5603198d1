using UnityEngine;

/// <summary>
/// The workshop scene: the current car is shown on carPosition with its stored paint, the player
/// tries colours on it, SaveColor stores the chosen one for that car and BackToDriving returns to
/// the game, which puts the car back at the workshop's door. The chosen colour is paid for with
/// credits or with a rewarded video.
/// </summary>
public class GUIWorkshopLogic : GUILogic
{
	public Transform carPosition;
	public Color[] colors;
	public UIPanel pnPurchaseInfo;
	public UILabel lbPurchaseInfo;

	[HideInInspector]
	public GameObject currentCar;
	[HideInInspector]
	public Color selectedColor;

	private InfoCar infoCar;

	protected override void OnEnable()
	{
		base.OnEnable();
		Manager.Instance.guiWorkshopLogic = this;
	}

	void Start()
	{
		Manager manager = Manager.Instance;
		InfoCar info = manager.carsInfoPrefabs[manager.GetIndexArrayPosFromId(manager.indexCurrentCar)];
		currentCar = Instantiate(Resources.Load(info.idName) as GameObject) as GameObject;
		if (carPosition != null)
		{
			currentCar.transform.position = carPosition.position;
			currentCar.transform.rotation = carPosition.rotation;
		}
		infoCar = currentCar.AddMissingComponent<InfoCar>();
		infoCar.Initialize(info);
		selectedColor = SettingsManager.GetCarColor(info.id, info.defaultColor);
	}

	/// <summary>
	/// Tries a colour of the palette on the car.
	/// </summary>
	public void SelectColor(int index)
	{
		selectedColor = colors[index];
		currentCar.GetComponent<CarVisuals>().SetCarColor(selectedColor);
	}

	public void SaveColor()
	{
		if (infoCar.paintable)
		{
			SettingsManager.SetCarColor(infoCar.id, selectedColor);
		}
	}

	/// <summary>
	/// Paints the car for BillingManager.APPLY_PAINT_PRICE credits; with too few, the offers panel
	/// shows the shortfall, as the store's does.
	/// </summary>
	public void PaintForCredits()
	{
		if (Unibiller.GetCurrencyBalance("credits") < BillingManager.APPLY_PAINT_PRICE)
		{
			ShowOffersPanel(true);
			return;
		}
		Unibiller.DebitBalance("credits", BillingManager.APPLY_PAINT_PRICE);
		SaveColor();
		BackToDriving();
	}

	public void ShowOffersPanel(bool show)
	{
		if (show)
		{
			lbPurchaseInfo.text = string.Format(Localization.Get("need_more_credits_placeholder"), ((int)(BillingManager.APPLY_PAINT_PRICE - Unibiller.GetCurrencyBalance("credits"))).ToString());
		}
		NGUITools.SetActive(pnPurchaseInfo.gameObject, show);
	}

	/// <summary>
	/// Does nothing when no video is ready. A finished video gives the task's RewardPaintjob, which
	/// paints the car and drives back out.
	/// </summary>
	public void ShowVideoRewardForPaint()
	{
		if (!Manager.Instance.ads.heyzapController.IsVideoRewardAvailable())
		{
			return;
		}
		Manager.Instance.ads.heyzapController.ShowVideoReward(Manager.Instance.taskManager.taskWatchVideoForPaint);
	}

	public override void OnVideoRewardsFinished(Task task)
	{
		if (task.IsComplete())
		{
			task.reward.GiveReward();
		}
	}

	public void BackToDriving()
	{
		Manager.Instance.returningFromWorkshop = true;
		Application.LoadLevel(Manager.SCENE_GAME);
	}
}
