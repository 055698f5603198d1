/*
 * Shows a product's localized price on this object's UILabel at Start, looked up through the
 * billing manager.
 */
using UnityEngine;

public class LocalizedPriceForElement : MonoBehaviour 
{
    public GameObject container;
    public BillingManager.InAppProduct product;
    
	void Start () 
    {
        LocalizeLabel();
	}

    public void LocalizeLabel()
    {
        UILabel locLabel = GetComponent<UILabel>();

        if (Manager.Instance != null && Manager.Instance.billingManager != null )
        {
            PurchasableItem item = Manager.Instance.billingManager.GetUnibillItem(product);
            
            // With no container assigned, the object itself is shown or hidden.
            if(container==null)
                container = this.gameObject;
            // A missing item or label hides the container; a missing Manager or billing manager
            // leaves everything unchanged.
            if (item != null && locLabel!=null && container!=null)
            {
                locLabel.text = item.localizedPriceString.ToString();
                container.SetActive(true);
            }
            else
            {
                container.SetActive(false);
            }
        }
    }
}
