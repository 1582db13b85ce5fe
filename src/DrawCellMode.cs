/// <summary>
/// How a board cell is drawn; saved by name with a classic board.
/// </summary>
public enum DrawCellMode
{
    Blank,
    Solved,
    Pen,
    Pencil,
    Hinted
}
