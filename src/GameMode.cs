/// <summary>
/// The mode the player entered from the main menu.
/// </summary>
public enum GameMode
{
    Adventure,
    Classic,
    Sudokus
}
