/*
 * These xUnit tests drive the game through the scripted `Play` harness and inspect it through
 * `Game`. `Play.Fresh` starts a new game and returns its save folder. `Play.Do` sends commands:
 * clicks, drags, waits in seconds, network and ad switches. `Play.Restart` reloads from the save.
 * Each test starts from `Play.Fresh`, so no test relies on another's state. The helpers build a
 * starting state, save it and restart, then read the resource singletons and menu objects to check
 * the results.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using PriledexSystem;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// A getter, not a stored field, so after a restart it returns whatever `ResourcesManager`
    /// instance is current then.
    /// </summary>
    static ResourcesManager Stock { get { return ResourcesManager.instance; } }
    /// <summary>
    /// The classic energy a video grants, by the local clock: 2 on Saturday or Sunday, 1 on other
    /// days. On a Monday, starting a game right after that video leaves 1 - 1 = 0.
    /// </summary>
    static int ClassicPerVideo { get { return DateTime.Now.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday ? 2 : 1; } }

    /// <summary>Sets the game's data as a saved game holds it, then starts the game again.</summary>
    static void Saved(Action set)
    {
        set();
        // The save must come after `set` and before the restart, so the restarted game loads the
        // changed values rather than the defaults.
        PlayerDataLogic.instance.SaveData();
        Play.Restart();
    }

    /// <summary>
    /// Finishing the adventure walkthrough is what turns on the Classic button in the main menu.
    /// </summary>
    static void WalkthroughDone() { Saved(() => GameManager.instance.tutorialAdventureCompleted = true); }
    /// <summary>
    /// A null find counts as not shown.
    /// </summary>
    static bool Shows(string name) { return Game.Find(name) != null; }
    /// <summary>
    /// `On` and `Text` assume the object exists; if `Game.Find` returns null they throw instead of
    /// returning false.
    /// </summary>
    static bool On(string name) { return Game.Find(name).GetComponent<Button>().interactable; }
    static string Text(string name) { return Game.Find(name).GetComponent<Text>().text; }

    static int Givens()
    {
        // Counts the digits printed on the board. Row lines start with two spaces, a digit and two
        // spaces. The first five characters, the row label, are dropped, and each remaining digit
        // with a space on both sides is counted. Matches cannot overlap, so a space already used
        // by one match cannot start the next.
        return Game.Board().Split('\n').Where(l => Regex.IsMatch(l, @"^  \d  ")).Sum(l => Regex.Matches(l.Substring(5), @" \d ").Count);
    }

    [Fact]
    public void StartSignsInAsGuestOpensTheMenuWithItsMusicAndAfterASwitchSignsInAsTheAccount()
    {
        // The save folder is kept so the save file can be damaged later in the test.
        string dir = Play.Fresh();
        Assert.Equal("MainMenu", Game.Scene);
        Assert.True(IdentityManager.Instance.IsGuest);
        Assert.Equal("menu-music", MusicManager.instance.audioMusic.clip.name);
        Assert.True(MusicManager.instance.audioMusic.isPlaying);
        // 100 coins is the starting balance of a fresh game.
        Assert.Equal(100, Stock.Coins);

        // The walkthrough must be done so that Classic, and the Login button reached through it,
        // are enabled.
        Saved(() => { GameManager.instance.tutorialAdventureCompleted = true; Stock.Coins = 77; });
        Assert.Equal(77, Stock.Coins);
        Play.Do("click Classic", "click Login");
        Assert.NotNull(PlayerDataLogic.instance.playerData);
        // The restart checks that the account sign-in and the coins in its save survive a reload.
        Play.Restart();
        Assert.False(IdentityManager.Instance.IsGuest);
        Assert.Equal("MainMenu", Game.Scene);
        Assert.Equal(77, Stock.Coins);

        // A save that cannot be read is tried again a few times, then the game starts anew.
        System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "account-save.json"), "{\"data\": {");
        // The JSON written above is cut off, so the save cannot be parsed.
        Play.Restart();
        Assert.Equal("MainMenu", Game.Scene);
        // Back to the 100 coins of a fresh game, so the 77 saved earlier is gone.
        Assert.Equal(100, Stock.Coins);
    }

    [Fact]
    public void MenusAreInSpanishForASpanishLocale()
    {
        Play.Fresh();
        // The locale is set before the restart inside `WalkthroughDone`, which is when the menus
        // pick up their language.
        Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
        WalkthroughDone();
        string menu = Game.Look();
        Assert.Contains("[Adventure] Jugar", menu);
        Assert.Contains("[Classic] Sudoku clásico", menu);
        Play.Do("click Adventure");
        Assert.Contains("[Menu] Menú principal", Game.Look());
        Assert.Contains("[Wheel] ¡Recoger!", Game.Look());
        Play.Do("click Menu", "click Classic", "click NewGame");
        string classic = Game.Look();
        foreach (string text in new[] { "title: Sudoku clásico", "[Continue] Continuar", "[NewGame] Nueva partida", "[Resources] Recursos",
                                        "[Settings] Ajustes", "[Shop] Tienda", "title: Elige la dificultad", "[Easy] Fácil", "[Hard] Difícil" })
            Assert.Contains(text, classic);
    }

    [Fact]
    public void MainMenuOpensTheMapAndClassicOnlyAfterTheWalkthroughAndShowsTheNetworkState()
    {
        Play.Fresh();
        // Before the walkthrough Classic is disabled, so clicking it leaves the scene unchanged.
        Assert.False(On("Classic"));
        Play.Do("click Classic");
        Assert.Equal("MainMenu", Game.Scene);
        Play.Do("click Adventure");
        Assert.Equal("WorldMap", Game.Scene);
        // Going offline while in the main menu brings up the no-connection panel; going online
        // again hides it.
        Play.Do("click Menu", "offline");
        Assert.Contains("No internet connection", Game.Look());
        Play.Do("online");
        Assert.False(Shows("NoConnectionPanel"));

        WalkthroughDone();
        Play.Do("click Classic");
        Assert.Equal("ClassicMenu", Game.Scene);
    }

    [Fact]
    public void WorldMapPlaysForEnergyAsksAVideoWithoutAndOpensWorldsByStars()
    {
        Play.Fresh();
        Saved(() =>
        {
            // The first nine levels are unlocked and adventure energy is zero, so clicking a level
            // runs into the star and energy gates, not the lock.
            for (int i = 0; i < 9; i++) LevelLibrary.instance.sudokuLevels[i].unlocked = true;
            LevelLibrary.instance.sudokuLevels[0].stars = 3;
            LevelLibrary.instance.sudokuLevels[1].stars = 2;
            Stock.EnergyAdventure = 0;
        });
        Play.Do("click Adventure");
        // 3 stars + 2 stars = 5, the total the map shows.
        Assert.Equal("5", Text("stars"));
        // Level 9 is unlocked but the stars are still too few, so the map refuses it.
        Play.Do("click Level-9");
        Assert.True(Shows("NotEnoughStarsPanel"));
        Play.Do("click OK", "click Level-2");
        Assert.True(Shows("NeedEnergyPanel"));
        Assert.Equal("WorldMap", Game.Scene);

        // Asking for a video with no energy grants 1 adventure energy.
        Play.Do("click Ask");
        Assert.Equal(1, Stock.EnergyAdventure);
        Play.Do("click OK");
        Assert.False(Shows("NeedEnergyPanel"));

        // This star is set in memory, not saved. The total becomes 6, and on the next visit the
        // map offers to unlock the world.
        LevelLibrary.instance.sudokuLevels[2].stars = 1;
        Play.Do("click Menu");
        Assert.Equal("MainMenu", Game.Scene);
        Play.Do("click Adventure");
        Assert.True(Shows("UnlockWorldPanel"));
        Assert.DoesNotContain("locked world", Game.Look());
        // Level-9 is index 8. Playing it spends the one energy from the video: 1 → 0.
        Play.Do("click Unlock", "click Level-9");
        Assert.Equal("Level", Game.Scene);
        Assert.Equal(0, Stock.EnergyAdventure);
        Assert.Equal(8, GameManager.instance.actualLevel);
    }

    [Fact]
    public void ClassicMenuStartsAGameByDifficultyForEnergyOrAfterBuyingIt()
    {
        Play.Fresh();
        // Both walkthroughs are marked done so Classic opens straight to its menu.
        Saved(() => { GameManager.instance.tutorialAdventureCompleted = true; GameManager.instance.tutorialClassicCompleted = true; });
        Play.Do("click Classic");
        // With no game in progress, Continue stays off.
        Assert.False(On("Continue"));
        Play.Do("click NewGame", "click Easy");
        Assert.Equal("Level", Game.Scene);
        // Easy costs 1 of the 5 starting classic energy: 5 → 4.
        Assert.Equal(4, Stock.EnergyClassic);
        // Easy gives 41 givens; Hard below gives 21.
        Assert.Equal(41, Givens());

        Play.Do("click Pause", "click Map");
        Assert.Equal("ClassicMenu", Game.Scene);
        Stock.EnergyClassic = 0;
        // Energy was set to 0 without a save, so Hard is refused and the menu stays.
        Play.Do("click NewGame", "click Hard");
        Assert.True(Shows("NeedEnergyPanel"));
        Assert.Equal("ClassicMenu", Game.Scene);
        Play.Do("click Ask", "click OK");
        Assert.Equal("Level", Game.Scene);
        // The video grants `ClassicPerVideo`, then the game start takes 1.
        Assert.Equal(ClassicPerVideo - 1, Stock.EnergyClassic);
        Assert.Equal(21, Givens());
    }

    [Fact]
    public void ShopFiltersItsItemsAndSellsForCoinsVideosAndTheStore()
    {
        Play.Fresh();
        WalkthroughDone();
        Play.Do("click Classic", "click Shop");
        Assert.True(Shows("CoinPack1"));
        // Each tab shows only its own items, so Boosters hides coin packs and time items.
        Play.Do("click Boosters");
        Assert.True(Shows("Corrector10"));
        Assert.False(Shows("CoinPack1"));
        Assert.False(Shows("Time15"));

        Play.Do("click Clue1");
        Assert.Contains("result: Purchase done!", Game.Look());
        Play.Do("click OK", "click Energy", "click AdventureEnergy3", "click OK", "click Time", "click Time15", "click OK", "click Moves", "click Moves1", "click OK");
        // Clues 3 → 4, adventure energy 5 → 8 and coins 100 → 30: the four items cost 70 together.
        // Clue1 costs 10 and AdventureEnergy3 costs 30, so Time15 and Moves1 cost 30 between them.
        Assert.Equal((4, 8, 15f, 1, 30), (Stock.Clue, Stock.EnergyAdventure, Stock.ExtraTime, Stock.ExtraMove, Stock.Coins));

        // The 30 coins are not enough for Corrector10, so nothing is spent and the corrector count
        // stays at 1.
        Play.Do("click Boosters", "click Corrector10");
        Assert.Contains("result: Not enough coins", Game.Look());
        Assert.Equal((30, 1), (Stock.Coins, Stock.Corrector));
        // Closing a not-enough-coins result switches the shop to the coin packs tab.
        Play.Do("click OK");
        Assert.True(Shows("CoinPack1"));
        Assert.False(Shows("Corrector10"));

        // Each video grants its reward: coins 30 + 10 = 40, classic energy 5 + `ClassicPerVideo`,
        // adventure energy 8 + 1 = 9.
        Play.Do("click VideoCoins", "click OK", "click Energy", "click VideoClassicEnergy", "click OK", "click VideoAdventureEnergy", "click OK");
        Assert.Equal((40, 5 + ClassicPerVideo, 9), (Stock.Coins, Stock.EnergyClassic, Stock.EnergyAdventure));

        Play.Do("click Coins", "click CoinPack1");
        // A store purchase with no accepted result grants nothing.
        Assert.Equal(40, Stock.Coins);
        // Only the next store purchase is accepted; it adds 200 coins: 40 → 240.
        Store.AcceptNextPurchaseForTest();
        Play.Do("click CoinPack1");
        Assert.Equal(240, Stock.Coins);
    }

    [Fact]
    public void ResourcesPanelShowsEveryStockAndTheStarsAndKeepsThemCurrent()
    {
        Play.Fresh();
        Saved(() =>
        {
            GameManager.instance.tutorialAdventureCompleted = true;
            LevelLibrary.instance.sudokuLevels[0].stars = 3;
            LevelLibrary.instance.sudokuLevels[1].stars = 1;
            Stock.ExtraMove = 6;
            Stock.ExtraTime = 45;
        });
        Play.Do("click Classic", "click Resources");
        // Stars add up over levels: 3 + 1 = 4. The other lines are the fresh-game defaults and the
        // saved values.
        foreach (string line in new[] { "extra-moves : 6", "extra-time : 45", "clues : 3", "super-clues : 1", "correctors : 1", "stars : 4", "adventure-energy : 5", "classic-energy : 5" })
            Assert.Contains(line, Game.Look());
        // The counts are checked again after reopening the panel: clues 3 + 1 and adventure energy
        // 5 + 3.
        Play.Do("click CloseResources", "click Shop", "click Boosters", "click Clue1", "click OK", "click Energy", "click AdventureEnergy3", "click OK", "click CloseShop", "click Resources");
        Assert.Contains("clues : 4", Game.Look());
        Assert.Contains("adventure-energy : 8", Game.Look());
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicOnTheMixerAndKeepThemAfterARestart()
    {
        Play.Fresh();
        WalkthroughDone();
        Play.Do("click Classic", "click Settings", "click Sound", "click Music");
        // A switched-off sound shows and sets -80 on the mixer.
        Assert.Contains("[Sound] VolumeSFX=-80", Game.Look());
        Play.Restart();
        // After the restart the mixer is read directly, to check that the muted values were loaded
        // from the save.
        Assert.True(GameManager.instance.audioMixer.GetFloat("SFX", out float sfx));
        Assert.True(GameManager.instance.audioMixer.GetFloat("Music", out float music));
        Assert.Equal((-80f, -80f), (sfx, music));
        Play.Do("click Classic", "click Settings");
        Assert.Contains("[Music] VolumeMusic=-80", Game.Look());
        Play.Do("click Sound", "click Music");
        GameManager.instance.audioMixer.GetFloat("SFX", out sfx);
        GameManager.instance.audioMixer.GetFloat("Music", out music);
        // Switching back on restores -20 for sound and -30 for music, not 0.
        Assert.Equal((-20f, -30f), (sfx, music));
    }

    /// <summary>
    /// Adds coins and the three boosters, so one number shows a wheel prize of any of these kinds.
    /// </summary>
    static int Prizes() { return Stock.Coins + Stock.Clue + Stock.SuperClue + Stock.Corrector; }

    [Fact]
    public void DailyWheelShowsTheWaitSpinsOncePlusOneVideoRespinAndAVideoCutsTheWait()
    {
        Play.Fresh();
        Play.Do("click Adventure");
        // The wheel is hidden until the walkthrough is done.
        Assert.False(Shows("Wheel"));

        WalkthroughDone();
        Play.Do("click Adventure");
        Assert.Contains("[Wheel] Claim!", Game.Look());
        int before = Prizes();
        // The 10-second wait lets the spin finish before the prize is read.
        Play.Do("click Wheel", "click Spin", "wait 10");
        int won = int.Parse(Text("quantity"));
        Assert.Equal(before + won, Prizes());
        // After a spin the button shows a countdown from about 24 hours instead of "Claim!".
        Assert.Matches(@"\[Wheel\] 23:5\d", Game.Look());

        Assert.True(On("Respin"));
        // One video respin is allowed per spin. Afterward Respin stays off, even a second later.
        Play.Do("click Respin", "click Spin", "wait 10");
        Assert.Equal(before + won + int.Parse(Text("quantity")), Prizes());
        Assert.False(On("Respin"));
        Play.Do("wait 1");
        Assert.False(On("Respin"));

        // Reopening the wheel after both spins shows only the wait.
        Play.Do("click Back", "click Wheel");
        Assert.False(Shows("Spin"));
        Assert.False(Shows("Respin"));
        Assert.Equal("23:59", Text("time"));
        // A video takes two hours off the wait: 23:59 → 21:59, both in the panel and on the map
        // button.
        Play.Do("click Video");
        Assert.Equal("21:59", Text("time"));
        Assert.Matches(@"\[Wheel\] 21:59", Game.Look());
    }

    [Fact]
    public void AccountSwitchFromTheClassicMenuKeepsAndSavesTheGameAndThenLoginIsOff()
    {
        Play.Fresh();
        Saved(() => { GameManager.instance.tutorialAdventureCompleted = true; Stock.Coins = 77; });
        Play.Do("click Classic");
        Assert.True(On("Login"));
        Assert.True(Shows("guest"));

        // The next account switch fails with "cancelled". No loading panel stays up, the player is
        // still a guest and Login stays usable.
        IdentityManager.Instance.failNextSwitchForTest = "cancelled";
        Play.Do("click Login");
        Assert.False(Shows("LoadingPanel"));
        Assert.True(IdentityManager.Instance.IsGuest);
        Assert.True(On("Login"));

        // A Clue1 purchase before the switch shows that the guest's progress moves to the account:
        // coins 77 → 67, clues 3 → 4.
        Play.Do("click Shop", "click Boosters", "click Clue1", "click OK", "click CloseShop", "click Login");
        Assert.False(Shows("LoadingPanel"));
        // Once signed in, Login is turned off and the guest label is hidden.
        Assert.False(On("Login"));
        Assert.False(Shows("guest"));
        Assert.Equal((67, 4), (Stock.Coins, Stock.Clue));

        Play.Restart();
        Play.Do("click Classic");
        // The account and its stock survive a restart.
        Assert.False(On("Login"));
        Assert.Equal((67, 4), (Stock.Coins, Stock.Clue));
    }

    /// <summary>
    /// The first 12 lines of the board text are the grid used to compare saved and restored boards.
    /// </summary>
    static string Grid() { return string.Join("\n", Game.Board().Split('\n').Take(12)); }

    [Fact]
    public void ARestartRestoresStocksEnergyLevelsStarsWalkthroughsVolumesAndTheClassicBoard()
    {
        Play.Fresh();
        Saved(() =>
        {
            GameManager.instance.tutorialAdventureCompleted = true;
            GameManager.instance.tutorialClassicCompleted = true;
            LevelLibrary.instance.sudokuLevels[4].unlocked = true;
            LevelLibrary.instance.sudokuLevels[3].stars = 2;
            LevelLibrary.instance.sudokuLevels[3].score = 50;
            LevelLibrary.instance.worlds[1].unlocked = true;
            Stock.ExtraTime = 12.5f;
            Stock.ExtraMove = 4;
        });
        // Entering level 5 spends one adventure energy: 5 → 4.
        Play.Do("click Adventure", "click Level-5");
        Play.Restart();
        // Muting music, buying Corrector1 for 20 coins (100 → 80, correctors 1 → 2) and starting
        // Medium (classic energy 5 → 4) all happen after the restart, so the next restart must
        // restore them from the save.
        Play.Do("click Classic", "click Settings", "click Music", "click CloseSettings", "click Shop", "click Boosters", "click Corrector1", "click OK",
                "click CloseShop", "click NewGame", "click Medium", "wait 4", "click piece-5", "wait 1", "drag piece-5 cell-1-1");
        string board = Grid();
        Assert.Contains("[5]", board);
        // Leaving through the pause menu keeps the classic game, so Continue can resume it.
        Play.Do("click Pause", "click Map");

        Play.Restart();
        Assert.Equal((80, 2, 4, 4), (Stock.Coins, Stock.Corrector, Stock.EnergyAdventure, Stock.EnergyClassic));
        Assert.True(LevelLibrary.instance.sudokuLevels[4].unlocked);
        // The only stars are level 4's 2.
        Assert.Equal(2, LevelLibrary.instance.TotalStars);
        Assert.Equal((50f, true, 12.5f, 4), (LevelLibrary.instance.sudokuLevels[3].score, LevelLibrary.instance.worlds[1].unlocked, Stock.ExtraTime, Stock.ExtraMove));
        Assert.True(GameManager.instance.tutorialAdventureCompleted && GameManager.instance.tutorialClassicCompleted);
        // Sound stays at -20, music at the muted -80.
        Assert.Equal((-20f, -80f), (GameManager.instance.VolumeSFX, GameManager.instance.VolumeMusic));
        Play.Do("click Classic", "click Continue", "wait 1");
        Assert.Equal("Level", Game.Scene);
        // The resumed board matches the one saved, including the placed 5.
        Assert.Equal(board, Grid());
    }

    [Fact]
    public void TooFewCoinsSpendNothingAndShowTheCoinPacksWhileExactlyEnoughBuys()
    {
        Play.Fresh();
        // 29 coins is one short of AdventureEnergy3's price of 30.
        Saved(() => { Stock.Coins = 29; Stock.EnergyAdventure = 0; });
        Play.Do("click Adventure", "click Level-1", "click Buy", "click AdventureEnergy3");
        Assert.Contains("result: Not enough coins", Game.Look());
        Assert.Equal((29, 0), (Stock.Coins, Stock.EnergyAdventure));
        // Closing the result hides it and switches the shop to coin packs.
        Play.Do("click OK");
        Assert.False(Shows("PurchaseResultPanel"));
        Assert.True(Shows("CoinPack1"));
        Assert.False(Shows("AdventureEnergy3"));

        Stock.Coins = 30;
        Play.Do("click Energy", "click AdventureEnergy3", "click OK");
        // Exactly 30 coins buys the item and leaves 0. The gained energy also closes the
        // need-energy panel.
        Assert.Equal((0, 3), (Stock.Coins, Stock.EnergyAdventure));
        Assert.False(Shows("NeedEnergyPanel"));
    }

    [Fact]
    public void WithoutClassicEnergyNothingIsSpentAndOnlyAClassicEnergyPurchaseStartsThePickedGame()
    {
        Play.Fresh();
        Saved(() => { GameManager.instance.tutorialAdventureCompleted = true; Stock.EnergyClassic = 0; });
        Play.Do("click Classic", "click NewGame", "click Easy");
        Assert.True(Shows("NeedEnergyPanel"));
        Assert.Equal(0, Stock.EnergyClassic);
        // Buying from the energy panel opens the shop on its energy tab.
        Play.Do("click Buy");
        Assert.True(Shows("VideoClassicEnergy"));
        Assert.False(Shows("Clue1"));

        // Buying adventure energy does not start the classic game that was picked, and the panel
        // stays open.
        Play.Do("click AdventureEnergy3", "click OK");
        Assert.Equal("ClassicMenu", Game.Scene);
        Assert.True(Shows("NeedEnergyPanel"));
        // With the panels closed, a classic energy video from the shop only adds `ClassicPerVideo`
        // energy and stays in the menu.
        Play.Do("click CloseShop", "click CloseEnergy", "click CloseDifficulty", "click Shop", "click Energy", "click VideoClassicEnergy", "click OK");
        Assert.Equal("ClassicMenu", Game.Scene);
        Assert.Equal(ClassicPerVideo, Stock.EnergyClassic);
    }

    [Fact]
    public void WithVideosOffAVideoGivesTheVideoFailedResultOrItsButtonIsOffAndNothingIsGranted()
    {
        Play.Fresh();
        Saved(() => { GameManager.instance.tutorialAdventureCompleted = true; Stock.EnergyAdventure = 0; });
        // With ads off, a video purchase shows the failure result and grants nothing: coins stay
        // at 100.
        Play.Do("ads off", "click Classic", "click Shop", "click VideoCoins");
        Assert.Contains("result: The video could not be shown", Game.Look());
        Assert.Equal(100, Stock.Coins);
        Play.Do("click OK");
        Assert.False(Shows("PurchaseResultPanel"));
        Assert.True(Shows("ShopPanel"));

        // Ask is disabled while ads are off, so the video is reached through the shop instead.
        Play.Do("click CloseShop", "click Menu", "click Adventure", "click Level-1", "click Ask", "click Buy", "click VideoAdventureEnergy");
        Assert.False(On("Ask"));
        Assert.Contains("result: The video could not be shown", Game.Look());
        Assert.Equal(0, Stock.EnergyAdventure);
        // Turning ads on again lets the same button grant 1 energy.
        Play.Do("click OK", "ads on", "click VideoAdventureEnergy", "click OK");
        Assert.Equal(1, Stock.EnergyAdventure);

        Play.Do("ads off", "click CloseShop", "click Close", "click Wheel", "click Spin", "wait 10", "click Respin");
        Assert.False(On("Respin"));
        Assert.False(Shows("Spin"));
        // Respin turns back on after a short wait once ads are available, so its state follows the
        // ad switch.
        Play.Do("ads on", "wait 0.1");
        Assert.True(On("Respin"));
    }
}
