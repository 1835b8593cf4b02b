/*
 * Sets up the main menu according to whether the FirstTimePlayer preference exists. New players
 * have the store and more-games buttons hidden. Everyone sees the daily rewards window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class FirstTimePlayerController : MonoBehaviour
{
    public bool firstTimePlayer;
    public GameObject storeButton;
    public GameObject moreGamesButton;
    public GameObject dailyRewardsWindow;
    // Use this for initialization
    public void Start()
    {
        // The key is absent on a first run, so the flag is true then.
        firstTimePlayer = !PlayerPrefs.HasKey("FirstTimePlayer");

        if(firstTimePlayer)
        {
            storeButton.SetActive(false);
            moreGamesButton.SetActive(false);

        }

        dailyRewardsWindow.SetActive(true);
    }

    public void StartGame()
    {
        // Returning players load build index 1, while first-time players load the scene named "1".
        if(!firstTimePlayer)
        {
            SceneManager.LoadScene(1);
        }
        else
        {
            SceneManager.LoadScene("1");
        }
    }
}
