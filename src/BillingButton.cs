/*
 * Starts an in-app purchase for the configured product when tapped. A starter-pack click is first
 * logged to analytics with the place it came from. A loading panel is then shown and the SKU is
 * handed to Unibill.
 */
using UnityEngine;

public class BillingButton : MonoBehaviour {
	//Public variables
	public BillingManager.InAppProduct product;

	public void OnClick() {
		string productId = Manager.Instance.billingManager.GetProductId(product);

		if(product == BillingManager.InAppProduct.StarterPack)
		{
			string source = string.Empty;
			// The source is picked by priority: an open starter-pack popup wins over the door
			// animation, and the store scroll is used when neither flag is set.
			if(Manager.Instance.starterPackPanelIsActive)
				source = "store_popup";
			else if(Manager.Instance.starterPackDoorActive)
				source = "door_animation";
			else
				source = "store_scroll";
			ManagerAnalytics.instance.FireIAPClicked("starter_pack", source);
		}

		InitPurchase(productId);
	}

	private void InitPurchase(string productId) {
		// The loading panel is created and stored on the Manager before InitiatePurchase is
		// called, so it is already on screen when the purchase begins.
		Manager.Instance.currentLoadingPurchasePanel = Instantiate (Manager.Instance.pnLoadingPurchase) as GameObject;
		Manager.Instance.unibill.InitiatePurchase(productId);
	}
}
