/*
 * Loads a level from text resources picked by the current level's difficulty: the puzzle line
 * marks the givens and the matching solution line supplies every value. The line is the level
 * number minus one, or a random line in Classic play. After filling the cells, the grid gets 0 to
 * 3 quarter turns, its digits are relabelled by nine pair swaps, and random extra cells are marked
 * until the level's preset count is reached.
 */
using UnityEngine;
using System.Collections.Generic;

public class SudokuLogicReaderHodoku : ISudokuLogic
{

	#region ISudokuLogic implementation

	public Sudoku GenerateRandomSudoku (int sizeX, int sizeY)
	{
		SudokuLevel currentSudokuLevel = LevelManager.instance.sudoku;
		Sudoku sudoku = new Sudoku (sizeX, sizeY);
		List <int> cellsSolved = new List<int> ();
		List <int> cellsSol = new List<int> ();
		TextAsset puzzleText = new TextAsset ();
		TextAsset solutionText = new TextAsset ();

		switch (currentSudokuLevel.difficulType) {
		case DifficultyType.Easy:
			solutionText = (TextAsset)Resources.Load ("SudokuLevels/EasySol");
			puzzleText = (TextAsset)Resources.Load ("SudokuLevels/Easy");
			break;
		case DifficultyType.Medium:
			solutionText = (TextAsset)Resources.Load ("SudokuLevels/MediumSol");
			puzzleText = (TextAsset)Resources.Load ("SudokuLevels/Medium");
			break;
		case DifficultyType.Hard:
			solutionText = (TextAsset)Resources.Load ("SudokuLevels/HardSol");
			puzzleText = (TextAsset)Resources.Load ("SudokuLevels/Hard");
			break;
		}
		int numberLevel = LevelManager.instance.sudoku.numSudoku - 1;
		if (LevelManager.instance.sudoku.gameplayType == GameplayType.Classic) {
			// Trailing line breaks are trimmed first, so Split counts no empty last line that the
			// parse below would fail on.
			string data = solutionText.text.TrimEnd();
			string[] rows = System.Text.RegularExpressions.Regex.Split(data, "\n|\r\n");
			// Both files are read at this same index, so puzzle and solution stay paired.
			numberLevel = Random.Range (0, rows.Length);
		}
		cellsSol = parseSelectedLineToSudoku (cellsSol, solutionText, numberLevel, sudoku.sizeGrid * sudoku.sizeGrid);
		cellsSolved = parseSelectedLineToSudoku (cellsSolved, puzzleText, numberLevel, sudoku.sizeGrid * sudoku.sizeGrid);

		for (int i = 0; i < sudoku.sizeGrid; i++) {
			for (int j = 0; j < sudoku.sizeGrid; j++) {
				int index = i * sudoku.sizeGrid + j;
				sudoku.cells [i, j].valueSol = cellsSol [index];
				// The parser stores '.' as -1, which leaves the cell blank; any digit makes it a
				// given.
				if (cellsSolved [index] == -1) {
					sudoku.cells [i, j].solved = false;
				} else {
					sudoku.cells [i, j].solved = true;
				}
			}
		}
		// Random.Range(0, 4) gives 0..3 quarter turns.
		int numRotations = Random.Range (0, 4);
		for (int i = 0; i < numRotations; i++) {
			sudoku = RotateMatrix (sudoku);
		}
		sudoku = Scrambler (sudoku, 9);

		FillCellsUntilIndicatedPresolved (sudoku, currentSudokuLevel);
		return sudoku;
	}

	/// <summary>
	/// Caps the level's target at 81, writing the cap back to the level, then marks random unmarked
	/// cells until the marked count reaches it; a target at or below the current count marks
	/// nothing.
	/// </summary>
	private void FillCellsUntilIndicatedPresolved (Sudoku sudoku, SudokuLevel level)
	{
		if (level.numCellsPreSolved > 81) {
			level.numCellsPreSolved = 81;
		}
		List <CellSudoku> cellsNotSolved = new List<CellSudoku> ();
		int numCellsSolved = 0;
		for (int i = 0; i < sudoku.sizeGrid; i++) {
			for (int j = 0; j < sudoku.sizeGrid; j++) {
				if (!sudoku.cells [i, j].solved) {
					cellsNotSolved.Add (sudoku.cells [i, j]);
				} else {
					numCellsSolved++;
				}
			}
		}
		while (numCellsSolved < level.numCellsPreSolved) {
			CellSudoku cell = cellsNotSolved [Random.Range (0, cellsNotSolved.Count)];
			cell.solved = true;
			cellsNotSolved.Remove (cell);
			numCellsSolved++;
		}
	}

