/// <summary>
/// Makes a sudoku of sizeX by sizeY regions, its solution and the cells given at the start.
/// </summary>
public interface ISudokuLogic
{
    Sudoku GenerateRandomSudoku(int sizeX, int sizeY);

    Sudoku GenerateRandomSudoku(int sizeX, int sizeY, int numTilesSolved);
}
