// Stand-in for the NGUI kit: the widgets, event listener, helpers and localization that the game's
// scripts call. Nothing is drawn; widgets keep the state the scripts set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public float fillAmount = 1;
}

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;

    public static UIEventListener Get(GameObject go) =>
        go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

public static class NGUITools
{
    // The children leave the parent at once and are destroyed at the end of the frame.
    public static void DestroyChildren(Transform t)
    {
        foreach (Transform child in t)
        {
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }
}

public static class NGUIMath
{
    // A screen point in the local space of the transform's parent (one world unit is one pixel).
    public static Vector2 ScreenToParentPixels(Vector2 pos, Transform relativeTo) =>
        relativeTo.parent == null ? pos : (Vector2)((Vector3)pos - relativeTo.parent.position);
}

// Texts of Resources/Localization.csv: a header "KEY,Language,..." and a row a key. A text holds
// no comma.
public static class Localization
{
    static string[] header;
    static Dictionary<string, string[]> rows;
    static string mLanguage;

    static void Load()
    {
        if (rows != null) return;
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv"));
        header = lines[0].Split(',');
        rows = lines.Skip(1).Where(l => l.Length > 0).Select(l => l.Split(',')).ToDictionary(r => r[0]);
    }

    public static string[] knownLanguages
    {
        get { Load(); return header.Skip(1).ToArray(); }
    }

    public static string language
    {
        get => mLanguage ?? knownLanguages[0];
        set => mLanguage = value;
    }

    // The text of the key in the current language; the key itself where the data has none.
    public static string Get(string key)
    {
        Load();
        int column = Array.IndexOf(header, language);
        return rows.TryGetValue(key, out string[] row) && column < row.Length ? row[column] : key;
    }
}
