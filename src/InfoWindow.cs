using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The item window of the store: shows one item and buys it, with coins or through the store
/// (in-app items, which have an itemCode).
/// </summary>
public class InfoWindow : MonoBehaviour
{
	public Text titleText, descriptionText, costText;
	public Image iconImage;
	// What shows and hides; this object stays active, so Purchaser can find it to close it.
	public GameObject panel;

	string itemCode;
	string prefKey; // the PlayerPrefs key the item is equipped under
	float cost;
	Sprite icon;

	public void OpenWindow (string itemCode, string prefKey, string title, string description, string cost, Sprite icon, GameObject button)
	{
		titleText.text = title;
		descriptionText.text = description;
		costText.text = cost;
		iconImage.sprite = icon;
		this.itemCode = itemCode;
		this.prefKey = prefKey;
		this.cost = float.Parse(cost);
		this.icon = icon;
		panel.SetActive(true);
	}

	public void Buy ()
	{
		// In-app items are granted by Purchaser.ProcessPurchase once the store has been paid.
		if (!string.IsNullOrEmpty(itemCode))
		{
			FindObjectOfType<Purchaser>().BuyItem(itemCode);
			return;
		}

		// Coin items: pay, own, equip, then rebuild the open tab's buttons.
		CurrencySystem.Instance.AddMoney(-cost);
		PlayerPrefs.SetInt(icon.name + "Unlocked", 1);
		PlayerPrefs.SetString(prefKey, icon.name);
		ShopSelection shop = FindObjectOfType<ShopSelection>();
		shop.Disable();
		shop.Init();
		CloseWindow();
	}

	public void CloseWindow ()
	{
		panel.SetActive(false);
	}
}
