/*
 * Checks the two puzzle sources. The reader hands back a line of a SudokuLevels resource,
 * quarter-turned and relabelled. The kit generator must give a valid grid with exactly the asked
 * number of solved cells. Source finds the resource line a grid came from by trying each line
 * under all four turns.
 */
using System;
using System.Linq;
using Xunit;

public class GeneratorTests
{
    /// <summary>
    /// Each line is trimmed after the split, so a carriage return from CRLF files does not end up
    /// in the 81-character strings.
    /// </summary>
    static string[] Lines(string file) => ((UnityEngine.TextAsset)UnityEngine.Resources.Load("SudokuLevels/" + file)).text.TrimEnd().Split('\n').Select(l => l.Trim()).ToArray();

    /// <summary>
    /// Quarter turn of a row-major 9 by 9 grid: output cell (r, c) takes input cell (8 - c, r). For
    /// example, output cell 0 reads s[72], the bottom-left corner.
    /// </summary>
    static string Turn(string s) => new string(Enumerable.Range(0, 81).Select(n => s[(8 - n % 9) * 9 + n / 9]).ToArray());

    static int Solved(Sudoku s) => s.cells.Cast<CellSudoku>().Count(c => c.solved);

    static void Valid(Sudoku s)
    {
        for (int i = 0; i < 9; i++)
        {
            Assert.Equal(Enumerable.Range(0, 9), Enumerable.Range(0, 9).Select(j => s.cells[i, j].valueSol).OrderBy(v => v));
            Assert.Equal(Enumerable.Range(0, 9), Enumerable.Range(0, 9).Select(j => s.cells[j, i].valueSol).OrderBy(v => v));
            Assert.Equal(Enumerable.Range(0, 9), Enumerable.Range(0, 9).Select(j => s.cells[i / 3 * 3 + j / 3, i % 3 * 3 + j % 3].valueSol).OrderBy(v => v));
        }
    }

    /// <summary>The puzzle line the grid was read from: a quarter-turned, relabelled solution line whose givens stay solved.</summary>
    static int Source(Sudoku s, string file)
    {
        Valid(s);
        string[] puzzles = Lines(file), solutions = Lines(file + "Sol");
        for (int line = 0; line < puzzles.Length; line++)
        {
            string puzzle = puzzles[line], solution = solutions[line];
            // The solution digits and the cell values form 9 (digit, value) pairs over a valid
            // grid. So each digit maps to exactly one value and back, which is a relabelling.
            // Every given in the puzzle line must also be solved in the grid.
            for (int turn = 0; turn < 4; turn++, puzzle = Turn(puzzle), solution = Turn(solution))
                if (solution.Select((d, n) => (d, s.cells[n / 9, n % 9].valueSol)).Distinct().Count() == 9
                    && puzzle.Select((d, n) => d == '.' || d == solution[n] && s.cells[n / 9, n % 9].solved).All(ok => ok))
                    return line;
        }
        return -1;
    }

    [Fact]
    public void ReaderKeepsThePuzzleGivensAndKitGivesTheAskedCount()
    {
        Play.Fresh();
        GameManager.instance.tutorialAdventureCompleted = true;
        GameManager.instance.tutorialClassicCompleted = true;
        LevelLibrary.instance.sudokuLevels[4].unlocked = true;
        Play.Do("click Adventure", "click Level-5");
        Assert.Equal(4, Source(SudokuBoard.instance.sudoku, "Easy"));
        Assert.Equal(76, Solved(SudokuBoard.instance.sudoku));

        Play.Do("click Pause", "click Map", "click Menu", "click Classic", "click NewGame", "click Hard");
        Assert.Equal(21, Solved(SudokuBoard.instance.sudoku));
        Assert.NotEqual(-1, Source(SudokuBoard.instance.sudoku, "Hard"));
        for (int i = 0; i < 12; i++)
        {
            // The reader is run again outside the scene, so the check covers more than the single
            // board the menu produced. Every draw must come from the Hard file and keep 21 givens.
            Sudoku again = new SudokuLogicReaderHodoku().GenerateRandomSudoku(3, 3, 21);
            Assert.NotEqual(-1, Source(again, "Hard"));
            Assert.Equal(21, Solved(again));
        }

        foreach (int asked in new[] { 17, 30, 61 })
            for (int i = 0; i < (asked == 17 ? 500 : 50); i++)
            {
                Sudoku kit = new SudokuLogicBasicGeneratorKit().GenerateRandomSudoku(3, 3, asked);
                Valid(kit);
                Assert.Equal(asked, Solved(kit));
            }
    }
}
