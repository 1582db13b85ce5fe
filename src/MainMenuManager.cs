/*
 * Main menu: enables the classic mode button only once the adventure tutorial is complete, starts
 * the first music track, shows a panel while the internet check reports no connection, and loads
 * the chosen mode's scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    public GameObject loadingPanel;
    public GameObject noConnectionPanel;
    public Button classicMode;

    private void Start()
    {
        if(!GameManager.instance.tutorialAdventureCompleted)
        {
            classicMode.interactable = false;
        }
        else
        {
            classicMode.interactable = true;
        }

        MusicManager.instance.PlayMusic(0);

        // CheckInternet's events are static, so OnDestroy must remove these handlers, or they
        // would fire on a destroyed menu.
        CheckInternet.OnNoConnection += ShowNoConnection;
        CheckInternet.OnWithConnection += HideNoConnection;
    }

    private void OnDestroy()
    {
        CheckInternet.OnNoConnection -= ShowNoConnection;
        CheckInternet.OnWithConnection -= HideNoConnection;
    }

    public void LoadWorldMap()
    {
        loadingPanel.SetActive(true);
        // The game mode is set before the async load starts, with the loading panel already shown.
        GameManager.instance.gameMode = GameMode.Adventure;
        SceneManager.LoadSceneAsync("WorldMap");
    }

    public void LoadClassicMenu()
    {
        loadingPanel.SetActive(true);
        GameManager.instance.gameMode = GameMode.Classic;
        SceneManager.LoadSceneAsync("ClassicMenu");
    }

    void ShowNoConnection()
    {
        if(!noConnectionPanel.activeSelf)
        noConnectionPanel.SetActive(true);
    }

    void HideNoConnection() {
        if (noConnectionPanel.activeSelf)
            noConnectionPanel.SetActive(false);
    }
}
