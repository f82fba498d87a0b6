/*
 * Base class for xUnit tests that play the game through Program.Do and read the scene back by
 * object name. Test parallelization is off because the save file, the console writer and the
 * engine's scene are shared statics, so tests must run one at a time.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh on an empty save, as the start does, and plays it with the
// start's own commands.
public abstract class Play
{
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        ObscuredPrefs.DeleteAll();
        Localization.language = "English";
        // Output is redirected before Program.Start, so lines printed while scene 0 loads are
        // captured in Output.
        Console.SetOut(output);
        Program.Start();
    }

    protected string Output => output.ToString();

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Do(command);
    }

    /// <summary>
    /// Get, Text and Sprite expect an active object with that name. Active is the check to use when
    /// the object may be missing.
    /// </summary>
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<UILabel>(name).text;
    protected static string Sprite(string name) => Get<UISprite>(name).spriteName;
    protected static bool Active(string name) => GameObject.Find(name) != null;

    protected static NeighborController Level(int id)
    {
        // OpenedLvl is raised first because LevelButton ignores a button whose sibling index is
        // above OpenedLvl.
        if (id > InicializeLevel.OpenedLvl)
            InicializeLevel.OpenedLvl = id;
        Do("click Play", "click Level" + id);
        return Get<NeighborController>("Neighbor");
    }

    // The point the object stands on.
    protected static string PointAt(System.Collections.Generic.List<Point> points, string name) =>
        points.Find(p => Vector2.Distance(p.transform.position, GameObject.Find(name).transform.position) < 0.1f)?.name;
}
