/*
 * Crossfades between two looping tracks. The end loop fades in on the menu or after a game over,
 * and the game loop fades in during play. The flag makes each crossfade start once per change of
 * state.
 */
using UnityEngine;

public class listener : MonoBehaviour {

    private AudioSource gameLoop, endLoop;
    private Effects effects;
    public bool stateIsGameLoop = false;

	// Use this for initialization
	void Start () {
        effects = GetComponent<Effects>();
        AudioSource[] sources = GetComponents<AudioSource>();
        // Which source is the game loop depends on its clip name, not on component order; the
        // object needs at least two AudioSources.
        if (sources[0].clip.name == "nexus")
        {
            gameLoop = sources[0];
            endLoop = sources[1];
        }
        else
        {
            gameLoop = sources[1];
            endLoop = sources[0];
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Fades the game loop out at once and brings the end loop in after a 2-second pause.
        if (gameLogic.getLogic().onMenu || gameLogic.getLogic().gameState == gameLogic.OVER)
        {
            if (!stateIsGameLoop)
            {
                stateIsGameLoop = true;
                effects.StartEffect("audio2").add(new VolumeEffect(gameLoop, 1f, 0f, false, 0.01f));
                effects.StartEffect("audio1").add(new PauseEffect(2f)).add(new VolumeEffect(endLoop, 0f, 0.3f, true, 0.01f));
            }
        }
        else
        {
            if (stateIsGameLoop)
            {
                stateIsGameLoop = false;
                effects.StartEffect("audio1").add(new VolumeEffect(endLoop, 1f, 0f, false, 0.01f));
                effects.StartEffect("audio2").add(new PauseEffect(1f)).add(new VolumeEffect(gameLoop, 0f, 1f, true, 0.01f));
            }
        }

        if (gameLogic.getLogic().mute)
        {
            // Mute pauses all audio globally and is reapplied every frame.
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }
	}
}
