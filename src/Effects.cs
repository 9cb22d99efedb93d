using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named chains of effects, advanced every frame. A new chain waits while chains of its name
/// still run, unless it is started with wait false, which drops them.
/// </summary>
public class Effects : MonoBehaviour {
	List<EffectChain> chains = new List<EffectChain> ();

	public EffectChain StartEffect (string name) {
		return StartEffect (name, true);
	}

	public EffectChain StartEffect (string name, bool wait) {
		if (!wait)
			Clear (name);
		EffectChain chain = new EffectChain (name);
		chains.Add (chain);
		return chain;
	}

	public void Clear (string name) {
		chains.RemoveAll (chain => chain.name == name);
	}

	// Update is called once per frame
	void Update () {
		// Only the oldest chain of each name runs.
		List<string> running = new List<string> ();
		foreach (EffectChain chain in chains.ToArray ()) {
			if (running.Contains (chain.name))
				continue;
			running.Add (chain.name);
			if (chain.advance (Time.deltaTime))
				chains.Remove (chain);
		}
	}
}

/// <summary>
/// Steps that run one after another, each from state 0 to 1 over its duration.
/// </summary>
public class EffectChain {
	public string name;
	List<Effect> effects = new List<Effect> ();
	List<int> curves = new List<int> ();
	float time;

	public EffectChain (string name) {
		this.name = name;
	}

	public EffectChain add (Effect effect) {
		return add (effect, 0);
	}

	/// <summary>
	/// Curves: 0 linear, 1 ease-in, 2 ease-out, 3 ease-in-out.
	/// </summary>
	public EffectChain add (Effect effect, int curve) {
		effects.Add (effect);
		curves.Add (curve);
		return this;
	}

	/// <summary>
	/// A step whose time is over ends on state 1 and hands what is left of the time to the next.
	/// Returns true once every step is over.
	/// </summary>
	public bool advance (float delta) {
		time += delta;
		while (effects.Count > 0) {
			Effect effect = effects [0];
			if (time < effect.duration) {
				effect.apply (map (curves [0], time / effect.duration));
				return false;
			}
			time -= effect.duration;
			effects.RemoveAt (0);
			curves.RemoveAt (0);
			effect.apply (1);
		}
		return true;
	}

	static float map (int curve, float s) {
		switch (curve) {
		case 1:
			return 1 - Mathf.Cos (s * Mathf.PI / 2);
		case 2:
			return Mathf.Sin (s * Mathf.PI / 2);
		case 3:
			return (1 - Mathf.Cos (s * Mathf.PI)) / 2;
		default:
			return s;
		}
	}
}

public abstract class Effect {
	public float duration;

	public abstract void apply (float state);
}
