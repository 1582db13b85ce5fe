/*
 * Loads the campaign's sudoku level definitions from a text resource and keeps one persistent
 * instance reachable through a static field. Start settles which instance survives, parses the
 * level file, unlocks the first level and marks the first four as tutorials. Other code then uses
 * it to check whether the next level can be played and whether the final level was just cleared.
 * Levels are indexed by their line position in the file, and a level's world unlock state is read
 * from worlds using its world number.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class LevelLibrary : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to run Start; any later instance destroys its own game object.
	/// </summary>
	public static LevelLibrary instance;

	public List<SudokuLevel> sudokuLevels;
	public List<World> worlds;
	public ClassicSudokuData classicSudoku;
	public int rewardClassicEasy = 10;
	public int rewardClassicMedium = 50;
	public int rewardClassicHard = 100;

	/// <summary>
	/// Recomputed on every read by summing stars over all levels; zero for an empty list.
	/// </summary>
	public int TotalStars{
		get{
			int total = 0;
			for(int i = 0; i < sudokuLevels.Count; i++){
				total += sudokuLevels[i].stars;
			}
			return total;
		}
	}
	
	// Use this for initialization
	void Start () {
		if (instance == null){
			instance = this;
		}else if(instance != this){
			Destroy(gameObject);
			return;
		}
		InitializeSudokuLevels();
		// These lines index levels 0 to 3, so the level file must yield at least four lines or
		// Start throws.
		sudokuLevels[0].unlocked = true;

		sudokuLevels[0].tutorial = true;
		sudokuLevels[1].tutorial = true;
		sudokuLevels[2].tutorial = true;
		sudokuLevels[3].tutorial = true;

		classicSudoku = null;

		// Keeps this component's object alive across scene loads.
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void CheatUnlockEveryPlanet(){
		foreach (SudokuLevel sudokulevel in sudokuLevels){
			sudokulevel.unlocked = true;
		}
		foreach(World world in worlds){
			world.unlocked = true;
		}
	}

	/// <summary>
	/// Each line becomes one level numbered by its line index, including empty lines. Fields are
	/// split on comma, semicolon or pipe and matched by substring, so "World:2" sets numWorld to 2.
	/// </summary>
	void InitializeSudokuLevels(){
		TextAsset textFile = new TextAsset();
		textFile = (TextAsset)Resources.Load("SudokuLevels/Levels");
		string allTextFile = textFile.text;
		
		// A trailing newline gives an empty last line, which still adds a level with default
		// values.
		string[] lines = Regex.Split (allTextFile, "\n|\r\n");
		int numLine = 0;
		char[] separators = {',' , ';', '|'};
		
		foreach(string line in lines){
			SudokuLevel sudokuData = new SudokuLevel(numLine);
			string[] arrayWordsInLine = line.Split(separators);
			
			
			foreach(string word in arrayWordsInLine){
				if(word.Contains("World")){
					string wordToTreat = word;
					wordToTreat = wordToTreat.Replace("World:", string.Empty);
					// TryParse writes 0 when the remaining text is not a number.
					int.TryParse(wordToTreat, out sudokuData.numWorld);
				}
				if(word.Contains("Difficulty")){
					// If a field names several difficulties, the last matching check wins, so Hard
					// beats Medium and Easy.
					if(word.Contains("Easy")){
						sudokuData.difficulType = DifficultyType.Easy;
					}
					if(word.Contains("Medium")){
						sudokuData.difficulType = DifficultyType.Medium;
					}
					if(word.Contains("Hard")){
						sudokuData.difficulType = DifficultyType.Hard;
					}
				}
				if(word.Contains("Num")){
					string wordToTreat = word;
					wordToTreat = wordToTreat.Replace("Num:", string.Empty);
					int.TryParse(wordToTreat, out sudokuData.numSudoku);
				}
				if(word.Contains("GameplayType")){
					if(word.Contains("Time")){
						sudokuData.gameplayType = GameplayType.Time;
					}
					if(word.Contains("Movement")){
						sudokuData.gameplayType = GameplayType.Movement;
					}
				}
				if(word.Contains("Counter")){
					string wordToTreat = word;
					wordToTreat = wordToTreat.Replace("Counter:", string.Empty);
					int.TryParse(wordToTreat, out sudokuData.counterTimeOrMove);
				}
				if(word.Contains("CellsSolved")){
					string wordToTreat = word;
					wordToTreat = wordToTreat.Replace("CellsSolved:", string.Empty);
					int.TryParse(wordToTreat, out sudokuData.numCellsPreSolved);
				}
				if(word.Contains("Score2Stars")){
					string wordToTreat = word;
					wordToTreat = wordToTreat.Replace("Score2Stars:", string.Empty);
					int.TryParse(wordToTreat, out sudokuData.score2Stars);
				}
				if(word.Contains("Score3Stars")){
					string wordToTreat = word;
					wordToTreat = wordToTreat.Replace("Score3Stars:", string.Empty);
					int.TryParse(wordToTreat, out sudokuData.score3Stars);
				}
				if(word.Contains("Reward1Stars")){
					string wordToTreat = word;
					wordToTreat = wordToTreat.Replace("Reward1Stars:", string.Empty);
					int.TryParse(wordToTreat, out sudokuData.reward1Stars);
				}
				if(word.Contains("Reward2Stars")){
					string wordToTreat = word;
					wordToTreat = wordToTreat.Replace("Reward2Stars:", string.Empty);
					int.TryParse(wordToTreat, out sudokuData.reward2Stars);
				}
				if(word.Contains("Reward3Stars")){
					string wordToTreat = word;
					wordToTreat = wordToTreat.Replace("Reward3Stars:", string.Empty);
					int.TryParse(wordToTreat, out sudokuData.reward3Stars);
				}
			}
						
			sudokuLevels.Add(sudokuData);
			numLine++;
		}
	}

	/// <summary>
	/// Returns false when the level after GameManager's current one is past the end of the list or
	/// its world is locked. The level's numWorld must be a valid index into worlds.
	/// </summary>
	public bool CheckIfCanGoToNextLevel(){
		int numNextLevle = GameManager.instance.actualLevel + 1;
		if(numNextLevle >= sudokuLevels.Count){
			return false;
		}
		if(!worlds[sudokuLevels[numNextLevle].numWorld].unlocked){
			return false;
		}
		return true; 
	}

	/// <summary>
	/// Sets the warning only in Sudokus mode, for the last level, while its stars are still zero or
	/// less. So it fires only if called before this solve's stars are recorded.
	/// </summary>
	public void CheckIfCompletedLastLevel(int numLevelSolved){
		if(GameManager.instance.gameMode == GameMode.Sudokus 
		   && numLevelSolved == sudokuLevels.Count - 1
		   && sudokuLevels[numLevelSolved].stars <= 0){
			GameManager.instance.showWarningLastLevelCompleted = true; 
		}
	}
}
