/*
 * Shows a product's localized price string from the Unity IAP store controller on this object's
 * Text label. Start caches the label, then fills it when autoSetPrice is on; other scripts can
 * also read prices as strings.
 */
using UnityEngine;

using UnityEngine.UI;

public class PriceLocalizer : MonoBehaviour
{
     
    public bool autoSetPrice;
    private Text priceLabel;
    public string productID;
    /// <summary>
    /// Start overwrites this shared copy, so it holds the productID of whichever instance started
    /// last.
    /// </summary>
    public static string ProductID;
    // Use this for initialization
    void Start()
    {
		ProductID=productID;
        priceLabel = GetComponent<Text>();
        if (autoSetPrice)
        {
            SetPrice();
			
        }

    }

    public void SetPrice()
    {
        // priceLabel is cached in Start, so calling this earlier leaves it unset.
        priceLabel.text = Purchaser.m_StoreController.products.WithID(productID).metadata.localizedPriceString.ToString();
    }
	
	public void SetPrice(string prodID)
    {
        priceLabel.text = Purchaser.m_StoreController.products.WithID(prodID).metadata.localizedPriceString.ToString();
    }


	public string ReturnPrice()
	{
	  return Purchaser.m_StoreController.products.WithID(productID).metadata.localizedPriceString.ToString();
	}
	
    /// <summary>
    /// Static, so it reads any item's price without a label instance.
    /// </summary>
    public static string GetPrice(string itemID)
    {
		return Purchaser.m_StoreController.products.WithID(itemID).metadata.localizedPriceString.ToString();
    }
}
