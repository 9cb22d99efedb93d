/*
 * Shows "x" plus the current multiplier every frame. When the multiplier first exceeds 1, the text
 * slides to position.
 */
using UnityEngine;

public class combo_text : MonoBehaviour {
	Effects effects;
	TextMesh text;
	bool shown = false;
	public Vector3 position;

	// Use this for initialization
	void Start () {
		effects = GetComponent<Effects> ();
		text = GetComponent<TextMesh> ();
	}

	void show () {
		if (!shown) {
			shown = true;
			Vector3 start = transform.position;

			// The shown flag keeps this half-second move from restarting.
			effects.StartEffect("move").add (new MoveEffect (gameObject, start, position, 0.5f), 1);
		}
	}

	// Update is called once per frame
	void Update () {

		text.text = "x" + gameLogic.getLogic ().multiplier;
		if (gameLogic.getLogic ().multiplier > 1) {
			show();
		}
	}
}
