// The engine's part: what the game's scene files would hold. Each builder creates a scene's
// objects with the fields the scene sets, blank art for every picture and sound, and the buttons
// wired to the game's methods; the engine stand-in then wakes them as it would a loaded scene.
using System.Collections.Generic;
using PriledexSystem;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds each scene's objects in code, with the references each manager needs and listeners wired
/// to the managers' methods. The order in which objects are made decides their sibling order, and
/// that decides which open panel Game's walk treats as the topmost.
/// </summary>
public static class Scenes
{
    /// <summary>Registers the game's scenes in build order.</summary>
    public static void Register()
    {
        // Login must stay first: Game.Boot loads index 0 and runs frames until the active scene is
        // no longer that index.
        Engine.ClearScenes();
        Engine.RegisterScene("Login", Login);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("WorldMap", WorldMap);
        Engine.RegisterScene("ClassicMenu", ClassicMenu);
        Engine.RegisterScene("Level", Level);
    }

    /// <summary>
    /// Makes count blank clips named prefix-0 up to prefix-(count-1), so Clips("voice-drag", 9)
    /// gives voice-drag-0 to voice-drag-8, one for each alien value VoiceManager indexes.
    /// </summary>
    static List<AudioClip> Clips(string prefix, int count)
    {
        List<AudioClip> clips = new List<AudioClip>();
        for (int i = 0; i < count; i++) clips.Add(new AudioClip(prefix + "-" + i));
        return clips;
    }

    // ------------------------------------------------------------------ Login

    /// <summary>The first scene: the managers that live across scenes, then the sign-in.</summary>
    static void Login()
    {
        // These managers are made with no parent, so they are root objects rather than children of
        // the canvas.
        Add<ResourcesManager>("ResourcesManager", null);
        LevelLibrary library = Add<LevelLibrary>("LevelLibrary", null);
        library.sudokuLevels = new List<SudokuLevel>();
        // Two worlds: the first is open from the start, and the second is opened by
        // WorldMapManager.UnlockWorlds once the star total reaches 6. With the level list empty as
        // built here, WorldMap's loop makes no level buttons.
        library.worlds = new List<World> { new World { unlocked = true, starsToUnlock = 0 }, new World { starsToUnlock = 6 } };
        Add<PlayerDataLogic>("PlayerDataLogic", null);
        Add<RechargeTimeManager>("RechargeTimeManager", null);

        SfxManager sfx = Add<SfxManager>("SfxManager", null);
        sfx.audioSfxTracks = new List<AudioSource>();
        // Three audio sources are added to the SFX manager's own object.
        for (int i = 0; i < 3; i++) sfx.audioSfxTracks.Add(sfx.gameObject.AddComponent<AudioSource>());
        sfx.clips = new List<AudioClip>();
        // Clips are added in this fixed order, so a clip's list index is its place here: pick is
        // 0, beep is 6 and koala-happy is 9.
        foreach (string clip in new[] { "pick", "drop", "panel-show", "panel-hide", "clue", "super-clue", "beep", "koala-talking", "koala-sad", "koala-happy" })
            sfx.clips.Add(new AudioClip(clip));

        MusicManager music = Add<MusicManager>("MusicManager", null);
        music.audioMusic = music.gameObject.AddComponent<AudioSource>();
        // Index 0 is menu-music and index 1 is level-music.
        music.clips = new List<AudioClip> { new AudioClip("menu-music", 120), new AudioClip("level-music", 120) };

        Add<StopGameplayForVideoIOS>("StopGameplayForVideoIOS", null);
        Add<CheckInternet>("CheckInternet", null);

        GameObject canvas = Canvas();
        LoginManager login = Add<LoginManager>("LoginManager", canvas.transform);
        // The login manager sends the player on to the MainMenu scene by this name, the scene
        // registered at index 1.
        login.nextSceneName = "MainMenu";
        login.fadeImage = Add<Image>("Fade", canvas.transform);
        login.fadeLogo = Add<Image>("Logo", canvas.transform);
        login.colorIn = new Gradient(Color.black, Color.clear);
        login.colorOut = new Gradient(Color.clear, Color.black);
        login.waitVideoTime = 1f;
        login.fadeIn = 0.5f;
        login.fadeOut = 0.5f;
        Label("Loading", canvas.transform, LocalizationText.GetText("loading"));

        GameManager game = Add<GameManager>("GameManager", null);
        game.audioMixer = new AudioMixer { name = "Mixer" };
    }

    // ------------------------------------------------------------------ MainMenu

    static void MainMenu()
    {
        GameObject canvas = Canvas();
        MainMenuManager menu = Add<MainMenuManager>("MainMenuManager", canvas.transform);
        // Both mode buttons call the menu's scene loads, but only the Classic button is kept on
        // the manager.
        Button adventure = Button("Adventure", canvas.transform, menu.LoadWorldMap);
        menu.classicMode = Button("Classic", canvas.transform, menu.LoadClassicMenu);
        menu.loadingPanel = MessagePanel("LoadingPanel", canvas.transform, "loading");
        menu.noConnectionPanel = MessagePanel("NoConnectionPanel", canvas.transform, "noConnection");

        // GetComponentInChildren with includeInactive true finds a button's label even while the
        // button is inactive. Buttons carry no Text of their own, so the label child is what is
        // found.
        LocalizationUpdateAdventureMenu adventureTexts = canvas.AddComponent<LocalizationUpdateAdventureMenu>();
        adventureTexts.play = adventure.GetComponentInChildren<Text>(true);
        LocalizationUpdateClassicMenu classicTexts = canvas.AddComponent<LocalizationUpdateClassicMenu>();
        classicTexts.topDefaulttitle = menu.classicMode.GetComponentInChildren<Text>(true);
    }

    // ------------------------------------------------------------------ shared panels

