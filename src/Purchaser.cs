using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

	// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
	public class Purchaser : MonoBehaviour, IStoreListener
	{

    /// <summary>
    /// Shows the balance after each coin purchase, so it must be assigned in any scene where coin
    /// packs can be bought.
    /// </summary>
    public Text currencyLabel;
    /// <summary>
    /// Provides the shop tabs that UnlockAll walks; tabs must hold at least four entries because
    /// index 3 is opened.
    /// </summary>
    public Store_Controller storeController;
     
    public static string kProductIDConsumable   = "consumable";   
    public static string kProductIDNonConsumable     = "nonconsumable";     
    public static string kProductIDSubscription = "subscription";



    //Products

    // General Cash
    private static string kRemoveAds = "com.sportier.removeads";

    //Level Packs
    private static string kMegaTrack1 = "com.sportier.unlockhugelevel1";
    private static string kMegaTrack2 = "com.sportier.unlockhugelevel2";
    private static string kMegaTrack3 = "com.sportier.unlockhugelevel3";
    private static string kMegaTrack4 = "com.sportier.unlockhugelevel4";
    private static string kMegaTrack5 = "com.sportier.unlockhugelevel5";

    //Coins
    private static string k250Coins = "com.sportier.250coins";
    private static string k500Coins = "com.sportier.500coins";
    private static string k1000Coins = "com.sportier.1000coins";
    private static string k2500Coins = "com.sportier.2500coins";
    private static string k5000Coins = "com.sportier.5000coins";
    private static string k10000Coins = "com.sportier.10000coins";
    private static string kMuricaBall = "com.sportier.muricaball";
    private static string kTurdBall = "com.sportier.turdball";

    //Unlock Everything
    private static string kUnlockEverything = "com.sportier.unlockeverything";

    

    // Unity IAP objects 
    public static IStoreController m_StoreController;   // The Unity Purchasing system.
    /// <summary>
    /// Static, so the store connection survives scene loads; IsInitialized needs both this and
    /// m_StoreController to be set.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// A Purchaser in a later scene reuses the existing static controller and only initializes when
    /// none is set, for example after a failed setup.
    /// </summary>
    void Start()
		{
			// If we haven't set up the Unity Purchasing reference
			if (m_StoreController == null)
			{
				// Begin to configure our connection to Purchasing
				InitializePurchasing();
			}
		}







    // Initialize Unity IAP
    public void InitializePurchasing()
    {
        // If already initialized
        if (IsInitialized())
        { 
            // Returning here keeps products from being registered and initialized a second time
            // over a live connection.
            return;
        }

        // Each product's Google Play id is the same string as its id in code, so ProcessPurchase
        // can compare definition.id against these fields.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Non-consumables are owned once and can be restored; consumables below can be bought
        // repeatedly.
        builder.AddProduct(kRemoveAds, ProductType.NonConsumable, new IDs { { kRemoveAds, GooglePlay.Name } });

        //Coins
        builder.AddProduct(k250Coins, ProductType.Consumable, new IDs { { k250Coins, GooglePlay.Name } });
        builder.AddProduct(k500Coins, ProductType.Consumable, new IDs { { k500Coins, GooglePlay.Name } });
        builder.AddProduct(k1000Coins, ProductType.Consumable, new IDs { { k1000Coins, GooglePlay.Name } });
        builder.AddProduct(k2500Coins, ProductType.Consumable, new IDs { { k2500Coins, GooglePlay.Name } });
        builder.AddProduct(k10000Coins, ProductType.Consumable, new IDs { { k10000Coins, GooglePlay.Name } });
        builder.AddProduct(kMegaTrack1, ProductType.NonConsumable, new IDs { { kMegaTrack1, GooglePlay.Name } });
        builder.AddProduct(kMegaTrack2, ProductType.NonConsumable, new IDs { { kMegaTrack2, GooglePlay.Name } });
        builder.AddProduct(kMegaTrack3, ProductType.NonConsumable, new IDs { { kMegaTrack3, GooglePlay.Name } });
        builder.AddProduct(kMegaTrack4, ProductType.NonConsumable, new IDs { { kMegaTrack4, GooglePlay.Name } });
        builder.AddProduct(kMegaTrack5, ProductType.NonConsumable, new IDs { { kMegaTrack5, GooglePlay.Name } });

        //Unlock Everything
        builder.AddProduct(kUnlockEverything, ProductType.NonConsumable, new IDs { { kUnlockEverything, GooglePlay.Name } });

        //USA Ball
        builder.AddProduct(kTurdBall, ProductType.NonConsumable, new IDs { { kTurdBall, GooglePlay.Name } });
        builder.AddProduct(kMuricaBall, ProductType.NonConsumable, new IDs { { kMuricaBall, GooglePlay.Name } });

        // Asynchronous: the result arrives in OnInitialized or OnInitializeFailed, and until then
        // every buy call only logs "Not initialized".
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are assigned together in OnInitialized, so either being null means setup has
    /// not finished.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }



    //Buy Item
    public void BuyItem(string id)
    {
        // id must be one of the ids registered in InitializePurchasing; any other id is logged as
        // not found and nothing is bought.
        BuyProductID(id);
    }

    public void BuyUnlockAds()
    {            
        string nameEvent = "Attepmted Purchase";
        // The attempt is recorded before the store is asked, so it is counted even when
        // initialization is missing or the purchase later fails.
        Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Remove Ads", 1} });

        BuyProductID(kRemoveAds);
    }

    //Buy
    public void Buy250Coins()
    {
        BuyProductID(k250Coins);
    }

    public void Buy500Coins()
    {
        BuyProductID(k500Coins);
    }

    public void Buy1000Coins()
    {
        BuyProductID(k1000Coins);
    }

    public void Buy2500Coins()
    {
        BuyProductID(k2500Coins);
    }

    public void Buy10000Coins()
    {
        BuyProductID(k10000Coins);
    }

    public void UnlockEverything()
    {        
    BuyProductID(kUnlockEverything);
    }


        
    /// <summary>
    /// Called from ProcessPurchase after the unlock-everything purchase. Each tab is activated
    /// before its ShopSelection calls run, in the order Disable, Init, UnlockEverything, Disable.
    /// </summary>
    void UnlockAll()
    {
        foreach(GameObject tab in storeController.tabs)
        {
            tab.SetActive (true);
            tab.GetComponent<ShopSelection> ().Disable ();
            tab.GetComponent<ShopSelection> ().Init ();
            tab.GetComponent<ShopSelection> ().UnlockEverything ();
            tab.GetComponent<ShopSelection> ().Disable ();
        }

        // Tab 3 is activated after the loop and then opened, so the store ends up showing it.
        storeController.tabs [3].SetActive (true);

        FindObjectOfType<Store_Controller> ().OpenTab (storeController.tabs [3]);
    }

	public void BuyMegaTrack1()
	{
        BuyProductID(kMegaTrack1);
	}

	public void BuyMegaTrack2()
	{
        BuyProductID(kMegaTrack2);
	}

	public void BuyMegaTrack3()
	{
        BuyProductID(kMegaTrack3);
	}

	public void BuyMegaTrack4()
	{
        BuyProductID(kMegaTrack4);
	}

	public void BuyMegaTrack5()
	{
        BuyProductID(kMegaTrack5);
	}

	/// <summary>
	/// Only starts a purchase; items are granted later in ProcessPurchase, or OnPurchaseFailed is
	/// called.
	/// </summary>
	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing 
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}


	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}


	/// <summary>
	/// The references stay null after a failure, so the next Purchaser whose Start runs tries to
	/// initialize again.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Returns Complete for every product, so the store treats each transaction as finished once
	/// this method returns and does not deliver a consumable again. Products are matched by ordinal
	/// comparison of definition.id.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
        if (String.Equals(args.purchasedProduct.definition.id, kRemoveAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Every successful branch in this method also sets AdsRemoved to 1, so any purchase
            // turns ads off.
            PlayerPrefs.SetInt("AdsRemoved", 1);

            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Removed Ads", 1} });
        }

        if (String.Equals(args.purchasedProduct.definition.id, k250Coins, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);
            // AddMoney runs before Balance is read, so the label shows the new total, e.g. 100 +
            // 250 shows "350". If currencyLabel is unassigned the coins are already added when the
            // label update throws.
            CurrencySystem.Instance.AddMoney(250);
            currencyLabel.text = CurrencySystem.Instance.Balance.ToString();

            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "250 Coins", 1} });
        }

        if (String.Equals(args.purchasedProduct.definition.id, k500Coins, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);
            CurrencySystem.Instance.AddMoney(500);
            currencyLabel.text = CurrencySystem.Instance.Balance.ToString();

            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "500 Coins", 1} });
        }

        if (String.Equals(args.purchasedProduct.definition.id, k1000Coins, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);
            CurrencySystem.Instance.AddMoney(1000);
            currencyLabel.text = CurrencySystem.Instance.Balance.ToString();

            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "1000 Coins", 1} });
        }

        if (String.Equals(args.purchasedProduct.definition.id, k2500Coins, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);
            CurrencySystem.Instance.AddMoney(2500);
            currencyLabel.text = CurrencySystem.Instance.Balance.ToString();

            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "2500 Coins", 1} });
        }

        if (String.Equals(args.purchasedProduct.definition.id, k10000Coins, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);
            CurrencySystem.Instance.AddMoney(10000);
            currencyLabel.text = CurrencySystem.Instance.Balance.ToString();

            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "10000 Coins", 1} });
        }
            
        if (String.Equals(args.purchasedProduct.definition.id, kUnlockEverything, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);
            PlayerPrefs.SetInt("UnlockedEverything", 1);
            // UnlockAll needs a storeController with its tabs present in the current scene; both
            // PlayerPrefs flags are written before it runs.
            UnlockAll();

            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Unlock Everything ", 1} });
        }


        //MegaTrackLevels
        if (String.Equals(args.purchasedProduct.definition.id, kMegaTrack1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);

            // The flag is saved before LoadScene, so the loaded track scene can read it. The key
            // pattern is "MegaTrack" + n + "Unlocked".
            PlayerPrefs.SetInt("MegaTrack1Unlocked", 1);
            // LoadScene takes effect after the current frame, so the analytics event below still
            // runs.
            SceneManager.LoadScene("MegaTrack1");


            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Mega Track 1", 1} });
        }
        if (String.Equals(args.purchasedProduct.definition.id, kMegaTrack2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);

            PlayerPrefs.SetInt("MegaTrack2Unlocked", 1);
            SceneManager.LoadScene("MegaTrack2");


            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Mega Track 2", 1} });
        }
        if (String.Equals(args.purchasedProduct.definition.id, kMegaTrack3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);

            PlayerPrefs.SetInt("MegaTrack3Unlocked", 1);
            SceneManager.LoadScene("MegaTrack3");


            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Mega Track 3", 1} });
        }
        if (String.Equals(args.purchasedProduct.definition.id, kMegaTrack4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);

            PlayerPrefs.SetInt("MegaTrack4Unlocked", 1);
            SceneManager.LoadScene("MegaTrack4");


            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Mega Track 4", 1} });
        }
        if (String.Equals(args.purchasedProduct.definition.id, kMegaTrack5, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);

            PlayerPrefs.SetInt("MegaTrack5Unlocked", 1);
            SceneManager.LoadScene("MegaTrack5");


            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Mega Track 5", 1} });
        }


        if (String.Equals(args.purchasedProduct.definition.id, kMuricaBall, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);

            // The bought ball becomes the current ball as well as being unlocked.
            PlayerPrefs.SetString("CurrentBall", "ball_039_MURICABALL");

            PlayerPrefs.SetInt("ball_039_MURICABALLUnlocked", 1);

            // Needs a ShopSelection and an InfoWindow in the loaded scene; the PlayerPrefs above
            // are already written if either lookup comes back empty.
            FindObjectOfType<ShopSelection> ().HighlightSelectedItem ("ball_039_MURICABALL");
            FindObjectOfType<InfoWindow> ().CloseWindow ();



            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Murica", 1} });
        }

        if (String.Equals(args.purchasedProduct.definition.id, kTurdBall, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AdsRemoved", 1);

            PlayerPrefs.SetString("CurrentBall", "ball_040_TURD");

            PlayerPrefs.SetInt("ball_040_TURDUnlocked", 1);

            FindObjectOfType<ShopSelection> ().HighlightSelectedItem ("ball_040_TURD");
            FindObjectOfType<InfoWindow> ().CloseWindow ();



            string nameEvent = "SuccessFull Purchase";
            Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { "Turd Ball", 1} });
        }
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // The failure reason's name is the event parameter, with a count of 1 per failure.
        string nameEvent = "Purchase Failed";
        Analytics.CustomEvent (nameEvent , new Dictionary<string, object> { { failureReason.ToString (), 1} });
	}
}
