using UnityEngine;

/// <summary>
/// Static data and progress for one adventure level.
/// </summary>
[System.Serializable]
public class SudokuLevel
{
    public int numLevel;
    public bool unlocked;
    public bool tutorial;
    public float score;
    public int numWorld;
    public int stars;
    public int numSudoku;
    public DifficultyType difficulType;
    public GameplayType gameplayType;
    public int counterTimeOrMove;
    public int numCellsPreSolved;

    //Mejores tiempos de completado para estrellas 2 y 3.
    //El numero de estrella que se activa (1 - 2 - 3) dependerá de 
    //en cuanto tiempo se complete el Sudoku
    public int score2Stars;
    public int score3Stars;

    //Recompensa por estrella
    public int reward1Stars;
    public int reward2Stars;
    public int reward3Stars;

    public SudokuLevel(int levelNumber)
    {
        unlocked = false;
        tutorial = false;
        // -1 means the level has never been scored.
        score = -1;
        numWorld = 0;
        stars = 0;
        numLevel = levelNumber;
        numSudoku = 0;
        difficulType = DifficultyType.Easy;
        gameplayType = GameplayType.Time;
        // Seconds or moves, depending on gameplayType; the default is a 90-second Time level.
        counterTimeOrMove = 90;
        // Default number of cells already filled when the level starts.
        numCellsPreSolved = 70;
        score2Stars = 0;
        score3Stars = 0;
        reward1Stars = 0;
        reward2Stars = 0;
        reward3Stars = 0;
    }
}