    /// <summary>The shop: category buttons, and items tagged with their category.</summary>
    static ShopManager Shop(GameObject panel, LocalizationUpdateComponentTextCustom texts)
    {
        ShopManager shop = panel.AddComponent<ShopManager>();
        Transform p = panel.transform;
        // The title and coin count are plain labels, while each of the five category buttons
        // returns its label Text so a localization component can be given it.
        Text title = Label("title", p, LocalizationText.GetText("shop"));
        shop.quantCoins = Label("coins", p);
        Text coins = Button("Coins", p, shop.ShowShopCoinElements, LocalizationText.GetText("coinsShopSelection")).GetComponentInChildren<Text>(true);
        Text energy = Button("Energy", p, shop.ShowShopEnergyElements, LocalizationText.GetText("energyShopSelection")).GetComponentInChildren<Text>(true);
        Text time = Button("Time", p, shop.ShowShopTimeElements, LocalizationText.GetText("timeShopSelection")).GetComponentInChildren<Text>(true);
        Text moves = Button("Moves", p, shop.ShowShopMoveElements, LocalizationText.GetText("moveShopSelection")).GetComponentInChildren<Text>(true);
        Text boosters = Button("Boosters", p, shop.ShowShopBoosterElements, LocalizationText.GetText("boosterShopSelection")).GetComponentInChildren<Text>(true);
        // Every item hangs under Items, which is stored as shop.shop, except the energy items,
        // which hang under the two energy groups inside it.
        shop.shop = Obj("Items", p);
        Transform items = shop.shop.transform;

        // Makes a buy button under Items or under the given parent, adds a LayoutElement and sets
        // its tag to the category string: Coins, Energy, Time, Move or Booster, or Shop for the
        // close button.
        Button Item(string tag, string name, UnityEngine.Events.UnityAction buy, string label, Transform parent = null)
        {
            Button b = Button(name, parent ?? items, buy, label);
            b.gameObject.AddComponent<LayoutElement>();
            b.tag = tag;
            return b;
        }
        // A coin pack is two objects. A "store-" object holds the IAPButton with the product id
        // and both purchase callbacks, and has no picture or text, so look does not list it. A
        // visible item's click calls store.Purchase; success goes to the matching pack method,
        // failure to shop.PurchaseFailed.
        void CoinPack(string name, string product, UnityEngine.Events.UnityAction paid, string label)
        {
            IAPButton store = Obj("store-" + product, items).AddComponent<IAPButton>();
            store.productId = product;
            store.onPurchaseComplete.AddListener(paid);
            store.onPurchaseFailed.AddListener(shop.PurchaseFailed);
            Item("Coins", name, store.Purchase, label);
        }
        CoinPack("CoinPack1", "coins_200", shop.PurchaseCoinsPack1, LocalizationText.GetText("shopCoinPack1"));
        CoinPack("CoinPack2", "coins_500", shop.PurchaseCoinsPack2, LocalizationText.GetText("shopCoinPack2"));
        Item("Coins", "VideoCoins", shop.WatchVideoToObtainCoins, LocalizationText.GetText("shopVideoCoins"));
        // In a level, only the energy of the level's mode is sold.
        Transform adventureEnergy = Obj("adventure-energy", items).transform;
        // The adventure group is flagged showedInAdventure, and the classic group keeps the
        // component's default.
        adventureEnergy.gameObject.AddComponent<HideEnergyButton>().showedInAdventure = true;
        Transform classicEnergy = Obj("classic-energy", items).transform;
        classicEnergy.gameObject.AddComponent<HideEnergyButton>();
        Item("Energy", "AdventureEnergy3", shop.PurchaseEnergyAdventurePack1, LocalizationText.GetText("shopAdventureEnergy3"), adventureEnergy);
        Item("Energy", "AdventureEnergy5", shop.PurchaseEnergyAdventurePack2, LocalizationText.GetText("shopAdventureEnergy5"), adventureEnergy);
        Item("Energy", "VideoAdventureEnergy", shop.WatchVideoToObtainAdventureEnergy, LocalizationText.GetText("shopVideoAdventureEnergy"), adventureEnergy);
        Button classicVideo = Item("Energy", "VideoClassicEnergy", shop.WatchVideoToObtainClassicEnergy, LocalizationText.GetText("shopVideoClassicEnergy"), classicEnergy);
        // Only the classic video button carries an extra label, assigned as
        // quantClassicVideoEnergy.
        shop.quantClassicVideoEnergy = Label("classic-energy-per-video", classicVideo.transform);
        Item("Time", "Time15", shop.PurchaseTimePack1, LocalizationText.GetText("shopTime15"));
        Item("Time", "Time30", shop.PurchaseTimePack2, LocalizationText.GetText("shopTime30"));
        Item("Time", "Time60", shop.PurchaseTimePack3, LocalizationText.GetText("shopTime60"));
        Item("Move", "Moves1", shop.PurchaseMovePack1, LocalizationText.GetText("shopMoves1"));
        Item("Move", "Moves5", shop.PurchaseMovePack2, LocalizationText.GetText("shopMoves5"));
        Item("Move", "Moves10", shop.PurchaseMovePack3, LocalizationText.GetText("shopMoves10"));
        Item("Booster", "Clue1", shop.PurchaseCluePack1, LocalizationText.GetText("shopClue1"));
        Item("Booster", "Clue5", shop.PurchaseCluePack2, LocalizationText.GetText("shopClue5"));
        Item("Booster", "Clue10", shop.PurchaseCluePack3, LocalizationText.GetText("shopClue10"));
        Item("Booster", "SuperClue1", shop.PurchaseSuperCluePack1, LocalizationText.GetText("shopSuperClue1"));
        Item("Booster", "SuperClue5", shop.PurchaseSuperCluePack2, LocalizationText.GetText("shopSuperClue5"));
        Item("Booster", "SuperClue10", shop.PurchaseSuperCluePack3, LocalizationText.GetText("shopSuperClue10"));
        Item("Booster", "Corrector1", shop.PurchaseCorrectorPack1, LocalizationText.GetText("shopCorrector1"));
        Item("Booster", "Corrector5", shop.PurchaseCorrectorPack2, LocalizationText.GetText("shopCorrector5"));
        Item("Booster", "Corrector10", shop.PurchaseCorrectorPack3, LocalizationText.GetText("shopCorrector10"));
        // The close button goes through the same helper, so it sits among the items under Items,
        // tagged Shop and labelled X.
        Item("Shop", "CloseShop", shop.HideShop, "X");

        // The localization component the scene passes decides which Text references it gets: the
        // classic menu takes the five category labels, the adventure map only the title, and the
        // level both. Any other type gets none.
        if (texts is LocalizationUpdateClassicMenu classic)
        {
            classic.coinsShopSelection = coins;
            classic.energyShopSelection = energy;
            classic.timeShopSelection = time;
            classic.moveShopSelection = moves;
            classic.boosterShopSelection = boosters;
        }
        else if (texts is LocalizationUpdateAdventureMenu adventure)
        {
            adventure.shopTitle = title;
        }
        else if (texts is LocalizationUpdateSudokuLevel level)
        {
            level.shopTitle = title;
            level.coinsShopSelection = coins;
            level.energyShopSelection = energy;
            level.timeShopSelection = time;
            level.moveShopSelection = moves;
            level.boosterShopSelection = boosters;
        }
        return shop;
    }

