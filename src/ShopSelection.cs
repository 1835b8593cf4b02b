using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// Shop page for one SelectionType. Items are matched everywhere by icon.name, so icon names must
/// be unique within items and every item needs an icon. Ownership is stored in PlayerPrefs as
/// icon.name + "Unlocked".
/// </summary>
public class ShopSelection : MonoBehaviour
{

	public enum SelectionType
	{
		Balls,
		TrackSkins,
		MegaTracks,
		Aimers
	}


	int balance; //Used to ensure that we are using the current balance the player has


	[Header ("UI Requirements")]
	public List<Image> icons;
	public List<GameObject> buttons;

	[Header ("Item States")]
	public Sprite defaultSelection;
	public Sprite currentSelection;

	[Header ("References")]
	public Store_Controller storeController;
	public GameObject infoWindow;
	public SelectionType selectionType;
	public GameObject notEnoughCoinsScreen;
   
	[Header("Store Properties")]
	public bool IsInTestMode;

	[Header("Button Prefab")]
	public GameObject itemUIPrefab;

	[Header("Parent Object To Create Buttons")]
	public Transform parent;

	[HideInInspector]
	public List<GameObject> cachedItems;

	[Header("Items For Sale")]
	public List<Item> items;


	[System.Serializable]
	public class Item
	{
		public string title;
		public string description;
		public Sprite icon;
		public float cost;
		private int buttonIndex;

		public bool IsInAppPurchase;
		public bool IsOwned;
		public bool IsComingSoon;


		public GameObject myButtonReference;


        //In-app Store 
        public string itemCode;

		public void Init()
		{
			// This item is marked owned on every Init, so it is always available.
			if (icon.name == "ball_001_GOLFBALL")
			{
				PlayerPrefs.SetInt(icon.name + "Unlocked", 1);
			}

			// Only the key's presence counts. Its stored value is ignored.
			IsOwned = PlayerPrefs.HasKey(icon.name + "Unlocked");
		}
	}



	//Handles In App Purchases
	Purchaser purchaser;



	// Use this for initialization
	public void Start ()
	{
		// This is null when no Purchaser is in the scene.
		purchaser = GameObject.FindObjectOfType<Purchaser>();

		Analytics.CustomEvent("Opened The Store"); //Simply track how many times the Store has been opened
	}


	//GM AREA
	public void UnlockEverything()
	{
		foreach (var item in items)
		{
			// The key is written first so that Init reads the item as owned.
			PlayerPrefs.SetInt (item.icon.name + "Unlocked", 1);
 
			item.Init();
		}

		HighlightSelectedItem (PlayerPrefs.GetString (selectionType == SelectionType.Aimers ? "Aimer" : selectionType == SelectionType.MegaTracks ? "MegaTrack" : selectionType == SelectionType.TrackSkins ? "TrackSkin" : "CurrentBall"));
	}


