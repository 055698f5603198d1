/*
 * Refills a store tile for one configured product every time it is enabled. The credits amount and
 * localized price come from the billing manager and Unibill, and the tile's BillingButton is
 * pointed at the same product, so a tap buys what is shown.
 */
using UnityEngine;

public class RecommendedOffer : MonoBehaviour {
	//Public variables
	public BillingManager.InAppProduct recommendedOffer;

	//Serialized variables
	[SerializeField] private UILabel lbRecommendedOfferCredits;
	[SerializeField] private UILabel lbRecommendedOfferPrice;

	[SerializeField] private BillingButton billingButton;

	void OnEnable() {
		UpdateOffer();
	}

	private void UpdateOffer() {
		string productId = Manager.Instance.billingManager.GetProductId(recommendedOffer);
		billingButton.product = recommendedOffer;
		lbRecommendedOfferCredits.text = Manager.Instance.billingManager.GetCreditsAmount(productId).ToString();
		lbRecommendedOfferPrice.text = Unibiller.GetPurchasableItemById(productId).localizedPriceString;

		// Recentering runs only when the credits label carries a UIAutoResizeLabel, and only after
		// the new text is set.
		UIAutoResizeLabel resize = lbRecommendedOfferCredits.GetComponent<UIAutoResizeLabel>();
		if(resize)
		{
		resize.RecenterInParent();
	}
}
}
