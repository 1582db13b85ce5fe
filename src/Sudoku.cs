/*
 * Stores a square grid of CellSudoku whose side is sizeX times sizeY, so a 3 by 3 region layout
 * gives a 9 by 9 board. One constructor builds new default cells. The other makes a deep copy of
 * another Sudoku, with new cell objects and new candidate lists, so later changes to the copy
 * leave the source alone.
 */
using UnityEngine;

public class Sudoku
{
    public int sizeX;
    public int sizeY;
    public int sizeGrid;
    public CellSudoku[,] cells;


    public Sudoku(Sudoku input)
    {
        this.sizeX = input.sizeX;
        this.sizeY = input.sizeY;
        // sizeGrid is worked out again from the copied sizes rather than read from the input.
        this.sizeGrid = sizeX * sizeY;

        cells = new CellSudoku[sizeGrid, sizeGrid];

        for (int i = 0; i < sizeGrid; i++)
        {
            for (int j = 0; j < sizeGrid; j++)
            {

                cells[i, j] = new CellSudoku();

                cells[i, j].valueSol = input.cells[i, j].valueSol;
                cells[i, j].solved = input.cells[i, j].solved;

                // Clear the default 0 to 8 candidates first, so the copy ends up with exactly the
                // source's list, in the same order.
                cells[i, j].candidates.Clear();
                for (int p = 0; p < input.cells[i, j].candidates.Count; p++)
                {
                    cells[i, j].candidates.Add(input.cells[i, j].candidates[p]);
                }
            }

        }
    }

    public Sudoku(int x, int y)
    {
        sizeX = x;
        sizeY = y;
        sizeGrid = x * y;

        cells = new CellSudoku[sizeGrid, sizeGrid];

        for (int i = 0; i < sizeGrid; i++)
        {
            for (int j = 0; j < sizeGrid; j++)
            {
                cells[i, j] = new CellSudoku();
            }
        }
    }

}
