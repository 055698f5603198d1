/*
 * Bridges the game to the Unibill store library: it registers Unibill callbacks in Start, starts
 * purchases and restores on request, and turns each result into game effects. Consumable packs map
 * from a store id to an InAppProduct value and then to a credit amount added to the "credits"
 * balance. Non-consumables are handled by re-reading Unibill purchase counts, which turns ads off
 * and grants the starter pack once. The purchase-complete handler is attached only while a
 * purchase is in flight, and the result handlers close the shared loading panel held by Manager;
 * completed purchases are also parsed from their receipt and reported to analytics with a dollar
 * price.
 */
using System;
using System.Collections.Generic;
using Unibill;
using Unibill.Impl;
using UnityEngine;
using GaldaRa.Utils.MiniJSON;

public class BillingManager : MonoBehaviour {

    /// <summary>
    /// Currency key under which every credit grant in this class is recorded in Unibill.
    /// </summary>
    public const    string CURRENCY_CREDITS                 = "credits";

    //Packs id
    private const   int NONE_INDEX                          = 0;
    private const   int MINIPACK_INDEX                      = 1;
    private const   int SMALLPACK_INDEX                     = 2;
    private const   int MEDIUMPACK_INDEX                    = 3;
    private const   int BIGPACK_INDEX                  		= 4;
    private const   int MEGAPACK_INDEX                      = 5;
    private const   int REMOVEADS_INDEX                     = 6;
    private const   int REMOVEADSOFFER_INDEX                = 7;
    private const   int EXCLUSIVEPACK_INDEX           		  = 8;

    public  const   int     VIDEO_REWARD_CREDITS            = 75;

    /// <summary>
    /// Car id that StarterPackLogic resolves to an index through Manager and then marks as bought.
    /// </summary>
    public  const	int		STARTER_PACK_CAR_ID				= 24;

	// TESTING PRICE in DOLLARS
	private const	double	REMOVE_ADS_OFFER_PRICE			= 0.99;
	private	const	double	INITIAL_PACK_PRICE				= 0.99;
	private	const	double	REMOVE_ADS_PRICE				= 1.99;
	private	const	double	STARTER_PACK_PRICE				= 2.99;
    private const   double  CASUAL_PACK_PRICE               = 4.99;
    private const   double  PROFESSIONAL_PACK_PRICE         = 9.99;
    private const   double  EXTREME_PACK_PRICE              = 19.99;
    private const   double  ULTIMATE_PACK_PRICE             = 49.99;
    private const   double  EXCLUSIVE_PACK_PRICE            = 99.99;


    
    // In-game prices
    public static readonly decimal  MINI_PACK_AMOUNT        = 1000;
    /// <summary>
    /// Together with MINI_PACK_AMOUNT above, these six amounts are what each consumable pack adds
    /// to the credits balance, both in ProcessConsumablePurchase and in GetCreditsAmount.
    /// </summary>
    public static readonly decimal  SMALL_PACK_AMOUNT       = 5500;
    public static readonly decimal  MEDIUM_PACK_AMOUNT      = 11500;
    public static readonly decimal  BIG_PACK_AMOUNT         = 24000;
    public static readonly decimal  MEGA_PACK_AMOUNT       	= 62500;
    public static readonly decimal  EXCLUSIVE_PACK_AMOUNT  	= 200000;
	public static readonly decimal  APPLY_PAINT_PRICE		= 50;
	public static readonly decimal	SINGLE_CAR_PRICE		= 3500;
	public static readonly decimal	SINGLE_PACK_PRICE		= 5500;
	/// <summary>
	/// Credits added once, when the starter pack is first applied by StarterPackLogic.
	/// </summary>
	public static readonly decimal	STARTER_PACK_REWARD		= 3500;

    public enum   CarPackId                                 { None, LikeASir, FunOnWheels }



    
    /// <summary>
    /// Not created here, so it must be assigned before PopulateCarPacks runs; a second call to
    /// PopulateCarPacks throws, because Dictionary.Add rejects keys that already exist.
    /// </summary>
    public Dictionary<CarPackId, int[]>     carPacks;    

