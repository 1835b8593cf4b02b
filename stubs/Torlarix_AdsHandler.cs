// Stand-in for Torlarix_AdsHandler (the publisher's ad handler): shows nothing; it only keeps the ad
// index the game counts, and is kept across scenes.
using UnityEngine;

public class Torlarix_AdsHandler : MonoBehaviour
{
	public int SetAdIndex;
	static Torlarix_AdsHandler _instance;

	// The one in the scene, else a new one (as SaveAndLoad.Instance does).
	public static Torlarix_AdsHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<Torlarix_AdsHandler>();
				if (_instance == null)
					_instance = new GameObject("Torlarix_AdsHandler").AddComponent<Torlarix_AdsHandler>();
			}
			return _instance;
		}
	}

	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
	}
}