	/// <summary>
	/// Builds a grid turned a quarter turn clockwise: new[i, j] takes old[8 - j, i], so the old
	/// bottom-left cell [8, 0] lands at top-left [0, 0].
	/// </summary>
	private Sudoku RotateMatrix (Sudoku sudoku)
	{
		Sudoku newSudoku = new Sudoku (sudoku.sizeX, sudoku.sizeY);
		for (int i = 0; i < sudoku.sizeGrid; i++) {
			for (int j = 0; j < sudoku.sizeGrid; j++) {
				newSudoku.cells [i, j] = sudoku.cells [sudoku.sizeGrid - j -1, i];
			}
		}
		return newSudoku;
	}

	/// <summary>
	/// Each of count passes picks two different digits and exchanges them throughout the grid; all
	/// cells of both digits are collected before any write, so a changed cell is not changed back.
	/// </summary>
	private Sudoku Scrambler (Sudoku sudoku, int count)
	{
		for (int index = 0; index < count; index++) {
			List<int> listNumbers = new List<int> (); 
			for (int i = 0; i < sudoku.sizeGrid; i++) {
				listNumbers.Add (i);
			}
			int selectedNumberA = listNumbers [Random.Range (0, listNumbers.Count)];
			listNumbers.Remove (selectedNumberA);
			int selectedNumberB = listNumbers [Random.Range (0, listNumbers.Count)];
			List <CellSudoku> cellsSelectedA = new List<CellSudoku> ();
			List <CellSudoku> cellsSelectedB = new List<CellSudoku> ();
			for (int i = 0; i < sudoku.sizeGrid; i++) {
				for (int j = 0; j < sudoku.sizeGrid; j++) {
					if (sudoku.cells [i, j].valueSol == selectedNumberA) {
						cellsSelectedA.Add (sudoku.cells [i, j]);
					}
					if (sudoku.cells [i, j].valueSol == selectedNumberB) {
						cellsSelectedB.Add (sudoku.cells [i, j]);
					}
				}			
			}
			for (int i = 0; i < cellsSelectedA.Count; i++) {
				cellsSelectedA [i].valueSol = selectedNumberB;	
			}
			// This loop takes its length from A's list, which matches B's when each digit appears
			// nine times, as in a complete solution.
			for (int i = 0; i < cellsSelectedA.Count; i++) {
				cellsSelectedB [i].valueSol = selectedNumberA;
			}
		}
		return sudoku;
	}

	/// <summary>
	/// Takes the first countCharacters characters of the chosen line, so the line must be at least
	/// that long; '.' becomes -1 and digit d becomes d - 1, so '5' is stored as 4. Values are
	/// appended to solution, which is also returned.
	/// </summary>
	public List<int> parseSelectedLineToSudoku (List <int> solution, TextAsset textAsset, int selectedLine, int countCharacters)
	{
		string data = textAsset.text;

		// Splitting on LF or CRLF gives the same rows for files with either line ending.
		string[] rows = System.Text.RegularExpressions.Regex.Split(data, "\n|\r\n");
		string fila = rows[selectedLine];
		char[] numbers = fila.ToCharArray(0, countCharacters);

		for (int i = 0; i < numbers.Length; i++) {
			if (numbers [i] == '.') {
				solution.Add (-1);
			} else {
				int number = numbers [i] - '0';
				number--; 
				solution.Add (number);
			}
		}
		return solution;
	}

	/// <summary>
	/// numTilesSolved plays no part; the level's preset count decides the givens.
	/// </summary>
	public Sudoku GenerateRandomSudoku (int sizeX, int sizeY, int numTilesSolved)
	{
		return GenerateRandomSudoku (sizeX, sizeY);
	}

	#endregion

	void Start ()
	{
	}

	void Update ()
	{
	}
}
