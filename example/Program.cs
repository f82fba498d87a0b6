// The start: it plays the Unity engine's part. It builds the scenes (Scenes.cs), runs the frames
// and hands on the user's clicks, typed one command a line:
//   click NAME, dblclick NAME [X Y], wait S, show NAME
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Do(line);
    }

    // A fresh start of the game on scene 0.
    public static void Start()
    {
        Scenes.Register();
        Engine.Reset();
        Application.LoadLevel(0);
        Engine.Frame();
    }

    public static void Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 2 && w[0] == "wait")
        {
            Engine.Run(Number(w[1]));
            return;
        }
        GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
        if (go == null)
        {
            Console.WriteLine(w.Length > 1 ? "No active object " + w[1] : "Commands: click NAME, dblclick NAME [X Y], wait S, show NAME");
            return;
        }
        UIEventListener listener = go.GetComponent<UIEventListener>();
        switch (w[0])
        {
            case "click":
                listener?.onClick?.Invoke(go);
                Engine.Frame();
                break;
            case "dblclick":
                // One world unit is one screen pixel.
                Input.mousePosition = w.Length > 3 ? new Vector3(Number(w[2]), Number(w[3])) : go.transform.position;
                listener?.onDoubleClick?.Invoke(go);
                Engine.Frame();
                break;
            case "show":
                Show(go.transform, "");
                break;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Show(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        string line = $"{indent}{go.name} {(go.activeSelf ? "on" : "off")} {(Vector2)t.position}";
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite) line += $" sprite={sprite.spriteName} fill={sprite.fillAmount:0.##}{(sprite.enabled ? "" : " hidden")}";
        UILabel label = go.GetComponent<UILabel>();
        if (label) line += $" text=\"{label.text}\"";
        SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
        if (renderer && !renderer.enabled) line += " unseen";
        Camera camera = go.GetComponent<Camera>();
        if (camera) line += $" camera {(camera.enabled ? "on" : "off")} rect={camera.rect}";
        Console.WriteLine(line);
        foreach (Transform child in t)
            Show(child, indent + "  ");
    }
}