    static PurchaseResultManager PurchaseResultPanel(GameObject panel)
    {
        // OK is wired straight to result.Close; the result text starts empty.
        PurchaseResultManager result = panel.AddComponent<PurchaseResultManager>();
        result.resultText = Label("result", panel.transform);
        Button("OK", panel.transform, result.Close);
        return result;
    }

    // ------------------------------------------------------------------ WorldMap

    static void WorldMap()
    {
        GameObject canvas = Canvas();
        Transform c = canvas.transform;
        LocalizationUpdateAdventureMenu texts = canvas.AddComponent<LocalizationUpdateAdventureMenu>();
        WorldMapManager map = Add<WorldMapManager>("WorldMapManager", c);
        map.starsText = Label("stars", c);
        map.energyText = Label("energy", c);

        // One button is made for each level in LevelLibrary.sudokuLevels at build time. Each
        // lambda captures its own copy, level, because capturing i would hand every button the
        // loop's final value.
        map.levelButtons = new List<Button>();
        for (int i = 0; i < LevelLibrary.instance.sudokuLevels.Count; i++)
        {
            int level = i;
            map.levelButtons.Add(Button("Level-" + (i + 1), c, () => map.PlayLevel(level)));
        }
        texts.returnToMainMenu = Button("Menu", c, map.LoadMainMenu).GetComponentInChildren<Text>(true);

        // The wheel button gets an Animator and a ShowRouletteButtonController holding its label
        // as timeDailyPrizeText. Because it is a button, Game's panel test still leaves it out.
        Button wheel = Button("Wheel", c, map.ShowRoulette);
        wheel.gameObject.AddComponent<Animator>();
        wheel.gameObject.AddComponent<ShowRouletteButtonController>().timeDailyPrizeText = wheel.GetComponentInChildren<Text>(true);

        // The wheel panel is made before the energy, shop, stars, world and purchase panels, so
        // when one of those is open at the same time, Game treats it as on top of the wheel.
        map.roulettePanel = Panel("WheelPanel", c);
        map.rouletteController = DailyWheel(map.roulettePanel, texts);

        map.needEnergyPanel = Panel("NeedEnergyPanel", c);
        Transform n = map.needEnergyPanel.transform;
        texts.titleNotEnoughEnergy = Label("title", n);
        texts.text1NotEnoughEnergy = Label("text1", n);
        texts.text2NotEnoughEnergy = Label("text2", n);

        map.shopPanel = Panel("ShopPanel", c);
        map.shopManager = Shop(map.shopPanel, texts);
        // The shop starts on the energy category, and ShowEnergyShop sets the same value each time
        // it opens the shop.
        map.shopManager.actualElementShop = ElementShop.Energy;

        // Ask is made only after Shop has returned because its listener is a method group on
        // map.shopManager. That receiver is read when the delegate is created, and a null one
        // would throw here.
        Button ask = Button("Ask", n, map.shopManager.WatchVideoToObtainAdventureEnergy);
        ask.gameObject.AddComponent<DeactivateButtonIfNoVideos>();
        texts.askNotEnoughEnergy = ask.GetComponentInChildren<Text>(true);
        texts.buyNotEnoughEnergy = Button("Buy", n, map.ShowEnergyShop).GetComponentInChildren<Text>(true);
        GameObject needEnergy = map.needEnergyPanel;
        // Close captures the panel object itself rather than reading map.needEnergyPanel when
        // clicked.
        texts.back = Button("Close", n, () => needEnergy.SetActive(false)).GetComponentInChildren<Text>(true);

        map.notEnoughStarsPanel = Panel("NotEnoughStarsPanel", c);
        Transform s = map.notEnoughStarsPanel.transform;
        texts.notEnoughStarsTitle = Label("title", s);
        texts.notEnoughStarsBodyTop = Label("top", s);
        texts.notEnoughStarsBodyBottom = Label("bottom", s);
        GameObject stars = map.notEnoughStarsPanel;
        // Same pattern: OK only deactivates its own panel, captured before the lambda.
        texts.backNotEnoughStars = Button("OK", s, () => stars.SetActive(false)).GetComponentInChildren<Text>(true);

        map.unlockWorldPanel = Panel("UnlockWorldPanel", c);
        Transform u = map.unlockWorldPanel.transform;
        texts.unlockWorldTitle = Label("title", u);
        texts.unlockWorldBody = Label("body", u);
        GameObject unlock = map.unlockWorldPanel;
        // Unlock likewise only deactivates the world panel; opening the world itself is done in
        // UnlockWorlds.
        texts.unlockButton = Button("Unlock", u, () => unlock.SetActive(false)).GetComponentInChildren<Text>(true);

        // The purchase result panel comes after the shop, so Game treats it as on top of the shop.
        // The loading and no-connection panels come last, above everything else on the map.
        map.purchaseManager = PurchaseResultPanel(Panel("PurchaseResultPanel", c));
        map.loadingPanel = MessagePanel("LoadingPanel", c, "loading");
        map.noConnectionPanel = MessagePanel("NoConnectionPanel", c, "noConnection");
    }

