using UnityEngine;

/// <summary>
/// A button's glowing edge: its sprite shows color at alpha power, pulsing f times a second.
/// </summary>
public class LightEdges : MonoBehaviour {
	public bool resizablex;
	public bool resizabley;
	public float baseScalex;
	public float baseScaley;
	public float deltax;
	public float deltay;
	public float power;
	public Color color;
	public float f;

	// Update is called once per frame
	void Update () {
		float pulse = (1 + Mathf.Sin (2 * Mathf.PI * f * Time.time)) / 2;
		GetComponent<SpriteRenderer> ().color = new Color (color.r, color.g, color.b, power * pulse);
	}

	public void reAdjust () {
		Vector3 scale = transform.localScale;
		if (resizablex)
			scale.x = baseScalex + deltax;
		if (resizabley)
			scale.y = baseScaley + deltay;
		transform.localScale = scale;
	}

	/// <summary>
	/// Runs power from one value to the other after the pause; with loop it starts over each time.
	/// </summary>
	public void lightup (float pause, float from, float to, float duration, bool loop) {
		EffectChain chain = GetComponent<Effects> ().StartEffect ("light", false)
			.add (new PauseEffect (pause))
			.add (new CustomEffect<float> (setPower, duration, from, to));
		if (loop)
			chain.add (new CustomEffect<float> (delegate { lightup (pause, from, to, duration, loop); }, 0, 0, 0));
	}

	void setPower (float state, float from, float to) {
		power = from + (to - from) * state;
	}
}
