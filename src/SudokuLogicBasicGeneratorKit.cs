/*
 * Builds a 9x9 solution by writing one of eight modular patterns into each cell's valueSol,
 * shuffles it with 1000 paired row and column swaps inside one band, and mirrors it left to right
 * on a coin flip. Only after the values are final does it pick clues by setting each cell's solved
 * flag. CreateClues raises the marked count to the target, FillEmptyGroups adds clues where a row,
 * column or box has none, and RemoveClues trims back to the target. All steps work in place on the
 * Sudoku's cells.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pattern, swap and mirror steps use fixed indices 0..8, while the clue methods loop up to
/// sizeGrid.
/// </summary>
public class SudokuLogicBasicGeneratorKit : ISudokuLogic
{
	#region ISudokuLogic implementation

	public Sudoku GenerateRandomSudoku (int sizeX, int sizeY)
	{
		// The integer Random.Range excludes its upper bound, so the clue count drawn is 25..45.
		return GenerateRandomSudoku(sizeX, sizeY, Random.Range(25, 46));
	}

	public Sudoku GenerateRandomSudoku (int sizeX, int sizeY, int numCellsSolved)
	{
		// A request of 10 becomes 17 and one of 70 becomes 61.
		numCellsSolved = Mathf.Clamp (numCellsSolved, 17, 61);
		int swapCount = 0;

		// The integer Random.Range excludes the maximum, so optionSudoku is 1..8 and the two
		// sector draws are 1..4.
		int optionSudoku = Random.Range (1, 9);
		int optionSudokuSector2 = Random.Range (1, 5);
		int optionSudokuSector3 = Random.Range (1, 5);
		int optionSudokuSector4 = Random.Range (1, 100);

		Sudoku sudoku = new Sudoku(sizeX, sizeY);

		// Both draws equal to 1, both to 2 or both to 3 each happen with chance 1/16, and the
		// final else takes the other 13/16. Each cell's value depends only on i, j and
		// optionSudoku, so loop direction does not change the result; the branches differ only in
		// which option number picks which formula.
		if (optionSudokuSector2 == 1 && optionSudokuSector3 == 1) {
			for (int i = 0; i < 9; i++) {
				for (int j = 0; j < 9; j++) {
					if (optionSudoku == 1) {
						// With i*3 + i/3 + j mod 9, row 0 holds 0..8, row 1 starts at 3 and row 2
						// at 6; row 3 gives 9 + 1 + j, so it starts at 1, one step past row 0.
						sudoku.cells [i, j].valueSol = (((i * 3) + ((i / 3)) + j) % 9);
					} else if (optionSudoku == 2) {
						sudoku.cells [i, j].valueSol = (i * 3 + ((i / 3)) + (8 - j)) % 9;
					} else if (optionSudoku == 3) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + ((8 - i) / 3) + j) % 9;
					} else if (optionSudoku == 4) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + ((8 - i) / 3) + (8 - j)) % 9;                   
					} else if (optionSudoku == 6) {
						sudoku.cells [i, j].valueSol = (i * 3 + ((8 - i) / 3) + (8 - j)) % 9; 
					} else if (optionSudoku == 5) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + (i / 3) + (8 - j)) % 9; 
					} else if (optionSudoku == 7) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + (i / 3) + j) % 9; 
					} else if (optionSudoku == 8) {
						sudoku.cells [i, j].valueSol = ((i * 3) + ((8 - i) / 3) + j) % 9; 
					}
				}
			}
		} else if (optionSudokuSector2 == 2 && optionSudokuSector3 == 2) {
			for (int i = 8; i >= 0; i--) {
				for (int j = 0; j < 9; j++) {
					if (optionSudoku == 7) {
						sudoku.cells [i, j].valueSol = (((i * 3) + ((i / 3)) + j) % 9);
					} else if (optionSudoku == 5) {
						sudoku.cells [i, j].valueSol = (i * 3 + ((i / 3)) + (8 - j)) % 9;
					} else if (optionSudoku == 3) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + ((8 - i) / 3) + j) % 9;
					} else if (optionSudoku == 4) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + ((8 - i) / 3) + (8 - j)) % 9;                   
					} else if (optionSudoku == 2) {
						sudoku.cells [i, j].valueSol = (i * 3 + ((8 - i) / 3) + (8 - j)) % 9; 
					} else if (optionSudoku == 8) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + (i / 3) + (8 - j)) % 9; 
					} else if (optionSudoku == 1) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + (i / 3) + j) % 9; 
					} else if (optionSudoku == 6) {
						sudoku.cells [i, j].valueSol = ((i * 3) + ((8 - i) / 3) + j) % 9; 
					}
				}
			}
		} else if (optionSudokuSector2 == 3 && optionSudokuSector3 == 3) {
			for (int i = 8; i >= 0; i--) {
				for (int j = 8; j >= 0; j--) {
					if (optionSudoku == 1) {
						sudoku.cells [i, j].valueSol = (((i * 3) + ((i / 3)) + j) % 9);
					} else if (optionSudoku == 2) {
						sudoku.cells [i, j].valueSol = (i * 3 + ((i / 3)) + (8 - j)) % 9;
					} else if (optionSudoku == 3) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + ((8 - i) / 3) + j) % 9;
					} else if (optionSudoku == 4) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + ((8 - i) / 3) + (8 - j)) % 9;                   
					} else if (optionSudoku == 5) {
						sudoku.cells [i, j].valueSol = (i * 3 + ((8 - i) / 3) + (8 - j)) % 9; 
					} else if (optionSudoku == 6) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + (i / 3) + (8 - j)) % 9; 
					} else if (optionSudoku == 7) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + (i / 3) + j) % 9; 
					} else if (optionSudoku == 8) {
						sudoku.cells [i, j].valueSol = ((i * 3) + ((8 - i) / 3) + j) % 9; 
					}
				}
			}
		} else {
			for (int i = 0; i < 9; i++) {
				for (int j = 8; j >= 0; j--) {
					if (optionSudoku == 8) {
						sudoku.cells [i, j].valueSol = (((i * 3) + ((i / 3)) + j) % 9);
					} else if (optionSudoku == 7) {
						sudoku.cells [i, j].valueSol = (i * 3 + ((i / 3)) + (8 - j)) % 9;
					} else if (optionSudoku == 6) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + ((8 - i) / 3) + j) % 9;
					} else if (optionSudoku == 1) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + ((8 - i) / 3) + (8 - j)) % 9;                   
					} else if (optionSudoku == 2) {
						sudoku.cells [i, j].valueSol = (i * 3 + ((8 - i) / 3) + (8 - j)) % 9; 
					} else if (optionSudoku == 3) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + (i / 3) + (8 - j)) % 9; 
					} else if (optionSudoku == 4) {
						sudoku.cells [i, j].valueSol = ((8 - i) * 3 + (i / 3) + j) % 9; 
					} else if (optionSudoku == 5) {
						sudoku.cells [i, j].valueSol = ((i * 3) + ((8 - i) / 3) + j) % 9;
					}
				}
			}
		}
		// Values are stored 0..8. The loop below runs exactly 1000 swaps, and swapCount is used
		// only as its counter.
		int first = 0, second = 0;
		// These buffers hold both lines' values, so each exchange reads both before writing
		// either.
		int[,] firstRow = new int[1, 9];
		int[,] secondRow = new int[1, 9];
		int[,] firstColumn = new int[9, 1];
		int[,] secondColumn = new int[9, 1];
		for (; swapCount < 1000; swapCount++) {
			// Each Random.Range(1, 3) is 1 or 2, so each triple product is 1, 2, 4 or 8 and the
			// sum lies in 3..24; dividing by 3 and subtracting 1 gives 0..7. For products 1, 2 and
			// 4 the sum is 7, 7 / 3 is 2 and first is 1.
			first = (Random.Range(1, 3) * Random.Range(1, 3) * Random.Range(1, 3) + Random.Range(1, 3) * Random.Range(1, 3) * 
				Random.Range(1, 3) + Random.Range(1, 3) * Random.Range(1, 3) * Random.Range(1, 3)) / 3 - 1;
			if (first >= 0 && first <= 2) {
				second = Random.Range(0, 2);
				// second comes from two of the three slots in first's band (0..1, 3..4, 6..7).
				// When first is the third slot (2 or 5) any draw differs; when it is one of the
				// two, the loop retries until the other slot comes up.
				for (; second == first; second = Random.Range(0, 2)) {
				}
			} else if (first >= 3 && first <= 5) {
				second = Random.Range(3, 5);
				for (; second == first; second = Random.Range(3, 5)) {
				}
			} else if (first >= 6 && first <= 8) {
				second = Random.Range(6, 8);
				for (; second == first; second = Random.Range(6, 8)) {
				}
			}

			// Rows first and second are exchanged, then the columns with the same two indices;
			// because both indices lie in one band or stack, every row, column and box keeps the
			// same set of values it held before.
			for (int i = 0; i < 9; i++) {
				firstRow [0, i] = sudoku.cells [first, i].valueSol;
				secondRow [0, i] = sudoku.cells [second, i].valueSol;
				sudoku.cells [first, i].valueSol = secondRow [0, i];
				sudoku.cells [second, i].valueSol = firstRow [0, i];
			}
			for (int i = 0; i < 9; i++) {
				firstColumn [i, 0] = sudoku.cells [i, first].valueSol;
				secondColumn [i, 0] = sudoku.cells [i, second].valueSol;
				sudoku.cells [i, first].valueSol = secondColumn [i, 0];
				sudoku.cells [i, second].valueSol = firstColumn [i, 0];
			}
		}
		// The swaps and this mirror move only valueSol, so clue flags set afterwards stay on the
		// cells they mark.
		if (Random.Range (0, 2) == 0) {
			ReverseArray (sudoku);
		}
		CreateClues (sudoku, numCellsSolved);
		int refillPasses = 0;
		// refillPasses < 1 allows at most one refill-then-trim pass, so the loop never runs more
		// than once.
		while (refillPasses < 1 && FillEmptyGroups (sudoku)) {
			RemoveClues (sudoku, numCellsSolved);
			refillPasses++;
		}
		if (refillPasses >= 1) {
			Debug.Log ("TOO MANY LOOPS");
		}

		return sudoku;
	}

	/// <summary>
	/// Collects unmarked cells and counts marked ones, then marks random unmarked cells until the
	/// marked count reaches numCellsToSolve; with 0 marked and a target of 30 it makes 30 draws.
	/// When the target is at or below the current count the loop does not run.
	/// </summary>
	public void CreateClues (Sudoku sudoku, int numCellsToSolve)
	{
		int index = 0;
		int numCellsResolve = 0;
		List <int> cellsList = new List<int> ();
		List <CellSudoku> cellsToResolve = new List<CellSudoku> ();
		for (int i = 0; i < sudoku.sizeGrid; i++) {
			for (int j = 0; j < sudoku.sizeGrid; j++) {
				if (!sudoku.cells [i, j].solved) {
					cellsToResolve.Add (sudoku.cells [i, j]);
				} else {
					numCellsResolve++;
				}
			}
		}
		// cellsList holds positions into cellsToResolve, and removing each drawn entry keeps a
		// cell from being picked twice.
		for (int i = 0; i < cellsToResolve.Count; i++) {
			cellsList.Add (i);
		}
		for (int i = 0; i < (numCellsToSolve - numCellsResolve); i++) {
			index = Random.Range (0, cellsList.Count);
			CellSudoku cell = cellsToResolve [cellsList [index]];
			cell.solved = true;
			cellsList.Remove (cellsList [index]);
		}
	}

	/// <summary>
	/// Unmarks random marked cells until only numCellsToSolve remain, so 34 marked with a target of
	/// 30 gives 4 draws; nothing changes when the count is already at or below the target.
	/// </summary>
	public void RemoveClues (Sudoku sudoku, int numCellsToSolve)
	{
		int index = 0;
		int numCellsResolve = 0;
		List <int> cellsList = new List<int> ();
		List <CellSudoku> solvedCells = new List<CellSudoku> ();
		for (int i = 0; i < sudoku.sizeGrid; i++) {
			for (int j = 0; j < sudoku.sizeGrid; j++) {
				if (sudoku.cells [i, j].solved) {
					solvedCells.Add (sudoku.cells [i, j]);
					numCellsResolve++;
				} 
			}
		}
		for (int i = 0; i < solvedCells.Count; i++) {
			cellsList.Add (i);
		}
		for (int i = 0; i < (numCellsResolve - numCellsToSolve); i++) {
			index = Random.Range (0, cellsList.Count);
			CellSudoku cell = solvedCells [cellsList [index]];
			cell.solved = false;
			cellsList.Remove (cellsList [index]);
		}
	}

	/// <summary>
	/// Finds the rows, columns and boxes with no marked cell, weighs them into a tally, and while
	/// the tally exceeds 9 marks one random cell in such a group. Returns true when at least one
	/// cell was marked, which makes GenerateRandomSudoku trim back with RemoveClues.
	/// </summary>
	public bool FillEmptyGroups (Sudoku sudoku)
	{
		bool isFilled = false;
		int emptyGroupTally = 0;
		List <List<CellSudoku>> horizontalGroup = new List<List<CellSudoku>> ();
		List <List<CellSudoku>> verticalGroup = new List<List<CellSudoku>> ();
		List <List<CellSudoku>> gridGroup = new List<List<CellSudoku>> ();

		for (int i = 0; i < sudoku.sizeGrid; i++) {
			int numCellUnsolved = 0;
			List <CellSudoku> horizontalCells = new List<CellSudoku> ();
			for (int j = 0; j < sudoku.sizeGrid; j++) {
				if (!sudoku.cells [i, j].solved) {
					numCellUnsolved++;
					horizontalCells.Add (sudoku.cells [i, j]);
				}
			} 
			// A row counts only when all its cells are unmarked, and it adds 1 to the tally.
			if (numCellUnsolved >= sudoku.sizeGrid) {
				horizontalGroup.Add (horizontalCells);
				emptyGroupTally += 1;
			}
		}

		for (int j = 0; j < sudoku.sizeGrid; j++) {
			int numCellUnsolved = 0;
			List <CellSudoku> verticalCells = new List<CellSudoku> ();
			for (int i = 0; i < sudoku.sizeGrid; i++) {
				if (!sudoku.cells [i, j].solved) {
					numCellUnsolved++;
					verticalCells.Add (sudoku.cells [i, j]);
				}
			} 
			// An empty column adds 2 to the tally, one inside the nested check and one after it.
			if (numCellUnsolved >= sudoku.sizeGrid) {
				if (numCellUnsolved >= sudoku.sizeGrid) {
					verticalGroup.Add (verticalCells);
					emptyGroupTally += 1;
				}
				emptyGroupTally += 1;
			}
		}

		for (int iGrid = 0; iGrid < sudoku.sizeGrid; iGrid++) {
			int numCellUnsolved = 0;
			List <CellSudoku> gridCells = new List<CellSudoku> ();
			for (int i = 0; i < sudoku.sizeY; i++) {
				for (int j = 0; j < sudoku.sizeX; j++) {
					// For 3x3 boxes, box iGrid starts at row (iGrid / 3) * 3 and column (iGrid %
					// 3) * 3, so box 4 covers rows and columns 3..5.
					int indexX = (iGrid / sudoku.sizeY) * sudoku.sizeX + i;
					int indexY = (iGrid % sudoku.sizeX) * sudoku.sizeY + j;
					if (!sudoku.cells [indexX, indexY].solved) {
						numCellUnsolved++;
						gridCells.Add (sudoku.cells [indexX, indexY]);
					}
				} 
				// The check runs after each box row, but the count can reach 9 only after the
				// third row, so an empty box is added once and adds 2 to the tally.
				if (numCellUnsolved >= sudoku.sizeGrid) {
					if (numCellUnsolved >= sudoku.sizeGrid) {
						gridGroup.Add (gridCells);
						emptyGroupTally += 1;
					}
					emptyGroupTally += 1;
				}
			}
		}



		// A cell already marked can be drawn again, so a pass may lower the tally without adding a
		// clue. Boxes are filled first, then rows, then columns; a box or row leaves its list once
		// it has a clue.
		while (emptyGroupTally > 9) {
			// With 2 empty rows, 3 empty columns and 2 empty boxes the tally is 2 + 6 + 4 = 12;
			// three passes bring it to 9, filling both boxes and then one row.
			if (gridGroup.Count > 0) {
				List <CellSudoku> cells = gridGroup [(Random.Range (0, gridGroup.Count))];
				cells [Random.Range (0, cells.Count)].solved = true;
				gridGroup.Remove (cells);
				isFilled = true;
				emptyGroupTally--;
			} else if (horizontalGroup.Count > 0) {
				List <CellSudoku> cells = horizontalGroup [(Random.Range (0, horizontalGroup.Count))];
				cells [Random.Range (0, cells.Count)].solved = true;
				horizontalGroup.Remove (cells);
				isFilled = true;
				emptyGroupTally--;
			} else {
				List <CellSudoku> cells = verticalGroup [Random.Range (0, verticalGroup.Count)];
				cells [Random.Range (0, cells.Count)].solved = true;
				isFilled = true;
				emptyGroupTally--;
			}
		}

		return isFilled;
	}

	/// <summary>
	/// Copies the values out, reverses each row so column y trades places with column 8 - y (a row
	/// 0..8 becomes 8..0), and writes them back; only valueSol changes.
	/// </summary>
	public void ReverseArray (Sudoku sudoku)
	{
		int[,] result = new int[9, 9];
		for (int i = 0; i < 9; i++) {
			for (int j = 0; j < 9; j++) {
				result [i, j] = sudoku.cells [i, j].valueSol;
			}
		}
		for (var x = 0; x <= result.GetUpperBound(0); x++) {
			// GetUpperBound(1) is 8, so y runs 0..4 and the centre column 4 is swapped with
			// itself.
			for (var y = 0; y <= result.GetUpperBound(1) / 2; y++) {
				var tmp = result[x, y];
				result [x, y] = result [x, result.GetUpperBound (1) - y];
				result [x, result.GetUpperBound (1) - y] = tmp;
			}
		}
		for (int i = 0; i < 9; i++) {
			for (int j = 0; j < 9; j++) {
				sudoku.cells [i, j].valueSol = result [i, j];
			}
		}
	}

	#endregion
}