    /// <summary>The daily prize wheel: eight prize pieces around a turning wheel, and a marker at the
    /// top whose trigger brakes the wheel as the pieces pass under it.</summary>
    static RouletteDailyPrizeController DailyWheel(GameObject panel, LocalizationUpdateAdventureMenu texts)
    {
        Transform p = panel.transform;
        RouletteDailyPrizeController wheel = panel.AddComponent<RouletteDailyPrizeController>();
        texts.dailyReward = Label("title", p);
        // The wheel object sits at the panel's origin and is the parent of every prize piece.
        wheel.roulette = Obj("Wheel", p, 0, 0);
        (ResourcesType type, int quantity, float probability)[] prizes =
        {
            (ResourcesType.Coins, 20, 0.5f), (ResourcesType.Clue, 1, 0.5f), (ResourcesType.Coins, 50, 0.2f), (ResourcesType.Corrector, 1, 0.4f),
            (ResourcesType.Coins, 10, 0.6f), (ResourcesType.SuperClue, 1, 0.3f), (ResourcesType.Clue, 2, 0.4f), (ResourcesType.Corrector, 2, 0.3f)
        };
        // Eight prizes at 45° steps on a circle of radius 100, at x = 100·sin and y = 100·cos.
        // Prize-1 is at (0, 100), the marker's point; prize-3 is at (100, 0) and prize-5 at (0,
        // -100).
        for (int i = 0; i < prizes.Length; i++)
        {
            float angle = i * 45f * Mathf.Deg2Rad;
            GameObject piece = Obj("prize-" + (i + 1), wheel.roulette.transform, 100f * System.MathF.Sin(angle), 100f * System.MathF.Cos(angle));
            piece.AddComponent<Animator>();
            // Each piece has a collider of radius 20, and the marker has a trigger of radius 10 at
            // the top point.
            piece.AddComponent<Collider2D>().radius = 20f;
            PieceRouletteDailyWinner winner = piece.AddComponent<PieceRouletteDailyWinner>();
            winner.rewardType = prizes[i].type;
            winner.quantity = prizes[i].quantity;
            // Piece i takes entry i of the table, so prize-4 gives one Corrector with probability
            // 0.4.
            winner.probability = prizes[i].probability;
        }
        GameObject marker = Obj("Marker", p, 0, 100f);
        wheel.marker = marker.AddComponent<Animator>();
        wheel.markerImage = marker.AddComponent<Image>();
        Collider2D sensor = marker.AddComponent<Collider2D>();
        sensor.isTrigger = true;
        sensor.radius = 10f;

        wheel.maxSpinSpeed = 720f;
        wheel.minSpinSpeed = 540f;
        wheel.thresholdSpeed = 30f;
        wheel.maxBrakeSpeed = 90f;
        wheel.minBrakeSpeed = 40f;
        wheel.reduceTimeBy = 2;
        wheel.clueSprite = Blank("clue");
        wheel.superClueSprite = Blank("super-clue");
        wheel.correctorSprite = Blank("corrector");
        wheel.coinsSprite = Blank("coins");

        // SpinAgain is a child of Spin, so it can be active in the hierarchy only while Spin is.
        // Both start the spin.
        wheel.spinButton = Button("Spin", p, wheel.StartSpinWheel).gameObject;
        wheel.spinButtonAlternative = Button("SpinAgain", wheel.spinButton.transform, wheel.StartSpinWheel).gameObject;
        // Video and Respin each get DeactivateButtonIfNoVideos; Back is wired to the controller's
        // HideRoulette, and its label goes to the localization component.
        wheel.watchVideoButton = Button("Video", p, wheel.WatchVideoToReduceTime).gameObject;
        wheel.watchVideoButton.AddComponent<DeactivateButtonIfNoVideos>();
        wheel.watchVideoToRespin = Button("Respin", p, wheel.WatchVideoToReSpin);
        wheel.watchVideoToRespin.gameObject.AddComponent<DeactivateButtonIfNoVideos>();
        wheel.respinText = Label("respin-text", wheel.watchVideoToRespin.transform, "video: spin again");
        wheel.backButton = Button("Back", p, wheel.HideRoulette);
        texts.hide = wheel.backButton.GetComponentInChildren<Text>(true);

        // Prize and Wait are plain objects with no Animator or picture, so Game's look lists their
        // texts without a panel heading, and they never block clicks.
        wheel.dailyRewardTextPanel = Obj("Prize", p);
        texts.winDailyReward = Label("title", wheel.dailyRewardTextPanel.transform);
        wheel.rewardImage = Add<Image>("prize-image", wheel.dailyRewardTextPanel.transform);
        wheel.dailyRewardQuantText = Label("quantity", wheel.dailyRewardTextPanel.transform);
        wheel.waitDailyRewardTextPanel = Obj("Wait", p);
        wheel.timeToWait = Label("time", wheel.waitDailyRewardTextPanel.transform);
        return wheel;
    }

    // ------------------------------------------------------------------ ClassicMenu

