/*
 * Persists balance, per-level scores, level unlocks, a promo counter and an ad index in
 * PlayerPrefs, reached through a lazily found or created instance kept across scene loads.
 */
using UnityEngine;

public class SaveAndLoad : MonoBehaviour {

	public static SaveAndLoad _instance;

	public static SaveAndLoad Instance  
	{
		get
		{
			// Looks for an existing component first and only creates a new GameObject when none is
			// in the scene.
			if (_instance == null)
			{
				_instance = FindObjectOfType<SaveAndLoad>();

				if (_instance == null)
				{

					GameObject singletonGameObj = new GameObject("SaveAndLoad");

					_instance = singletonGameObj.AddComponent<SaveAndLoad>();

				}
			}
			return _instance;
		}
	}
		
	void Start ()
	{
		DontDestroyOnLoad (this);
	}

    public void SaveBalance(float currentBalance)
    {
        PlayerPrefs.SetFloat("Balance", currentBalance);
    }

    public float GetBalance()
    {
        return (PlayerPrefs.GetFloat("Balance", 0));
    }
		
	public void SaveScore(int levelNum, int par)
	{  
        PlayerPrefs.SetInt("course" + levelNum, par);
    }
	public void SaveScoreMax(int levelNum, int parMax)
	{  
        PlayerPrefs.SetInt("courseMax" + levelNum, parMax);
    }
	
	public int GetScoreForLevel(int levelNum)
	{
		// Levels never saved read as 0, the PlayerPrefs default.
		return PlayerPrefs.GetInt("course" + levelNum);
    }
	
	public int GetScoreMaxForLevel(int levelNum)
	{
		return PlayerPrefs.GetInt("courseMax" + levelNum);
    }


    public void SetLevelUnlocked(int index)
    {
        // Stores under the next number: index 2 sets Level3Unlocked.
        PlayerPrefs.SetInt("Level" + (index + 1) + "Unlocked", 1 );
    }

    public void SetCurrentPromoCount(int amount)
    {
        // Adds to the stored count, starting from 0 when absent: adding 3 then 2 gives 5.
        int temp = PlayerPrefs.GetInt("CurrentPromoCount");
        temp += amount;
        PlayerPrefs.SetInt("CurrentPromoCount", temp);
    }

    public void ResetPromoCount()
    {
        PlayerPrefs.SetInt("CurrentPromoCount", 0);
    }

    public void SaveAdIndex(int amount)
    {
        PlayerPrefs.SetInt("AdIndex", amount);
    }

    public int GetAdIndex()
    {
        return PlayerPrefs.GetInt("AdIndex");
    }
}
