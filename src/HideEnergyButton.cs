/*
 * Hides the button at start depending on the level's gameplay type; with no LevelManager it stays
 * as set in the scene.
 */
using UnityEngine;

public class HideEnergyButton : MonoBehaviour
{
    public bool showedInAdventure;
    // Start is called before the first frame update
    void Start()
    {
        if (LevelManager.instance != null)
        {
            // Example: with showedInAdventure set, Classic levels hide it; without it, Time and
            // Movement levels hide it and Classic keeps it.
            if (showedInAdventure && LevelManager.instance.gameplayType == GameplayType.Classic)
            {
                gameObject.SetActive(false);
            }
            else if (!showedInAdventure)
            {
                if (LevelManager.instance.gameplayType == GameplayType.Time || LevelManager.instance.gameplayType == GameplayType.Movement)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
