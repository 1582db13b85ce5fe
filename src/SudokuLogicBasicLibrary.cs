using UnityEngine;
using System.Collections.Generic;

public class SudokuLogicBasicLibrary : ISudokuLogic
{
	#region ISudokuLogic implementation

	public Sudoku GenerateRandomSudoku (int sizeX, int sizeY)
	{
		// hasSolution is never set to false, so this loop does not end.
		Sudoku gameData = new Sudoku(sizeX, sizeY);
		bool hasSolution = true;
		while (hasSolution) {
			List<CellSudoku> moreOneOption = new List<CellSudoku>();
			for (int i = 0; i < gameData.sizeGrid; i++) {
				for (int j = 0; j < gameData.sizeGrid; j++) {
					// Only cells that have more than two candidates are gathered here.
					if (!gameData.cells [i, j].solved && gameData.cells [i, j].candidates.Count > 2) {
						moreOneOption.Add (gameData.cells [i, j]);
					}
				}
			}

			// If no cell qualifies the list is empty and the index read below throws.
			int index = Random.Range (0, moreOneOption.Count);
			int candidate = moreOneOption [index].candidates [Random.Range (0, moreOneOption [index].candidates.Count)];

		}
		return gameData;
	}



	/// <summary>
	/// Returns a copy of input; cellIndex and value are not used.
	/// </summary>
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
	/// numTilesSolved is ignored.
	/// </summary>
	public Sudoku GenerateRandomSudoku (int sizeX, int sizeY, int numTilesSolved)
	{
		return GenerateRandomSudoku (sizeX, sizeY);
	}
}