    static void ClassicMenu()
    {
        GameObject canvas = Canvas();
        Transform c = canvas.transform;
        ClassicMenuManager manager = Add<ClassicMenuManager>("ClassicMenuManager", c);
        ClassicMenuUIManager ui = Add<ClassicMenuUIManager>("ClassicMenuUIManager", c);
        LocalizationUpdateClassicMenu texts = canvas.AddComponent<LocalizationUpdateClassicMenu>();
        ui.googlePlay = Blank("sign-in");
        ui.gameCenter = Blank("game-center");

        // Each call makes a UIClassicButton named show-TYPE or hide-TYPE under the canvas and
        // returns its method as the listener. Calls add objects, so the two Show(Shop) calls make
        // two show-Shop objects.
        UnityEngine.Events.UnityAction Show(ClassicUIPanelType type)
        {
            UIClassicButton button = Add<UIClassicButton>("show-" + type, c);
            button.type = type;
            return button.ShowPanel;
        }
        UnityEngine.Events.UnityAction Hide(ClassicUIPanelType type)
        {
            UIClassicButton button = Add<UIClassicButton>("hide-" + type, c);
            button.type = type;
            return button.HidePanel;
        }

        // MenuPanel is the only panel here created active, so the menu is on screen at once. As
        // the first panel, it lies below every panel made after it.
        ui.defaultPanel = Panel("MenuPanel", c, true);
        Transform d = ui.defaultPanel.transform;
        texts.topDefaulttitle = Label("title", d);
        ui.energyText = Label("energy", d);
        ui.moneyText = Label("coins", d);
        ui.continueButton = Button("Continue", d, ui.ContinueSudoku);
        texts.continueDefaultButton = ui.continueButton.GetComponentInChildren<Text>(true);
        texts.newGameDefaultButton = Button("NewGame", d, Show(ClassicUIPanelType.Difficulty)).GetComponentInChildren<Text>(true);
        texts.shop = Button("Shop", d, Show(ClassicUIPanelType.Shop)).GetComponentInChildren<Text>(true);
        texts.showResources = Button("Resources", d, Show(ClassicUIPanelType.Resources)).GetComponentInChildren<Text>(true);
        texts.settings = Button("Settings", d, Show(ClassicUIPanelType.Settings)).GetComponentInChildren<Text>(true);
        // The login button holds a child object named guest, assigned as cross.
        ui.loginButton = Button("Login", d, ui.SwitchToAuth, LocalizationText.GetText("login"));
        ui.cross = Obj("guest", ui.loginButton.transform);
        Button("Menu", d, ui.LoadMainMenu, LocalizationText.GetText("returnToMainMenu"));

        ui.difficultyPanel = Panel("DifficultyPanel", c);
        Transform f = ui.difficultyPanel.transform;
        texts.selectDifficultyTop = Label("title", f);
        // The three difficulty buttons pass 0, 1 and 2 to NewSudoku.
        texts.selectDifficultyEasy = Button("Easy", f, () => ui.NewSudoku(0)).GetComponentInChildren<Text>(true);
        texts.selectDifficultyMedium = Button("Medium", f, () => ui.NewSudoku(1)).GetComponentInChildren<Text>(true);
        texts.selectDifficultyHard = Button("Hard", f, () => ui.NewSudoku(2)).GetComponentInChildren<Text>(true);
        Button("CloseDifficulty", f, Hide(ClassicUIPanelType.Difficulty), "X");

        ui.needEnergyPanel = Panel("NeedEnergyPanel", c);
        Transform n = ui.needEnergyPanel.transform;
        texts.titleNotEnoughEnergy = Label("title", n);
        texts.text1NotEnoughEnergy = Label("text1", n);
        texts.text2NotEnoughEnergy = Label("text2", n);
        // A lambda is used because ui.shopManager is assigned only once the shop is built below. A
        // method group here would read the still-null field at build time.
        Button ask = Button("Ask", n, () => ui.shopManager.WatchVideoToObtainClassicEnergy());
        ask.gameObject.AddComponent<DeactivateButtonIfNoVideos>();
        texts.askNotEnoughEnergy = ask.GetComponentInChildren<Text>(true);
        texts.buyNotEnoughEnergy = Button("Buy", n, Show(ClassicUIPanelType.Shop)).GetComponentInChildren<Text>(true);
        texts.hide = Button("CloseEnergy", n, Hide(ClassicUIPanelType.NeedEnergy), "X").GetComponentInChildren<Text>(true);
        // The shop is drawn over the need-energy panel, whose Buy opens it.
        ui.shopPanel = Panel("ShopPanel", c);
        // The category labels go to the classic localization component through Shop.
        ui.shopManager = Shop(ui.shopPanel, texts);

        ui.settingsPanel = Panel("SettingsPanel", c);
        Transform s = ui.settingsPanel.transform;
        Button sound = Button("Sound", s, ui.ChangeSFX);
        ui.buttonSFX = sound;
        // The sound and music buttons each get an Animator; Game's look prints any non-zero
        // VolumeSFX or VolumeMusic float on it.
        ui.animButtonSFX = sound.gameObject.AddComponent<Animator>();
        Button music = Button("Music", s, ui.ChangeMusic);
        ui.buttonMusic = music;
        ui.animButtonMusic = music.gameObject.AddComponent<Animator>();
        Button("CloseSettings", s, Hide(ClassicUIPanelType.Settings), "X");

        ui.purchaseResultPanel = Panel("PurchaseResultPanel", c);
        // Unlike the map, this scene keeps the panel object on ui as well as its manager.
        ui.purchaseManager = PurchaseResultPanel(ui.purchaseResultPanel);

        ui.resourcesPanel = Panel("ResourcesPanel", c);
        Transform r = ui.resourcesPanel.transform;
        texts.resourcesTitle = Label("title", r);
        ui.ResourcesMoveExtraText = Label("extra-moves", r);
        ui.ResourcesTimeExtraText = Label("extra-time", r);
        ui.ResourcesClueText = Label("clues", r);
        ui.ResourcesSuperClueText = Label("super-clues", r);
        ui.ResourcesCorrectorText = Label("correctors", r);
        ui.ResourcesStarsText = Label("stars", r);
        ui.ResourcesAdventureEnergyText = Label("adventure-energy", r);
        ui.ResourcesClassicEnergyText = Label("classic-energy", r);
        Button("CloseResources", r, Hide(ClassicUIPanelType.Resources), "X");

        // The loading and no-connection panels are made last, so they are the topmost whenever
        // they are open.
        ui.loadingPanel = MessagePanel("LoadingPanel", c, "loading");
        ui.noConnectionPanel = MessagePanel("NoConnectionPanel", c, "noConnection");
        // Set once every field of the UI object has been filled.
        manager.uiClassic = ui;
    }

