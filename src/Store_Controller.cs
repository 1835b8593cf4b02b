using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The store's tabs (each holds a ShopSelection): one is open at a time.
/// </summary>
public class Store_Controller : MonoBehaviour
{
	public List<GameObject> tabs;

	void Start ()
	{
		OpenTab(tabs[0]);
	}

	public void OpenTab (GameObject tab)
	{
		// Disable every tab first, so a re-opened tab does not get its buttons twice.
		foreach (GameObject t in tabs)
		{
			t.GetComponent<ShopSelection>().Disable();
			if (t != tab)
			{
				t.SetActive(false);
			}
		}
		tab.SetActive(true);
		tab.GetComponent<ShopSelection>().Init();
	}

	public void OpenRewardVideo ()
	{
		FindObjectOfType<RewardVideo>().ShowRewardVideo();
	}

	// Back to the scene that opened the store (GameScript.LoadStore saves it); level selection when none is saved.
	public void Back ()
	{
		SceneManager.LoadScene(PlayerPrefs.GetString("LastScene", "LevelSelection(Original)"));
	}
}
