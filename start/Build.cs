// The engine's part: small helpers with which the scene builders create objects the way a scene
// file would hold them (named objects, blank art, buttons wired to the game's methods).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Build
{
    public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A button named for what it does, with a label child and a listener.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, string label = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>().sprite = Blank(name);
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        Label("label", go.transform, label ?? name);
        return button;
    }

    /// <summary>A panel: an object with an Animator (panels show and hide through it), inactive unless asked.</summary>
    public static GameObject Panel(string name, Transform parent, bool active = false)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Animator>();
        go.AddComponent<Image>().sprite = Blank(name);
        go.SetActive(active);
        return go;
    }

    /// <summary>An inactive panel that shows one localized text.</summary>
    public static GameObject MessagePanel(string name, Transform parent, string textKey)
    {
        GameObject panel = Panel(name, parent);
        Label("text", panel.transform, LocalizationText.GetText(textKey));
        return panel;
    }

    public static Sprite Blank(string name) { return new Sprite(name); }

    public static GameObject Canvas()
    {
        GameObject canvas = Obj("Canvas", null);
        canvas.tag = "Canvas";
        Obj("Main Camera", null).AddComponent<Camera>().tag = "MainCamera";
        return canvas;
    }
}
