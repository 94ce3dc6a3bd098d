using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI button as the host wires it: the method that the designer set on its OnClick.
/// </summary>
public class ClickHandler : MonoBehaviour
{
    public Action onClick;
}

/// <summary>
/// The commands a person types: time, touches, buttons, keys, and what the game shows.
/// </summary>
public static partial class Commands
{
    /// <summary>
    /// Kept in screen coordinates so that "release" and the up half of "tap" happen where the last
    /// press was.
    /// </summary>
    static Vector3 s_pointer;

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale. Text that does not parse
    /// throws.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

    static void Pointer(string x, string y, bool held)
    {
        // Taps are given in world units and turned into screen points through the main camera.
        // With no main camera they pass through unchanged.
        s_pointer = Camera.main ? Camera.main.WorldToScreenPoint(new Vector3(F(x), F(y), 0)) : new Vector3(F(x), F(y), 0);
        Input.SetPointer(s_pointer, held);
        Frames(1);
    }

    public static void Run(string line)
    {
        // A null separator splits on any whitespace and drops the empty pieces. A blank line
        // leaves no words, and w[0] throws.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            // Seconds become whole frames. With a FrameTime of 0.02, "wait 0.5" steps 25 frames,
            // and anything under half a frame steps none.
            case "wait": Frames(Mathf.RoundToInt(F(w[1]) / Engine.FrameTime)); break;
            // Down and up land on separate frames, so the game sees both a press and a release.
            case "tap": Pointer(w[1], w[2], true); Input.SetPointer(s_pointer, false); Frames(1); break;
            // "press" and "drag" only move and hold. Nothing lets go until "release".
            case "press": case "drag": Pointer(w[1], w[2], true); break;
            case "release": Input.SetPointer(s_pointer, false); Frames(1); break;
            case "click": Click(w[1]); break;
            // The key name must match a KeyCode member exactly. Any other name throws.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Frames(1); break;
            case "button": Input.PressButton(w[1]); Frames(1); break;
            // No frame is stepped, so the axis value first counts on the next stepped frame.
            case "axis": Input.SetAxis(w[1], F(w[2])); break;
            case "show": Show(string.Join(" ", w.Skip(1))); break;
            case "look": Look(); break;
            case "prefs": foreach (var kv in PlayerPrefs.Entries) Console.WriteLine(kv.Key + " = " + kv.Value); break;
            default: Console.WriteLine("Unknown command: " + w[0]); break;
        }
    }

    static void Click(string name)
    {
        // Only the first button with that name runs. Later ones with the same name are never
        // reached.
        ClickHandler button = UnityEngine.Object.FindObjectsOfType<ClickHandler>().FirstOrDefault(b => b.name == name);
        if (button == null) { Console.WriteLine("No active button " + name); return; }
        button.onClick();
        Frames(1);
    }

    /// <summary>
    /// Every object of that name (the pooled tiles share one), or its child at the path.
    /// </summary>
    static void Show(string name)
    {
        // Splits at the first '/' only: "HUD/Heart1" finds every HUD and then its child "Heart1".
        // The remainder goes whole to Transform.Find.
        string[] path = name.Split(new[] { '/' }, 2);
        // The bool test drops destroyed objects. Objects lacking the child path are filtered out
        // rather than printed.
        GameObject[] found = Engine.AllObjects().Where(o => o && o.name == path[0])
            .Select(o => path.Length > 1 ? o.transform.Find(path[1])?.gameObject : o).Where(o => o != null).ToArray();
        if (found.Length == 0) Console.WriteLine("No object " + name);
        foreach (GameObject go in found) Show(name, go);
    }

    static void Show(string name, GameObject go)
    {
        Vector3 p = go.transform.position;
        string s = name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at (" + p.x.ToString("0.##") + ", " + p.y.ToString("0.##") + ")";
        string text = Text(go);
        if (text != null) s += " text \"" + text + "\"";
        Animator anim = go.GetComponent<Animator>();
        if (anim != null) s += " animator " + anim.state;
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null) s += " sprite " + (sr.sprite ? sr.sprite.name : "none") + (sr.enabled ? "" : " (hidden)") + " color " + Rgba(sr.color);
        Image image = go.GetComponent<Image>();
        if (image != null) s += " image color " + Rgba(image.color);
        LineRenderer line = go.GetComponent<LineRenderer>();
        if (line != null) s += " line of " + line.positionCount + " points";
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null) s += audio.isPlaying ? " playing" : " silent";
        Console.WriteLine(s);
    }

    static string Rgba(Color c) { return c.r.ToString("0.##") + "," + c.g.ToString("0.##") + "," + c.b.ToString("0.##") + "," + c.a.ToString("0.##"); }

    /// <summary>
    /// A UI Text wins over an EasyFontTextMesh on the same object.
    /// </summary>
    static string Text(GameObject go)
    {
        Text t = go.GetComponent<Text>();
        if (t != null) return t.text;
        EasyFontTextMesh e = go.GetComponent<EasyFontTextMesh>();
        return e != null ? e.Text : null;
    }

    static void Look()
    {
        Console.WriteLine("Scene: " + Engine.ActiveScene);
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            string text = Text(go);
            // Objects with empty text are left out of the listing.
            if (!string.IsNullOrEmpty(text)) Console.WriteLine("  " + go.name + ": \"" + text + "\"");
        }
        LookLevel();
    }

    static partial void LookLevel();
}
