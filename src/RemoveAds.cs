/*
 * Forwards a button press to the scene's Purchaser to start the remove-ads purchase.
 */
using UnityEngine;

public class RemoveAds : MonoBehaviour
{

    public Purchaser purchaser;

    // Use this for initialization
    void Start ()
    {
        purchaser = FindObjectOfType<Purchaser>();	
	}
	
    public void BuyAdsRemoved()
    {
        purchaser.BuyUnlockAds();
    }
}
