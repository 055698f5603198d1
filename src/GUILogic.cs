/*
 * Abstract base for GUI screens that registers itself with Manager as the current GUI logic
 * whenever it is enabled, and records the scene's UIRoot. The billing callbacks turn each purchase
 * or restore outcome into a localized title and text. ShowPanelInfo stores that text in
 * Manager.Instance.storeInitData and opens the store scene in info mode. OpenStore and ExitStore
 * share the storeAlreadyLoaded flag, so the store scene is loaded at most once until ExitStore
 * clears it. The remaining event hooks are empty virtual methods for subclasses.
 */
using UnityEngine;

public abstract class GUILogic : MonoBehaviour
{
	public GameObject uiRoot;

	public GameObject pnProgressPanelReference;

	public GameObject pnAchievements;

	public TweenScale cupButtonTweenScale;

	private bool reverseAnimation;

	private BackButtonStore backbutton;

	protected virtual void OnEnable()
	{
		Manager.Instance.guiCurrentLogic = this;
		// Any inspector value is overwritten with the hierarchy root on every enable, so the root
		// is expected to carry the UIRoot component checked next.
		uiRoot = transform.root.gameObject;
		if (!uiRoot.GetComponent<UIRoot>())
		{
			Debug.LogError(gameObject.name + " no tiene como padre raiz un componente UI Root.¿Esto deberia pasar?");
		}
		else
		{
			Manager.Instance.currentUIRoot = uiRoot;
		}
		// Each time a GUI screen is enabled, assets no longer referenced are released.
		Resources.UnloadUnusedAssets();
	}

	public virtual void OnTaskFinished(Task finishedTask)
	{
	}

	public virtual void OnRewardClaimed(RewardItem reward)
	{
	}

	public virtual void OnVideoRewardsAvailabilityChanged(bool isAvailable)
	{
	}

	public virtual void OnVideoRewardsFinished(Task task)
	{
	}

	public virtual void BillerInitialized(UnibillState state)
	{
	}

	public virtual void UpdateLocalizeLabels()
	{
	}

	/// <summary>
	/// A failed restore asks the player to check the connection.
	/// </summary>
	public virtual void PurchasesRestored(bool success)
	{
		if (success)
		{
			string title = Localization.Get("billing_purchases_restored");
			ShowPanelInfo(title, " ");
		}
		else
		{
			string title = Localization.Get("billing_could_not_restore");
			string info = Localization.Get("check_internet");
			ShowPanelInfo(title, info);
		}
	}

	public virtual void PurchaseCompleted(Unibill.PurchaseEvent purchase)
	{
		string title = Localization.Get("billing_purchase_success");
		ShowPanelInfo(title, " ");
	}

	public virtual void PurchaseCanceled(PurchasableItem item)
	{
		string title = Localization.Get("billing_purchase_cancelled");
		string info = Localization.Get("billing_not_charged");
		ShowPanelInfo(title, info);
	}

	public virtual void PurchaseFailed(PurchasableItem item)
	{
		string title = Localization.Get("billing_purchase_failed");
		string info = Localization.Get("check_internet");
		ShowPanelInfo(title, info);
	}

	/// <summary>
	/// A null or empty title or text keeps the value already stored in storeInitData. The purchase
	/// callbacks pass a single space, which is not empty, so it does replace the earlier text.
	/// </summary>
	public void ShowPanelInfo(string title, string info)
	{
		if (title != null && title != string.Empty)
		{
			Manager.Instance.storeInitData.titleInfo = title;
		}
		if (info != null && info != string.Empty)
		{
			Manager.Instance.storeInitData.textInfo = info;
		}
		// The info flag and text are written before OpenStore. If the store is already loaded,
		// OpenStore returns early and only this stored data changes.
		Manager.Instance.storeInitData.InfoStore = true;
		OpenStore(null);
	}

	/// <summary>
	/// Loads the store scene on top of this one, once until ExitStore: notes the scene it came
	/// from and hides the game's pause menu while the store is up.
	/// </summary>
	public void OpenStore(Unibill.PurchaseEvent purchase = null)
	{
		if (Manager.Instance.storeInitData.storeAlreadyLoaded)
		{
			return;
		}
		Manager.Instance.storeInitData.storeAlreadyLoaded = true;
		Manager.Instance.storeInitData.lastSceneLoaded = Application.loadedLevel;
		if (Manager.Instance.guiGameLogic != null)
		{
			Manager.Instance.guiGameLogic.ActivePauseMenu(false);
		}
		Application.LoadLevelAdditive(Manager.SCENE_STORE);
	}

	/// <summary>
	/// Undoes OpenStore in order: the pause menu comes back, the store's camera is re-enabled and
	/// forgotten, and the loaded store root is found by name and destroyed. Then the flags are
	/// cleared so the next OpenStore call loads the scene again.
	/// </summary>
	public void ExitStore()
	{
		if (Manager.Instance.guiGameLogic != null)
		{
			Manager.Instance.guiGameLogic.ActivePauseMenu(true);
		}
		if (Manager.Instance.guiStoreLogic.mainCamera)
		{
			NGUITools.SetActive(Manager.Instance.guiStoreLogic.mainCamera.gameObject, true);
		}
		Manager.Instance.storeInitData.storeAlreadyLoaded = false;
		if (Manager.Instance.guiStoreLogic.mainCamera)
		{
			Manager.Instance.guiStoreLogic.mainCamera.enabled = true;
			Manager.Instance.guiStoreLogic.mainCamera = null;
		}
		GameObject store = GameObject.Find(Manager.SCENE_STORE_NAME_FOR_DESTROY);
		if (store)
		{
			Object.Destroy(store);
		}
		Manager.Instance.storeInitData.storeFromCarPacks = false;
		Manager.Instance.alreadyLoaded = false;
	}

	/// <summary>
	/// Each category opens the panel at most once, guarded by its own Manager flag, and only while
	/// it is not completed. Categories other than these two are ignored.
	/// </summary>
	public virtual void ShowAchievementsPanel(AchievementManager.AchievementCategory category)
	{
		switch (category)
		{
		case AchievementManager.AchievementCategory.MULTIPLAYER:
			if (!Manager.Instance.multiplayerShowedAchievements && !AchievementManager.Instance.IsCategoryCompleted(AchievementManager.AchievementCategory.MULTIPLAYER))
			{
				NGUITools.SetActive(pnAchievements, true);
				pnAchievements.GetComponent<AchievementsPanel>().Init(category);
				Manager.Instance.multiplayerShowedAchievements = true;
			}
			break;
		case AchievementManager.AchievementCategory.GENERAL:
			if (!Manager.Instance.generalShowedAchievements && !AchievementManager.Instance.IsCategoryCompleted(AchievementManager.AchievementCategory.GENERAL))
			{
				NGUITools.SetActive(pnAchievements, true);
				pnAchievements.GetComponent<AchievementsPanel>().Init(category);
				Manager.Instance.generalShowedAchievements = true;
			}
			break;
		}
	}

	/// <summary>
	/// The tween is disabled and given a 2-second delay before PlayForward restarts it.
	/// </summary>
	public void DelayReverseAnimation()
	{
		cupButtonTweenScale.enabled = false;
		cupButtonTweenScale.delay = 2f;
		cupButtonTweenScale.PlayForward();
	}
}
