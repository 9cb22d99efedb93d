/*
 * Tests the effect system: named chains started through an Effects component, the four curves that
 * EffectChain.add can take, and the move, fade, volume, pause and load effects. Record builds a
 * CustomEffect whose callback logs its first value followed by the state it is given, so the log
 * shows which effects ran and how far. Tests that use the scene call Game.Start first, while
 * The_four_curves drives a chain directly with advance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game;

public class EffectsTests
{
    static CustomEffect<string> Record(List<string> log, string name, float duration) =>
        new CustomEffect<string>((state, a, b) => log.Add(a + state), duration, name, "");

    [Fact]
    public void A_chain_waits_for_its_name_is_replaced_without_waiting_and_cleared()
    {
        Start();
        Effects effects = new GameObject("effects").AddComponent<Effects>();
        List<string> log = new List<string>();
        effects.StartEffect("a").add(Record(log, "first", 0.04f));
        effects.StartEffect("a").add(Record(log, "second", 0.05f));
        effects.StartEffect("b").add(Record(log, "other", 1));
        // At 0.05 s the 0.04 s effect has logged "first1", so it reached state 1. The second "a"
        // chain has logged nothing because it waits for the first, while "b" runs alongside.
        Commands.Wait(0.05f);
        Assert.DoesNotContain(log, e => e.StartsWith("second"));
        Assert.Contains("first1", log);
        Assert.Contains(log, e => e.StartsWith("other"));

        // One more frame lets the waiting "a" chain begin.
        Host.Frame();
        Assert.Contains(log, e => e.StartsWith("second"));
        // Passing false starts "a" again without waiting, and "second" is dropped.
        effects.StartEffect("a", false).add(Record(log, "third", 1));
        effects.Clear("b");
        // Emptying the log keeps only what the next frame writes.
        log.Clear();
        Host.Frame();
        // Substring(0, 5) cuts off the state after the five-letter name, so only "third" is left
        // once "b" is cleared.
        Assert.Equal(new[] { "third" }, log.ConvertAll(e => e.Substring(0, 5)));
        effects.Clear("a");
        Host.Frame();
        // After Clear("a") the frame adds nothing, so only the entry from the frame after
        // Clear("b") is left.
        Assert.Single(log);
    }

    [Fact]
    public void The_four_curves()
    {
        // These equal t, 1−cos(tπ/2), sin(tπ/2) and (1−cos(tπ))/2 at t = 0.25.
        float[] expected = { 0.25f, 0.0761f, 0.3827f, 0.1464f };
        for (int curve = 0; curve < 4; curve++)
        {
            // Starts at -1 so a callback that never ran fails the check.
            float state = -1;
            // The argument after the effect picks the curve, and advance(0.25) goes a quarter
            // through the 1 s effect.
            new EffectChain("c").add(new CustomEffect<float>((s, a, b) => state = s, 1, 0, 0), curve).advance(0.25f);
            Near(expected[curve], state);
        }
    }

    [Fact]
    public void Each_effect_ends_on_its_end_state_after_the_steps_before_it()
    {
        Start();
        GameObject sprite = new GameObject("sprite");
        sprite.AddComponent<SpriteRenderer>();
        AudioSource source = sprite.AddComponent<AudioSource>();
        source.clip = new AudioClip();
        GameObject text = new GameObject("text");
        text.AddComponent<TextMesh>();
        EffectChain chain = new EffectChain("all")
            .add(new PauseEffect(0.5f))
            .add(new MoveEffect(sprite, new Vector3(0, 0), new Vector3(2, 4), 0.5f), 3)
            .add(new FadeEffect(sprite, Color.white, new Color(0, 0, 0, 0), 0.5f), 1)
            .add(new FadeEffect(text, Color.white, new Color(1, 0, 0, 0.5f), 0))
            .add(new VolumeEffect(source, 0, 0.3f, true, 0.5f), 2);
        // 0.4 s is still inside the 0.5 s pause, so advance returns false and the sprite has not
        // moved.
        Assert.False(chain.advance(0.4f));
        Near(0, sprite.transform.position.x);
        // A 10 s step overruns the whole chain, so advance returns true and each effect sits on
        // its end value, whatever its curve.
        Assert.True(chain.advance(10));
        Near(2, sprite.transform.position.x);
        Near(4, sprite.transform.position.y);
        Near(new Color(0, 0, 0, 0), ColorOf(sprite));
        Near(new Color(1, 0, 0, 0.5f), ColorOf(text));
        Near(0.3f, source.volume);
        Assert.True(source.isPlaying);

        new GameObject("loader").AddComponent<Effects>().StartEffect("load").add(new LoadEffect(1));
        Host.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("runner"));
    }
}
