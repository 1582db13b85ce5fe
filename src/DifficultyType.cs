/// <summary>
/// How hard a sudoku is; classic mode gives 41, 31 or 21 pre-solved cells.
/// </summary>
public enum DifficultyType
{
    Easy,
    Medium,
    Hard
}
