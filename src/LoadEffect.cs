/*
 * Loads the level on every apply; EffectChain applies a zero-duration step once.
 */
using UnityEngine;

public class LoadEffect : Effect {
	int level;

	public LoadEffect (int level) {
		this.level = level;
	}

	public override void apply (float state) {
		Application.LoadLevel (level);
	}
}
