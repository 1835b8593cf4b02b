/*
 * Button handlers for the coin store. Each one forwards a coin-pack purchase to a Purchaser and
 * sends a custom analytics event named after the pack. Start fills the purchaser field, so the
 * handlers depend on Start having run first.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using UnityEngine.Analytics;

public class CoinStore : MonoBehaviour
{
    public void Start()
    {
        // This replaces any Purchaser set in the inspector, and it leaves the field null when no
        // active Purchaser is in the scene.
        purchaser = FindObjectOfType<Purchaser>();
    }
    
    public Purchaser purchaser;

    public void Buy250Coins()
    {
        purchaser.Buy250Coins();

        string eventName = "Attempted Coins Purchase";
        // The payload maps the pack's label to 1, so each click reports a single attempt for that
        // pack.
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("250 Coins", 1);
        Analytics.CustomEvent(eventName, eventData);
    }

    public void Buy1000Coins()
    {
        string eventName = "Attempted Coins Purchase";
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("1000 Coins", 1);
        Analytics.CustomEvent(eventName, eventData);
        
        
        purchaser.Buy1000Coins();
        
       

    }

    public void Buy2500Coins()
    {

        string eventName = "Attepmted Coins Purchase";
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("2500", 1);
        Analytics.CustomEvent(eventName, eventData);
        

        //Buy Coins
        purchaser.Buy2500Coins();
        

    }


}
