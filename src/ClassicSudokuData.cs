/*
 * Stores a classic game's elapsed time, clues used, difficulty and cell states, defaulting to
 * zero, Easy and no cells.
 */
using System.Collections.Generic;

public class ClassicSudokuData
{
    public float timeUsed;
    public int cluesUsed;
    public DifficultyType difficulType;
    public List<CellData> cellDataList;

    public ClassicSudokuData()
    {
        timeUsed = 0;
        cluesUsed = 0;
        difficulType = DifficultyType.Easy;
        cellDataList = new List<CellData>();
    }
}
