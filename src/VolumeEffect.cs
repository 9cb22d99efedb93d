using UnityEngine;

/// <summary>
/// Sets the volume; with play it also starts the source where it isn't playing.
/// </summary>
public class VolumeEffect : Effect {
	AudioSource source;
	float from, to;
	bool play;

	public VolumeEffect (AudioSource source, float from, float to, bool play, float duration) {
		this.source = source;
		this.from = from;
		this.to = to;
		this.play = play;
		this.duration = duration;
	}

	public override void apply (float state) {
		source.volume = from + (to - from) * state;
		if (play && !source.isPlaying)
			source.Play ();
	}
}
