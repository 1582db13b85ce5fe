/*
 * Fills a new grid by repeated random placement: a random open cell with more than two candidates
 * takes one of its candidates, and that value is then struck from the candidates of its row,
 * column and box. The three-argument overload forwards to the two-argument generator.
 */
using UnityEngine;
using System.Collections.Generic;

public class SudokuLogicBasicLibrary : ISudokuLogic
{
	#region ISudokuLogic implementation

	public Sudoku GenerateRandomSudoku (int sizeX, int sizeY)
	{
		// The loop ends once no open cell has more than two candidates left.
		Sudoku gameData = new Sudoku(sizeX, sizeY);
		bool hasSolution = true;
		while (hasSolution) {
			List<CellSudoku> moreOneOption = new List<CellSudoku>();
			for (int i = 0; i < gameData.sizeGrid; i++) {
				for (int j = 0; j < gameData.sizeGrid; j++) {
					if (!gameData.cells [i, j].solved && gameData.cells [i, j].candidates.Count > 2) {
						moreOneOption.Add (gameData.cells [i, j]);
					}
				}
			}

			if (moreOneOption.Count == 0) {
				hasSolution = false;
				continue;
			}
			int index = Random.Range (0, moreOneOption.Count);
			int candidate = moreOneOption [index].candidates [Random.Range (0, moreOneOption [index].candidates.Count)];

			// The cell takes the candidate, which the cells of its row, column and box then lose.
			moreOneOption [index].valueSol = candidate;
			moreOneOption [index].solved = true;
			for (int i = 0; i < gameData.sizeGrid; i++) {
				for (int j = 0; j < gameData.sizeGrid; j++) {
					// The chosen cell's position is found by comparing every cell against it.
					if (gameData.cells [i, j] == moreOneOption [index]) {
						for (int k = 0; k < gameData.sizeGrid; k++) {
							gameData.cells [i, k].candidates.Remove (candidate);
							gameData.cells [k, j].candidates.Remove (candidate);
							// Box peer k for 3x3 boxes is row (i / 3) * 3 + k / 3 and column (j /
							// 3) * 3 + k % 3; with i = 4, j = 7 and k = 5 that is cell [4, 8].
							gameData.cells [i / sizeY * sizeY + k / sizeX, j / sizeX * sizeX + k % sizeX].candidates.Remove (candidate);
						}
					}
				}
			}
		}
		return gameData;
	}



	public static Sudoku PlaceValue (Sudoku input, int cellIndex, int value)
	{
		Sudoku newGameData = new Sudoku (input);

		return newGameData;
	}

	public void ResolveSudoku ()
	{
		Debug.Log ("ResolveSudoku");
	}

	#endregion

	/// <summary>
	/// numTilesSolved plays no part; the result is the two-argument generator's.
	/// </summary>
	public Sudoku GenerateRandomSudoku (int sizeX, int sizeY, int numTilesSolved)
	{
		return GenerateRandomSudoku (sizeX, sizeY);
	}
}