    /// <summary>
    /// Store ids compared by equality in GetPurchaseIdEnum and returned by GetProductId; the first
    /// three are the non-consumables checked in ProcessNonConsumablePurchases.
    /// </summary>
    public string                           removeAdsPurchaseId;
    public string                           removeAdsOfferPurchaseId;
    public string                           starterPackOfferId;
    public string                           miniPackId;
    public string                           smallPackId;
    public string                           mediumPackId;
    public string                           bigPackId;
    public string                           megaPackId;
    public string                           exclusivePackId;
    /// <summary>
    /// Holds the outer receipt dictionary from the most recent onPurchased call.
    /// </summary>
    public Dictionary<string, System.Object> data;

    /// <summary>
    /// Only the six pack values map back from a store id in GetPurchaseIdEnum; RemoveAds,
    /// RemoveAdsOffer and StarterPack are reached only through GetProductId.
    /// </summary>
    public enum InAppProduct
    {
        None,
        MiniPack,
        SmallPack,
        MediumPack,
        BigPack,
        MegaPack,
        RemoveAds,
        RemoveAdsOffer,
        StarterPack,
        ExclusivePack
    }

    public delegate void StarterPackBought();
    /// <summary>
    /// Raised by StarterPackLogic after the starter pack reward has been applied.
    /// </summary>
    public event StarterPackBought StarterPackBoughtEvent;

    private void PopulateCarPacks ()
    {
        carPacks.Add(CarPackId.LikeASir,    new int[]{ 1, 2, 3 });
        carPacks.Add(CarPackId.FunOnWheels, new int[]{ 4, 5, 6 });
    }

    void Awake()
    {
        // Registers this instance under both Manager fields in Awake, so they are set before any
        // Start method runs.
        Manager.Instance.billingManager = this;
        Manager.Instance.unibill = this;
    }

    // Use this for initialization
    void Start () {

        // Check if the inventory is defined
        if (Resources.Load("unibillInventory.json") == null)
        {
		    if (Debug.isDebugBuild)
                Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            
            // Disable this script so we don't throw exceptions further down
            this.gameObject.SetActive(false);
		    return;
        }

        // Handlers are attached before Initialise so the ready callback cannot be missed; the
        // purchase-complete handler is left to InitiatePurchase.
        Unibill.Unibiller.onBillerReady                  += onBillerReady;
        Unibill.Unibiller.onTransactionsRestored         += onTransactionsRestored;
        Unibill.Unibiller.onPurchaseCancelled            += onCancelled;
        Unibill.Unibiller.onPurchaseFailed               += onFailed;

        Unibill.Unibiller.Initialise(null);

    }

