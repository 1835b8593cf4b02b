/*
 * Shows a rating prompt over the game: while it is open the GameScript's child Canvas is hidden,
 * and answering restores that Canvas, unpauses and hides the prompt.
 */
using UnityEngine;

public class RateMe_ConnectingWithPlayers : MonoBehaviour {

	public GameScript gameScript;
	public int shown;
	// Use this for initialization
	public void Start () {
		// A stored refusal closes the prompt at once; rating does not store it, so the prompt
		// still appears on a later Start.
		if(PlayerPrefs.HasKey("SaidNo"))
		{
			Reset();
			return; 
		}
		
		gameScript = FindObjectOfType<GameScript>();
		gameScript.transform.Find ("Canvas").gameObject.SetActive (false);
		

	}

	public void AnalyticsTracking()
	{
		shown =1;
	}
	public void RateMe()
	{

		Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.identifier);
		//Disables rate Me window on the Button
		Reset();

	}

	public void No()
	{
		gameScript = FindObjectOfType<GameScript>();

		PlayerPrefs.SetInt("SaidNo",1);
		GameConfig.setPaused(false);
		gameScript.transform.Find ("Canvas").gameObject.SetActive (true);

		
		gameObject.SetActive(false);

	}

	public void Reset()
	{
		gameScript = FindObjectOfType<GameScript>();
		
		gameScript.transform.Find ("Canvas").gameObject.SetActive (true);
		GameConfig.setPaused(false);

		gameObject.SetActive(false);
 
 
	}
}
