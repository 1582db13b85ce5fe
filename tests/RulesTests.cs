/*
 * Tests game rules against the live game: level data loaded at boot, star and coin payouts on a
 * solve, the energy cap, and the daily prize timer. Each test starts from a fresh save folder
 * through Play, then drives the game with typed commands or by setting manager fields and calling
 * their methods directly. Veteran marks both walkthroughs done and opens chosen levels so tests
 * skip the tutorials.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class RulesTests
{
    static ResourcesManager Res => ResourcesManager.instance;
    static LevelLibrary Lib => LevelLibrary.instance;

    /// <summary>A player who finished the walkthroughs, with the given levels open.</summary>
    static void Veteran(params int[] open)
    {
        // Fresh boots the game anew in an empty folder, so it runs before the flags are set.
        Play.Fresh();
        GameManager.instance.tutorialAdventureCompleted = true;
        GameManager.instance.tutorialClassicCompleted = true;
        // The index is the list position, which matches numLevel, so Veteran(4) opens the level
        // the "Level-5" button starts.
        foreach (int level in open) Lib.sudokuLevels[level].unlocked = true;
    }

    [Fact]
    public void LevelsFileGivesTwelveLevelsInTwoWorldsWithOnlyTheFirstOpen()
    {
        Play.Fresh();
        Assert.Equal(12, Lib.sudokuLevels.Count);
        Assert.Equal(new[] { true, true, true, true, false, false, false, false, false, false, false, false }, Lib.sudokuLevels.Select(l => l.tutorial));
        Assert.Equal(new[] { 0 }, Lib.sudokuLevels.Where(l => l.unlocked).Select(l => l.numLevel));
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1 }, Lib.sudokuLevels.Select(l => l.numWorld));
        SudokuLevel time = Lib.sudokuLevels[4], moves = Lib.sudokuLevels[5], hard = Lib.sudokuLevels[11];
        // Fields in order: numLevel, difficulty, numSudoku, gameplay type, time-or-move counter,
        // pre-solved cells, the 2- and 3-star thresholds, and the 1- to 3-star rewards.
        Assert.Equal((4, DifficultyType.Easy, 5, GameplayType.Time, 120, 76, 60, 30, 10, 20, 30),
            (time.numLevel, time.difficulType, time.numSudoku, time.gameplayType, time.counterTimeOrMove, time.numCellsPreSolved,
             time.score2Stars, time.score3Stars, time.reward1Stars, time.reward2Stars, time.reward3Stars));
        // An unplayed level holds score -1 and 0 stars.
        Assert.Equal((GameplayType.Movement, 8, 6, 5, -1f, 0), (moves.gameplayType, moves.counterTimeOrMove, moves.score2Stars, moves.score3Stars, moves.score, moves.stars));
        Assert.Equal((DifficultyType.Hard, 2, 56, 80), (hard.difficulType, hard.numSudoku, hard.numCellsPreSolved, hard.reward3Stars));
        Assert.Equal(new[] { true, false }, Lib.worlds.Select(w => w.unlocked));
    }

    [Fact]
    public void WinsPayByStarsOrDifficultyAndKeepTheBestScore()
    {
        Veteran(4);
        Play.Do("click Adventure", "click Level-5", "wait 3");
        SudokuLevel level = Lib.sudokuLevels[4];
        LevelManager game = LevelManager.instance;
        // Lower time is better, and each threshold counts as reached: 61 misses 60 and pays 1 star
        // (10 coins), 60 and 30.5 pay 2 stars (20), and 30 pays 3 stars (30). Coins are paid on
        // every solve, repeats included.
        foreach ((float time, int stars, int coins) in new[] { (61f, 1, 10), (60f, 2, 20), (30.5f, 2, 20), (30f, 3, 30) })
        {
            int before = Res.Coins;
            game.totalTime = time;
            game.OnSudokuSolved();
            Assert.Equal(stars, game.stars);
            Assert.Equal(before + coins, Res.Coins);
        }
        // 45 is worse than the stored 30, so the level keeps 3 stars and score 30.
        game.totalTime = 45;
        game.OnSudokuSolved();
        Assert.Equal((3, 30f), (level.stars, level.score));
        // A better time of 2 replaces the stored score, and a win also opens the next level.
        game.totalTime = 2;
        game.OnSudokuSolved();
        Assert.Equal(2f, level.score);
        Assert.True(Lib.sudokuLevels[5].unlocked);

        Play.Do("click Map", "click Level-6", "wait 3");
        game = LevelManager.instance;
        (game.totalTime, game.totalMoves) = (1, 6);
        game.OnSudokuSolved();
        Assert.Contains("score: 6", Game.Look());
        Assert.Equal(2, Lib.sudokuLevels[5].stars);

        Play.Do("click Map", "click Menu", "click Classic", "click NewGame", "click Hard", "wait 3");
        // A classic game pays by the difficulty on GameManager: Easy 10, Medium 50, Hard 100.
        foreach ((DifficultyType difficulty, int coins) in new[] { (DifficultyType.Easy, 10), (DifficultyType.Medium, 50), (DifficultyType.Hard, 100) })
        {
            int before = Res.Coins;
            GameManager.instance.actualDifficulty = difficulty;
            LevelManager.instance.OnSudokuSolved();
            Assert.Equal(before + coins, Res.Coins);
        }
        Assert.Null(Lib.classicSudoku);
    }

    [Fact]
    public void EnergyGainsStopAtTheCapWhilePurchasesGoPastIt()
    {
        Play.Fresh();
        int told = 0;
        // One handler on both events records the last value announced.
        ResourcesManager.PropertyChangeAction tell = value => told = value;
        ResourcesManager.OnEnergyAdventureChange += tell;
        ResourcesManager.OnEnergyClassicChange += tell;
        // Raising energy past the cap of 5 stops at 5, and listeners hear 5, not 8.
        Res.EnergyAdventure = 8;
        Assert.Equal((5, 5), (Res.EnergyAdventure, told));
        Res.EnergyAdventure = 3;
        Res.EnergyAdventure = 8;
        Assert.Equal(5, Res.EnergyAdventure);
        Res.EnergyClassic = 9;
        Assert.Equal((5, 5), (Res.EnergyClassic, told));
        ResourcesManager.OnEnergyAdventureChange -= tell;
        ResourcesManager.OnEnergyClassicChange -= tell;
        Res.EnergyAdventure = 0;
        // With energy at 0, buying packs of 3 and then 5 reaches 8, above the cap.
        Play.Do("click Adventure", "click Level-1", "click Buy", "click AdventureEnergy3", "click OK", "click AdventureEnergy5", "click OK");
        Assert.Equal((8, 25), (Res.EnergyAdventure, Res.Coins));
        // A generic gain above the cap adds nothing.
        Res.AddGenericResources(ResourcesType.EnergyAdventure, 1);
        Assert.Equal(8, Res.EnergyAdventure);
        // Lowering is taken as given: 6 stays 6 even though it is above the cap.
        Res.EnergyAdventure = 6;
        Assert.Equal(6, Res.EnergyAdventure);
    }

    [Fact]
    public void DailyPrizeFillsByTimeAlsoWhileClosedAndShowsItsWait()
    {
        string dir = Play.Fresh();
        GameManager.instance.tutorialAdventureCompleted = true;
        RechargeTimeManager fill = RechargeTimeManager.instance;
        Assert.True(GameManager.instance.dailyPrizeAble);
        Assert.Contains("[Wheel] Claim!", Play.Do("click Adventure", "look"));

        // The accumulator is a fraction of a day. This leaves 9030 seconds; after waiting 10
        // seconds, 9020 seconds remain, which shows as 02:30.
        fill.dailyPrizeAccumulator = 1 - 9030 / 86400d;
        Assert.Contains("[Wheel] 02:30", Play.Do("wait 10", "look"));
        Assert.False(GameManager.instance.dailyPrizeAble);
        double before = fill.dailyPrizeAccumulator;
        Play.Do("wait 36");
        // A wait of 36 counts as 36000 ms, so the fill speed is per millisecond.
        Assert.Equal(before + 36000 * fill.dailyPrizeFillSpeed, fill.dailyPrizeAccumulator, 7);
        // 2.5 hours is more than the time left, and the accumulator stops at exactly 1.
        fill.fillDailyPrizeAccumulator(2.5 * 3600000);
        Assert.Equal(1d, fill.dailyPrizeAccumulator);
        Assert.Contains("[Wheel] Claim!", Play.Do("wait 0.1", "look"));
        Assert.True(GameManager.instance.dailyPrizeAble);

        Play.Do("click Wheel", "click Spin", "wait 10");
        string save = Path.Combine(dir, "guest-save.json");
        JsonNode saved = JsonNode.Parse(File.ReadAllText(save));
        Assert.Equal(0d, (double)saved["data"]["dailyPrizeAccumulator"]);
        // Moving saveTime back 6 hours counts as closed time on restart: 6/24 = 0.25, and the
        // upper bound allows for the time the test itself takes.
        saved["data"]["saveTime"] = (long)saved["data"]["saveTime"] - 6 * 3600000L;
        File.WriteAllText(save, saved.ToJsonString());
        Play.Restart();
        fill = RechargeTimeManager.instance;
        Assert.InRange(fill.dailyPrizeAccumulator, 0.25, 0.2502);
        Assert.False(GameManager.instance.dailyPrizeAble);
        fill.dailyPrizeAccumulator = 0;
        // 21.5 hours fills to 21.5/24, leaving 2.5 hours, shown as 02:30.
        fill.fillDailyPrizeAccumulator(21.5 * 3600000);
        Assert.Equal("02:30", GameManager.instance.ParseToStringTimeUntilNextDaliyPrice());
    }
}
