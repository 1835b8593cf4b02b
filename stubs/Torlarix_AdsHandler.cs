// Stand-in for Torlarix_AdsHandler (the publisher's ad handler): shows nothing; it only keeps the ad
// index the game counts, and is kept across scenes.
using UnityEngine;

public class Torlarix_AdsHandler : MonoBehaviour
{
	public int SetAdIndex;

	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
	}
}
