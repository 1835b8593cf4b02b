/*
 * Runs one level. Awake spawns the chosen ball at the BallPosition marker, sets par to 6 and,
 * three seconds later, opens the play window and possibly the tutorial. BallScript adds strokes
 * here and calls Victory at the hole; Victory scores stars and coins, keeps the best star count,
 * shows the score window, may show the rate-me window, unlocks the level, sends an analytics
 * event, switches the camera and lowers the music. Rewarded ads add coins through result
 * callbacks, and nextScene picks the next build index from the scene's numeric name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System;
using UnityEngine.Advertisements;


public class GameScript : MonoBehaviour
{

    /// <summary>
    /// Taken from the Player-tagged object in Awake; end-of-level particles and clips are placed at
    /// its position.
    /// </summary>
    public BallScript m_ballScript;
    public int currentNumberOfStrokes;
    /// <summary>
    /// Set to 6 in Awake; the star thresholds are a third of it.
    /// </summary>
    int m_par;
    public Gui_UnlockedItem unlockedITemWindow;

    [Header("Sound References")]
    public AudioSource audioSource;
    [Header("Sound FX")]
    public GameObject crowdCheers;
    public GameObject fireWorks;
    public GameObject confettiTrickle;
    public GameObject confettiPop;

    [Header("End Game Particles")]
    public GameObject threeStarsParticles;
    public GameObject twoStarsParticles;
    public GameObject oneStarParticles;
    public GameObject aimer;

    const int MaxStars = 3;
    public Text currencyLabel;
    public GameObject rewardedVideoButton;
    public Text currencyAwardedGUI;
    public Image currencyAwardedImage;
    /// <summary>
    /// Coins given by the last CalculateStars; the double-currency ad adds this amount once more.
    /// </summary>
    int currencyAwarded;
    public List<GameObject> balls;
    public GameObject selectedBall;
    int numberOfLevelsForRateMe;
    bool hasShownRateMe;
    int maxNumberOfLevelsForRateMe = 5;
    public GameObject rateMeWindow;
    public bool shownTutorial;
    public GameObject loadingscreen;
    public GameObject tutorialScreen;
    AsyncOperation ao;
    GameObject m_scoreStateGO;
    int starsForLevel;
    public void DisableLoadingScreen()
    {
       GuiManager.Instance.OpenPlayWindow();
    }
    public int getParAtHole(int par)
    {
        return m_par;
    }

    void SelectBall()
    {
        // Matches names against the saved CurrentBall; with no match selectedBall keeps its
        // Inspector value, and with several the last one wins.
        foreach (GameObject ball in balls)
        {
            if (ball.name == PlayerPrefs.GetString("CurrentBall"))
            {
                selectedBall = ball;
                Debug.Log("Selkected ball is :: " + selectedBall.name);
            }
        }
     }
   

    public void Awake()
    {    if (!PlayerPrefs.HasKey("CurrentBall"))
        {
            // Only a first run lacks the key, so a ball chosen earlier is never overwritten.
            PlayerPrefs.SetString("CurrentBall", "ball_001_GOLFBALL");//GETS THE STANDARD GOLF BALL
      }
        SelectBall(); //GET BALL AFTER OPTIONS TO UPDATE IF THE PLAYER HAS CHANGED IT

        // Needs a BallPosition-tagged object and a selected ball, or the spawn fails; the ball
        // also takes the marker's rotation.
        var ball = Instantiate(selectedBall, GameObject.FindGameObjectWithTag("BallPosition").transform.position, Quaternion.identity);//SPAWN THE BALL
        ball.transform.rotation = GameObject.FindGameObjectWithTag("BallPosition").transform.rotation;
        m_par = 6;
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        if (go) // IF THERE IS A PLAYER WITH THE TAG........ GET THE SCRIPT ON IT AND PUT IT INTO THE BALL SCRIPT
        {
            m_ballScript = go.GetComponent<BallScript>();
        }
        StartCoroutine(WaitToDisableLoadingScreen());//DISABLE THE LOADING SCREEN AND SHOW THE PLAY SCREEN

        audioSource = GetComponent<AudioSource>();
        //MORE AUDIO SETTINGS
        SetGameMusicVolume(1.0f);
      
    }
    public void LoadStore()
    {
        PlayerPrefs.SetString("LastScene", "LevelSelection(Original)");
        SceneManager.LoadScene("Store");
    }
    public void Start()
    {
        // InitState's Start writes this field from a different key, so the value left depends on
        // which Start runs last; the tutorial check three seconds after Awake reads it.
        shownTutorial = PlayerPrefs.HasKey("FirstTimePlayer");
        if (FindObjectOfType<Torlarix_AdsHandler>() != null)
        {
            // Incremented once per level load, when that handler exists in the scene.
            FindObjectOfType<Torlarix_AdsHandler>().SetAdIndex++;
        }
    }
    public IEnumerator WaitToDisableLoadingScreen()
    {
        yield return new WaitForSeconds(3);
        GuiManager.Instance.OpenPlayWindow();
        if(!shownTutorial)
        {
            GuiManager.Instance.OpenTutorialWindow();
        }
    }

    public void StartRewardVideoForDoubleCurrency()
    {
        ShowOptions sho = new ShowOptions();
        sho.resultCallback = AdCallbackhandlerForDouble;
        // When no ad is ready the reward button is hidden instead of showing an ad.
        if (Advertisement.IsReady("doubleCurrency"))
        {
            Advertisement.Show("doubleCurrency", sho);
        }
        else { rewardedVideoButton.SetActive(false); }
    }
    // Implement a function for acting depending on the chosen option.
    void AdCallbackhandlerForDouble(ShowResult result)
    {
        switch (result)
        {

            // Only a finished ad rewards; skipped or failed results change nothing.
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                // Adds the level's award a second time, so the coins earned double.
                CurrencySystem.Instance.AddMoney(currencyAwarded);
                currencyLabel.text = CurrencySystem.Instance.Balance.ToString();
                break;
            default:
                break;
            
        }
    }

    public void StartRewardVideoFor25Coins()
    {
        ShowOptions sho = new ShowOptions();
        sho.resultCallback = AdCallbackhandlerFor25;
        if (Advertisement.IsReady("25coins"))
        {
            Advertisement.Show("25coins", sho);
        }
        else { rewardedVideoButton.SetActive(false); }
    }
    // Implement a function for acting depending on the chosen option.
    void AdCallbackhandlerFor25(ShowResult result)
    {
        switch (result)
        {

            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                // The label is refreshed after adding, so it shows the new balance.
                CurrencySystem.Instance.AddMoney(25f);
                currencyLabel.text = CurrencySystem.Instance.Balance.ToString();
                break;
            default:
                break;
        }
    }
    public bool canAward;

    void CalculateStars()
    {
        canAward = true;
        // Marks the level completed under a key built from the scene name.
        PlayerPrefs.SetInt("Level" + SceneManager.GetActiveScene().name + "CompletedBefore", 1);
        // Integer division: with par 6, hold is 2, so up to 2 strokes give 3 stars and 50 coins, 3
        // or 4 give 2 stars and 25, and 5 or more give 1 star and 10.
        int hold = m_par / 3;
       
        if (canAward)
        {
            if (currentNumberOfStrokes <= hold )
            {
                Debug.LogError("ADDING MONEY");
                starsForLevel = MaxStars;
                currencyAwarded = 50;
                CurrencySystem.Instance.AddMoney(currencyAwarded);
                CreateEndLevelEffect(threeStarsParticles);
                PlayClip(fireWorks, m_ballScript.transform.position);
            }
            else if (currentNumberOfStrokes > hold && currentNumberOfStrokes <= hold*2)
            {
                starsForLevel = 2;
                currencyAwarded = 25;
                CurrencySystem.Instance.AddMoney(currencyAwarded);
                CreateEndLevelEffect(twoStarsParticles);
                PlayClip(confettiTrickle, m_ballScript.transform.position);
            }
            else
            {
                starsForLevel = 1;
                currencyAwarded = 10;
                CurrencySystem.Instance.AddMoney(currencyAwarded);
                CreateEndLevelEffect(oneStarParticles);
                PlayClip(confettiPop, m_ballScript.transform.position);
            }

        }
        if (canAward)
        {
            currencyAwardedGUI.text = "You've earned " + currencyAwarded + " coins!";
        }
        else
        {
          currencyAwardedGUI.gameObject.SetActive(false);
            currencyAwardedImage.gameObject.SetActive(false);
            rewardedVideoButton.gameObject.SetActive(true);
        }
        // Saved before the score window opens with the same star count.
        SaveLevelComplete();
        currencyLabel.text = CurrencySystem.Instance.Balance.ToString();
        Debug.Log("Moves Allowed " + m_par + "Star Value " + hold + "Current Strokes " + currentNumberOfStrokes + "Stars For Level : " + starsForLevel);
        GuiManager.Instance.OpenScoreWindow(starsForLevel);
        // Prices are checked only once the FirstTimePlayer key exists.
        if (PlayerPrefs.HasKey("FirstTimePlayer"))
        {
            unlockedITemWindow.CheckPrices();
        }
    }

    public void CreateEndLevelEffect(GameObject particle)
    {
       Instantiate(particle, m_ballScript.transform.position,Quaternion.identity);
    }

    void SaveLevelComplete()
    {
        // A missing key reads as 0, so the first win always saves; later wins save only a higher
        // count.
        int prevStars = PlayerPrefs.GetInt("Level" + SceneManager.GetActiveScene().name + "Stars");
        if(starsForLevel > prevStars)
        {
            Debug.Log("Stars For Level : " + starsForLevel + " ----------Previous Stars " + PlayerPrefs.GetInt("Level" + SceneManager.GetActiveScene().name + "Stars"));
            PlayerPrefs.SetInt("Level" + SceneManager.GetActiveScene().name + "Stars",starsForLevel);
        }   
    }

    public IEnumerator ShowLoadingScreen()
    {
        yield return new WaitForSeconds(3);
        DisableLoadingScreen();
    }
    public void nextScene()
    {
        // A scene whose name is not a number, such as a bonus level, returns to build index 1.
        int level;
        if(!int.TryParse(SceneManager.GetActiveScene().name, out level) || SceneManager.GetActiveScene().name.Contains("Bonus"))
        {
            SceneManager.LoadScene(1);
        }
        else if (level == 18)
        {
            SceneManager.LoadScene(1);
        }
        else if (level == 30)
        {
            SceneManager.LoadScene(level + 3);
        }
        else if (level == 42)
        {
            SceneManager.LoadScene(1);
        }
        else
        {
            // The next level is the scene number plus 3; scene 7 loads build index 10, while 18
            // and 42 return to index 1.
            SceneManager.LoadScene(level + 3);
        }
    }
    public void Victory()
    {
        Debug.LogError("VISTORY");
        // Stars and coins are settled before the rate-me window may appear.
        CalculateStars();
        ShowShowRateMe();
        int level;
        // The unlock uses the number parsed from the scene name; a scene whose name is not a number
        // unlocks none.
        if (int.TryParse(SceneManager.GetActiveScene().name, out level))
            SaveAndLoad.Instance.SetLevelUnlocked(level);
        string eventName = "Levels Complete";
        Analytics.CustomEvent(eventName, new Dictionary<string, object>
        {
                {"Level " + SceneManager.GetActiveScene().name, 1}
        });
   
        SaveAndLoad.Instance.SetCurrentPromoCount(1);
        FindObjectOfType<bl_CameraOrbit>().LevelCompleteCamSettings();
        PlayClip(crowdCheers, this.transform.position);
        SetGameMusicVolume(0.5f);

    }

    /// <summary>
    /// Returns 0 if either argument is 0, 3 when parScore is at most parMax, 2 at exactly one over,
    /// else 1; (5, 4) gives 2.
    /// </summary>
    int CalculateStars(int parScore, int parMax)
    {
        if (parScore == 0 || parMax == 0)
        {
            return 0;
        }

        if (parScore <= parMax)
        {
            return MaxStars;
        }

        if (parScore == parMax + 1)
        {
            return 2;
        }

        return 1;
    }
    /// <summary>
    /// Shown at most once ever, on the fifth victory; the counter is saved, so wins on every level
    /// count.
    /// </summary>
    public void ShowShowRateMe()
    {
        if (PlayerPrefs.GetInt("HasShownRateMe") > 0)
        {
            return;
        }
        // The saved count grows by one per victory, so the fifth win across all levels reaches the
        // limit of 5.
        numberOfLevelsForRateMe = PlayerPrefs.GetInt("NumberOfLevelsForRateMe") + 1;
        PlayerPrefs.SetInt("NumberOfLevelsForRateMe", numberOfLevelsForRateMe);
        if (numberOfLevelsForRateMe >= maxNumberOfLevelsForRateMe)
        {
            PlayerPrefs.SetInt("HasShownRateMe", 1);
            // The game is paused while the rate-me window is open.
            GameConfig.setPaused(true);
            rateMeWindow.SetActive(true);
        }
    }


    public int GetCurrentLevelIndex()
    {
        return Application.loadedLevel;
    }

    IEnumerator LoadNextLevel(string levelToLoad)
    {

        AsyncOperation async = SceneManager.LoadSceneAsync(levelToLoad);
        // Activation is held back; Unity reports progress stopping at 0.9 while it waits, so the
        // check below lets the scene finish once past 0.899.
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            if (async.progress <= 0.899f)
            {
                Debug.Log(async.progress);
                // The loading screen is turned on once and left on until the new scene replaces
                // this one.
                if (!loadingscreen.activeSelf)
                {
                    loadingscreen.SetActive(true);
                }


            }

            else
            {
                async.allowSceneActivation = true;
            }

            yield return null;
        }
    }

    public void SetGameMusicVolume(float volume)
    {
        // Needs an AudioVolume in the scene; 1 is set at Awake and 0.5 at Victory.
        FindObjectOfType<AudioVolume>().volScalar = volume;
    }

    public void PlayClip(GameObject go, Vector3 pos)
    {
        Instantiate(go, pos, Quaternion.identity);
    }
}