    /// <summary>
    /// Reapplies owned non-consumables on every initialisation, so ads stay off and the starter
    /// pack state is honoured after a restart.
    /// </summary>
    private void onBillerReady(UnibillState state) 
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onBillerReady:" + state);
        }

        ProcessNonConsumablePurchases(string.Empty);
        
        if(Manager.Instance.guiCurrentLogic != null)
        Manager.Instance.guiCurrentLogic.BillerInitialized(state);
    }

    
    /// <summary>
    /// Unlike onBillerReady, this handler uses guiCurrentLogic without a null check, so a screen
    /// must be active when a restore finishes.
    /// </summary>
    private void onTransactionsRestored (bool success) 
    {
        if(Debug.isDebugBuild)
            Debug.Log("Transactions restored: " + success);
         
        // Refresh the inventory state 
        ProcessNonConsumablePurchases(string.Empty);

        Manager.Instance.guiCurrentLogic.PurchasesRestored(success);
    
        DisablePurchaseLoadingPanel();
    }
        
    /**
	 * This will be called after a call to Unibiller#initiatePurchase().
	 */

    private void onPurchased (PurchaseEvent e)
    {
        print("COMPRANDO COSAS!!: " + e.PurchasedItem.name);

		if(Debug.isDebugBuild) 
        {
			Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
			Debug.Log ("Receipt: " + e.Receipt);

			Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.Id,Unibiller.GetPurchaseCount(e.PurchasedItem)));
		}

        // For consumable packs add credits to the user account
        if (e.PurchasedItem.PurchaseType == PurchaseType.Consumable)
        {
            // Ids that are not one of the six packs become None and add no credits.
            ProcessConsumablePurchase(GetPurchaseIdEnum(e.PurchasedItem.Id));
        }
        
        // For Remove Ads purchase store the value in settings manager
        else if (e.PurchasedItem.PurchaseType == PurchaseType.NonConsumable)
        {
            ProcessNonConsumablePurchases(e.PurchasedItem.LocalId);
        }

        DisablePurchaseLoadingPanel();

        Manager.Instance.guiCurrentLogic.PurchaseCompleted(e);

		// The receipt must be JSON with "json" and "signature" keys, and the inner JSON must hold
		// "productId"; a missing key throws KeyNotFoundException after the credits have already
		// been granted and the panel closed.
		data = Json.Deserialize(e.Receipt) as Dictionary<string, object>;
		string receiptJson = data["json"].ToString();
		string signature = data["signature"].ToString();
		Dictionary<string, object> receiptData = Json.Deserialize(receiptJson) as Dictionary<string, object>;
		string productId = receiptData["productId"].ToString();

        // Ids not listed in GetDollarPriceFromID are reported with a price of 0.
        ManagerAnalytics.instance.FireIAPPurchased(productId, GetDollarPriceFromID(productId), receiptJson, signature);
    }

    /// <summary>
    /// Tests the ids in a fixed order and returns the first match, so two fields holding the same
    /// id resolve to the earlier pack. Example: an id equal to bigPackId returns BigPack, while
    /// removeAdsPurchaseId returns None.
    /// </summary>
    private BillingManager.InAppProduct GetPurchaseIdEnum(string productID)
    {
        if (productID == miniPackId)
            return InAppProduct.MiniPack;
        else if (productID == smallPackId)
            return InAppProduct.SmallPack;
        else if (productID == mediumPackId)
            return InAppProduct.MediumPack;
        else if (productID == bigPackId)
            return InAppProduct.BigPack;
        else if (productID == megaPackId)
            return InAppProduct.MegaPack;
        else if (productID == exclusivePackId)
            return InAppProduct.ExclusivePack;
        else
            return InAppProduct.None;
    }

    /// <summary>
    /// Each pack adds its amount to the credits balance and then refreshes the store screen; None
    /// and any non-pack value fall to the default case and change nothing.
    /// </summary>
    void ProcessConsumablePurchase(InAppProduct productEnumId)
    {
        switch (productEnumId)
        {
            case InAppProduct.MiniPack:
                Unibiller.CreditBalance(CURRENCY_CREDITS, MINI_PACK_AMOUNT);
                UpdateStoreGUI(MINI_PACK_AMOUNT);
                break;
            case InAppProduct.SmallPack:
                Unibiller.CreditBalance(CURRENCY_CREDITS, SMALL_PACK_AMOUNT);
                UpdateStoreGUI(SMALL_PACK_AMOUNT);
                break;
            case InAppProduct.MediumPack:
                Unibiller.CreditBalance(CURRENCY_CREDITS, MEDIUM_PACK_AMOUNT);
                UpdateStoreGUI(MEDIUM_PACK_AMOUNT);
                break;
            case InAppProduct.BigPack:
                Unibiller.CreditBalance(CURRENCY_CREDITS, BIG_PACK_AMOUNT);
                UpdateStoreGUI(BIG_PACK_AMOUNT);
                break;
            case InAppProduct.MegaPack:
                Unibiller.CreditBalance(CURRENCY_CREDITS, MEGA_PACK_AMOUNT);
                UpdateStoreGUI(MEGA_PACK_AMOUNT);
                break;
            case InAppProduct.ExclusivePack:
                Unibiller.CreditBalance(CURRENCY_CREDITS, EXCLUSIVE_PACK_AMOUNT);
                UpdateStoreGUI(EXCLUSIVE_PACK_AMOUNT);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reads Unibill purchase counts for the three non-consumables rather than looking at
    /// productId, so every caller gets the full entitlement state. Owning any one of the three
    /// turns ads off.
    /// </summary>
    void ProcessNonConsumablePurchases(string productId = "")
    {
        //Remove ads if purchased
        if (Unibiller.GetPurchaseCount(removeAdsPurchaseId) > 0 ||
            Unibiller.GetPurchaseCount(removeAdsOfferPurchaseId) > 0 ||
            Unibiller.GetPurchaseCount(starterPackOfferId) > 0 )
        {
            Manager.Instance.ads.DisableAllAds();
        }

        // The SettingsManager flag makes the starter pack reward one-time: once StarterPackLogic
        // has set it, later restores and launches skip this branch.
        if (Unibiller.GetPurchaseCount(starterPackOfferId) > 0 &&
            !SettingsManager.GetStarterPackBoughtOrEnded())
        {
            StarterPackLogic();
        }
    }

    void StarterPackLogic()
    {
        // Set before any grant, so a repeated check of the flag does not run the reward again.
        SettingsManager.SetStarterPackBoughtOrEnded(true);

        int i = Manager.Instance.GetIndexArrayPosFromId(STARTER_PACK_CAR_ID);

        InfoCar infoCar = Manager.Instance.carsInfoPrefabs[i];
        infoCar.isBought = true;
        
        //Analytics
        ManagerAnalytics.instance.FireCarUnlocked(infoCar.idName, "starter_pack");

        // Adds STARTER_PACK_REWARD, 3500 credits, through the static helper.
        CreditBalance(STARTER_PACK_REWARD);

        Manager.Instance.ads.DisableAllAds();

        LaunchStarterPackBoughtEvent();
    }

    /// <summary>
    /// Refreshes the credits display only when a store screen is present in Manager.
    /// </summary>
    void UpdateStoreGUI(decimal amount)
    {
        if (Manager.Instance.guiStoreLogic)
        {
            Manager.Instance.guiStoreLogic.UpdateCredits();
        }
    }

    /// <summary>
    /// Tells the current screen about the cancellation and then closes the loading panel, the same
    /// order the other result handlers use.
    /// </summary>
    void onCancelled (PurchasableItem item)
    {

        if(Debug.isDebugBuild) 
        {
            Debug.Log("Purchase cancelled: " + item.Id);
        }

        Manager.Instance.guiCurrentLogic.PurchaseCanceled(item);

        DisablePurchaseLoadingPanel();
    }
    
    void onFailed (PurchaseFailedEvent ev)
    {

        if(Debug.isDebugBuild) 
        {
            Debug.Log("Purchase failed: " + ev.Reason);
        }
        
		
		// A non-consumable that the store already counts as purchased is recovered through a
		// restore instead of being reported as failed; the loading panel then stays up until
		// onTransactionsRestored closes it.
		if (ev.PurchasedItem.PurchaseType == PurchaseType.NonConsumable 
		    && Unibiller.GetPurchaseCount(ev.PurchasedItem.Id) > 0) 
        {
			RestorePurchases();
		}
        else
        {
            Manager.Instance.guiCurrentLogic.PurchaseFailed(ev.PurchasedItem);

            DisablePurchaseLoadingPanel();
        }
    }
    
    /// <summary>
    /// The null check lets every result handler call this even when no loading panel exists.
    /// </summary>
    void DisablePurchaseLoadingPanel()
    {
        if (Manager.Instance.currentLoadingPurchasePanel != null)
        {
            Debug.Log("Destruyendo panel de carga");

            Destroy(Manager.Instance.currentLoadingPurchasePanel.gameObject);
        }
    }
	
	/// <summary>
	/// Returns -1 for products that grant no credits, such as None or RemoveAds, so callers can
	/// tell them apart from a real amount.
	/// </summary>
	public static decimal GetCreditsAmount(InAppProduct productEnumId)
	{
		switch (productEnumId)
		{
		    case InAppProduct.MiniPack:
		        return MINI_PACK_AMOUNT;
            case InAppProduct.SmallPack:
                return SMALL_PACK_AMOUNT;
            case InAppProduct.MediumPack:
                return MEDIUM_PACK_AMOUNT;
            case InAppProduct.BigPack:
                return BIG_PACK_AMOUNT;
            case InAppProduct.MegaPack:
                return MEGA_PACK_AMOUNT;
            case InAppProduct.ExclusivePack:
                return EXCLUSIVE_PACK_AMOUNT;
		    default:
		        return -1;
		}
	}

    /// <summary>
    /// Unknown ids resolve to None and therefore to -1.
    /// </summary>
    public decimal GetCreditsAmount(string productId)
    {
        InAppProduct purchaseEnum = GetPurchaseIdEnum(productId);

        return                      GetCreditsAmount(purchaseEnum);
    }

    /// <summary>
    /// Returns null for None; every other value maps to its configured store id.
    /// </summary>
    public string GetProductId(InAppProduct product)
    {
        switch (product)
        {
            case InAppProduct.MiniPack:
                return miniPackId;
            case InAppProduct.SmallPack:
                return smallPackId;
            case InAppProduct.MediumPack:
                return mediumPackId;
            case InAppProduct.BigPack:
                return bigPackId;
            case InAppProduct.MegaPack:
                return megaPackId;
            case InAppProduct.RemoveAds:
                return removeAdsPurchaseId;
            case InAppProduct.RemoveAdsOffer:
                return removeAdsOfferPurchaseId;
            case InAppProduct.StarterPack:
                return starterPackOfferId;
            case InAppProduct.ExclusivePack:
                return exclusivePackId;
            default:
                return null;
        }
    }

    /// <summary>
    /// The lookup goes through GetProductId, so None passes a null id to Unibiller.
    /// </summary>
    public PurchasableItem GetUnibillItem(InAppProduct product)
    {
        string id = GetProductId(product);

        return Unibiller.GetPurchasableItemById(id);
    }

    /// <summary>
    /// Both overloads attach onPurchased before starting the purchase, because Start never
    /// subscribes it and the result would otherwise go unhandled.
    /// </summary>
    public void InitiatePurchase(PurchasableItem purchasableItem)
    {
        // Set callback to listen for purchase result
        SetActive_OnPurchaseCompleteEvent(true);

        Unibiller.initiatePurchase(purchasableItem, string.Empty);
    }

    public void InitiatePurchase(string purchasableItemName)
    {
        // Set callback to listen for purchase result
        SetActive_OnPurchaseCompleteEvent(true);

        Unibiller.initiatePurchase(purchasableItemName, string.Empty);
    }

    public void RestorePurchases()
    {
        // Disable purchase complete callback, it is not needed for restore purchases as 
        // onTransactionsRestored callback is used
        SetActive_OnPurchaseCompleteEvent(false);

        Unibiller.restoreTransactions();
    }

    /// <summary>
    /// Removing a handler that is not attached does nothing in C#, so passing true leaves exactly
    /// one subscription and the default false detaches it.
    /// </summary>
    private void SetActive_OnPurchaseCompleteEvent(bool enable = false)
    {
        if (enable)
        {
            Unibiller.onPurchaseCompleteEvent -= onPurchased;
            // Removing the handler before adding it prevents
            // multiple handler references
            Unibiller.onPurchaseCompleteEvent += onPurchased;
        }
        else
        {
            Unibiller.onPurchaseCompleteEvent -= onPurchased;
        }
    }

	/// <summary>
	/// Static, so other game code can add credits without holding a BillingManager reference.
	/// </summary>
	public static void CreditBalance(decimal amount)
	{
		Unibiller.CreditBalance(CURRENCY_CREDITS, amount);
	}

    private void LaunchStarterPackBoughtEvent ()
    {
        // Checked for null because invoking an event that has no subscribers would throw.
        if (StarterPackBoughtEvent != null)
            StarterPackBoughtEvent();
    }

	/// <summary>
	/// Maps a store id to its dollar price for analytics reporting; unlisted ids return 0.
	/// </summary>
	double GetDollarPriceFromID(string id) 
	{
		switch (id)
		{
			case "com.aim.racing.removeadsoffer":
				return REMOVE_ADS_OFFER_PRICE;//0.99;
				
			case "com.aim.racing.minipack":
				return INITIAL_PACK_PRICE;//0.99;
				
			case "selrenex_remove_ads":
				return REMOVE_ADS_PRICE;//1.99;
				
			case "com.aim.racing.starterpack":
				return STARTER_PACK_PRICE;//2.99;

		case "com.aim.racing.smallpack":
				return CASUAL_PACK_PRICE;//4.99;
				
			case "com.aim.racing.mediumpack":
				return PROFESSIONAL_PACK_PRICE;//9.99;
				
			case "com.aim.racing.bigpack":
				return EXTREME_PACK_PRICE;//19.99;
				
			case "com.aim.racing.megapack":
				return ULTIMATE_PACK_PRICE;//49.99;
				
			case "com.aim.racing.supermegapack":
				return EXCLUSIVE_PACK_PRICE;//99.99;
		}
		
		return 0;
	}

}
