/*
 * Builds each scene's objects in code: Commands registers Menu as level 0 and Run as level 1, and
 * Host calls the matching builder when that level loads. Each builder adds its main camera first,
 * then the objects both scenes share, then its own texts, buttons and colliders, setting the
 * scripts' public fields right after adding them. Make, Text, Button and Scrolling are the small
 * factories all of it goes through; Button tags each button with its own name, which is how
 * Commands.Click and GameEvents find buttons.
 */
using UnityEngine;

/// <summary>
/// The two scenes, built in code as the editor would lay them out: level 0, the menu, and
/// level 1, the run. Art is blank.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        // The camera goes first because each component's Awake runs as it is added, so Camera.main
        // already answers for every component added after it.
        MainCamera(true);
        Make("GameEvents", 0, 0).AddComponent<GameEvents>();
        Common();
        Text("highscore", "", -1, 2.5f).AddComponent<highscore>();
        // highscore serves both texts; floors is set after AddComponent, so Awake still sees
        // false, while Start, which runs later, sees true.
        Text("floors", "", 1, 2.5f).AddComponent<highscore>().floors = true;
        Text("white", "0", -1, 2).AddComponent<whiteTickets>();
        Text("black", "0", 1, 2).AddComponent<blackTickets>();
        GameObject title = Text("title", "one touch", 0, 3.5f);
        title.AddComponent<Effects>();
        moveAfterLoad move = title.AddComponent<moveAfterLoad>();
        move.endPos = new Vector3(0, 8);
        move.duration = 0.5f;
        Button("play_normal_button", "play", 0, 0.5f);
        Button("play_white_button", "white", -1.3f, -0.5f);
        Button("play_black_button", "black", 1.3f, -0.5f);
        Button("leaderboard_button", "scores", -1.3f, -1.5f);
        Button("share_button", "share", 1.3f, -1.5f);
        Button("rate_button", "rate", -1.3f, -2.5f);
        Button("shop_button", "shop", 1.3f, -2.5f);
        // The audio button starts with no label; GameEvents.settingUpSoundStatus later writes
        // sound on or sound off into its sign.
        Button("audio_button", "", 0, -3.5f);

        // Below the menu, where the camera slides: the shop panel and the share panel beside it.
        Make("shop_menu", -1.3f, -10, "shop_menu").AddComponent<shop_menu>();
        string[] shop = { "wt_shop_button", "bt_shop_button", "na_shop_button", "restore_button", "back_button" };
        string[] share = { "fb_button", "tw_button", "Btn_Rate_Redevelopment", "Btn_Open_FcebookLike", "Btn_GoLike_FaceBook", "Btn_MoreByPririRen", "share_back_button" };
        // Each label drops the _button suffix, as wt_shop_button gives wt_shop, and rows step down
        // one unit, so the five shop buttons sit at y -7 to -11.
        for (int i = 0; i < shop.Length; i++)
            Button(shop[i], shop[i].Replace("_button", ""), -1.3f, -7 - i);
        Make("share_menu", 1.3f, -10, "share_menu").AddComponent<shop_menu>();
        // Btn_ names lose that prefix too, as Btn_Rate_Redevelopment gives Rate_Redevelopment; the
        // seven rows run from y -7 to -13.
        for (int i = 0; i < share.Length; i++)
            Button(share[i], share[i].Replace("_button", "").Replace("Btn_", ""), 1.3f, -7 - i);
    }

    public static void Run()
    {
        MainCamera(false);
        Common();
        Text("score", "", -1.5f, 4.3f).AddComponent<m_score>();
        Text("level", "", 1.5f, 4.3f).AddComponent<m_score>().floor = true;
        Text("highscore", "", 0, 4.3f).AddComponent<highscore>();
        GameObject combo = Text("combo", "", 4, 3.6f);
        combo.AddComponent<Effects>();
        // With orthographic size 5 and aspect 0.5625 the view reaches x ±2.8125, so the combo text
        // starts at x 4, beyond the right edge, while position 1.8 lies inside.
        combo.AddComponent<combo_text>().position = new Vector3(1.8f, 3.6f);
        GameObject hint = Text("hint", "tap to jump", 0, 2);
        // Alpha 0 keeps the hint out of Commands.Screen, which lists only texts with alpha above
        // 0.
        hint.GetComponent<TextMesh>().color = new Color(1, 1, 1, 0);
        hint.AddComponent<Effects>();
        hint.AddComponent<hide_after_start>();

        // Two pieces a side, each a little over half of the wrap from y -12 to 12, so the walls
        // never show a gap; spikes sit on the wall faces, clear of the lines m_Player probes.
        for (int side = -1; side <= 1; side += 2)
            for (int y = -6; y <= 6; y += 12)
            {
                // The piece at y -6 spans -12.5 to 0.5 and the one at 6 spans -0.5 to 12.5, so
                // they overlap by one unit around 0.
                BoxCollider2D piece = Scrolling("wall", side, 0, y, new Vector2(gameLogic.wallWidth, 13));
                piece.gameObject.AddComponent<wall>().isLeft = side < 0;
            }
        // As triggers, the spikes make Host send OnTriggerEnter2D rather than OnCollisionEnter2D
        // when another 2D box touches them.
        Scrolling("spikes", -1, 0.47f, 14, new Vector2(0.3f, 0.6f)).isTrigger = true;
        Scrolling("spikes", 1, -0.47f, 17, new Vector2(0.3f, 0.6f)).isTrigger = true;

        GameObject runner = Make("runner", 0, 0);
        runner.AddComponent<m_Player>();
        // This box is not a trigger, so touching a wall piece sends OnCollisionEnter2D to both
        // objects.
        runner.AddComponent<BoxCollider2D>().size = new Vector2(gameLogic.playerWidth, gameLogic.playerWidth);
        // The graphics must be a child of the runner: PlayerGraphics.Start looks up m_Player on
        // its parent.
        GameObject graphics = Make("graphics", 0, 0, parent: runner.transform);
        graphics.AddComponent<PlayerGraphics>();
        graphics.AddComponent<SpriteRenderer>().color = gameLogic.playerColor;
        graphics.AddComponent<Effects>();

        // The bobble's goinstance: a template out of sight, as a prefab would be.
        GameObject spark = Make("spark", 0, 100);
        spark.AddComponent<SpriteRenderer>();
        spark.AddComponent<Effects>();
        GameObject floating = Text("bobble", "", 0, -3);
        floating.AddComponent<Effects>();
        bobble bobble = floating.AddComponent<bobble>();
        bobble.message = "go!";
        bobble.position = new Vector3(0, -1.5f);
        bobble.goinstance = spark;

        string[] over = { "play_button", "cnt_button", "exit_button" };
        string[] labels = { "again", "continue", "menu" };
        for (int i = 0; i < over.Length; i++)
        {
            // Alpha 0 hides the sprite until ShowAfterEnd fades it to 1 once the game state
            // becomes OVER; the three buttons sit at y -1, -2 and -3.
            GameObject button = Button(over[i], labels[i], 0, -1 - i, 0);
            button.AddComponent<colliderWhenVisible>();
            // Child 0 is the sign and child 1 the glowing edge, in the order Button adds them;
            // each has Effects and a sprite or a text, which ShowAfterEnd needs.
            foreach (Transform child in new[] { button.transform, button.transform.GetChild(0), button.transform.GetChild(1) })
                child.gameObject.AddComponent<ShowAfterEnd>();
        }
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged", Transform parent = null)
    {
        GameObject o = new GameObject(name) { tag = tag };
        // The parent is set before the position so that x and y end up relative to it; the parent
        // setter keeps the world position, which the next line then overwrites.
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    static GameObject Text(string name, string text, float x, float y, Transform parent = null)
    {
        GameObject o = Make(name, x, y, parent: parent);
        o.AddComponent<TextMesh>().text = text;
        return o;
    }

    static void MainCamera(bool menu)
    {
        GameObject o = Make("camera", 0, 0, "MainCamera");
        o.transform.position = new Vector3(0, 0, -10);
        Camera view = o.AddComponent<Camera>();
        view.orthographicSize = 5;
        view.aspect = 0.5625f;
        camera script = o.AddComponent<camera>();
        script.isMenu = menu;
        script.duration = 0.25f;
        script.loadPause = 0.1f;
        o.AddComponent<Effects>();
        GameObject square = Make("square", 0, 0, parent: o.transform);
        square.AddComponent<SpriteRenderer>().color = new Color(0.2f, 0.2f, 0.2f, 1);
        square.AddComponent<Effects>();
    }

    // What both scenes hold: the native listener, the music and the message text.
    static void Common()
    {
        // Commands.Native finds this object by the name iosListener, so the name must stay.
        Make("iosListener", 0, 0).AddComponent<iosListener>();
        GameObject music = Make("music", 0, 0);
        music.AddComponent<Effects>();
        AudioSource game = music.AddComponent<AudioSource>();
        game.clip = new AudioClip { name = "nexus" };
        game.Play();
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "end" };
        music.AddComponent<listener>();
        // The message starts at x -5, left of the ±2.8125 view, and its three positions run from
        // left to centre to right.
        GameObject message = Text("message", "", -5, 1);
        message.AddComponent<Effects>();
        message_text text = message.AddComponent<message_text>();
        text.beginPosition = new Vector3(-5, 1);
        text.position = new Vector3(0, 1);
        text.endPosition = new Vector3(5, 1);
    }

    static BoxCollider2D Scrolling(string tag, int side, float delta, float y, Vector2 size)
    {
        GameObject o = Make(tag, 0, y, tag);
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = size;
        o.AddComponent<constant_speed>().loop = true;
        dynamic_position position = o.AddComponent<dynamic_position>();
        position.multiplier = side;
        position.delta = delta;
        return box;
    }

    // A button: its sprite and box, a click, a sign with the label and a glowing edge.
    static GameObject Button(string name, string label, float x, float y, float alpha = 1)
    {
        GameObject o = Make(name, x, y, name);
        o.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        // A 3D box, so Physics.Raycast can hit it for clicks, while Host's contact check, which
        // only looks at BoxCollider2D, leaves it alone.
        o.AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.8f);
        o.AddComponent<Effects>();
        o.AddComponent<AudioSource>().clip = new AudioClip { name = "click", length = 0.2f };
        o.AddComponent<button_effects>();
        GameObject sign = Text("sign", label, 0, 0, o.transform);
        sign.AddComponent<Effects>();
        GameObject edge = Make("round_corners", 0, 0, parent: o.transform);
        edge.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds { size = new Vector3(1.2f, 0.8f) } };
        edge.AddComponent<LightEdges>();
        edge.AddComponent<Effects>();
        return o;
    }
}
