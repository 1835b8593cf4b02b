/*
 * Builds each scene's objects in code when it loads, with the names, parents, tags, components and
 * field links the game's scripts expect. BuildScene chooses by scene name: Menu, level selection
 * and Store each have a builder, any integer name builds a level, and any other name, such as
 * MegaTrack1, builds nothing. Small helpers make named objects with an optional parent and active
 * state, labels, buttons with a listener, windows starting at alpha 0, and shop items. Program's
 * commands find objects by these names, so renaming one changes the commands that reach it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>The scenes' objects, built on sceneLoaded as their scene files would hold them.</summary>
public static partial class Host
{
    /// <summary>
    /// Order matters: index 0 becomes the level's selected ball, 1 and 2 are the coin balls priced
    /// 250 and 1000, and 3 and 4 are bought through the store.
    /// </summary>
    static readonly string[] BallNames = { "ball_001_GOLFBALL", "ball_002_TENNISBALL", "ball_003_BASKETBALL", "ball_039_MURICABALL", "ball_040_TURD" };

    static void BuildScene(string name)
    {
        int level;
        // Scene "17" parses as 17 and gets a level; the level number itself is not used by the
        // builder.
        if (name == "Menu") Menu();
        else if (name == "LevelSelection(Original)") Make("LevelSelection").AddComponent<SceneManagerController>();
        else if (name == "Store") Store();
        else if (int.TryParse(name, out level)) Level();
    }

    // ---- helpers ----
    static GameObject Make(string name, Component parent = null, bool active = true)
    {
        // A new object starts active, so SetActive(true) changes nothing, and false deactivates
        // the object after it has been parented.
        var go = new GameObject(name);
        // A null parent leaves the object at the root.
        if (parent) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The object is made like any other and then passed to EngineHost.Asset, whose result is what
    /// callers keep as the prefab.
    /// </summary>
    static GameObject Prefab(string name) => EngineHost.Asset(Make(name));

    static Text Label(string name, Component parent = null, string text = "")
    {
        // The Text is added first, so callers can hang more components off label.gameObject.
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Btn(string name, Component parent, UnityAction action, bool active = true)
    {
        var go = Make(name, parent);
        go.AddComponent<Image>();
        // A button made hidden still has its Image, its Button and its listener; only its active
        // state differs.
        go.AddComponent<Button>().onClick.AddListener(action);
        go.SetActive(active);
        return go;
    }

    static T Window<T>(string name) where T : GuiWindow
    {
        var go = Make(name);
        // The CanvasGroup comes before the window script and starts at alpha 0, so every window
        // begins invisible and look reports alpha 0 until a script changes it.
        go.AddComponent<CanvasGroup>().alpha = 0;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// An empty itemCode makes a coin item; any code makes an in-app item, which InfoWindow.Buy
    /// hands to Purchaser. Item(BallNames[1], 250) costs 250 coins, while the MegaTrack items cost
    /// 0 and carry a code.
    /// </summary>
    static ShopSelection.Item Item(string icon, float cost, string itemCode = "") => new ShopSelection.Item
    {
        title = icon, icon = new Sprite(icon), cost = cost,
        IsInAppPurchase = itemCode != "", itemCode = itemCode
    };

    // ---- scenes ----
    static void Menu()
    {
        var menu = Make("Menu");
        var first = menu.AddComponent<FirstTimePlayerController>();
        var scenes = menu.AddComponent<SceneManagerController>();
        // The store button calls LoadStore on the SceneManagerController that sits on the same
        // Menu object.
        first.storeButton = Btn("StoreButton", null, scenes.LoadStore);
        first.moreGamesButton = Make("MoreGamesButton");
        // The daily rewards window starts hidden.
        first.dailyRewardsWindow = Make("DailyRewards", null, false);
        Label("Coins").gameObject.AddComponent<CurrencyGUI>();
        // CreateAPI is called directly at build time, not from the component's own life cycle.
        Make("ZenmerexCreator").AddComponent<CreateDalsarioAPI>().CreateAPI();
    }

    static void Store()
    {
        var purchaser = Make("Purchaser").AddComponent<Purchaser>();
        var store = Make("Store").AddComponent<Store_Controller>();
        // The purchaser's link to the store controller is set by hand, as a scene file reference
        // would be.
        purchaser.storeController = store;

        var info = Make("InfoWindow").AddComponent<InfoWindow>();
        // The panel sits under the InfoWindow object; its four children are made while it is
        // active, and then it is hidden, which leaves the InfoWindow object itself active.
        info.panel = Make("InfoPanel", info);
        info.titleText = Label("Title", info.panel.transform);
        info.descriptionText = Label("Description", info.panel.transform);
        info.costText = Label("Cost", info.panel.transform);
        info.iconImage = Make("Icon", info.panel.transform).AddComponent<Image>();
        info.panel.SetActive(false);
        // One hidden NotEnoughCoins screen is shared by all four tabs.
        var notEnough = Make("NotEnoughCoins", null, false);

        // Template button shared by every tab as itemUIPrefab, with the children Price, Icon,
        // EquipedText and EquipText.
        var itemButton = Make("ItemButton");
        itemButton.AddComponent<Image>();
        itemButton.AddComponent<Button>();
        Label("Price", itemButton.transform);
        Make("Icon", itemButton.transform).AddComponent<Image>();
        Label("EquipedText", itemButton.transform, "EQUIPPED");
        Label("EquipText", itemButton.transform, "EQUIP");
        EngineHost.Asset(itemButton);

        // Four tabs in store order: Balls, TrackSkins, MegaTracks, Aimers. The two UNLOCKALL items
        // share the unlockeverything code, and the MegaTracks items use unlockhugelevel1 to 5,
        // which Program prices.
        var tabs = new[]
        {
            new { type = ShopSelection.SelectionType.Balls, items = new[] { Item(BallNames[0], 0), Item(BallNames[1], 250), Item(BallNames[2], 1000),
                Item(BallNames[3], 0, "com.sportier.muricaball"), Item(BallNames[4], 0, "com.sportier.turdball") } },
            new { type = ShopSelection.SelectionType.TrackSkins, items = new[] { Item("skin_001_GRASS", 0), Item("skin_002_SAND", 500),
                Item("skin_099_UNLOCKALL", 0, "com.sportier.unlockeverything") } },
            new { type = ShopSelection.SelectionType.MegaTracks, items = Enumerable.Range(1, 5)
                .Select(i => Item("MegaTrack" + i, 0, "com.sportier.unlockhugelevel" + i)).ToArray() },
            new { type = ShopSelection.SelectionType.Aimers, items = new[] { Item("aimer_001_ARROW", 0), Item("aimer_002_DOTS", 300),
                Item("aimer_099_UNLOCKALL", 0, "com.sportier.unlockeverything") } },
        };
        // Insertion order becomes store.tabs order, so the Balls tab is tabs[0], the one
        // Store_Controller opens first.
        foreach (var t in tabs)
        {
            // Each tab object is named after its selection type, such as "Balls", and commands use
            // that name.
            var tab = Make(t.type.ToString()).AddComponent<ShopSelection>();
            tab.selectionType = t.type;
            tab.items.AddRange(t.items);
            tab.itemUIPrefab = itemButton;
            // Item buttons are parented to the tab object itself.
            tab.parent = tab.transform;
            tab.storeController = store;
            tab.infoWindow = info.gameObject;
            tab.notEnoughCoinsScreen = notEnough;
            tab.defaultSelection = new Sprite("ItemDefault");
            tab.currentSelection = new Sprite("ItemSelected");
            store.tabs.Add(tab.gameObject);
        }

        var coinStore = Make("CoinStore").AddComponent<CoinStore>();
        var removeAds = Make("RemoveAds").AddComponent<RemoveAds>();
        Make("RewardVideo").AddComponent<RewardVideo>();
        // Four price labels: three under CoinStore and one under RemoveAds. Each product id is the
        // shared prefix plus the suffix, so "250coins" shows the $0.99 set in Program. The
        // Component cast makes the tuple element types agree.
        foreach (var p in new[] { ("Price250Coins", coinStore, "250coins"), ("Price1000Coins", coinStore, "1000coins"),
            ("Price2500Coins", coinStore, "2500coins"), ("PriceRemoveAds", (Component)removeAds, "removeads") })
        {
            var localizer = Label(p.Item1, p.Item2).gameObject.AddComponent<PriceLocalizer>();
            localizer.autoSetPrice = true;
            localizer.productID = "com.sportier." + p.Item3;
        }
        // The coin label belongs to the purchaser and gets a CurrencyGUI like the other scenes'
        // coin labels.
        purchaser.currencyLabel = Label("Coins");
        purchaser.currencyLabel.gameObject.AddComponent<CurrencyGUI>();
    }

    static void Level()
    {
        // The GameScript object also carries an AudioSource and has a Canvas child.
        var game = Make("GameScript").AddComponent<GameScript>();
        game.gameObject.AddComponent<AudioSource>();
        Make("Canvas", game);

        // One Aimer asset is shared by all five balls and by the GameScript.
        var aimer = Prefab("Aimer");
        foreach (var name in BallNames)
        {
            // Each ball is tagged Player, hits with power 20 as an impulse and has drag 1; it
            // passes through EngineHost.Asset before being added to game.balls, in BallNames
            // order.
            var ball = Make(name);
            ball.tag = "Player";
            var script = ball.AddComponent<BallScript>();
            script.ballPower = 20;
            script.forceMode = ForceMode.Impulse;
            script.fullPowerClip = new AudioClip("FullPowerHit");
            script.halfPowerClip = new AudioClip("HalfPowerHit");
            script.lowPowerClip = new AudioClip("LowPowerHit");
            script.AimingObject = aimer;
            ball.AddComponent<Rigidbody>().drag = 1;
            ball.AddComponent<AudioSource>();
            ball.AddComponent<Collider>();
            game.balls.Add(EngineHost.Asset(ball));
        }
        // The golf ball is selected from the start.
        game.selectedBall = game.balls[0];
        game.aimer = aimer;
        game.crowdCheers = Prefab("CrowdCheers");
        game.fireWorks = Prefab("FireWorks");
        game.confettiTrickle = Prefab("ConfettiTrickle");
        game.confettiPop = Prefab("ConfettiPop");
        game.threeStarsParticles = Prefab("ThreeStarsParticles");
        game.twoStarsParticles = Prefab("TwoStarsParticles");
        game.oneStarParticles = Prefab("OneStarParticles");

        // The tee stays at the origin, so the hole at (0, 0, 15) lies 15 units straight ahead
        // along z.
        var tee = Make("BallPosition");
        tee.tag = "BallPosition";
        var hole = Make("Hole");
        hole.tag = "Hole";
        hole.transform.position = new Vector3(0, 0, 15);
        hole.AddComponent<Collider>();
        hole.AddComponent<FlagCreator>().flagPrefab = Prefab("Flag");
        // Water at (8, -1, 8), one unit below the tee's height, carries a Collider and TerrainHit.
        var water = Make("Water");
        water.transform.position = new Vector3(8, -1, 8);
        water.AddComponent<Collider>();
        water.AddComponent<TerrainHit>();

        // GuiManager and each window are root objects, and every window script begins at alpha 0.
        Make("GuiManager").AddComponent<GuiManager>();
        Window<GUI_Play>("Play");
        Window<Gui_Pause>("Pause").gameObject.AddComponent<PauseState>();
        var score = Window<Gui_Score>("Score");
        // The three stars are made under Stars while it is active, and then Stars is hidden.
        score.stars = Make("Stars", score);
        score.stars.AddComponent<starFxController>();
        for (int i = 1; i <= 3; i++) Make("Star" + i, score.stars.transform);
        score.stars.SetActive(false);
        // Next and Shop start hidden; Retry and RewardButton start active and make up the score
        // window's menuItems, and RewardButton is also kept on the GameScript.
        score.nextButton = Btn("NextButton", score, game.nextScene, false);
        score.shopButton = Btn("ShopButton", score, game.LoadStore, false);
        game.rewardedVideoButton = Btn("RewardButton", score, game.StartRewardVideoForDoubleCurrency);
        score.menuItems = new[] { Btn("RetryButton", score, score.Retry), game.rewardedVideoButton };
        // The first-time tutorial panel starts hidden.
        score.firstTimePlayerPanel = Make("FirstTimePanel", score, false);
        score.firstTimePlayerPanel.AddComponent<FirstTimePlayerTutorialScreen>();
        game.currencyAwardedGUI = Label("Earned", score);
        game.currencyAwardedImage = Make("EarnedImage", score).AddComponent<Image>();
        // Loading and Tutorial are stored as plain GameObjects; the tutorial also carries
        // InitState.
        game.loadingscreen = Window<Gui_Loading>("Loading").gameObject;
        game.tutorialScreen = Window<Gui_Tutorial>("Tutorial").gameObject;
        game.tutorialScreen.AddComponent<InitState>();
        game.unlockedITemWindow = Window<Gui_UnlockedItem>("UnlockedItem");
        game.unlockedITemWindow.image = Make("Icon", game.unlockedITemWindow).AddComponent<Image>();
        // Two unlockable balls, BallNames[1] at 250 and BallNames[2] at 1000, the same costs as in
        // the store's Balls tab.
        foreach (var i in new[] { 1, 2 })
            game.unlockedITemWindow.items.Add(new Gui_UnlockedItem.Item { title = BallNames[i], icon = new Sprite(BallNames[i]), cost = i == 1 ? 250 : 1000 });
        // The rate-me window starts hidden.
        game.rateMeWindow = Make("RateMe", null, false);
        game.rateMeWindow.AddComponent<RateMe_ConnectingWithPlayers>();
        game.currencyLabel = Label("Coins");
        game.currencyLabel.gameObject.AddComponent<CurrencyGUI>();

        // Named PowerBar, so "PowerBar PressShot" and "PowerBar ReleaseShot" drive a shot from
        // commands.
        Make("PowerBar").AddComponent<PowerBarController>();
        var cam = Make("Camera");
        // The camera sits 6 up and 10 behind the tee, pitched 30 degrees about x, looking along +z
        // toward the hole.
        cam.transform.position = new Vector3(0, 6, -10);
        cam.transform.eulerAngles = new Vector3(30, 0, 0);
        cam.AddComponent<bl_CameraOrbit>();
        // With a starting volume of 1, AudioVolume multiplies it by volScalar each frame, so the
        // volume equals volScalar itself: 0.5 gives 0.5.
        var music = Make("Music").AddComponent<AudioSource>();
        music.clip = new AudioClip("Music");
        music.volume = 1;
        music.gameObject.AddComponent<AudioVolume>();

        var waterfall = Make("Waterfall").AddComponent<ImagePlayer>();
        waterfall.image = waterfall.gameObject.AddComponent<Image>();
        // Four frames, Waterfall1 to Waterfall4, played at 12 per second and repeating.
        waterfall.sprites = Enumerable.Range(1, 4).Select(i => new Sprite("Waterfall" + i)).ToArray();
        waterfall.frameRate = 12;
        waterfall.IsRepeatable = true;
        Make("Swarm").AddComponent<SwarmCenter>().speed = 30;
        Make("Gem").AddComponent<RandomRotation>();
        var snap = Make("SnapShots").AddComponent<SnapShotCreatorSimple>();
        snap.propPosition = Make("PropPosition");
        snap.gameObjects = new[] { Prefab("Prop_Tree"), Prefab("Prop_Windmill") };
        // Snapshots are written to the system temp directory.
        snap.directory = Path.GetTempPath();
    }
}