    // ------------------------------------------------------------------ Level

    /// <summary>Board cells come region by region, row by row inside a region, as SudokuBoard reads them.</summary>
    public static IEnumerable<(int row, int col)> CellOrder()
    {
        // Region r covers rows (r / 3) * 3 to +2 and columns (r % 3) * 3 to +2. Region 4 is rows
        // 3..5 and columns 3..5, and its fifth cell (r 1, col 1) is (4, 4). Nine regions of nine
        // cells give each of the 81 cells once.
        for (int region = 0; region < 9; region++)
            for (int r = 0; r < 3; r++)
                for (int col = 0; col < 3; col++)
                    yield return ((region / 3) * 3 + r, (region % 3) * 3 + col);
    }

    static GameObject Effect(string name, float duration)
    {
        // Effects are made as prefabs with a ParticleSystem of the given duration, and the cells
        // and board hold references to them.
        GameObject prefab = GameObject.CreatePrefab(name);
        prefab.AddComponent<ParticleSystem>().duration = duration;
        return prefab;
    }

    static GameObject Alien(int value)
    {
        // Value is 0..8 and the name is 1..9, so value 0 gives alien-1. The trail starts inactive
        // with playOnAwake off, while the hint effect only has playOnAwake off.
        GameObject alien = GameObject.CreatePrefab("alien-" + (value + 1));
        alien.AddComponent<Animator>();
        alien.AddComponent<SpriteRenderer>().sortingLayerName = "ForeGround";
        alien.AddComponent<SkeletonAnimation>();
        alien.AddComponent<SpineLoopPlayer>().LoopAnimation = "idle";
        AlienParticleSystems effects = alien.AddComponent<AlienParticleSystems>();
        effects.trail = Add<ParticleSystem>("trail", alien.transform);
        effects.trail.playOnAwake = false;
        effects.trail.gameObject.SetActive(false);
        effects.hintEffect = Add<ParticleSystem>("hint-effect", alien.transform);
        effects.hintEffect.playOnAwake = false;
        return alien;
    }

    static Piece NewPiece(string name, Transform parent, float x, float y)
    {
        // Board and roulette pieces share this shape: a Piece with its Image, an Animator and an
        // AudioSource on one object.
        GameObject go = Obj(name, parent, x, y);
        Piece piece = go.AddComponent<Piece>();
        piece.image = go.AddComponent<Image>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        return piece;
    }

