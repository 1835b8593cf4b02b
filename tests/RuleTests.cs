/*
 * These tests check the rules and branches behind the jobs: the stars and coins per stroke count,
 * where nextScene leads, each shop branch, the purchase kinds, window name matching, the once-ever
 * rating prompt and the power bar's range. Most of them run several cases in one game session, so
 * values such as the balance, the best stars and the first-time flag carry from one step to the
 * next, and the expected values are worked out in that order. Like the job tests, each ends with
 * Play.NoErrors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches the jobs rest on, played through the example's scenes.</summary>
public class RuleTests
{
    /// <summary>
    /// n is 1-based, to match the "tap ItemButton(Clone) n" commands.
    /// </summary>
    static GameObject Item(int n) => Play.ItemButtons()[n - 1];
    static string Price(int n) => Item(n).transform.Find("Price").GetComponent<Text>().text;
    static bool Shows(int n, string child) => Item(n).transform.Find(child).gameObject.activeSelf;

    [Fact]
    public void StarsAndCoinsByStrokes()
    {
        Play.Start();
        PlayerPrefs.SetInt("HasShownRateMe", 1); // the fifth win's rating prompt would pause the game
        // strokes, stars shown, coins earned, balance, best stars saved (a worse later result keeps it)
        foreach (var (strokes, stars, coins, balance, best) in new[] { (5, 1, 10, 10f, 1), (4, 2, 25, 35f, 2), (3, 2, 25, 60f, 2), (2, 3, 50, 110f, 3), (5, 1, 10, 120f, 3) })
        {
            // Each case reloads level 1 without restarting, so the balance and the best stars
            // carry over.
            Play.Do("load 1");
            Play.Get<GameScript>("GameScript").currentNumberOfStrokes = strokes;
            Play.Do("collide ball_001_GOLFBALL(Clone) Hole", "wait 1");
            Assert.Equal("You've earned " + coins + " coins!", Play.Text("Earned"));
            Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => Play.Obj("Star" + i).activeSelf));
            Assert.Equal(balance, PlayerPrefs.GetFloat("Balance"));
            // The label must equal the float's default text, for example "110" for 110f.
            Assert.Equal(balance.ToString(), Play.Text("Coins"));
            Assert.Equal(best, PlayerPrefs.GetInt("Level1Stars"));
        }
        Play.NoErrors();
    }

    [Fact]
    public void NextSceneRule()
    {
        Play.Start();
        // From levels 18 and 42 nextScene goes to level selection; from 30 and 5 it goes to the
        // following level.
        foreach (var (from, to) in new[] { ("18", "LevelSelection(Original)"), ("42", "LevelSelection(Original)"), ("30", "31"), ("5", "6") })
        {
            Play.Do("load " + from, "GameScript nextScene");
            Assert.Equal(to, SceneManager.GetActiveScene().name);
        }
        Play.NoErrors();
    }

    [Fact]
    public void SelectItemBranches()
    {
        Play.Start();
        PlayerPrefs.SetFloat("Balance", 500);
        PlayerPrefs.SetInt("aimer_001_ARROWUnlocked", 1);
        Play.Do("load Store", "Store OpenTab Aimers");
        // The player has not yet made the first-time pick, so the locked aimers show as FREE.
        Assert.Equal("FREE", Price(2));
        Assert.Equal("FREE", Price(3));
        // Taking aimer 2 equips and unlocks it, marks the first-time pick as made, and leaves the
        // balance at 500.
        Play.Do("tap ItemButton(Clone) 2");
        Assert.Equal("aimer_002_DOTS", PlayerPrefs.GetString("Aimer"));
        Assert.True(PlayerPrefs.HasKey("aimer_002_DOTSUnlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTimePlayer"));
        Assert.Equal(500f, PlayerPrefs.GetFloat("Balance"));
        // Aimer 1 was unlocked by key, so tapping it only equips it; Equipped moves to it, and
        // item 2 offers Equip.
        Play.Do("tap ItemButton(Clone) 1");
        Assert.Equal("aimer_001_ARROW", PlayerPrefs.GetString("Aimer"));
        Assert.True(Shows(1, "EquipedText"));
        Assert.True(Shows(2, "EquipText"));

        Play.Do("Store OpenTab TrackSkins");
        // With the first-time pick made, skins show their real prices: FREE, a coin price and a
        // store price.
        Assert.Equal(new[] { "FREE", "500", "$9.99" }, new[] { 1, 2, 3 }.Select(Price));
        Play.Do("tap ItemButton(Clone) 2");
        Assert.True(Play.Obj("InfoPanel").activeSelf);
        Assert.Equal("skin_002_SAND", Play.Text("Title"));
        Assert.Equal("500", Play.Text("Cost"));
        // At 499 against a 500 cost, tapping opens NotEnoughCoins and no info panel.
        PlayerPrefs.SetFloat("Balance", 499);
        Play.Do("InfoWindow CloseWindow", "tap ItemButton(Clone) 2");
        Assert.True(Play.Obj("NotEnoughCoins").activeSelf);
        Assert.False(Play.Obj("InfoPanel").activeSelf);

        Play.Do("Store OpenTab Balls", "tap ItemButton(Clone) 5");
        Assert.Equal("ball_040_TURD", Play.Text("Title"));
        // Tapping an in-app ball opens its info and logs an "IAP Ball" analytics event naming it,
        // without equipping it.
        Assert.Contains(Analytics.Events, e => e.Key == "IAP Ball" && e.Value.ContainsKey("ball_040_TURD"));
        Assert.NotEqual("ball_040_TURD", PlayerPrefs.GetString("CurrentBall"));
        Play.NoErrors();
    }

    [Fact] // A coin aimer bought in the Aimers tab; an in-app ball the store declines.
    public void InfoWindowBuy()
    {
        Play.Start(true);
        PlayerPrefs.SetFloat("Balance", 350);
        Play.Do("load Store", "Store OpenTab Aimers", "tap ItemButton(Clone) 2", "InfoWindow Buy");
        // 350 − 300 = 50 for aimer 2, which sets Aimer, not CurrentBall, and keeps the Aimers tab
        // open.
        Assert.Equal(50f, PlayerPrefs.GetFloat("Balance"));
        Assert.Equal("50", Play.Text("Coins"));
        Assert.True(PlayerPrefs.HasKey("aimer_002_DOTSUnlocked"));
        Assert.Equal("aimer_002_DOTS", PlayerPrefs.GetString("Aimer"));
        Assert.False(PlayerPrefs.HasKey("CurrentBall"));
        Assert.False(Play.Obj("InfoPanel").activeSelf);
        Assert.True(Play.Obj("Aimers").activeSelf);
        Assert.True(Shows(2, "EquipedText"));

        Play.Do("Store OpenTab Balls", "tap ItemButton(Clone) 5", "InfoWindow Buy");
        // Buying the in-app ball asks the store for its product id; the decline changes no key and
        // no coins.
        Assert.True(Play.Logged("'com.sportier.turdball'"));
        Assert.True(Play.Logged("OnPurchaseFailed"));
        Assert.False(PlayerPrefs.HasKey("ball_040_TURDUnlocked"));
        Assert.False(PlayerPrefs.HasKey("CurrentBall"));
        Assert.Equal(50f, PlayerPrefs.GetFloat("Balance"));
        Play.NoErrors();
    }

    [Fact]
    public void ProcessPurchaseByKind()
    {
        Play.Start(true);
        Play.Do("load Store");
        StoreStandIn.ApproveNextPurchase();
        Play.Do("Purchaser BuyMegaTrack2");
        // An approved track purchase unlocks it and loads its scene at once, which is why the game
        // is restarted before the next case.
        Assert.Equal(1, PlayerPrefs.GetInt("MegaTrack2Unlocked"));
        Assert.Equal("MegaTrack2", SceneManager.GetActiveScene().name);

        Play.Start(true);
        Play.Do("load Store");
        StoreStandIn.ApproveNextPurchase();
        Play.Do("Purchaser BuyUnlockAds");
        Assert.Equal(1, PlayerPrefs.GetInt("AdsRemoved"));

        StoreStandIn.ApproveNextPurchase();
        Play.Do("Purchaser Buy10000Coins");
        Assert.Equal(10000f, PlayerPrefs.GetFloat("Balance"));
        Assert.Equal("10000", Play.Text("Coins"));

        Play.Do("tap ItemButton(Clone) 5");
        StoreStandIn.ApproveNextPurchase();
        Play.Do("InfoWindow Buy");
        Assert.Equal("ball_040_TURD", PlayerPrefs.GetString("CurrentBall"));
        Assert.True(PlayerPrefs.HasKey("ball_040_TURDUnlocked"));
        Assert.False(Play.Obj("InfoPanel").activeSelf);

        // An id the store was not given logs the failure instead of buying.
        Play.Do("Purchaser BuyItem nope");
        Assert.True(Play.Logged("BuyProductID: FAIL"));

        StoreStandIn.ApproveNextPurchase();
        Play.Do("Purchaser UnlockEverything");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedEverything"));
        // Every item of every tab must be unlocked, checked by each icon's name plus "Unlocked".
        Assert.All(Play.Get<Store_Controller>("Store").tabs.SelectMany(t => t.GetComponent<ShopSelection>().items),
            i => Assert.True(PlayerPrefs.HasKey(i.icon.name + "Unlocked"), i.icon.name));
        // After UnlockEverything the Aimers tab is the one shown.
        Assert.True(Play.Obj("Aimers").activeSelf);
        Assert.False(Play.Obj("Balls").activeSelf);

        Play.NoErrors();
    }

    [Fact]
    public void StoreAnswersUnpaid()
    {
        Play.Start(true);
        Play.Do("load Store");
        var label = Play.Text("Coins");
        // Both declined purchases leave the balance, the label and AdsRemoved as they were, and
        // each sends a "Purchase Failed" event with PaymentDeclined.
        Play.Do("CoinStore Buy250Coins", "RemoveAds BuyAdsRemoved");
        Assert.Equal(0f, PlayerPrefs.GetFloat("Balance"));
        Assert.Equal(label, Play.Text("Coins"));
        Assert.False(PlayerPrefs.HasKey("AdsRemoved"));
        Assert.True(Play.Logged("Product: 'com.sportier.250coins'"));
        Assert.Equal(2, Analytics.Events.Count(e => e.Key == "Purchase Failed" && e.Value.ContainsKey("PaymentDeclined")));
        Play.NoErrors();
    }

    [Fact]
    public void GuiManagerNameMatching()
    {
        string[] windows = { "Play", "Pause", "Score", "Loading", "Tutorial", "UnlockedItem" };
        Play.Start(true);
        // Window names are matched by substring: "a" opens Play, Pause, Loading and Tutorial, and
        // Score and UnlockedItem, which lack it, stay at 0.
        Play.Do("load 1", "wait 3.2", "GuiManager OpenWindow a");
        Assert.Equal(new[] { 1f, 1f, 0f, 1f, 1f, 0f }, windows.Select(Play.Alpha));
        // "u" closes Pause and Tutorial, the two visible names containing it; Play and Loading
        // stay open.
        Play.Do("GuiManager CloseWindow u");
        Assert.Equal(new[] { 1f, 0f, 0f, 1f, 0f, 0f }, windows.Select(Play.Alpha));
        // The score window opens alone, and with 2 stars only Star1 and Star2 show.
        Play.Do("GuiManager OpenScoreWindow 2", "wait 1");
        Assert.Equal(new[] { 0f, 0f, 1f, 0f, 0f, 0f }, windows.Select(Play.Alpha));
        Assert.Equal(new[] { true, true, false }, new[] { "Star1", "Star2", "Star3" }.Select(s => Play.Obj(s).activeInHierarchy));
        Play.NoErrors();
    }

    [Fact]
    public void RatingPromptOnceEver()
    {
        const string win = "collide ball_001_GOLFBALL(Clone) Hole";
        Play.Start(true);
        Play.Do("load 1", win, win, win, win);
        Assert.False(Play.Obj("RateMe").activeSelf);
        Play.Do(win);
        Assert.True(Play.Obj("RateMe").activeSelf);
        // After RateMe's Reset command, a sixth win in the same level does not show the prompt
        // again.
        Play.Do("RateMe Reset", win);
        Assert.False(Play.Obj("RateMe").activeSelf);
        // Five more wins in level 2 still give no prompt, and time is left running.
        Play.Do("load 2", win, win, win, win, win);
        Assert.False(Play.Obj("RateMe").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Play.NoErrors();
    }

    [Fact]
    public void PowerBarWithinBounds()
    {
        Play.Start(true);
        Play.Do("load 1", "wait 1.2", "PowerBar PressShot");
        var bar = Play.Get<PowerBarController>("PowerBar");
        var seen = new List<float>();
        // 175 samples 0.02 s apart cover 3.5 s of holding.
        for (int i = 0; i < 175; i++)
        {
            Play.Do("wait 0.02");
            seen.Add(bar.currentForce);
        }
        Assert.All(seen, f => Assert.InRange(f, 0f, 1f));
        int top = seen.IndexOf(seen.Max());
        float low = seen.Skip(top).Min();
        // The force must rise above 0.95, fall below 0.05 after that peak, and climb again by the
        // last sample, all within 0 to 1.
        Assert.True(seen.Max() > 0.95f && low < 0.05f && seen.Last() > low + 0.3f, string.Join(" ", seen));
        float force = bar.currentForce;
        Play.Do("PowerBar ReleaseShot");
        var ball = Play.Get<Rigidbody>("ball_001_GOLFBALL(Clone)");
        // The launch speed is 20 per unit of force, less at most 3%: a force of 0.5 gives between
        // 9.7 and 10.
        Assert.InRange(ball.velocity.magnitude, force * 20 * 0.97f, force * 20);
        Assert.Equal(1, Play.Get<GameScript>("GameScript").currentNumberOfStrokes);
        Play.Do("wait 0.5");
        // Half a second after the release the bar still holds the released force.
        Assert.Equal(force, bar.currentForce);
        Play.NoErrors();
    }
}
