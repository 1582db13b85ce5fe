/*
 * Base for text updaters: Start fills the texts and subscribes SetAllText to language changes, and
 * OnDestroy unsubscribes it.
 */
using UnityEngine;

public abstract class LocalizationUpdateComponentTextCustom : MonoBehaviour
{
    protected virtual void Start()
    {
        SetAllText();

        LocalizationText.OnChangeLanguage += SetAllText;
    }

    private void OnDestroy()
    {
        LocalizationText.OnChangeLanguage -= SetAllText;
    }

    public abstract void SetAllText();
}