	public void Update()
	{
		// This only works in debug builds. Pressing Q unlocks every item.
		if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Q))
		{
			UnlockEverything();
		}
	}



	/// <summary>
	/// Must run before HighlightSelectedItem or SelectItem, because both use myButtonReference,
	/// which only CreateShopItems sets. Enabling the component lets Update run.
	/// </summary>
	public void Init ()
	{
		this.enabled = true;

		// Ownership is refreshed before the buttons are built, because CreateShopItems reads
		// IsOwned.
		foreach (var item in items)
		{
			item.Init();
		}

		//Create the buttons required to shop for items
		CreateShopItems();

		switch (selectionType)
		{
			case SelectionType.Balls:
				//Initial checker to see if the ball purchased has been bought previously or not
				HighlightSelectedItem(PlayerPrefs.GetString("CurrentBall")); //Will highlight the correctly selected ball
				break;

			case SelectionType.Aimers:
				//Initial checker to see if the aimer purchased has been purchased previously
				HighlightSelectedItem(PlayerPrefs.GetString("Aimer")); //Will highlight the correctly selected aimer
				break;

			case SelectionType.MegaTracks:
				//Initial checker to see if the mega track purchased has been purchased previously
				HighlightSelectedItem (PlayerPrefs.GetString ("MegaTrack")); //Will highlight the correctly selected mega track
				break;

			case SelectionType.TrackSkins:
				//Initial checker to see if the skin purchased has been purchased previously
				HighlightSelectedItem (PlayerPrefs.GetString ("TrackSkin")); //Will highlight the correctly selected skin
				break;
		}
	}



	//When leaving the Shop UI, this disables this script and destroys all the items that has been creates.
	public void Disable ()
	{

		// The buttons are destroyed, but each item still holds its myButtonReference. Call Init
		// again before anything highlights or selects.
		foreach (var item in cachedItems)
		{
			Destroy(item.gameObject);
		}


		cachedItems.Clear();
		icons.Clear();

		this.enabled = false;

	}
		


	//Creates the buttons that will be required to purchase items at the shop
	void CreateShopItems ()
	{
		foreach (var item in items)
		{
			//Creates the object(button) at the World Origin.
			GameObject thisBtn = Instantiate(itemUIPrefab, Vector2.zero, Quaternion.identity);
			thisBtn.transform.parent = parent;


            //--------------Initial check that populates the UI elements --------------------------
            //First Check to see if the player has ever opened (Checking for the first time when the game is played)
            if (!PlayerPrefs.HasKey("FirstTimePlayer"))
            {
                thisBtn.transform.Find("Price").GetComponent<Text>().text = "FREE"; //If the player is a first time player, all in-app purchases will be treated as "FREE" Items
            }
            else //Player is not a first time player
            {
                //Player is not a first time player hence checking for any IAP
                if (item.IsInAppPurchase && PlayerPrefs.HasKey("FirstTimePlayer") && !item.IsOwned) //First time player needs to be false and unowned items found 
                {
                    //An in-app Purchase has been detected, and player ins't owned the item. We then check and populate the Localized Price
                    thisBtn.transform.Find("Price").GetComponent<Text>().text = PriceLocalizer.GetPrice(item.itemCode);
                }
                else //This item does not have an iap or is owned by the player. 
                {
                    // Owned or coin items show the raw cost. For example, a cost of 250f displays
                    // as "250".
                    thisBtn.transform.Find("Price").GetComponent<Text>().text = item.cost.ToString();
                }
            }


            // This runs after the price text above, so a zero or negative coin cost shows FREE for
            // returning players too. IAP items keep their price text.
            if (item.cost <= 0 && !item.IsInAppPurchase)
            {
                thisBtn.transform.Find("Price").GetComponent<Text>().text = "FREE";
            }
            //--------------Initial check that populates the UI elements END --------------------------


            thisBtn.transform.Find ("Icon").GetComponent<Image> ().sprite = item.icon;
			thisBtn.GetComponent<Button> ().onClick.RemoveAllListeners ();
			// Each foreach iteration has its own item, so every listener selects that item.
			thisBtn.GetComponent<Button> ().onClick.AddListener (delegate {
				SelectItem (item.icon.name);
			});

			thisBtn.transform.localScale = Vector3.one; //Parent transform might be scaled differently


			item.myButtonReference = thisBtn;

			// Owned items start with the "Equip" look. HighlightSelectedItem marks the equipped
			// one later.
			if (item.IsOwned)
			{
				item.myButtonReference.GetComponent<Image> ().sprite = currentSelection;
				item.myButtonReference.transform.Find ("Price").gameObject.SetActive (false);
				item.myButtonReference.transform.Find ("EquipedText").gameObject.SetActive (false);
				item.myButtonReference.transform.Find ("EquipText").gameObject.SetActive (true);
			}


			icons.Add(thisBtn.GetComponent<Image> ());
			cachedItems.Add (thisBtn);
		}
	}




	//Highlights the selected item in the Shop
	public void HighlightSelectedItem (string name)
	{
		// Each item goes through three steps in this order: the per-category check, then the owned
		// or for-sale reset, then the name match. The reset overwrites the first step, so only the
		// last step leaves an item shown as equipped.
		foreach (var item in items)
		{

			switch (selectionType)
			{
				case SelectionType.Balls:
					if (PlayerPrefs.GetString ("CurrentBall") == item.icon.name)
					{
						item.myButtonReference.GetComponent<Image> ().sprite = currentSelection;
						item.myButtonReference.transform.Find ("Price").gameObject.SetActive (false);
						item.myButtonReference.transform.Find ("EquipedText").gameObject.SetActive (true);
						item.myButtonReference.transform.Find ("EquipText").gameObject.SetActive (false);
					}
					break;

				case SelectionType.TrackSkins:
					if (PlayerPrefs.GetString ("TrackSkin") == item.icon.name)
					{
						item.myButtonReference.GetComponent<Image> ().sprite = currentSelection;
						item.myButtonReference.transform.Find ("Price").gameObject.SetActive (false);
						item.myButtonReference.transform.Find ("EquipedText").gameObject.SetActive (true);
						item.myButtonReference.transform.Find ("EquipText").gameObject.SetActive (false);
					}
					break;

				case SelectionType.MegaTracks:
					if (PlayerPrefs.GetString ("MegaTrack") == item.icon.name)
					{
						item.myButtonReference.GetComponent<Image> ().sprite = currentSelection;
						item.myButtonReference.transform.Find ("Price").gameObject.SetActive (false);
						item.myButtonReference.transform.Find ("EquipedText").gameObject.SetActive (true);
						item.myButtonReference.transform.Find ("EquipText").gameObject.SetActive (false);
					}
					break;

				case SelectionType.Aimers:
					if (PlayerPrefs.GetString ("Aimer") == item.icon.name)
					{
						item.myButtonReference.GetComponent<Image> ().sprite = currentSelection;
						item.myButtonReference.transform.Find ("Price").gameObject.SetActive (false);
						item.myButtonReference.transform.Find ("EquipedText").gameObject.SetActive (true);
						item.myButtonReference.transform.Find ("EquipText").gameObject.SetActive (false);
					}
					break;
			}


			if (item.IsOwned)
			{
				item.myButtonReference.GetComponent<Image> ().sprite = currentSelection;
				item.myButtonReference.transform.Find ("Price").gameObject.SetActive (false);
				item.myButtonReference.transform.Find ("EquipedText").gameObject.SetActive (false);
				item.myButtonReference.transform.Find ("EquipText").gameObject.SetActive (true);
			}
			else
			{
				item.myButtonReference.transform.Find ("Price").gameObject.SetActive (true);
				item.myButtonReference.transform.Find ("EquipedText").gameObject.SetActive (false);
				item.myButtonReference.transform.Find ("EquipText").gameObject.SetActive (false);
				item.myButtonReference.GetComponent<Image> ().sprite = defaultSelection;
			}


			// Only an owned item whose name matches is shown as equipped. An unowned match stays
			// for sale.
			if (item.icon.name == name && item.IsOwned)
			{
				item.myButtonReference.GetComponent<Image> ().sprite = currentSelection;
				item.myButtonReference.transform.Find ("Price").gameObject.SetActive (false);
				item.myButtonReference.transform.Find ("EquipedText").gameObject.SetActive (true);
				item.myButtonReference.transform.Find ("EquipText").gameObject.SetActive (false);
			}
		}
	}
   
	//We get the name of which item we have interacted with and we can right a logic statements against that chosen data.
	public void SelectItem (string itemName)
	{
		// An owned match returns at once. For an unowned match the loop keeps going.
		foreach (var item in items)
		{

			if (item.icon.name == itemName)
			{

				if (item.IsOwned)
				{
					switch (selectionType)
					{
						case SelectionType.Balls:
							// Equipping an owned item only stores the choice, with no cost or
							// balance check.
							PlayerPrefs.SetString ("CurrentBall", item.icon.name);
							Debug.Log ("Bought the " + item.icon.name);
							// Analytics events use the icon name as key and 1 as value, so counts
							// can be summed per item.
							Analytics.CustomEvent ("Selected Ball", new Dictionary<string, object> { { item.icon.name, 1 } });
							break;

						case SelectionType.Aimers:
							PlayerPrefs.SetString ("Aimer", item.icon.name);
							Debug.Log ("Bought the " + item.icon.name);
							Analytics.CustomEvent ("Selected Aimer", new Dictionary<string, object> { { item.icon.name, 1 } });
							break;

						case SelectionType.MegaTracks:
							PlayerPrefs.SetString ("MegaTrack", item.icon.name);
							Debug.Log ("Bought the " + item.icon.name);
							Analytics.CustomEvent ("Selected Mega Track", new Dictionary<string, object> { { item.icon.name, 1 } });
							break;

						case SelectionType.TrackSkins:
							PlayerPrefs.SetString ("TrackSkin", item.icon.name);
							Debug.Log ("Bought the " + item.icon.name);
							Analytics.CustomEvent ("Selected Skin", new Dictionary<string, object> { { item.icon.name, 1 } });
							break;
					}

					HighlightSelectedItem (itemName);
					return;
				}
                else //Item is not owned
                {
                    // While the FirstTimePlayer key is absent, any unowned item tapped is unlocked
                    // and equipped at no charge, whatever its cost; that free pick ends the first-time flow.
                    if (!PlayerPrefs.HasKey("FirstTimePlayer") )
                    {
                        PlayerPrefs.SetInt("FirstTimePlayer", 1);
                        //The user hasn't ever opened this game. We will replace their selction with the current object they are selecting.
                        PlayerPrefs.SetInt(itemName + "Unlocked", 1);

                        switch (selectionType)
                        {
                            case SelectionType.Balls:
                                PlayerPrefs.SetString("CurrentBall", item.icon.name);
                                Debug.Log("Bought the " + item.icon.name);
                                Analytics.CustomEvent("Tutorial Purchase Ball", new Dictionary<string, object> { { item.icon.name, 1 } });
                                break;

                            case SelectionType.Aimers:
                                PlayerPrefs.SetString("Aimer", item.icon.name);
                                Debug.Log("Bought the " + item.icon.name);
                                Analytics.CustomEvent("Tutorial Purchase Aimer", new Dictionary<string, object> { { item.icon.name, 1 } });
                                break;

                            case SelectionType.MegaTracks:
                                PlayerPrefs.SetString("MegaTrack", item.icon.name);
                                Debug.Log("Bought the " + item.icon.name);
                                Analytics.CustomEvent("Tutorial Purchase Mega Track", new Dictionary<string, object> { { item.icon.name, 1 } });
                                break;

                            case SelectionType.TrackSkins:
                                PlayerPrefs.SetString("TrackSkin", item.icon.name);
                                Debug.Log("Bought the " + item.icon.name);
                                Analytics.CustomEvent("Tutorial Purchase Skins", new Dictionary<string, object> { { item.icon.name, 1 } });
                                break;
                        }
                        // This re-reads the key written above, so IsOwned becomes true.
                        item.Init();

                        //Show Rewarded Video if available
                        storeController.OpenRewardVideo();

                        return;
                    }

                    //Handle In App Purchases
                    if (item.IsInAppPurchase)
					{
						// The window gets the item code and the PlayerPrefs key the item is
						// equipped under.
						switch (selectionType)
						{
							case SelectionType.Balls:
								infoWindow.GetComponent<InfoWindow> ().OpenWindow (item.itemCode, "CurrentBall", item.title, item.description, item.cost.ToString (), item.icon, item.myButtonReference);
								Debug.Log ("Bought the " + item.icon.name);
								Analytics.CustomEvent ("IAP Ball", new Dictionary<string, object> { { item.icon.name, 1 } });
								break;

							case SelectionType.Aimers:
								infoWindow.GetComponent<InfoWindow> ().OpenWindow (item.itemCode, "Aimer", item.title, item.description, item.cost.ToString (), item.icon, item.myButtonReference);
								PlayerPrefs.SetString ("Aimer", item.icon.name);
								Debug.Log ("Bought the " + item.icon.name);
								Analytics.CustomEvent ("IAP Aimer", new Dictionary<string, object> { { item.icon.name, 1 } });
								break;

							case SelectionType.MegaTracks:
								infoWindow.GetComponent<InfoWindow> ().OpenWindow (item.itemCode, "MegaTrack", item.title, item.description, item.cost.ToString (), item.icon, item.myButtonReference);
								PlayerPrefs.SetString ("MegaTrack", item.icon.name);
								Debug.Log ("Bought the " + item.icon.name);
								Analytics.CustomEvent ("IAP Mega Track", new Dictionary<string, object> { { item.icon.name, 1 } });
								break;

							case SelectionType.TrackSkins:
								infoWindow.GetComponent<InfoWindow> ().OpenWindow (item.itemCode, "TrackSkin", item.title, item.description, item.cost.ToString (), item.icon, item.myButtonReference);
								PlayerPrefs.SetString ("TrackSkin", item.icon.name);
								Debug.Log ("Bought the " + item.icon.name);
								Analytics.CustomEvent ("IAP Skin", new Dictionary<string, object> { { item.icon.name, 1 } });
								break;
						}

						// Ownership is re-read here. It changes only if the Unlocked key has been
						// written by this point.
						item.Init();
					}
                    else if(CurrencySystem.Instance.Balance >= item.cost && !PlayerPrefs.HasKey(item.icon.name + "Unlocked")) //We have enough cash and item is not unlocked
                    {
						// Balance is only compared with cost here, and this method deducts no
						// coins. For example, a balance of 300 and a cost of 250 opens the window.
						switch (selectionType)
						{
							case SelectionType.Balls:
								infoWindow.GetComponent<InfoWindow> ().OpenWindow (item.itemCode, "CurrentBall", item.title, item.description, item.cost.ToString (), item.icon, item.myButtonReference);
								Debug.Log ("Bought the " + item.icon.name);
								Analytics.CustomEvent ("Purchased Ball", new Dictionary<string, object> { { item.icon.name, 1 } });
								break;

							case SelectionType.Aimers:
								infoWindow.GetComponent<InfoWindow> ().OpenWindow (item.itemCode, "Aimer", item.title, item.description, item.cost.ToString (), item.icon, item.myButtonReference);
								Debug.Log ("Bought the " + item.icon.name);
								Analytics.CustomEvent ("Purchased Aimer", new Dictionary<string, object> { { item.icon.name, 1 } });
								break;

							case SelectionType.MegaTracks:
								infoWindow.GetComponent<InfoWindow> ().OpenWindow (item.itemCode, "MegaTrack", item.title, item.description, item.cost.ToString (), item.icon, item.myButtonReference);
								Debug.Log ("Bought the " + item.icon.name);
								Analytics.CustomEvent ("Purchased Mega Track", new Dictionary<string, object> { { item.icon.name, 1 } });
								break;

							case SelectionType.TrackSkins:
								infoWindow.GetComponent<InfoWindow> ().OpenWindow (item.itemCode,"TrackSkin", item.title, item.description, item.cost.ToString (), item.icon, item.myButtonReference);
								Debug.Log ("Bought the " + item.icon.name);
								Analytics.CustomEvent ("Purchased Skin", new Dictionary<string, object> { { item.icon.name, 1 } });
								break;
						}
					}
					else
					{
						//Item can't be afforded, so we open the coin store
						notEnoughCoinsScreen.SetActive(true);
						// This is also reached when the Unlocked key exists but IsOwned is still
						// false.
						Analytics.CustomEvent("Did not have enough money - Open The Coin Store");
					}
                }
			}
		}
	}

}
