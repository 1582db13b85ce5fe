/*
 * Starts a classic game from the menu. A new board costs one classic energy and is saved before
 * the level scene loads. A continue loads the saved board through a flag on GameManager. Both
 * paths set the classic game mode and share one async scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts classic games: a new board for one classic energy, or the saved one.
/// </summary>
public class ClassicMenuManager : MonoBehaviour
{
    public static ClassicMenuManager instance;
    public ClassicMenuUIManager uiClassic;
    public string levelSceneName = "Level";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void NewSudoku(DifficultyType difficulty)
    {
        // With no classic energy left, the need-energy panel shows and nothing else changes.
        if (ResourcesManager.instance.EnergyClassic < 1)
        {
            uiClassic.ShowPanel(ClassicUIPanelType.NeedEnergy);
            return;
        }

        ResourcesManager.instance.EnergyClassic--;
        GameManager.instance.gameMode = GameMode.Classic;
        GameManager.instance.actualDifficulty = difficulty;
        // Saved right away, so the spent energy is already in the saved data when the level scene
        // loads.
        PlayerDataLogic.instance.SaveData();
        LoadLevel();
    }

    public void ContinueSudoku()
    {
        if (LevelLibrary.instance.classicSudoku == null)
        {
            return;
        }

        GameManager.instance.gameMode = GameMode.Classic;
        GameManager.instance.loadPreviousClassicSudoku = true;
        LoadLevel();
    }

    private void LoadLevel()
    {
        uiClassic.loadingPanel.SetActive(true);
        SceneManager.LoadSceneAsync(levelSceneName);
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
