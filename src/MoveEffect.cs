/*
 * Sets the object's world position on the straight line between the two points; state 0.5 gives
 * the midpoint.
 */
using UnityEngine;

public class MoveEffect : Effect {
	GameObject gameObject;
	Vector3 from, to;

	public MoveEffect (GameObject gameObject, Vector3 from, Vector3 to, float duration) {
		this.gameObject = gameObject;
		this.from = from;
		this.to = to;
		this.duration = duration;
	}

	public override void apply (float state) {
		gameObject.transform.position = from + (to - from) * state;
	}
}
