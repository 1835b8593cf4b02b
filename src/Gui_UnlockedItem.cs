/*
 * Pop-up that announces items the balance can now afford. CheckPrices walks the sale list and
 * reloads each item's saved flag from PlayerPrefs. An affordable item not yet announced is
 * flagged, saved under its icon name, shown and made current, and the window opens fully opaque.
 * When several items qualify in one pass, the last one stays displayed, and every one of them is
 * flagged so later passes skip it.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UnityEngine.Analytics;

public class Gui_UnlockedItem : GuiWindow
{
    public Image image;
    public Item unlockedItem;
    [Header("Items For Sale")]
    public List<Item> items;



    public void CheckPrices()
    {
        foreach (var item in items)
        {
            // Reloading here lets flags saved in earlier sessions stop repeat announcements.
            item.Init();
            if (CurrencySystem.Instance.Balance >= item.cost && !item.checkedBefore)
            {
                Debug.Log("We can get the " + item.icon.name);
                item.checkedBefore = true;
                // Only the key's presence matters, because Init checks HasKey and not the stored
                // string.
                PlayerPrefs.SetString(item.icon.name + "CheckedBefore", "Gotya");
                image.sprite = item.icon;
                unlockedItem = item;
                Open(1);
                item.Init();
            }
        }
    }

    public void OpenStore()
    {
        //Send Analytics for Store Opened
        Analytics.CustomEvent("Opened Unlocked Screen");
        SceneManager.LoadScene("Store");
    }

    public void CloseWindow()
    {
        Close();
    }

    [System.Serializable]
    public class Item
    {
        public string title;
        public Sprite icon;
        public float cost;
        public bool checkedBefore;

        public void Init()
        {
            // Items whose icons share a name share one flag.
            checkedBefore = PlayerPrefs.HasKey(icon.name + "CheckedBefore");
        }
    }
}
