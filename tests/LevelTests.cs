/*
 * Plays the Level scene through the Play step runner and reads the outcome through Game. It covers
 * the walkthroughs, timed and moves levels, board play, wins, boosters, energy and classic mode,
 * then the narrower rules behind them. Each test starts from Play.Fresh, and the helpers below
 * unlock levels or set walkthrough flags directly, so a test can begin mid-game. Put drops a piece
 * as a player would, and Solve and Wrong build on it. Game.Cell shows " 5 " for a given, "[5]" for
 * a placed piece, "<5>" for a hinted cell and " . " for an empty one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Play in the Level scene, then the rules it rests on.</summary>
public class LevelTests
{
    /// <summary>
    /// The scene is checked first, so a helper called after the game has left the Level scene fails
    /// at once.
    /// </summary>
    static CellGrid[] Cells { get { Assert.Equal("Level", Game.Scene); return SudokuBoard.instance.gridCells.Cast<CellGrid>().ToArray(); } }
    /// <summary>
    /// A cell counts as open when it holds no piece: it is either blank or carries only pencil
    /// marks.
    /// </summary>
    static CellGrid[] Open { get { return Cells.Where(c => c.DrawMode == DrawCellMode.Blank || c.DrawMode == DrawCellMode.Pencil).ToArray(); } }
    /// <summary>
    /// The super-grid indices are 0-based, so gridCells[4, 6] is named cell-5-7.
    /// </summary>
    static string Name(CellGrid c) { return "cell-" + (c.rowSuperGridIndex + 1) + "-" + (c.colSuperGridIndex + 1); }
    static int Count(DrawCellMode mode) { return Cells.Count(c => c.DrawMode == mode); }
    static string Counter { get { return Game.Find("counter").GetComponent<Text>().text; } }
    /// <summary>
    /// A panel counts as shown while an object with its name plus Panel exists; for example,
    /// Shows("TimeOver") looks for TimeOverPanel.
    /// </summary>
    static bool Shows(string panel) { return Game.Find(panel + "Panel") != null; }
    static bool On(string button) { return Game.Find(button).GetComponent<Button>().interactable; }

    /// <summary>Turns piece N (value+1) to the centre and drops it on the cell.</summary>
    static void Put(CellGrid cell, int value)
    {
        // Pieces are numbered from 1 while valueSol starts at 0, so value 3 is piece-4.
        Play.Do("click piece-" + (value + 1), "wait 1.5", "drag piece-" + (value + 1) + " " + Name(cell));
    }

    /// <summary>
    /// Returns the next value round the 0..8 cycle, which is never the solution: 8 gives 0, and 3
    /// gives 4.
    /// </summary>
    static int Wrong(CellGrid c) { return (c.valueSol + 1) % 9; }

    /// <summary>
    /// The cells are copied to a list first, because a lazy query over Open would change under the
    /// loop as pieces land.
    /// </summary>
    static void Solve(IEnumerable<CellGrid> cells) { foreach (CellGrid c in cells.ToList()) Put(c, c.valueSol); }

    /// <summary>Plays adventure level n (1-based) as a saved game that reached it, past the countdown.</summary>
    static void Adventure(int n)
    {
        LevelLibrary.instance.sudokuLevels[n - 1].unlocked = true;
        GameManager.instance.tutorialAdventureCompleted = true;
        // The 3 s wait runs past the 3, 2, 1, Go! countdown, which the timed test samples.
        Play.Do("click Adventure", "click Level-" + n, "wait 3");
    }

    /// <summary>Starts a new classic board as a saved game past both walkthroughs would.</summary>
    static void Classic(string difficulty)
    {
        GameManager.instance.tutorialAdventureCompleted = true;
        GameManager.instance.tutorialClassicCompleted = true;
        // Saving and then restarting makes the game start from a save that holds both flags.
        PlayerDataLogic.instance.SaveData();
        Play.Restart();
        Play.Do("click Classic", "click NewGame", "click " + difficulty, "wait 3");
    }

    static void Continue(int times) { for (int i = 0; i < times; i++) Play.Do("click Continue"); }

    // ------------------------------------------------------------------ play

    [Fact]
    public void WalkthroughsGuideEachTaskAndUnlockTheNextLevelThenClassic()
    {
        Play.Fresh();
        List<SudokuLevel> levels = LevelLibrary.instance.sudokuLevels;
        Play.Do("click Adventure", "click Level-1");
        Assert.Contains("Welcome to the adventure", Game.Look());
        Continue(6);
        Assert.Contains("drag the alien 7", Game.Look());
        Play.Do("click Continue", "wait 2", "drag piece-7 cell-5-5", "wait 1.5");
        Assert.Contains("The row is complete", Game.Look());
        Continue(1);
        Assert.Equal("WorldMap", Game.Scene);
        Assert.True(levels[1].unlocked);

        Play.Do("click Level-2");
        Continue(3);
        // Game.Cell shows a placed 6 at gridCells[4, 6], which the next step drags off as
        // cell-5-7.
        Assert.Equal("[6]", Game.Cell(SudokuBoard.instance.gridCells[4, 6]));
        Play.Do("drag cell-5-7 out", "wait 1.5");
        Assert.Contains("drag the alien 1", Game.Look());
        Play.Do("click Continue", "wait 2", "drag piece-1 cell-5-7", "wait 1.5");
        Assert.Contains("The row and the column are complete", Game.Look());
        Continue(1);
        Assert.True(levels[2].unlocked);

        Play.Do("click Level-3");
        Continue(2);
        Assert.Equal(2, Open.Length);
        Solve(Open);
        Play.Do("wait 1.5");
        Continue(1);
        Assert.True(levels[3].unlocked);

        Play.Do("click Level-4");
        Continue(2);
        // Each booster step must show its button as usable, with no "(off)" mark. Clicking it must
        // move the text on to the next booster.
        foreach ((string booster, string next) in new[] { ("Clue", "super clue reveals"), ("SuperClue", "corrector removes"), ("Corrector", "buy boosters") })
        {
            Assert.DoesNotContain("[" + booster + "] (off)", Game.Look());
            Play.Do("click " + booster, "wait 1.5");
            Assert.Contains(next, Game.Look());
            Continue(1);
        }
        Continue(4);
        Assert.Contains("Classic mode and the daily wheel are now open", Game.Look());
        Continue(1);
        Assert.Equal("WorldMap", Game.Scene);
        Assert.True(levels[4].unlocked);
        Assert.True(GameManager.instance.tutorialAdventureCompleted);
        Assert.Contains("[Wheel]", Game.Look());
        // After using each booster in the walkthrough, the stock still reads 3 clues, 1 super clue
        // and 1 corrector.
        Assert.Equal((3, 1, 1), (ResourcesManager.instance.Clue, ResourcesManager.instance.SuperClue, ResourcesManager.instance.Corrector));

        Play.Do("click Menu", "click Classic", "click NewGame", "click Easy");
        Continue(5);
        Play.Do("click cell-5-5", "click mark-3", "wait 1.5");
        Assert.Contains("cell-5-5: 3", Game.Board());
        Play.Do("click Continue", "wait 1");
        Assert.True(GameManager.instance.tutorialClassicCompleted);
        Assert.Equal("Level", Game.Scene);
        Assert.Null(Game.Find("Koala"));
        // The walkthrough's pencil mark is gone and the board holds the 41 givens an Easy board
        // starts with.
        Assert.Equal(41, Count(DrawCellMode.Solved));
        Assert.Equal(0, Count(DrawCellMode.Pencil));
    }

    [Fact]
    public void TimedLevelCountsDownAfterTheCountdownAndSellsTwentySeconds()
    {
        Play.Fresh();
        ResourcesManager.instance.ExtraTime = 10;
        LevelLibrary.instance.sudokuLevels[4].unlocked = true;
        GameManager.instance.tutorialAdventureCompleted = true;
        Play.Do("click Adventure", "click Level-5");
        List<string> seen = new List<string>();
        // Samples the countdown every 0.03 s, capped at 150 samples, and records each new number
        // once. This checks the sequence and that the level clock holds still meanwhile.
        for (int i = 0; i < 150 && Game.Find("CountDown") != null; i++)
        {
            string number = Game.Find("number").GetComponent<Text>().text;
            if (seen.LastOrDefault() != number) seen.Add(number);
            // The counter shows the level's 2:00 plus the 10 extra seconds set above.
            Assert.Equal("2:10", Counter);
            Play.Do("wait 0.03");
        }
        Assert.Equal(new[] { "3", "2", "1", "Go!" }, seen);
        Assert.Equal("2:10", Counter);
        Play.Do("wait 10.5");
        Assert.Equal("2:00", Counter);
        // Neither 10 s under the pause panel nor 10 s offline after Back moves the clock.
        Play.Do("click Pause", "wait 10", "click Back", "offline", "wait 10", "online");
        Assert.Equal("2:00", Counter);

        // At this point 10.5 s of the level's 120 have run. After 99 more, 10.5 s remain and the
        // hurry-up sound has not played; one second later it has played once.
        Play.Do("wait 99");
        Assert.Equal(0, UILevelManager.instance.hurryUp.timesPlayed);
        Play.Do("wait 1");
        Assert.Equal(1, UILevelManager.instance.hurryUp.timesPlayed);
        // The extra time stays untouched while the level's own time lasts.
        Assert.Equal(10f, ResourcesManager.instance.ExtraTime);
        List<string> sounds = SfxManager.instance.audioSfxTracks[2].played;
        // After 9 more seconds the level has 0.5 s left, which together with the 10 extra seconds
        // shows as 0:11, and no beep has sounded yet.
        Play.Do("wait 9");
        Assert.DoesNotContain("beep", sounds);
        Assert.Equal("0:11", Counter);
        // These 9 s use the level's last 0.5 s and 8.5 s of the extra time, leaving 1.5 s inside
        // the checked range of 1 to 2.
        Play.Do("wait 9");
        Assert.Equal(9, sounds.Count(c => c == "beep"));
        Assert.InRange(ResourcesManager.instance.ExtraTime, 1f, 2f);
        Play.Do("wait 1");
        Assert.Equal(10, sounds.Count(c => c == "beep"));
        Assert.False(Shows("TimeOver"));
        Play.Do("wait 1");
        Assert.True(Shows("TimeOver"));
        Assert.Equal("0:00", Counter);
        Assert.Equal(0f, ResourcesManager.instance.ExtraTime);
        // Continue sells 20 seconds, so one second later the counter reads 0:19.
        Play.Do("click Continue", "wait 1");
        Assert.False(Shows("TimeOver"));
        Assert.Equal("0:19", Counter);
    }

    [Fact]
    public void MovesLevelSpendsAMoveAPieceThenTheStockThenSellsThree()
    {
        Play.Fresh();
        ResourcesManager.instance.ExtraMove = 2;
        Adventure(6);
        // The counter shows level 6's 8 moves plus the 2 extra moves, which makes 10.
        Assert.Equal("10", Counter);
        CellGrid cell = Open[0];
        Put(cell, Wrong(cell));
        Assert.Equal("9", Counter);
        // Each round drags the piece out, which costs nothing, then drops the wrong piece back,
        // which costs one move.
        void Again(int times) { for (int i = 0; i < times; i++) Play.Do("drag " + Name(cell) + " out", "drag piece-" + (Wrong(cell) + 1) + " " + Name(cell)); }
        Again(7);
        // The level's 8 moves are now spent (1 + 7), so the counter equals the extra stock of 2.
        // The next two rounds spend that stock one move at a time.
        Assert.Equal((2, "2"), (ResourcesManager.instance.ExtraMove, Counter));
        Again(1);
        Assert.Equal((1, "1", false), (ResourcesManager.instance.ExtraMove, Counter, Shows("MovementOver")));
        Again(1);
        Assert.Equal((0, "0", true), (ResourcesManager.instance.ExtraMove, Counter, Shows("MovementOver")));
        Play.Do("click Continue", "wait 1");
        Assert.False(Shows("MovementOver"));
        Assert.Equal("3", Counter);
    }

    [Fact]
    public void BoardPlayFromTheLevelLineWithPiecesMarksEffectsAndReset()
    {
        Play.Fresh();
        Adventure(7);
        Assert.Equal(68, Count(DrawCellMode.Solved));
        AssertBoardFromLine("Easy", 6);

        Assert.Null(Game.Find("comet(Clone)"));
        CellGrid first = Open[0];
        // Solves the open cells that share the first open cell's row or region, which completes
        // both. The comet and fireworks prefabs appear within half a second.
        Solve(Open.Where(c => c.rowSuperGridIndex == first.rowSuperGridIndex || c.gridIndex == first.gridIndex));
        Play.Do("wait 0.5");
        Assert.NotNull(Game.Find("comet(Clone)"));
        Assert.NotNull(Game.Find("fireworks(Clone)"));

        Play.Do("click piece-4", "wait 2");
        Assert.Contains("piece-4 (centre, drag it)", Game.Board());
        CellGrid a = Open[0], b = Open[1];
        Play.Do("drag piece-4 " + Name(a));
        Assert.Equal("[4]", Game.Cell(a));
        Play.Do("drag " + Name(a) + " " + Name(b));
        Assert.Equal((" . ", "[4]"), (Game.Cell(a), Game.Cell(b)));
        Play.Do("drag " + Name(b) + " out");
        Assert.Equal(" . ", Game.Cell(b));

        // The third click re-selects cell a, so the mark buttons for its marks 2 and 5 are lit.
        // Clicking mark-2 afterwards removes that mark.
        Play.Do("click " + Name(a), "click mark-2", "click " + Name(a), "click mark-5", "click " + Name(a));
        Assert.Contains(Name(a) + ": 2 5", Game.Board());
        Assert.Contains("lit: mark-2 mark-5\n", Game.Board());
        Play.Do("click mark-2");
        Assert.Contains(Name(a) + ": 5", Game.Board());

        Put(b, b.valueSol);
        Play.Do("click Reset", "click ConfirmReset", "wait 1");
        // Reset clears placed pieces and marks alike, leaving only the level's 68 givens solved.
        Assert.Equal((0, 0, 68), (Count(DrawCellMode.Pen), Count(DrawCellMode.Pencil), Count(DrawCellMode.Solved)));
        Assert.False(Shows("ResetMomevent"));
    }

    [Fact]
    public void WinScoresStarsCoinsUnlocksKeepsTheBestAndSaves()
    {
        Play.Fresh();
        Adventure(5);
        Solve(Open);
        Assert.True(Shows("Correct"));
        string panel = Game.Look();
        Assert.Contains("stars: ***", panel);
        Assert.Contains("coins: +30", panel);
        Assert.Matches(@"score: 0:\d\d\n", panel);
        // Level 5 has 76 of 81 cells given, so Solve makes 5 drops, each after a 1.5 s wait, for
        // about 7.5 s. The best score is expected between 5 and 15.
        float best = LevelLibrary.instance.sudokuLevels[4].score;
        Assert.InRange(best, 5f, 15f);
        // After a restart, the save restores the coins (130, the 30 just won on top of 100), the 3
        // stars and the best score, and level 6 stays unlocked.
        Play.Restart();
        SudokuLevel level = LevelLibrary.instance.sudokuLevels[4];
        Assert.Equal((130, 3, best), (ResourcesManager.instance.Coins, level.stars, level.score));
        Assert.True(LevelLibrary.instance.sudokuLevels[5].unlocked);

        Adventure(5);
        // A solve after 65 s earns one star and 10 coins, but the level keeps its 3 stars and its
        // earlier best score.
        Play.Do("wait 65");
        Solve(Open);
        Assert.Contains("stars: *\n", Game.Look());
        Assert.Equal((140, 3, best), (ResourcesManager.instance.Coins, level.stars, level.score));
        int energy = ResourcesManager.instance.EnergyAdventure;
        Play.Do("click Retry", "wait 3");
        // Retry spends one adventure energy and reloads level index 4 with its 2:00 clock. Next
        // spends another energy and opens index 5, a moves level showing 8.
        Assert.Equal((energy - 1, 4, "2:00"), (ResourcesManager.instance.EnergyAdventure, GameManager.instance.actualLevel, Counter));
        Solve(Open);
        Play.Do("click Next", "wait 3");
        Assert.Equal((energy - 2, 5, "8"), (ResourcesManager.instance.EnergyAdventure, GameManager.instance.actualLevel, Counter));
    }

    [Fact]
    public void BoostersHintACellARegionClearWrongPiecesAndAreBoughtByVideo()
    {
        Play.Fresh();
        Adventure(7);
        ResourcesManager r = ResourcesManager.instance;
        Play.Do("click Clue");
        // One clue hints exactly one cell, and the stock drops from 3 to 2.
        Assert.Equal((1, 2), (Count(DrawCellMode.Hinted), r.Clue));
        Assert.Contains("[Clue]\n  stock: 2", Game.Look());

        Play.Do("click SuperClue");
        Assert.Equal(0, r.SuperClue);
        // The super clue completes one whole region: some region must have no open cell left and
        // more than one hinted cell.
        Assert.Contains(Enumerable.Range(0, 9), region => Cells.Where(c => c.gridIndex == region).All(c => c.DrawMode == DrawCellMode.Hinted || c.DrawMode == DrawCellMode.Solved)
            && Cells.Count(c => c.gridIndex == region && c.DrawMode == DrawCellMode.Hinted) > 1);

        CellGrid wrong = Open[0], right = Open[1];
        Put(wrong, Wrong(wrong));
        Put(right, right.valueSol);
        // The corrector clears only the wrong piece; the right one stays in brackets.
        Play.Do("click Corrector");
        Assert.Equal((" . ", "[" + (right.valueSol + 1) + "]", 0), (Game.Cell(wrong), Game.Cell(right), r.Corrector));

        int hinted = Count(DrawCellMode.Hinted);
        // With no super clue left, the click opens the purchase panel and hints nothing; the video
        // then grants one.
        Play.Do("click SuperClue");
        Assert.True(Shows("PurchaseBooster"));
        Assert.Equal(hinted, Count(DrawCellMode.Hinted));
        Play.Do("click Video", "wait 1");
        Assert.Equal(1, r.SuperClue);
        Assert.False(Shows("PurchaseBooster") || Shows("PowerUpVideo"));
    }

    [Fact]
    public void RetryAndNextCostEnergyWithAdsAndExitGoesBack()
    {
        Play.Fresh();
        ResourcesManager r = ResourcesManager.instance;
        PriledexSystem.AdsManager ads = PriledexSystem.AdsManager.Instance;
        Adventure(6);
        Solve(Open);
        r.EnergyAdventure = 0;
        // With no energy, Next opens NeedEnergy and the game stays on level index 5.
        Play.Do("click Next");
        Assert.True(Shows("NeedEnergy"));
        Assert.Equal(5, GameManager.instance.actualLevel);
        r.EnergyAdventure = 1;
        int shown = ads.adsShown;
        // Retry with one energy spends it, shows one ad and restarts the level with 8 moves and no
        // placed pieces. Leaving by the map afterwards shows no further ad.
        Play.Do("click Back", "wait 1", "click Retry", "wait 3");
        Assert.Equal((0, shown + 1, "8"), (r.EnergyAdventure, ads.adsShown, Counter));
        Assert.Equal(0, Count(DrawCellMode.Pen));
        Play.Do("click Pause", "click Map");
        Assert.Equal(("WorldMap", shown + 1), (Game.Scene, ads.adsShown));

        Classic("Easy");
        Put(Open[0], Open[0].valueSol);
        Play.Do("click Pause", "click Map");
        Assert.Equal("ClassicMenu", Game.Scene);
        Assert.True(On("Continue"));
        // The saved classic board keeps the 41 givens plus the one placed piece as non-blank
        // cells.
        Assert.Equal(41 + 1, LevelLibrary.instance.classicSudoku.cellDataList.Count(c => c.drawMode != "Blank"));
    }

    [Fact]
    public void TheLevelsNeedEnergyPanelGetsTheModesEnergyInTheLevelThenNextGoesOn()
    {
        Play.Fresh();
        ResourcesManager r = ResourcesManager.instance;
        Adventure(5);
        Solve(Open);
        r.EnergyAdventure = 0;
        // The shop offers only the adventure energy video here, and with ads off the video reports
        // a failure. Ask with ads on then grants one adventure energy, which Next spends.
        Play.Do("click Next", "ads off", "click Buy", "click VideoAdventureEnergy");
        Assert.Contains("result: The video could not be shown", Game.Look());
        Assert.Null(Game.Find("VideoClassicEnergy"));
        Play.Do("click OK", "click CloseShop", "ads on", "click Ask");
        Assert.Equal(1, r.EnergyAdventure);
        Play.Do("click OK");
        Assert.False(Shows("NeedEnergy"));
        Assert.Contains("scene: Level", Play.Do("click Next"));
        Assert.Equal((5, 0), (GameManager.instance.actualLevel, r.EnergyAdventure));
    }

    [Fact]
    public void ClassicBoardsByDifficultyResumeWithTimeAndCluesAndAWinClearsThem()
    {
        Play.Fresh();
        Classic("Hard");
        Assert.Equal(21, Count(DrawCellMode.Solved));
        Play.Do("click Pause", "click Map", "click NewGame", "click Medium", "wait 3");
        Assert.Equal(31, Count(DrawCellMode.Solved));
        Play.Do("click Pause", "click Map", "click NewGame", "click Easy", "wait 3");
        Assert.Equal(41, Count(DrawCellMode.Solved));
        // The classic clock counts up from zero: 0:01 at this point, and 0:06 five seconds later.
        Assert.Equal("0:01", Counter);
        Play.Do("wait 5");
        Assert.Equal("0:06", Counter);
        Play.Do("click Clue", "click " + Name(Open[1]), "click mark-4");
        Put(Open[0], Open[0].valueSol);
        // The board text is cut before its roulette part and the time is read now, so both can be
        // compared after the restart.
        string board = Game.Board().Split("  roulette")[0], time = Counter;
        Assert.Contains(": 4", board);
        Play.Do("click Pause", "click Map");
        Play.Restart();
        Assert.Equal(2, ResourcesManager.instance.EnergyClassic);
        // Continue restores the board with its mark, the clue count and the clock exactly as
        // saved.
        Play.Do("click Classic", "click Continue", "wait 1");
        Assert.Equal(board, Game.Board().Split("  roulette")[0]);
        Assert.Equal((1, time), (LevelManager.instance.cluesUsed, Counter));

        Solve(Open);
        Assert.True(Shows("Correct"));
        Assert.Contains("coins: +10", Game.Look());
        // A classic win gives 10 coins, bringing the starting 100 to 110.
        Assert.Equal(110, ResourcesManager.instance.Coins);
        ResourcesManager.instance.EnergyClassic = 0;
        Play.Do("click Retry");
        Assert.True(Shows("NeedEnergy"));
        Play.Do("click Buy");
        Assert.NotNull(Game.Find("VideoClassicEnergy"));
        // In classic mode the shop offers the classic energy video and not the AdventureEnergy3
        // pack.
        Assert.Null(Game.Find("AdventureEnergy3"));
        Play.Do("click CloseShop", "click Back", "wait 1", "click Map");
        Assert.Equal("ClassicMenu", Game.Scene);
        Assert.False(On("Continue"));
        Play.Restart();
        // The win cleared the saved classic board, so Continue is off and nothing is restored
        // after a restart.
        Assert.Null(LevelLibrary.instance.classicSudoku);
    }

    // ------------------------------------------------------------------ the rules

    [Fact]
    public void DropsOnAGivenAHintOrTheSameCellAreRefusedAndCostNoMove()
    {
        Play.Fresh();
        Adventure(6);
        CellGrid given = Cells.First(c => c.DrawMode == DrawCellMode.Solved), open = Open[0];
        Play.Do("drag piece-2 " + Name(given));
        // A drop on a given is refused: the cell still shows its value and the counter stays at 8.
        Assert.Equal((" " + (given.valueSol + 1) + " ", "8"), (Game.Cell(given), Counter));
        Play.Do("click Clue");
        CellGrid hinted = Cells.Single(c => c.DrawMode == DrawCellMode.Hinted);
        Play.Do("drag piece-2 " + Name(hinted));
        // The refused drop on the hinted cell costs nothing, so the one move counted here, from 8
        // to 7, is the clue's.
        Assert.Equal(("<" + (hinted.valueSol + 1) + ">", "7"), (Game.Cell(hinted), Counter));
        Play.Do("drag piece-2 " + Name(open), "drag " + Name(open) + " " + Name(open), "drag " + Name(open) + " " + Name(given));
        // Only the first drop counts (7 to 6). Dropping a piece on its own cell, or on a given,
        // leaves it where it was.
        Assert.Equal(("[2]", " " + (given.valueSol + 1) + " ", "6"), (Game.Cell(open), Game.Cell(given), Counter));
    }

    [Fact]
    public void MovingAPieceEmptiesItsCellReplacesTheTargetsPieceAndCostsAMove()
    {
        Play.Fresh();
        Adventure(6);
        CellGrid a = Open[0], b = Open[1], c = Open[2];
        Play.Do("drag piece-2 " + Name(a), "click piece-3", "wait 1.5", "drag piece-3 " + Name(b));
        Play.Do("click " + Name(c), "click mark-4");
        Play.Do("drag " + Name(a) + " " + Name(b));
        // Moving a's piece onto b empties a and replaces b's 3 with the 2, costing one move (6 to
        // 5).
        Assert.Equal((" . ", "[2]", "5"), (Game.Cell(a), Game.Cell(b), Counter));
        Play.Do("drag " + Name(b) + " " + Name(c));
        // Moving a piece onto a cell holding only a pencil mark also takes the cell and costs one
        // move.
        Assert.Equal((" . ", "[2]", "4"), (Game.Cell(b), Game.Cell(c), Counter));
        // Dragging a piece off the board costs nothing.
        Play.Do("drag " + Name(c) + " out");
        Assert.Equal((" . ", "4"), (Game.Cell(c), Counter));
    }

    [Fact]
    public void AFullBoardWithAWrongPieceIsIncorrectWhileMovesOrTimeLastElseMovesOver()
    {
        Play.Fresh();
        Adventure(5);
        CellGrid wrong = Open.Last();
        Solve(Open.Take(Open.Length - 1));
        Put(wrong, Wrong(wrong));
        Assert.True(Shows("Incorrect"));
        Assert.False(Shows("Correct"));
        Play.Do("click OK", "wait 1", "drag " + Name(wrong) + " out");
        Put(wrong, wrong.valueSol);
        Assert.True(Shows("Correct"));

        Play.Do("click Map");
        LevelLibrary.instance.sudokuLevels[5].unlocked = true;
        Play.Do("click Level-6", "wait 3");
        wrong = Open.Last();
        string piece = "piece-" + (Wrong(wrong) + 1);
        Solve(Open.Take(Open.Length - 1));
        Put(wrong, Wrong(wrong));
        // Each round re-drops the wrong piece for one move, so every Incorrect panel shows 3, then
        // 2, then 1. The drop that spends the last move shows MovementOver instead.
        for (int left = 3; left > 0; left--)
        {
            Assert.Equal((true, left.ToString()), (Shows("Incorrect"), Counter));
            Play.Do("click OK", "wait 1", "drag " + Name(wrong) + " out", "drag " + piece + " " + Name(wrong));
        }
        Assert.Equal((true, false, "0"), (Shows("MovementOver"), Shows("Incorrect"), Counter));
    }

    [Fact]
    public void MovesRunningOutInsideASuperClueStopItsRegionAndOfferMoves()
    {
        Play.Fresh();
        Adventure(8);
        CellGrid a = Open[0];
        for (int i = 0; i < 17; i++) Play.Do("drag piece-2 " + Name(a), "drag " + Name(a) + " out");
        // 17 drops leave 1 move, so level 8 starts with 18.
        Assert.Equal("1", Counter);
        Play.Do("click SuperClue");
        // Only one cell got hinted and its region still has open cells, so the super clue spent
        // the last move and stopped.
        int region = Cells.Single(c => c.DrawMode == DrawCellMode.Hinted).gridIndex;
        Assert.Contains(Open, c => c.gridIndex == region);
        Assert.Equal((true, "0"), (Shows("MovementOver"), Counter));
        Play.Do("click Continue", "wait 1");
        // Continue sells 3 moves and closes the panel.
        Assert.Equal((false, "3"), (Shows("MovementOver"), Counter));
    }

    [Fact]
    public void ALastMoveThatSolvesTheBoardIsAWinWithoutTheMovesOverPanel()
    {
        Play.Fresh();
        Adventure(6);
        CellGrid a = Open[0];
        // Three drops spend 3 of level 6's 8 moves, leaving one move for each cell Solve fills.
        // The drop that solves the board therefore spends the last move.
        for (int i = 0; i < 3; i++) Play.Do("drag piece-2 " + Name(a), "drag " + Name(a) + " out");
        Solve(Open);
        Assert.Equal((true, false, 0), (Shows("Correct"), Shows("MovementOver"), ResourcesManager.instance.ExtraMove));
    }

    [Fact]
    public void ABoosterWithNoStockOpensThePurchasePanelSpendsNothingAndTheVideoGrantsThatBooster()
    {
        Play.Fresh();
        ResourcesManager r = ResourcesManager.instance;
        r.Clue = 0;
        r.Corrector = 0;
        Adventure(6);
        Play.Do("click Clue");
        Assert.Equal((true, 0, "8"), (Shows("PurchaseBooster"), Count(DrawCellMode.Hinted), Counter));
        // With no wrong piece on the board, the corrector with no stock opens nothing.
        Play.Do("click Back", "wait 1", "click Corrector");
        Assert.False(Shows("PurchaseBooster"));
        CellGrid wrong = Open[0];
        Put(wrong, Wrong(wrong));
        Play.Do("ads off", "click Corrector", "wait 0.1");
        Assert.True(Shows("PurchaseBooster"));
        // With ads off, the panel's Video button is disabled.
        Assert.False(On("Video"));
        Play.Do("ads on", "wait 0.1", "click Video", "wait 1");
        Assert.Equal((0, 1, false), (r.Clue, r.Corrector, Shows("PurchaseBooster")));
        // The video only grants the booster; the wrong piece stays until the corrector is clicked
        // again.
        Assert.Equal("[" + (Wrong(wrong) + 1) + "]", Game.Cell(wrong));
        Play.Do("click Corrector");
        Assert.Equal((" . ", 0), (Game.Cell(wrong), r.Corrector));
    }

    [Fact]
    public void APauseOpenedDuringTheCountdownHoldsTheClockUntilBack()
    {
        Play.Fresh();
        LevelLibrary.instance.sudokuLevels[4].unlocked = true;
        Play.Do("click Adventure", "click Level-5", "click Pause", "wait 4");
        // The 4 s waited under the pause take nothing from 2:00; after Back, 10 s take 10.
        Assert.Equal("2:00", Counter);
        Play.Do("click Back", "wait 10");
        Assert.Equal("1:50", Counter);
    }

    [Fact]
    public void TimeBoughtAtTimeOverRunsOutAgainOrWinsTheLevelWithOneStar()
    {
        Play.Fresh();
        Adventure(5);
        Play.Do("wait 121", "click Continue", "wait 1");
        Assert.Equal(("0:19", false), (Counter, Shows("TimeOver")));
        Play.Do("wait 20");
        Assert.Equal(("0:00", true), (Counter, Shows("TimeOver")));
        // Ten beeps sound each time the clock runs down to 0:00, so two run-outs give 20 in all.
        Assert.Equal(20, SfxManager.instance.audioSfxTracks[2].played.Count(c => c == "beep"));
        Play.Do("click Continue", "wait 1");
        Solve(Open);
        Assert.True(Shows("Correct"));
        Assert.Contains("stars: *\n", Game.Look());
        // A win after buying time earns one star and 10 coins, bringing 100 to 110.
        Assert.Equal(110, ResourcesManager.instance.Coins);
    }

    [Fact]
    public void AWalkthroughStepWaitsForItsTaskAndRefusesOtherCellsAndPieces()
    {
        Play.Fresh();
        Adventure(3);
        Continue(2);
        CellGrid first = Open[0], second = Open[1];
        // Swapped values fill both cells wrongly, so the step does not move on and no Continue
        // button appears.
        Put(first, second.valueSol);
        Put(second, first.valueSol);
        Play.Do("wait 2");
        Assert.Null(Game.Find("Continue"));
        Play.Do("drag " + Name(first) + " out", "drag " + Name(second) + " out");
        Solve(new[] { first, second });
        Play.Do("wait 1.5");
        Assert.Contains("The region is complete", Game.Look());
        Play.Do("click Pause", "click Map", "click Level-1");

        Continue(7);
        CellGrid[,] g = SudokuBoard.instance.gridCells;
        // Drops on cells other than the step's target are refused: cell 1-1 stays empty and 5-4
        // keeps its given 6, while 5-5 shows as " * ".
        Play.Do("wait 2", "drag piece-7 cell-1-1", "drag piece-7 cell-5-4", "wait 3");
        Assert.Equal((" . ", " 6 ", " * "), (Game.Cell(g[0, 0]), Game.Cell(g[4, 3]), Game.Cell(g[4, 4])));
        Assert.Null(Game.Find("Continue"));
        // Clicking another piece does not replace the 7 the step wants at the centre.
        Play.Do("click piece-3", "wait 2");
        Assert.Contains("piece-7 (centre, drag it)", Game.Board());
    }

    /// <summary>The board is the line's solution turned by quarter turns and relabelled, and the line's givens are given.</summary>
    static void AssertBoardFromLine(string file, int line)
    {
        string puzzle = ((TextAsset)Resources.Load("SudokuLevels/" + file)).text.Split('\n')[line].Trim();
        string solution = ((TextAsset)Resources.Load("SudokuLevels/" + file + "Sol")).text.Split('\n')[line].Trim();
        CellGrid[,] g = SudokuBoard.instance.gridCells;
        // Passes if any of the four turns, k = 0 to 3, matches the grid.
        Assert.Contains(Enumerable.Range(0, 4), k =>
        {
            Dictionary<char, int> relabel = new Dictionary<char, int>();
            for (int i = 0; i < 9; i++)
                for (int j = 0; j < 9; j++)
                {
                    int r = i, c = j;
                    // Each pass maps (r, c) to (8 - c, r), so k passes turn the line's grid k
                    // quarter turns.
                    for (int t = 0; t < k; t++) (r, c) = (8 - c, r);
                    char s = solution[r * 9 + c];
                    // TryAdd records the first value seen for a digit, and any later cell with
                    // that digit must carry the same value, or this turn fails.
                    if (relabel.TryAdd(s, g[i, j].valueSol) ? false : relabel[s] != g[i, j].valueSol) return false;
                    if (puzzle[r * 9 + c] != '.' && g[i, j].DrawMode != DrawCellMode.Solved) return false;
                }
            // Nine distinct values mean the relabelling is one-to-one.
            return relabel.Values.Distinct().Count() == 9;
        });
    }
}
