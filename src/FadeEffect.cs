using UnityEngine;

/// <summary>
/// Fades the object's sprite, or its text where it has no sprite.
/// </summary>
public class FadeEffect : Effect {
	GameObject gameObject;
	Color from, to;

	public FadeEffect (GameObject gameObject, Color from, Color to, float duration) {
		this.gameObject = gameObject;
		this.from = from;
		this.to = to;
		this.duration = duration;
	}

	public override void apply (float state) {
		Color color = from + (to - from) * state;
		SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer> ();
		if (sprite)
			sprite.color = color;
		else
			gameObject.GetComponent<TextMesh> ().color = color;
	}
}
