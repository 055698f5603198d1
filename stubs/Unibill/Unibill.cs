// Stand-in for Unibill (in-app billing): answers unpaid. The biller is ready, a purchase ends in onPurchaseFailed, restoring restores nothing; items come from the ids asked for; the virtual currency is kept in PlayerPrefs. Not the real library; see README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public enum PurchaseType { Consumable, NonConsumable, Subscription }

public class PurchasableItem
{
	public string Id { get; private set; }
	public string LocalId { get { return Id; } }
	public string name { get { return Id; } }
	public PurchaseType PurchaseType { get; private set; }
	/// <summary>
	/// The title is the item id and the description is empty. Unibill gives the texts that the
	/// store localizes.
	/// </summary>
	public string localizedTitle { get { return Id; } }
	public string localizedDescription { get { return ""; } }
	/// <summary>No store answers here, so no price is known.</summary>
	public string localizedPriceString { get { return ""; } }
	/// <summary>
	/// The price is zero and the currency symbol is empty. Unibill fills both from the store's
	/// product details.
	/// </summary>
	public decimal priceInLocalCurrency { get { return 0m; } }
	public string isoCurrencySymbol { get { return ""; } }

	internal PurchasableItem(string id, PurchaseType type)
	{
		Id = id;
		PurchaseType = type;
	}

	public override string ToString() { return Id; }
}

/// <summary>Unibill's API under the plain name that the game also uses.</summary>
public class Unibiller : Unibill.Unibiller
{
}

namespace Unibill
{
	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }
		public string TransactionId { get; private set; }

		internal PurchaseEvent(PurchasableItem item, string receipt, string transactionId)
		{
			PurchasedItem = item;
			Receipt = receipt;
			TransactionId = transactionId;
		}
	}

	public enum PurchaseFailureReason { BILLER_NOT_READY, ITEM_UNAVAILABLE, PAYMENT_DECLINED, DEVELOPER_ERROR }

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseFailureReason Reason { get; private set; }
		public string Message { get; private set; }

		internal PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason, string message)
		{
			PurchasedItem = item;
			Reason = reason;
			Message = message;
		}
	}

	public class Unibiller
	{
		/// <summary>Paid purchases by item id: always empty, since the stand-in answers unpaid.</summary>
		static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();
		const string CurrencyKey = "unibill.currency.";

		public static event Action<UnibillState> onBillerReady;
		public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
		public static event Action<PurchasableItem> onPurchaseCancelled;
		public static event Action<PurchaseFailedEvent> onPurchaseFailed;
		public static event Action<bool> onTransactionsRestored;

		static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
		static Dictionary<string, PurchaseType> inventory;

		internal static void Reset()
		{
			onBillerReady = null;
			onPurchaseCompleteEvent = null;
			onPurchaseCancelled = null;
			onPurchaseFailed = null;
			onTransactionsRestored = null;
			items.Clear();
			purchases.Clear();
			inventory = null;
		}

		/// <summary>Reads the item types from Resources' unibillInventory.json; the biller is ready on the next frame.</summary>
		public static void Initialise(List<PurchasableItem> runtimeProducts = null)
		{
			LoadInventory();
			StandInNextFrame.Later(() => { if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS); });
		}

		public static PurchasableItem GetPurchasableItemById(string id)
		{
			if (id == null) return null;
			PurchasableItem item;
			if (!items.TryGetValue(id, out item))
			{
				LoadInventory();
				PurchaseType type;
				if (!inventory.TryGetValue(id, out type)) type = PurchaseType.NonConsumable;
				item = new PurchasableItem(id, type);
				items[id] = item;
			}
			return item;
		}

		public static PurchasableItem[] AllPurchasableItems
		{
			get
			{
				LoadInventory();
				List<PurchasableItem> list = new List<PurchasableItem>();
				foreach (string id in inventory.Keys) list.Add(GetPurchasableItemById(id));
				return list.ToArray();
			}
		}

		public static int GetPurchaseCount(string id) { int n; return id != null && purchases.TryGetValue(id, out n) ? n : 0; }
		public static int GetPurchaseCount(PurchasableItem item) { return item == null ? 0 : GetPurchaseCount(item.Id); }

		public static void initiatePurchase(string purchasableId, string developerPayload = "")
		{
			initiatePurchase(GetPurchasableItemById(purchasableId), developerPayload);
		}

		/// <summary>No store takes the payment here: the purchase fails on the next frame.</summary>
		public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
		{
			Debug.Log("Unibill: purchase of " + item + " asked; no store here, so it fails");
			StandInNextFrame.Later(() =>
			{
				if (onPurchaseFailed != null)
					onPurchaseFailed(new PurchaseFailedEvent(item, PurchaseFailureReason.ITEM_UNAVAILABLE, "No store in this build"));
			});
		}

		public static void restoreTransactions()
		{
			StandInNextFrame.Later(() => { if (onTransactionsRestored != null) onTransactionsRestored(true); });
		}

		public static void CreditBalance(string currencyId, decimal amount)
		{
			SetBalance(currencyId, GetCurrencyBalance(currencyId) + amount);
		}

		public static bool DebitBalance(string currencyId, decimal amount)
		{
			decimal balance = GetCurrencyBalance(currencyId);
			if (balance < amount) return false;
			SetBalance(currencyId, balance - amount);
			return true;
		}

		public static decimal GetCurrencyBalance(string currencyId)
		{
			decimal v;
			string text = PlayerPrefs.GetString(CurrencyKey + currencyId, "0");
			return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out v) ? v : 0m;
		}

		static void SetBalance(string currencyId, decimal value)
		{
			PlayerPrefs.SetString(CurrencyKey + currencyId, value.ToString(CultureInfo.InvariantCulture));
		}

		static void LoadInventory()
		{
			if (inventory != null) return;
			inventory = new Dictionary<string, PurchaseType>();
			TextAsset asset = Resources.Load("unibillInventory.json") as TextAsset;
			if (asset == null) return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(asset.text))
				{
					JsonElement list;
					if (!doc.RootElement.TryGetProperty("purchasableItems", out list)) return;
					foreach (JsonProperty p in list.EnumerateObject())
					{
						JsonElement t;
						PurchaseType type = PurchaseType.NonConsumable;
						if (p.Value.ValueKind == JsonValueKind.Object && p.Value.TryGetProperty("purchaseType", out t))
							Enum.TryParse(t.GetString(), out type);
						inventory[p.Name] = type;
					}
				}
			}
			catch (JsonException e)
			{
				Debug.LogError("Unibill: unibillInventory.json is not valid JSON: " + e.Message);
			}
		}
	}
}

namespace Unibill.Impl
{
	/// <summary>
	/// BillingManager names this namespace of Unibill's; it calls nothing of it.
	/// </summary>
	internal static class ImplNamespace
	{
	}
}
