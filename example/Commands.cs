using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: it starts the game, passes the player's mouse in, runs the frames and tells
/// what the screen shows.
/// </summary>
public static class Commands
{
    static readonly string[] states = { "BEFORE_START", "STARTED", "OVER" };

    /// <summary>
    /// Registers the two scenes and loads the menu; prefs are kept in the named file.
    /// </summary>
    public static void Start(string prefs)
    {
        Host.UsePrefs(prefs);
        Host.Register(0, Scenes.Menu);
        Host.Register(1, Scenes.Run);
        Host.SetMouse(false, Vector3.zero);
        Application.LoadLevel(0);
        Host.Frame();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Host.Frame();
    }

    /// <summary>
    /// The mouse goes down on the object with that tag for one frame, up the next, then a few
    /// frames pass.
    /// </summary>
    public static void Click(string tag) =>
        Press(GameObject.FindGameObjectWithTag(tag).transform.position - Camera.main.transform.position);

    /// <summary>
    /// A click at the centre of the screen.
    /// </summary>
    public static void Tap() => Press(Vector3.zero);

    static void Press(Vector3 at)
    {
        Host.SetMouse(true, at);
        Host.Frame();
        Host.SetMouse(false, at);
        Host.Frame();
        Wait(0.1f);
    }

    /// <summary>
    /// What the phone's native side does with a message.
    /// </summary>
    public static void Native(string text)
    {
        GameObject.Find("iosListener").SendMessage("showMessage", text);
        Host.Frame();
    }

    public static string Screen()
    {
        gameLogic logic = gameLogic.getLogic();
        GameObject runner = GameObject.Find("runner");
        var texts = UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.color.a > 0 && t.text != "")
            .Select(t => t.name + "=" + t.text.Replace("\n", " "));
        var sounds = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying)
            .Select(s => s.clip.name + " " + Number(s.volume));
        return "level " + Application.loadedLevel + " | " + states[logic.gameState]
            + " | camera " + Position(Camera.main.transform.position)
            + " | runner " + (runner ? Position(runner.transform.position) : "-")
            + " | " + string.Join(", ", texts) + " | " + string.Join(", ", sounds)
            + " | audio " + (AudioListener.pause ? "paused" : "on");
    }

    static string Position(Vector3 p) => "(" + Number(p.x) + ", " + Number(p.y) + ")";

    static string Number(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);
}
