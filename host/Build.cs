using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers for setting up objects as a designer would in the Unity editor.
/// </summary>
public static class Build
{
    /// <summary>
    /// Masks elsewhere are built as 1 &lt;&lt; layer, so each value must stay below 32 and be
    /// distinct. Tiles give 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int ButtonsLayer = 5, TilesLayer = 8, ObjectsLayer = 9, NonPassableLayer = 10, FountainLayer = 11, InteractuableLayer = 12, QteLayer = 13;

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position is assigned, so x and y are local to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Deactivated only after parenting and placing, so an inactive object still sits where it
        // was asked to.
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The sprite holds nothing but its name, and "show" prints that name.
    /// </summary>
    public static Sprite Blank(string name) { return new Sprite { name = name }; }

    public static Animator Anim(GameObject go, string controller, string entryClip = null)
    {
        Animator a = go.AddComponent<Animator>();
        a.controller = controller;
        a.entryClip = entryClip;
        return a;
    }

    public static Text Label(string name, Transform parent, string text, bool localized = false)
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        t.fontSize = 20;
        if (localized) t.gameObject.AddComponent<Localizator>();
        return t;
    }

    public static EasyFontTextMesh Mesh(string name, Transform parent, string text, bool localized = false)
    {
        EasyFontTextMesh t = Obj(name, parent).AddComponent<EasyFontTextMesh>();
        t.Text = text;
        if (localized) t.gameObject.AddComponent<Localizator>();
        return t;
    }

    /// <summary>
    /// A UI button: clicking it by name runs what its OnClick was set to.
    /// </summary>
    public static GameObject Button(string name, Transform parent, Action onClick, bool active = true)
    {
        GameObject go = Obj(name, parent, 0, 0, active);
        go.AddComponent<Image>();
        go.AddComponent<ClickHandler>().onClick = onClick;
        return go;
    }

    public static BoxCollider2D Box(GameObject go, int layer, float w, float h)
    {
        go.layer = layer;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        return box;
    }

    public static Camera MainCamera(Transform parent = null)
    {
        GameObject go = Obj("Main Camera", parent);
        go.tag = "MainCamera";
        // A z of -10 puts the camera in front of everything Obj places at z 0.
        go.transform.position = new Vector3(0, 0, -10);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographicSize = 5;
        return cam;
    }
}