    static void Level()
    {
        GameObject canvas = Canvas();
        Transform c = canvas.transform;
        LocalizationUpdateSudokuLevel texts = canvas.AddComponent<LocalizationUpdateSudokuLevel>();

        IconManager icons = Add<IconManager>("IconManager", c);
        icons.solvedImages = new List<Sprite>();
        icons.aliens = new List<GameObject>();
        for (int v = 0; v < 9; v++)
        {
            icons.solvedImages.Add(Blank("rock-" + (v + 1)));
            icons.aliens.Add(Alien(v));
        }

        GameObject fireworks = Effect("fireworks", 1.5f);
        fireworks.AddComponent<CFX_AutoDestructShuriken>();
        GameObject hintPoof = Effect("hint-poof", 1f);
        hintPoof.AddComponent<CFX_AutoDestructShuriken>();
        hintPoof.AddComponent<CFX_ShurikenThreadFix>();
        GameObject comet = Effect("comet", 2f);
        // The mover sits below the root, so it keeps the turn that sends a column's comet down it.
        CFX_Demo_Translate flight = Add<CFX_Demo_Translate>("flight", comet.transform);
        // The comet moves along its local right axis with no rotation.
        flight.speed = 300f;
        flight.rotation = Vector3.zero;
        flight.axis = Vector3.right;

        // The board sits at (100, 700). Cells are 60 apart, columns going right and rows going
        // down, so cell-1-1 is at the board's origin and cell-9-9 at (480, -480) from it.
        SudokuBoard board = Add<SudokuBoard>("Board", c, 100, 700);
        board.grid = board.gameObject;
        board.comet = comet;
        board.intervalTimeBetweenSetAnimations = 0.2f;
        board.intervalTimeBetweenAnimations = 0.1f;
        // Cells are created in CellOrder, so the board's children run region by region: child 3 is
        // cell-2-1 and child 9 is cell-1-4.
        foreach ((int row, int col) in CellOrder())
        {
            GameObject go = Obj("cell-" + (row + 1) + "-" + (col + 1), board.transform, col * 60, -row * 60);
            go.AddComponent<Image>().color = Color.clear;
            // A clear picture and a disabled Animator, which Game.Cell draws as an unlit blank
            // cell.
            go.AddComponent<Animator>().enabled = false;
            CellGrid cell = go.AddComponent<CellGrid>();
            // The piece is a child named icon, the object Game's drag uses when a cell's name is
            // given.
            Piece piece = NewPiece("icon", go.transform, 0, 0);
            cell.icon = piece.image;
            cell.icon.enabled = false;
            cell.iconAnimator = piece.GetComponent<Animator>();
            cell.hint = Add<Image>("hint", go.transform);
            cell.hint.enabled = false;
            cell.marks = new List<Image>();
            for (int m = 0; m < 9; m++)
            {
                // Nine hidden mark images per cell, all with the same name.
                Image mark = Add<Image>("mark", go.transform);
                mark.enabled = false;
                cell.marks.Add(mark);
            }
            // Every cell shares the same two effect prefabs.
            cell.fireworks = fireworks;
            cell.hintPoof = hintPoof;
        }

        Roulette roulette = Add<Roulette>("Roulette", c, 340, 80);
        roulette.velocityFactor = 1f;
        roulette.accelerationFactor = 0.5f;
        roulette.duration = 0.3f;
        roulette.pieces = new List<GameObject>();
        roulette.bezier = Add<BezierCurve>("Curve", roulette.transform);
        roulette.bezier.points = new BezierPoint[9];
        for (int v = 0; v < 9; v++)
        {
            // Anchor 1, the centre, sits at the front of the ring.
            float angle = (v - 1) * 40f * Mathf.Deg2Rad;
            // Anchors are 40° apart on an ellipse 200 wide and 60 deep, and v - 1 puts anchor 1 at
            // angle 0, at (0, -60). Anchor 0 is at -40°, about (-129, -46), and anchor 8 at 280°,
            // about (-197, -10).
            float x = 200f * System.MathF.Sin(angle), y = -60f * System.MathF.Cos(angle);
            roulette.bezier.points[v] = Add<BezierPoint>("anchor-" + v, roulette.bezier.transform, x, y);
            // Each roulette piece starts on its own anchor with value v and a copy of alien v as
            // its child.
            Piece piece = NewPiece("piece-" + (v + 1), roulette.transform, x, y);
            piece.value = v;
            Object.Instantiate(icons.aliens[v], piece.transform);
            roulette.pieces.Add(piece.gameObject);
        }
        PiecesManager pieces = Add<PiecesManager>("PiecesManager", c);
        pieces.roulette = roulette;

        VoiceManager voices = Add<VoiceManager>("VoiceManager", c);
        // Nine drag voices, voice-drag-0 to voice-drag-8, one for each piece value.
        voices.dragVoices = Clips("voice-drag", 9);
        Add<Image>("out", c, 700, 400).gameObject.AddComponent<OutGameZone>();

        MarkPanel markPanel = Add<MarkPanel>("MarkPanel", c);
        markPanel.gameObject.AddComponent<Image>();
        for (int m = 0; m < 9; m++)
        {
            // Marks are made with no listener and then given AddOrRemoveMark, because the
            // MarkButton has to be added first. Their labels are 1..9.
            Button mark = Button("mark-" + (m + 1), markPanel.transform, null, (m + 1).ToString());
            mark.onClick.AddListener(mark.gameObject.AddComponent<MarkButton>().AddOrRemoveMark);
        }
        // The mark panel is deactivated after its buttons exist, so they start hidden with it.
        markPanel.gameObject.SetActive(false);

        UILevelManager ui = Add<UILevelManager>("UILevelManager", c);
        LevelManager level = Add<LevelManager>("LevelManager", c);
        // The level manager is given SudokuLevel(0) and the UI manager.
        level.sudoku = new SudokuLevel(0);
        level.uiLevel = ui;
        ui.markPanel = markPanel;

        UnityEngine.Events.UnityAction Show(UILevelPanelType type)
        {
            // Works like the classic menu's helpers: each call adds a UILevelButton object and
            // returns its method.
            UILevelButton button = Add<UILevelButton>("show-" + type, c);
            button.type = type;
            return button.ShowPanel;
        }
        UnityEngine.Events.UnityAction Hide(UILevelPanelType type)
        {
            UILevelButton button = Add<UILevelButton>("hide-" + type, c);
            button.type = type;
            return button.HidePanel;
        }

        ui.counterText = Label("counter", c);
        ui.clueButton = Button("Clue", c, level.OnClueUseClicked);
        ui.clueText = Label("stock", ui.clueButton.transform);
        ui.superClueButton = Button("SuperClue", c, level.OnSuperClueClicked);
        ui.superClueText = Label("stock", ui.superClueButton.transform);
        ui.correctorButton = Button("Corrector", c, level.OnCorrectorClicked);
        ui.correctorText = Label("stock", ui.correctorButton.transform);
        ui.extraButton = Button("Reset", c, Show(UILevelPanelType.ResetMomevent));
        Button("Pause", c, Show(UILevelPanelType.Settings));
        ui.hurryUp = Add<Animation>("HurryUp", c);
        ui.tutorialAnimator = Add<Animator>("Tutorial", c);

        ui.handsManager = Add<HandsManager>("Hands", c);
        ui.handsManager.hands = new List<GameObject>();
        // Twelve hands, hand-0 to hand-11, each labelled with its target. Hands 4 and 6 point at
        // the roulette, 7 to 9 at Corrector, SuperClue and Clue, 10 at the marks and 11 at Reset;
        // hands 0 to 3 and 5 have an empty target.
        string[] pointsAt = { "", "", "", "", "the roulette", "", "the roulette", "Corrector", "SuperClue", "Clue", "the marks", "Reset" };
        for (int h = 0; h < pointsAt.Length; h++)
        {
            GameObject hand = Obj("hand-" + h, ui.handsManager.transform);
            Label("hand", hand.transform, "-> " + pointsAt[h]);
            hand.SetActive(false);
            ui.handsManager.hands.Add(hand);
        }

        // The koala object has no picture, so it is not a panel to Game; it starts inactive.
        ui.koalaPanel = Obj("Koala", c);
        ui.tutorialPanel = ui.koalaPanel.AddComponent<TutorialPanelController>();
        ui.tutorialPanel.koalaAnimator = ui.koalaPanel.AddComponent<Animator>();
        ui.tutorialPanel.koalaMessage = Label("message", ui.koalaPanel.transform);
        Button("Continue", ui.koalaPanel.transform, ui.tutorialPanel.Continue);
        ui.koalaPanel.SetActive(false);

        ui.countDown = Obj("CountDown", c);
        ui.countDown.AddComponent<Animator>();
        ui.countDown.AddComponent<CountDownController>().numberText = Label("number", ui.countDown.transform);
        ui.countDown.SetActive(false);

        // One panel is made for each UILevelPanelType value in declaration order, so
        // panels[(int)type] is that type's panel: panels[9] is LoadingPanel.
        ui.panels = new List<GameObject>();
        foreach (UILevelPanelType type in System.Enum.GetValues(typeof(UILevelPanelType)))
            ui.panels.Add(Panel(type + "Panel", c));
        Transform Of(UILevelPanelType type) { return ui.panels[(int)type].transform; }

        Transform p = Of(UILevelPanelType.Settings);
        texts.settingsTitle = Label("title", p);
        texts.settingsBackButton = Button("Back", p, Hide(UILevelPanelType.Settings)).GetComponentInChildren<Text>(true);
        // Map buttons on this and the result panels all call ExitLevel.
        texts.settingsMapButton = Button("Map", p, level.ExitLevel).GetComponentInChildren<Text>(true);

        p = Of(UILevelPanelType.Correct);
        texts.correctTitle = Label("title", p);
        texts.correctBody = Label("body", p);
        ui.scoreText = Label("score", p);
        ui.starsText = Label("stars", p);
        ui.rewardText = Label("coins", p);
        ui.nextButton = Button("Next", p, level.GoToNextLevel);
        texts.correctButton = ui.nextButton.GetComponentInChildren<Text>(true);
        texts.completedRetryButton = Button("Retry", p, level.RetryLevel).GetComponentInChildren<Text>(true);
        texts.completedMapButton = Button("Map", p, level.ExitLevel).GetComponentInChildren<Text>(true);

        p = Of(UILevelPanelType.Incorrect);
        texts.incorrectTitle = Label("title", p);
        texts.incorrectBody = Label("body", p);
        Button("OK", p, Hide(UILevelPanelType.Incorrect));

        p = Of(UILevelPanelType.TimeOver);
        texts.timeOverTitle = Label("title", p);
        texts.timeOverBody = Label("body", p);
        texts.timeContinueButton = Button("Continue", p, ui.ContinueAfterTimeOver).GetComponentInChildren<Text>(true);
        // The Buy buttons open the shop at a category: Time here, Move on the movement panel,
        // Energy on the energy panel.
        texts.timePurchaseButton = Button("Buy", p, () => ui.ShowShop(ElementShop.Time)).GetComponentInChildren<Text>(true);
        texts.failedMapButton = Button("Map", p, level.ExitLevel).GetComponentInChildren<Text>(true);

        p = Of(UILevelPanelType.MovementOver);
        texts.moveOverTitle = Label("title", p);
        texts.moveOverBody = Label("body", p);
        texts.moveContinueButton = Button("Continue", p, ui.ContinueAfterMovementOver).GetComponentInChildren<Text>(true);
        texts.movePurchaseButton = Button("Buy", p, () => ui.ShowShop(ElementShop.Move)).GetComponentInChildren<Text>(true);
        Button("Map", p, level.ExitLevel);

        p = Of(UILevelPanelType.PurchaseBooster);
        texts.dontHaveEnoughBoosterTitle = Label("title", p);
        texts.dontHaveEnoughBoosterBody = Label("body", p);
        texts.dontHaveEnoughBoosterBack = Button("Back", p, Hide(UILevelPanelType.PurchaseBooster)).GetComponentInChildren<Text>(true);
        Button video = Button("Video", p, ui.WatchVideoForBooster);
        video.gameObject.AddComponent<DeactivateButtonIfNoVideos>();
        texts.dontHaveEnoughBoosterPurchase = video.GetComponentInChildren<Text>(true);

        // The video panel holds only a text.
        Label("text", Of(UILevelPanelType.PowerUpVideo), "(video)");

        p = Of(UILevelPanelType.NeedEnergy);
        texts.needEnergyTop = Label("title", p);
        texts.needEnergyText1 = Label("text1", p);
        texts.needEnergyText2 = Label("text2", p);
        // One video a mode: the adventure energy in Time and Movement levels, the classic one in classic.
        Button adventureVideo = Button("Ask", p, () => ui.shopManager.WatchVideoToObtainAdventureEnergy());
        // Both video buttons are named Ask. When both are active, a "click Ask" reaches the
        // classic one, which is made later.
        adventureVideo.gameObject.AddComponent<HideEnergyButton>().showedInAdventure = true;
        texts.needEnergyAskButton = adventureVideo.GetComponentInChildren<Text>(true);
        Button classicVideo = Button("Ask", p, () => ui.shopManager.WatchVideoToObtainClassicEnergy(), LocalizationText.GetText("askNotEnoughEnergy"));
        classicVideo.gameObject.AddComponent<HideEnergyButton>();
        foreach (Button ask in new[] { adventureVideo, classicVideo }) ask.gameObject.AddComponent<DeactivateButtonIfNoVideos>();
        texts.needEnergyBuyButton = Button("Buy", p, () => ui.ShowShop(ElementShop.Energy)).GetComponentInChildren<Text>(true);
        Button("Back", p, Hide(UILevelPanelType.NeedEnergy));
        Button("Map", p, level.ExitLevel);

        p = Of(UILevelPanelType.ResetMomevent);
        texts.resetTitle = Label("title", p);
        texts.resetBody = Label("body", p);
        texts.resetBackButton = Button("Back", p, Hide(UILevelPanelType.ResetMomevent)).GetComponentInChildren<Text>(true);
        texts.resetResetButton = Button("ConfirmReset", p, level.ResetMovements).GetComponentInChildren<Text>(true);

        Label("text", Of(UILevelPanelType.Loading), LocalizationText.GetText("loading"));
        Label("text", Of(UILevelPanelType.NoConnection), LocalizationText.GetText("noConnection"));

        // The shop and its result are drawn over the level's panels, under the loading and no-connection ones.
        ui.shopPanel = Panel("ShopPanel", c);
        // The level's localization component gets both the shop title and the category labels.
        ui.shopManager = Shop(ui.shopPanel, texts);
        ui.purchaseManager = PurchaseResultPanel(Panel("PurchaseResultPanel", c));
        // SetAsLastSibling moves Loading and then NoConnection after the shop and the purchase
        // result made just above. Game's walk therefore treats NoConnection as the topmost, with
        // Loading below it.
        Of(UILevelPanelType.Loading).SetAsLastSibling();
        Of(UILevelPanelType.NoConnection).SetAsLastSibling();
    }
}
