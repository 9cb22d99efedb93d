using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and gameLogic are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does and reads what the scenes show.
/// </summary>
static class Game
{
    public static gameLogic Logic => gameLogic.getLogic();

    /// <summary>
    /// A new start of the program: a fresh gameLogic, prefs from the file (a new one by default),
    /// the menu loaded.
    /// </summary>
    public static void Start(string prefs = null)
    {
        typeof(gameLogic).GetField("logic", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, Activator.CreateInstance(typeof(gameLogic), true));
        Commands.Start(prefs ?? Path.GetTempFileName());
    }

    /// <summary>
    /// From the menu into a run, until it has started.
    /// </summary>
    public static void Play()
    {
        Start();
        Commands.Wait(1);
        Commands.Click("play_normal_button");
        Until(() => Logic.gameState == gameLogic.STARTED);
    }

    public static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 600 && !condition(); i++) Host.Frame();
        Assert.True(condition());
    }

    /// <summary>
    /// Until the run that is loading or going ends on spikes and the game-over buttons show.
    /// </summary>
    public static void Die()
    {
        Until(() => Logic.gameState == gameLogic.STARTED);
        Until(() => Logic.gameState == gameLogic.OVER);
        Commands.Wait(0.6f);
    }

    public static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);

    public static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;

    public static Color ColorOf(GameObject o) =>
        o.GetComponent<SpriteRenderer>() ? o.GetComponent<SpriteRenderer>().color : o.GetComponent<TextMesh>().color;

    public static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    /// <summary>
    /// What the game prints while the action runs.
    /// </summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.02f, expected + 0.02f);

    public static void Near(Color expected, Color actual)
    {
        Near(expected.r, actual.r);
        Near(expected.g, actual.g);
        Near(expected.b, actual.b);
        Near(expected.a, actual.a);
    }
}
