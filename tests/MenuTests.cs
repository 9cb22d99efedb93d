/*
 * Drives the menu scene through Game's helpers. Each test restarts the program with Start, most
 * wait one second for the opening fade, and then they click tagged buttons and check colours,
 * positions, texts, the logic's state and what was printed. Music picks one of the several
 * AudioSources on the "music" object by clip name. The checks depend on the lengths of
 * Commands.Wait, so the waits are set against the menu's effect timings.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

public class MenuTests
{
    /// <summary>
    /// Array.Find gives null when no clip has that name, and the test then fails on the first
    /// property it reads.
    /// </summary>
    static AudioSource Music(string clip) =>
        System.Array.Find(GameObject.Find("music").GetComponents<AudioSource>(), s => s.clip.name == clip);

    [Fact]
    public void M1_start_fades_the_dark_overlay_asks_for_a_banner_and_shows_the_saved_values()
    {
        // The count is read before Start, so the check covers only the banner this start asks for,
        // whatever earlier tests left.
        int banners = AdmobAd.Instance().banners;
        Start();
        // At 0.375 s the overlay is mid-fade, dark grey at half alpha. By 0.875 s it is fully
        // transparent.
        Commands.Wait(0.375f);
        Near(new Color(0.2f, 0.2f, 0.2f, 0.5f), ColorOf(GameObject.Find("square")));
        Commands.Wait(0.5f);
        Near(0, ColorOf(GameObject.Find("square")).a);
        Assert.Equal(banners + 1, AdmobAd.Instance().banners);
        // A fresh prefs file gives high score 0, "20" floors and sound on.
        Assert.Equal("0", Text("highscore"));
        Assert.Equal("20", Text("floors"));
        Assert.Equal("sound on", Tagged("audio_button").GetComponentInChildren<TextMesh>().text);
    }

    [Fact]
    public void M2_a_high_score_lasts_to_the_next_start_and_a_tampered_one_reads_as_0()
    {
        // All three starts share one prefs file, so the saved score carries between them.
        string prefs = Path.GetTempFileName();
        Start(prefs);
        Commands.Wait(1);
        Commands.Click("play_normal_button");
        Die();
        int best = Logic.highscore;
        Assert.True(best > 0);

        Start(prefs);
        Host.Frame();
        Assert.Equal(best.ToString(), Text("highscore"));

        // A score written alone through SetInt is not accepted on the next start, which shows 0
        // rather than best + 50.
        PlayerPrefs.SetInt("highscore", best + 50);
        Start(prefs);
        Host.Frame();
        Assert.Equal("0", Text("highscore"));
    }

    [Fact]
    public void M3_a_press_darkens_the_release_restores_and_clicks_and_faint_buttons_do_not_react()
    {
        Start();
        Commands.Wait(1);
        GameObject button = Tagged("play_white_button");
        GameObject sign = button.transform.GetChild(0).gameObject;
        // The mouse is placed relative to the camera, over the button.
        Vector3 at = button.transform.position - Camera.main.transform.position;
        Host.SetMouse(true, at);
        Commands.Wait(0.3f);
        // While it is held, the button darkens to 0.75 grey and its child sign darkens to 0.4.
        Near(new Color(0.75f, 0.75f, 0.75f, 1), ColorOf(button));
        Near(new Color(0.4f, 0.4f, 0.4f, 1), ColorOf(sign));
        // Release brings the button back to white and the sign to 0.8, and plays the button's
        // sound.
        Host.SetMouse(false, at);
        Commands.Wait(0.15f);
        Near(Color.white, ColorOf(button));
        Near(new Color(0.8f, 0.8f, 0.8f, 1), ColorOf(sign));
        Assert.True(button.GetComponent<AudioSource>().isPlaying);

        // At alpha 0.07 the button counts as faint. A press and release then leave Up true, so it
        // does not react.
        button.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.07f);
        Host.SetMouse(true, at);
        Host.Frame();
        Assert.True(button.GetComponent<button_effects>().Up);
        Host.SetMouse(false, at);
        Host.Frame();

        Commands.Click("play_normal_button");
        Until(() => Application.loadedLevel == 1);
        Host.Frame();
        // In the run scene the exit button starts with its collider off.
        Assert.False(Tagged("exit_button").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void M4_play_covers_the_screen_moves_the_title_and_starts_a_normal_run()
    {
        Start();
        Commands.Wait(1);
        Commands.Click("play_normal_button");
        // Only the cover's alpha is taken from the actual colour because it is mid-fade. Its hue
        // must be yellow-green.
        Color cover = ColorOf(GameObject.Find("square"));
        Near(new Color(0.8f, 1, 0, cover.a), cover);
        Assert.True(cover.a > 0);
        Assert.True(Position("title").y > 3.5f);
        Until(() => Application.loadedLevel == 1);
        Commands.Wait(0.3f);
        // A normal run starts at speed -6 with score 0, level 19 and multiplier 1, in BEFORE_START
        // with the hint showing. It reaches STARTED 0.25 s later, and the hint has faded after
        // another 0.35 s.
        Near(-6, Logic.gameSpeed);
        Assert.Equal((0, 19, 1), (Logic.score, Logic.level, Logic.multiplier));
        Assert.Equal(gameLogic.BEFORE_START, Logic.gameState);
        Assert.True(ColorOf(GameObject.Find("hint")).a > 0.5f);
        Commands.Wait(0.25f);
        Assert.Equal(gameLogic.STARTED, Logic.gameState);
        Commands.Wait(0.35f);
        Near(0, ColorOf(GameObject.Find("hint")).a);
    }

    [Fact]
    public void M5_ticket_buttons_answer_on_the_sliding_message_and_replay_with_a_ticket_preset_too()
    {
        Start();
        Commands.Wait(1);
        Commands.Click("play_white_button");
        Assert.Equal("No white tickets", Text("message"));
        // Without tickets the message slides in from the left. It is still short of the centre at
        // once, centred after 1 s, and at x = 5 after one more second.
        Assert.InRange(Position("message").x, -4.9f, -0.3f);
        Commands.Wait(1);
        Assert.InRange(Position("message").x, -0.2f, 0.2f);
        Commands.Wait(1);
        Near(5, Position("message").x);
        Commands.Click("play_black_button");
        Assert.Equal("No black tickets", Text("message"));

        Commands.Click("play_normal_button");
        Until(() => Application.loadedLevel == 1);
        Die();
        // After a run, play_button with preset GAME or OVER asks for a ticket. The text is emptied
        // first so each pass shows its own message, and the state stays OVER.
        foreach (int preset in new[] { gameLogic.GAME, gameLogic.OVER })
        {
            GameObject.Find("message").GetComponent<TextMesh>().text = "";
            Logic.settingPreset = preset;
            Commands.Click("play_button");
            Assert.Equal("No tickets", Text("message"));
            Assert.Equal(gameLogic.OVER, Logic.gameState);
        }
    }

    [Fact]
    public void M6_shop_share_and_rate_slide_the_camera_down_and_back_buttons_bring_it_up()
    {
        Start();
        Commands.Wait(1);
        // Presses and ends pair by index: shop, share and rate end with the camera at y = -10, and
        // the back buttons end at y = 0.
        string[] presses = { "shop_button", "back_button", "share_button", "share_back_button", "rate_button", "Btn_Open_FcebookLike" };
        float[] ends = { -10, 0, -10, 0, -10, -10 };
        string log = "";
        for (int i = 0; i < presses.Length; i++)
        {
            log += Output(() => Commands.Click(presses[i]));
            // Right after each click the camera lies strictly between the ends, so every press
            // starts a slide and not a jump. 0.75 s later it rests at its end.
            Assert.InRange(Camera.main.transform.position.y, -9.9f, -0.1f);
            Commands.Wait(0.75f);
            Near(ends[i], Camera.main.transform.position.y);
        }
        // The output of all presses is gathered, and the rate press must print this prefix.
        Assert.Contains("Rate My App:", log);
    }

    [Fact]
    public void M7_the_black_ticket_item_unlocks_below_level_10_and_the_bridges_only_give_feedback()
    {
        Start();
        Commands.Wait(1);
        Commands.Click("bt_shop_button");
        // Below the needed level the click shows a lock message and leaves the preset at MENU.
        // After triggerNextLevel(9) the same click sets it to GAME.
        Assert.StartsWith("item is lock", Text("message"));
        Assert.Equal(gameLogic.MENU, Logic.settingPreset);
        Logic.triggerNextLevel(9);
        Commands.Click("bt_shop_button");
        Assert.Equal(gameLogic.GAME, Logic.settingPreset);

        foreach (string tag in new[] { "wt_shop_button", "na_shop_button", "restore_button", "leaderboard_button" })
        {
            // These buttons print nothing, play their sound and keep their colour exactly white.
            Assert.Equal("", Output(() => Commands.Click(tag)));
            Assert.True(Tagged(tag).GetComponent<AudioSource>().isPlaying);
            Assert.Equal(Color.white, ColorOf(Tagged(tag)));
        }
        Commands.Wait(1);
        // None of the clicks loaded a level or left the camera away from y = 0.
        Assert.Equal((0, 0f), (Application.loadedLevel, Camera.main.transform.position.y));
    }

    [Fact]
    public void M8_the_link_buttons_open_their_addresses()
    {
        Start();
        Commands.Wait(1);
        string[] tags = { "fb_button", "tw_button", "Btn_Rate_Redevelopment", "Btn_GoLike_FaceBook", "Btn_MoreByPririRen" };
        string[] starts = { "http://www.facebook.com/dialog/feed?app_id=", "http://twitter.com/intent/tweet?text=", "market://details?id=", "https://www.facebook.com/", "https://play.google.com/store/apps/developer?id=" };
        for (int i = 0; i < tags.Length; i++)
        {
            Commands.Click(tags[i]);
            // Each click must set openedURL to start with its paired prefix and must leave no
            // escaped ampersand in it.
            Assert.StartsWith(starts[i], Application.openedURL);
            Assert.DoesNotContain("&amp;", Application.openedURL);
        }
    }

    [Fact]
    public void M9_the_audio_button_mutes_and_unmutes()
    {
        Start();
        Commands.Wait(1);
        TextMesh sign = Tagged("audio_button").GetComponentInChildren<TextMesh>();
        Commands.Click("audio_button");
        // The button switches its sign text and AudioListener.pause together.
        Assert.Equal(("sound off", true), (sign.text, AudioListener.pause));
        Commands.Click("audio_button");
        Assert.Equal(("sound on", false), (sign.text, AudioListener.pause));
    }

    [Fact]
    public void M10_the_menu_silences_the_game_loop_and_plays_the_end_loop_after_2_s()
    {
        Start();
        Commands.Wait(1.5f);
        // By 1.5 s the "nexus" loop is silent and the "end" loop has not begun. By 2.1 s "end"
        // plays at 0.3.
        Near(0, Music("nexus").volume);
        Assert.False(Music("end").isPlaying);
        Commands.Wait(0.6f);
        Assert.True(Music("end").isPlaying);
        Near(0.3f, Music("end").volume);
    }
}
