using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the chosen language, read from Resources/Localization/XX as key=text lines.
/// </summary>
public static class LocalizationText
{
    public delegate void LanguageAction();
    public static event LanguageAction OnChangeLanguage;

    private static Dictionary<string, string> texts;

    public static void SetLanguage(string language)
    {
        texts = new Dictionary<string, string>();
        TextAsset file = (TextAsset)Resources.Load("Localization/" + language);
        foreach (string line in file.text.Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
            {
                texts[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r');
            }
        }

        if (OnChangeLanguage != null)
        {
            OnChangeLanguage();
        }
    }

    /// <summary>
    /// The text for a key; the key itself when it has none.
    /// </summary>
    public static string GetText(string key)
    {
        if (texts == null)
        {
            SetLanguage(Application.systemLanguage == SystemLanguage.Spanish ? "ES" : "EN");
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
