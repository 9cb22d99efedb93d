/*
 * Checks the run scene: walls and spikes scrolling, the runner's jumps under tap and hold control,
 * scoring, death and its ads, continue, replay and exit, messages, the bobble and the combo sign.
 * Most tests enter a run through Game.Play, which restarts from the menu and waits for STARTED,
 * and they end one with Die. The Rule tests call gameLogic members directly, with a fresh logic
 * where they need one.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class RunTests
{
    /// <summary>
    /// Single throws when there is no m_Player or more than one.
    /// </summary>
    static m_Player Runner => Object.FindObjectsOfType<m_Player>().Single();

    [Fact]
    public void R1_walls_and_spikes_scroll_at_the_run_speed_and_wrap_and_the_runner_rests_on_the_left()
    {
        Play();
        Transform[] pieces = Object.FindObjectsOfType<constant_speed>().Select(c => c.transform).ToArray();
        float[] before = pieces.Select(p => p.position.y).ToArray();
        Commands.Wait(0.5f);
        for (int i = 0; i < pieces.Length; i++)
        {
            float moved = before[i] - pieces[i].position.y;
            // At speed -6 a piece drops 3 in 0.5 s. A piece that wrapped in that time rose by 24
            // instead, so it moved -21, which gets a wider tolerance.
            Assert.True(System.Math.Abs(moved - 3) < 0.02f || System.Math.Abs(moved + 21) < 0.11f, "moved " + moved);
        }
        // At least one piece must have wrapped during the wait.
        Assert.Contains(pieces, p => p.position.y > before[System.Array.IndexOf(pieces, p)]);
        foreach (wall piece in Object.FindObjectsOfType<wall>())
            Near(piece.isLeft ? -2.6025f : 2.6025f, piece.transform.position.x);
        // The runner rests on the left at x = -1.9625, inside the left wall at -2.6025.
        Near(-1.9625f, Runner.transform.position.x);
        Near(0, Runner.transform.position.y);
    }

    [Fact]
    public void R2_a_tap_jumps_to_the_other_wall_and_back_with_the_graphics_turning()
    {
        Play();
        Transform graphics = GameObject.Find("graphics").transform;
        Commands.Tap();
        Assert.True(Runner.jumped);
        // A tap sets jumped and turns the graphics to the runner's angle at once.
        Near(Runner.getAngle(), graphics.localEulerAngles.z);
        Assert.InRange(graphics.localEulerAngles.z, -179, -1);
        Commands.Wait(0.5f);
        // Half a second later the runner rests on the right at +1.9625, and a second tap brings it
        // back.
        Near(1.9625f, Runner.transform.position.x);
        Commands.Tap();
        Commands.Wait(0.5f);
        Near(-1.9625f, Runner.transform.position.x);
    }

    [Fact]
    public void R2_with_hold_holding_goes_right_and_letting_go_comes_back()
    {
        // controlType is static and Start does not reset it, so the finally block puts TAP back
        // for later tests.
        gameLogic.controlType = gameLogic.HOLD;
        try
        {
            Play();
            Host.SetMouse(true, Vector3.zero);
            Commands.Wait(0.6f);
            Near(1.9625f, Runner.transform.position.x);
            Host.SetMouse(false, Vector3.zero);
            Commands.Wait(0.6f);
            Near(-1.9625f, Runner.transform.position.x);
        }
        finally
        {
            gameLogic.controlType = gameLogic.TAP;
        }
    }

    [Fact]
    public void R3_a_new_wall_touch_in_the_run_scores_the_multiplier()
    {
        Play();
        Assert.Equal(0, Logic.score);
        Commands.Tap();
        Commands.Wait(0.5f);
        // The first new wall touch adds the multiplier, here 1, to score, and the high score text
        // follows.
        Assert.Equal(Logic.multiplier, Logic.score);
        Assert.Equal(("1", "1"), (Text("score"), Text("highscore")));
    }

    [Fact]
    public void R4_spikes_end_the_run_and_every_fifth_game_asks_for_an_interstitial()
    {
        Play();
        // Read after the first run starts. The loop below checks that no interstitial comes after
        // games 1 to 4, and the last check expects exactly one after game 5.
        int ads = AdmobAd.Instance().interstitials;
        GameObject graphics = GameObject.Find("graphics");
        Until(() => Logic.gameState == gameLogic.OVER);
        Host.Frame();
        // One frame after OVER the runner is gone but the graphics remain. The speed is 0, the
        // camera is off x = 0, the cover is mostly opaque, the high score is saved and replay is
        // not yet clickable.
        Assert.Null(GameObject.Find("runner"));
        Assert.True(graphics);
        Near(0, Logic.gameSpeed);
        Assert.NotEqual(0f, Camera.main.transform.position.x);
        Assert.True(ColorOf(GameObject.Find("square")).a > 0.5f);
        Assert.Equal(Logic.highscore, PlayerPrefs.GetInt("highscore", -1));
        Assert.False(Tagged("play_button").GetComponent<BoxCollider>().enabled);

        Commands.Wait(1);
        // After 1 s the graphics are destroyed, so the Unity object tests false. The camera is
        // back at x = 0, and replay and its sign are fully opaque.
        Assert.False(graphics);
        Near(0, Camera.main.transform.position.x);
        Near(1, ColorOf(Tagged("play_button")).a);
        Near(1, ColorOf(Tagged("play_button").transform.GetChild(0).gameObject).a);
        Commands.Wait(1.1f);
        // The second AudioSource on "music" is taken as the end loop. It plays at 0.3 about 2.1 s
        // after death.
        AudioSource end = GameObject.Find("music").GetComponents<AudioSource>()[1];
        Assert.True(end.isPlaying);
        Near(0.3f, end.volume);

        for (int game = 2; game <= 5; game++)
        {
            Assert.Equal(ads, AdmobAd.Instance().interstitials);
            Commands.Click("play_button");
            Die();
        }
        Assert.Equal(ads + 1, AdmobAd.Instance().interstitials);
    }

    [Fact]
    public void R5_continue_opens_the_store_then_goes_on_at_the_speed_of_death_once()
    {
        Play();
        Die();
        (int score, int level) = (Logic.score, Logic.level);
        // The first continue only prints a store open and stays OVER. The second resumes at speed
        // -6 with score and level kept. After another death the message says it was used.
        Assert.Contains("open market://details?id=", Output(() => Commands.Click("cnt_button")));
        Assert.Equal(gameLogic.OVER, Logic.gameState);
        Commands.Click("cnt_button");
        Until(() => Logic.gameState == gameLogic.BEFORE_START);
        Near(-6, Logic.gameSpeed);
        Assert.Equal((score, level), (Logic.score, Logic.level));
        Die();
        Commands.Click("cnt_button");
        Assert.Equal("You've already used it!", Text("message"));
    }

    [Fact]
    public void R6_replay_starts_a_new_run_and_exit_brings_the_menu_with_a_yellow_green_fade()
    {
        Play();
        Die();
        Commands.Click("play_button");
        Until(() => Logic.gameState == gameLogic.BEFORE_START);
        // Replay resets the score to 0 and the preset to MENU.
        Assert.Equal((0, gameLogic.MENU), (Logic.score, Logic.settingPreset));
        Die();
        Commands.Click("exit_button");
        Until(() => Application.loadedLevel == 0);
        Commands.Wait(0.1f);
        Color cover = ColorOf(GameObject.Find("square"));
        Near(new Color(0.8f, 1, 0, cover.a), cover);
        // 0.1 s into the menu the yellow-green cover is partly faded.
        Assert.InRange(cover.a, 0.1f, 0.9f);
    }

    [Fact]
    public void R7_a_native_message_shows_for_3_s_and_one_listener_stays_across_loads()
    {
        Start();
        Commands.Wait(1);
        iosListener kept = Object.FindObjectsOfType<iosListener>().Single();
        Commands.Click("play_normal_button");
        Until(() => Application.loadedLevel == 1);
        Host.Frame();
        // The listener found in the menu is the same object after loading level 1, and it is the
        // only one.
        Assert.Same(kept, Object.FindObjectsOfType<iosListener>().Single());
        Commands.Native("hello");
        Assert.Equal("hello", Text("message"));
        Commands.Wait(2.9f);
        // A native message stays centred until at least 2.9 s and is at x = 5 by 4 s.
        Assert.InRange(Position("message").x, -0.2f, 0.2f);
        Commands.Wait(1.1f);
        Near(5, Position("message").x);
    }

    [Fact]
    public void R8_the_bobble_drifts_spawns_its_instance_fades_with_it_and_goes()
    {
        Start();
        Commands.Wait(1);
        Commands.Click("play_normal_button");
        Until(() => Application.loadedLevel == 1);
        Host.Frame();
        GameObject bobble = GameObject.Find("bobble");
        GameObject spawned = bobble.transform.GetChild(0).gameObject;
        // The bobble carries a spawned child named "spark".
        Assert.Equal("spark", spawned.name);
        Commands.Wait(0.5f);
        Assert.InRange(bobble.transform.position.y, -2.99f, -1.5f);
        Commands.Wait(0.65f);
        Assert.InRange(ColorOf(bobble).a, 0.01f, 0.99f);
        Assert.InRange(ColorOf(spawned).a, 0.01f, 0.99f);
        Commands.Wait(0.3f);
        // By 1.15 s both are part-faded, and by 1.45 s both are destroyed.
        Assert.False(bobble);
        Assert.False(spawned);
    }

    [Fact]
    public void R9_a_multiplier_above_1_slides_the_combo_in_and_level_0_shows_infinite_tickets()
    {
        Start();
        Commands.Wait(1);
        Logic.triggerNextLevel(0);
        Host.Frame();
        // At level 0 both ticket counts show "infinit".
        Assert.Equal(("infinit", "infinit"), (Text("white"), Text("black")));
        Commands.Click("play_normal_button");
        Until(() => Application.loadedLevel == 1);
        Commands.Wait(0.6f);
        Assert.Equal("x1", Text("combo"));
        // With multiplier 1 the combo sign reads x1 and stays at x = 4. At 2 it reads x2 and
        // slides to 1.8.
        Near(4, Position("combo").x);
        // No ticket run can be had (the code holds the tickets at 0): the test sets the points.
        Logic.multiplier = 2;
        Commands.Wait(0.6f);
        Assert.Equal("x2", Text("combo"));
        Near(1.8f, Position("combo").x);
    }

    [Fact]
    public void Rule_colorBySpeed_blends_between_key_speeds_and_holds_the_ends_beyond_them()
    {
        // -20 and -3 give end colours held beyond the key speeds. The -3 colour is the
        // yellow-green the covers use.
        Near(new Color(0.95f, 0.95f, 0.45f), gameLogic.colorBySpeed(-8));
        Near(new Color(0.8f, 1, 1), gameLogic.colorBySpeed(-20));
        Near(new Color(0.8f, 1, 0), gameLogic.colorBySpeed(-3));
    }

    [Fact]
    public void Rule_triggerNextLevel_keeps_the_lowest_level()
    {
        Start();
        Host.Frame();
        Logic.triggerNextLevel(9);
        Logic.triggerNextLevel(12);
        // level takes the latest value, 12, while minLevel keeps the lower 9 and levelChanged is
        // set.
        Assert.Equal((12, 9, true), (Logic.level, Logic.minLevel, Logic.levelChanged));
    }

    [Fact]
    public void Rule_a_held_touch_counts_as_a_tap_for_1_over_the_speed_only_during_a_run()
    {
        Play();
        Host.SetMouse(true, Vector3.zero);
        // At speed -6 a held touch counts for 1/6 ≈ 0.167 s, so it is true at 0 and 0.1 s and
        // false at 0.2 s.
        Assert.True(Logic.tap());
        Commands.Wait(0.1f);
        Assert.True(Logic.tap());
        Commands.Wait(0.1f);
        Assert.False(Logic.tap());
        Host.SetMouse(false, Vector3.zero);
        Die();
        Host.SetMouse(true, Vector3.zero);
        Host.Frame();
        // After the run is over, a held touch no longer counts as a tap.
        Assert.False(Logic.tap());
        Host.SetMouse(false, Vector3.zero);
    }
}
