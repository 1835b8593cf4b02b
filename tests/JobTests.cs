/*
 * These tests play the game's main jobs end to end, one per test. Each test restarts the game with
 * Play.Start and drives it with text commands through Play.Do: loads, waits, taps, key presses,
 * collisions and calls on named objects. It then reads scene objects, PlayerPrefs, host logs and
 * analytics, and ends with Play.NoErrors, so an exception any game script threw also fails the
 * test. The helpers at the top wrap the common sequences (open level 1, putt, hole the ball, read
 * the shop buttons), and the tests depend on the host's shared static state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs, one test each, played through the example's host.</summary>
public class JobTests
{
    /// <summary>
    /// The clone name the tests expect for the ball a level spawns when no other ball is saved;
    /// StartLevel shows that a saved CurrentBall replaces it.
    /// </summary>
    const string Ball = "ball_001_GOLFBALL(Clone)";
    /// <summary>
    /// The asserts compare this with plain level numbers such as "2" and with named scenes such as
    /// "Menu" and "Store".
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden.
    /// </summary>
    static bool Active(string name) => Play.Obj(name).activeInHierarchy;
    static float Balance => PlayerPrefs.GetFloat("Balance");
    /// <summary>
    /// Waits 3 s because StartLevel shows the opening window switch happens between 2.9 s and 3.1
    /// s; by default the player is marked as returning so no first-time flow interferes.
    /// </summary>
    static void Level(bool returning = true) { Play.Start(returning); Play.Do("load 1", "wait 3"); }
    /// <summary>
    /// Holds the power bar for the given number of seconds before releasing it; AimAndPutt expects
    /// a 0.9 s hold to log a full-power hit.
    /// </summary>
    static void Putt(string seconds) => Play.Do("PowerBar PressShot", "wait " + seconds, "PowerBar ReleaseShot");
    /// <summary>
    /// Each call fakes one holed ball in the current scene without reloading, which is how
    /// RatingPrompt counts several wins in one level.
    /// </summary>
    static void Wins(int n) { for (int i = 0; i < n; i++) Play.Do("collide " + Ball + " Hole"); }
    static Transform[] Items() => Play.ItemButtons().Select(g => g.transform).ToArray();
    /// <summary>
    /// Indexes here are 0-based, while tap commands are 1-based: "tap ItemButton(Clone) 1" is
    /// checked through Equipped(0).
    /// </summary>
    static string[] Prices() => Items().Select(t => t.Find("Price").GetComponent<Text>().text).ToArray();
    static bool Equipped(int i) => Items()[i].Find("EquipedText").gameObject.activeSelf;

    [Fact] // The saved ball at the tee, Play after 3 s for a player who skipped the tutorial, Tutorial for a first-time one.
    public void StartLevel()
    {
        // Marks the player as returning first; the two keys below are set before the load so that
        // the level reads them as it opens.
        Play.Start(true);
        PlayerPrefs.SetString("CurrentBall", "ball_002_TENNISBALL");
        PlayerPrefs.SetInt("ShownTutorial", 1);
        // Stops 0.1 s short of the window switch, so Play must still be hidden at this point and
        // shown 0.2 s later.
        Play.Do("load 1", "wait 2.9");
        Assert.Equal(Play.Obj("BallPosition").transform.position, Play.Obj("ball_002_TENNISBALL(Clone)").transform.position);
        // Only the saved ball is spawned; the golf ball must not exist alongside it.
        Assert.DoesNotContain(EngineHost.SceneObjects, g => g.name == Ball);
        Assert.Equal(0, Play.Alpha("Play"));
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Alpha("Play"));
        Assert.Equal(0, Play.Alpha("Tutorial"));
        Play.NoErrors();
        // A fresh Play.Start clears the saved keys, so ShownTutorial is gone and this first-time
        // run must open Tutorial instead of Play.
        Level(false);
        Assert.Equal(1, Play.Alpha("Tutorial"));
        Play.NoErrors();
    }

    [Fact]
    public void AimAndPutt()
    {
        Level();
        Play.Do("drag 10");
        var ball = Play.Obj(Ball).transform;
        Assert.Equal(50, Play.Obj("Camera").transform.eulerAngles.y, 1);
        Assert.Equal(50, ball.eulerAngles.y, 1);
        Putt("0.9");
        Assert.Equal(1, Play.Get<GameScript>("GameScript").currentNumberOfStrokes);
        Assert.True(Play.Logged("PlayOneShot FullPowerHit"));
        // The trail stays hidden while the ball rolls and must be visible again once the ball has
        // stopped.
        Assert.False(Active("Trail"));
        Play.Do("wait 1");
        // atan2(x, z) of the position is the heading from the world origin, taken here as the tee,
        // so the ball must travel along the 50 degree aim.
        Assert.Equal(50, Math.Atan2(ball.position.x, ball.position.z) * 180 / Math.PI, 1);
        var body = Play.Get<Rigidbody>(Ball);
        Assert.InRange(body.velocity.magnitude, 1, 15);
        Play.Do("wait 5");
        // Six seconds after the putt the ball must have been stopped: made kinematic with its
        // velocity zeroed.
        Assert.True(body.isKinematic);
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.True(Active("Trail"));
        Play.NoErrors();
    }

    [Fact] // Water puts the ball back where the second putt started, not at the tee.
    public void OutOfBounds()
    {
        Level();
        Putt("0.5");
        // Waits for the first half-power putt to stop, so `from` is where the second putt starts.
        Play.Do("wait 4");
        var from = Play.Obj(Ball).transform.position;
        // A non-zero position proves `from` is not the tee, so the water check below can tell the
        // two apart.
        Assert.NotEqual(Vector3.zero, from);
        Putt("0.5");
        Play.Do("wait 0.5");
        Assert.NotEqual(from, Play.Obj(Ball).transform.position);
        // After the water hit the ball must be back at `from`, not at the tee, and frozen.
        Play.Do("collide Water " + Ball);
        Assert.Equal(from, Play.Obj(Ball).transform.position);
        Assert.True(Play.Get<Rigidbody>(Ball).isKinematic);
        Play.NoErrors();
    }

    [Fact] // Three strokes: two stars, 25 coins; the best stars kept; the 250-coin ball notice at exactly 250.
    public void HoleOut()
    {
        Level();
        // A balance of 225 plus the 25 coins for three strokes lands exactly on 250, the price of
        // the tennis ball, which triggers the UnlockedItem notice.
        PlayerPrefs.SetFloat("Balance", 225);
        // A stored best of 3 stars must survive this 2-star result.
        PlayerPrefs.SetInt("Level1Stars", 3);
        Play.Get<GameScript>("GameScript").currentNumberOfStrokes = 3;
        // Captured so the test can show the camera moving by itself after the win, as the orbit's
        // level-complete mode makes it turn each frame.
        var yaw = Play.Obj("Camera").transform.eulerAngles.y;
        Wins(1);
        Play.Do("wait 1");
        Assert.Equal(1, Play.Alpha("Score"));
        Assert.True(Active("Star2"));
        Assert.False(Active("Star3"));
        Assert.Equal("You've earned 25 coins!", Play.Text("Earned"));
        Assert.Equal(250, Balance);
        Assert.Equal("250", Play.Text("Coins"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level1Stars"));
        // Holing level 1 unlocks level 2.
        Assert.Equal(1, PlayerPrefs.GetInt("Level2Unlocked"));
        // NextButton is still hidden 1 s after the win and must show by 4 s.
        Assert.False(Active("NextButton"));
        Assert.Equal(0.5f, Play.Get<AudioSource>("Music").volume);
        Assert.NotEqual(yaw, Play.Obj("Camera").transform.eulerAngles.y);
        Assert.Equal(1, Play.Alpha("UnlockedItem"));
        Assert.Equal("ball_002_TENNISBALL", Play.Obj("UnlockedItem").transform.Find("Icon").GetComponent<Image>().sprite.name);
        Play.Do("wait 3");
        // A returning player gets the Next and Shop buttons and no FirstTimePanel.
        Assert.True(Active("NextButton") && Active("ShopButton"));
        Assert.False(Active("FirstTimePanel"));
        Play.NoErrors();
        // A first-time player's win instead ends with FirstTimePanel and neither Next nor Retry.
        Level(false);
        Wins(1);
        Play.Do("wait 5");
        Assert.True(Active("FirstTimePanel"));
        Assert.False(Active("NextButton") || Active("RetryButton"));
        Play.NoErrors();
    }

    [Fact]
    public void MoveOn()
    {
        // A new player's StartGame goes straight to level 1; after the free pick made below it
        // goes to level selection instead.
        Play.Start();
        Play.Do("Menu StartGame", "wait 3");
        Assert.Equal("1", Scene);
        Play.Do("GameScript nextScene");
        Assert.Equal("2", Scene);
        var game = Play.Get<GameScript>("GameScript");
        // Retry reloads the same scene, so the old GameScript is destroyed and compares as false.
        Play.Do("tap RetryButton");
        Assert.Equal("2", Scene);
        Assert.False(game);
        // The first-time path: win, open the store from FirstTimePanel, take item 3 free, then
        // Back, which lands on level selection.
        Play.Do("wait 3", "collide " + Ball + " Hole", "wait 5", "FirstTimePanel LoadStore", "tap ItemButton(Clone) 3", "Store Back");
        Assert.Equal("LevelSelection(Original)", Scene);
        Play.Do("LevelSelection Back");
        Assert.Equal("Menu", Scene);
        // The store's Back leads to level selection even when the store was opened from the menu.
        Play.Do("tap StoreButton");
        Assert.Equal("Store", Scene);
        Play.Do("Store Back");
        Assert.Equal("LevelSelection(Original)", Scene);
        // The earlier free pick has marked the player, so StartGame now opens level selection
        // rather than level 1.
        Play.Do("load Menu", "Menu StartGame");
        Assert.Equal("LevelSelection(Original)", Scene);
        Play.NoErrors();
    }

    [Fact]
    public void Windows()
    {
        Level(false);
        var names = new[] { "Play", "Pause", "Loading", "Tutorial" };
        // Opening one window by its full name must leave exactly one window visible: the sum of
        // the four alphas is 1, so opening a window hides the Tutorial this first-time player
        // started with.
        foreach (var w in names)
        {
            Play.Do("GuiManager OpenWindow " + w);
            Assert.Equal(1, Play.Alpha(w));
            Assert.Equal(1, names.Sum(Play.Alpha));
            Play.Do("GuiManager CloseWindow " + w);
            Assert.Equal(0, Play.Alpha(w));
        }
        // SkipTutorial saves ShownTutorial, so the reload opens Play instead of Tutorial.
        Play.Do("Tutorial SkipTutorial", "load 1", "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("ShownTutorial"));
        Assert.Equal(1, Play.Alpha("Play"));
        Assert.Equal(0, Play.Alpha("Tutorial"));
        Play.Do("Pause QuitGame");
        // QuitGame only sets the host's quit flag, which the test reads.
        Assert.True(EngineHost.QuitRequested);
        Play.NoErrors();
    }

    [Fact] // A won hole's coins are saved; the menu's label shows them as it opens, the store's follows a purchase.
    public void Coins()
    {
        Level();
        // No strokes were counted before Wins, which earns 50 coins here, bringing 200 to 250; the
        // menu label must read the saved value as it opens.
        PlayerPrefs.SetFloat("Balance", 200);
        Wins(1);
        Play.Do("load Menu");
        Assert.Equal("250", Play.Text("Coins"));
        // Item 2 costs 250, so buying it leaves 0, and the store label must update after the
        // purchase.
        Play.Do("load Store", "tap ItemButton(Clone) 2", "InfoWindow Buy");
        Assert.Equal("0", Play.Text("Coins"));
        Assert.Equal(0, Balance);
        Play.NoErrors();
    }

    [Fact]
    public void RewardVideos()
    {
        Level();
        Wins(1);
        // The 50 coins from the win are doubled by the reward button to 100; the 25-coin video
        // then brings the total to 125.
        Play.Do("wait 4", "tap RewardButton");
        Assert.Equal(100, Balance);
        Assert.Equal("100", Play.Text("Coins"));
        Play.Do("GameScript StartRewardVideoFor25Coins");
        Assert.Equal(125, Balance);
        // Once the doubleCurrency placement reports not ready, tapping the button hides it and
        // grants nothing.
        AdsStandIn.MakeNotReady("doubleCurrency");
        Play.Do("tap RewardButton");
        Assert.False(Active("RewardButton"));
        Assert.Equal(125, Balance);
        Play.NoErrors();
        // A restarted, first-time player's free pick in the store must play the rewardedVideo
        // placement to the end, as the log shows.
        Play.Start();
        Play.Do("load Store", "tap ItemButton(Clone) 2");
        Assert.True(Play.Logged("rewardedVideo shown, Finished"));
        Play.NoErrors();
    }

    [Fact]
    public void RatingPrompt()
    {
        Level();
        // Four wins in level 1 give no prompt; the fifth, in level 2, does, so the count survives
        // a scene load.
        Wins(4);
        Assert.False(Active("RateMe"));
        Play.Do("load 2");
        Wins(1);
        Assert.True(Active("RateMe"));
        // While the prompt shows, the game is paused at time scale 0 and the main canvas is
        // hidden.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Active("Canvas"));
        Play.Do("RateMe No");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("SaidNo"));
        Assert.False(Active("RateMe"));
        Assert.True(Active("Canvas"));
        Play.NoErrors();
        // After a restart the count starts over: five wins reopen the prompt, and accepting it
        // opens the store page and resumes time.
        Level();
        Wins(5);
        Play.Do("RateMe RateMe");
        Assert.True(Play.Logged("OpenURL https://play.google.com/store/apps/details?id=com.sportier.minigolf"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("RateMe"));
        Play.NoErrors();
    }

    [Fact]
    public void Shop()
    {
        Play.Start();
        Play.Do("load Store");
        // A first-time player sees every ball as FREE; taking item 3 equips it, marks the player
        // and the ball as unlocked, and leaves the balance at 0.
        Assert.All(Prices(), p => Assert.Equal("FREE", p));
        Play.Do("tap ItemButton(Clone) 3");
        Assert.Equal("ball_003_BASKETBALL", PlayerPrefs.GetString("CurrentBall"));
        Assert.True(PlayerPrefs.HasKey("FirstTimePlayer") && PlayerPrefs.HasKey("ball_003_BASKETBALLUnlocked"));
        Assert.Equal(0, Balance);
        Play.NoErrors();
        Play.Start(true);
        PlayerPrefs.SetFloat("Balance", 300);
        Play.Do("load Store");
        // A returning player sees the real prices: coin prices for items 2 and 3, store prices for
        // items 4 and 5.
        Assert.Equal(new[] { "FREE", "250", "1000", "$0.99", "$0.99" }, Prices());
        Play.Do("tap ItemButton(Clone) 1");
        Assert.Equal("ball_001_GOLFBALL", PlayerPrefs.GetString("CurrentBall"));
        Assert.True(Equipped(0));
        // Item 3 costs 1000 against a balance of 300, so NotEnoughCoins opens instead of the info
        // panel.
        Play.Do("tap ItemButton(Clone) 3");
        Assert.True(Active("NotEnoughCoins"));
        Play.Do("tap ItemButton(Clone) 2");
        Assert.Equal("ball_002_TENNISBALL", Play.Text("Title"));
        // 300 − 250 = 50; the bought ball is equipped and the Equipped label moves from item 1 to
        // item 2.
        Play.Do("InfoWindow Buy");
        Assert.Equal(50, Balance);
        Assert.Equal("ball_002_TENNISBALL", PlayerPrefs.GetString("CurrentBall"));
        Assert.True(Equipped(1) && !Equipped(0));
        Assert.False(Active("InfoPanel"));
        Assert.Equal(5, Items().Length);
        // The Q key unlocks ball_040 only in a debug build; the first press must do nothing.
        Play.Do("key Q");
        Assert.False(PlayerPrefs.HasKey("ball_040_TURDUnlocked"));
        Debug.isDebugBuild = true;
        Play.Do("key Q");
        Assert.True(PlayerPrefs.HasKey("ball_040_TURDUnlocked"));
        Play.NoErrors();
    }

    [Fact] // Unpaid grants nothing; approved coins, remove ads and a ball are granted; the last two restored on iPhone.
    public void InAppPurchases()
    {
        Play.Start(true);
        Play.Do("load Store", "CoinStore Buy1000Coins");
        Assert.True(Play.Logged("OnPurchaseFailed"));
        Assert.Equal(0, Balance);
        StoreStandIn.ApproveNextPurchase();
        Play.Do("CoinStore Buy1000Coins");
        Assert.Equal(1000, Balance);
        Assert.Equal("1000", Play.Text("Coins"));
        // This approval is used up by BuyAdsRemoved, so the ball purchase right after it is
        // declined and the ball stays locked.
        StoreStandIn.ApproveNextPurchase();
        Play.Do("RemoveAds BuyAdsRemoved");
        Play.Do("tap ItemButton(Clone) 4", "InfoWindow Buy");
        Assert.False(PlayerPrefs.HasKey("ball_039_MURICABALLUnlocked"));
        StoreStandIn.ApproveNextPurchase();
        Play.Do("InfoWindow Buy");
        Assert.True(PlayerPrefs.HasKey("ball_039_MURICABALLUnlocked"));
        Assert.Equal("ball_039_MURICABALL", PlayerPrefs.GetString("CurrentBall"));
        Assert.False(Active("InfoPanel"));
        Assert.Equal(1000, Balance);
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Play.Do("Purchaser RestorePurchases");
        Assert.Equal(1, PlayerPrefs.GetInt("AdsRemoved"));
        Assert.True(PlayerPrefs.HasKey("ball_039_MURICABALLUnlocked"));
        Assert.Equal(0, Balance);
        Play.NoErrors();
    }

    [Fact]
    public void StorePrices()
    {
        Play.Start(true);
        Play.Do("load Store");
        Assert.Equal(new[] { "$0.99", "$2.99", "$4.99", "$1.99" },
            new[] { "Price250Coins", "Price1000Coins", "Price2500Coins", "PriceRemoveAds" }.Select(Play.Text));
        Play.NoErrors();
    }

    [Fact] // Each menu load makes the publisher objects only if missing; each level load counts the ad index once.
    public void PublisherObjects()
    {
        Play.Start();
        // Two menu loads must still leave one of each publisher object, and no ZenmerexCreator
        // object.
        Play.Do("load Menu", "load Menu");
        foreach (var n in new[] { "Handlers(Clone)", "ZenmerexGames_banner(Clone)", "ZenmerexGames_ha(Clone)" })
            Assert.Single(EngineHost.SceneObjects, g => g.name == n);
        Assert.DoesNotContain(EngineHost.SceneObjects, g => g.name == "ZenmerexCreator");
        // Each level load adds one to the handler's ad index: 1 after level 1, 2 after level 2, on
        // the same object that survives the loads.
        Play.Do("load 1");
        Assert.Equal(1, Play.Get<Torlarix_AdsHandler>("Handlers(Clone)").SetAdIndex);
        Play.Do("load 2");
        Assert.Equal(2, Play.Get<Torlarix_AdsHandler>("Handlers(Clone)").SetAdIndex);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Torlarix_AdsHandler>());
        Play.NoErrors();
    }

    [Fact] // Scores, ad index and the promo count (one per completed level) survive scene loads.
    public void Saves()
    {
        Level();
        Wins(1);
        // One completed level gives a promo count of 1; the second win below raises it to 2.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentPromoCount"));
        var saves = SaveAndLoad.Instance;
        saves.SaveScore(1, 2);
        saves.SaveScoreMax(1, 6);
        saves.SaveAdIndex(7);
        // The later win in level 1 must leave the scores saved here as they were.
        Play.Do("load 1", "wait 2");
        Wins(1);
        Play.Do("load Menu");
        // The same SaveAndLoad instance survives the loads and is not destroyed, so it compares as
        // true.
        Assert.Same(saves, SaveAndLoad.Instance);
        Assert.True(saves);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentPromoCount"));
        Assert.Equal(2, saves.GetScoreForLevel(1));
        Assert.Equal(6, saves.GetScoreMaxForLevel(1));
        Assert.Equal(7, saves.GetAdIndex());
        saves.ResetPromoCount();
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentPromoCount"));
        Play.NoErrors();
    }

    [Fact]
    public void Decor()
    {
        Level();
        var flag = Play.Obj("Flag(Clone)").transform;
        // The flag is spawned as a child of Hole, at Hole's position.
        Assert.Equal("Hole", flag.parent.name);
        Assert.Equal(Play.Obj("Hole").transform.position, flag.position);
        var sprite = Play.Get<Image>("Waterfall").sprite.name;
        var swarm = Play.Obj("Swarm").transform.eulerAngles;
        var gem = Play.Obj("Gem").transform.eulerAngles;
        // Within 0.1 s the waterfall must change its sprite, and the swarm and the gem must turn.
        Play.Do("wait 0.1");
        Assert.NotEqual(sprite, Play.Get<Image>("Waterfall").sprite.name);
        Assert.NotEqual(swarm, Play.Obj("Swarm").transform.eulerAngles);
        Assert.NotEqual(gem, Play.Obj("Gem").transform.eulerAngles);
        // The T key takes screenshots of the props; the log must hold the capture call and a .png
        // named after each prop clone.
        Play.Do("key T", "wait 5");
        Assert.True(Play.Logged("CaptureScreenshot") && Play.Logged("Prop_Tree(Clone).png") && Play.Logged("Prop_Windmill(Clone).png"));
        Play.NoErrors();
    }

    [Fact] // Safe with no subscriber; with the game's own handlers they switch windows and load the next level.
    public void EventHubs()
    {
        Level();
        // With no subscriber these calls must do nothing and throw nothing, so the Pause window
        // stays closed.
        GameManager.enterState("Pause");
        GameManager.nextScene();
        BallManager.enterState("Pause");
        Assert.Equal(0, Play.Alpha("Pause"));
        // Once subscribed, GameManager's state event opens the named window, BallManager's closes
        // it, and nextScene loads level 2 a frame later.
        GameManager.onEnterState += GuiManager.Instance.OpenWindow;
        BallManager.onEnterState += GuiManager.Instance.CloseWindow;
        GameManager.onNextScene += Play.Get<GameScript>("GameScript").nextScene;
        GameManager.enterState("Pause");
        Assert.Equal(1, Play.Alpha("Pause"));
        BallManager.enterState("Pause");
        Assert.Equal(0, Play.Alpha("Pause"));
        GameManager.nextScene();
        Play.Do("wait 0.02");
        Assert.Equal("2", Scene);
        Play.NoErrors();
    }
}
