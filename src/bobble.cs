/*
 * Shows a message that glides to position over four seconds while fading out, then destroys
 * itself. It can also carry one spawned copy of goinstance as a child. Update copies message into
 * the TextMesh every frame, spawns the copy once, and calls show. The shown flag lets show start
 * its effect chains only once.
 */
using UnityEngine;

public class bobble : MonoBehaviour {
	Effects effects;
	TextMesh text;
	public Vector3 position;
	public string message;
	public GameObject goinstance;
	public GameObject go = null;
	bool shown = false;

	// Use this for initialization
	void Start () {
		effects = GetComponent<Effects> ();
		text = GetComponent<TextMesh> ();
	}
	
	// Update is called once per frame
	void Update () {
		text.text = message;

		// Spawning happens only while go is null, so a go assigned in the inspector blocks
		// spawning, and otherwise exactly one copy is made.
		if (go == null && goinstance != null) {
			go = GameObject.Instantiate(goinstance) as GameObject;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			for (int i = 0; i < go.GetComponentsInChildren<Effects>().Length; i++) {

				Effects ef = go.GetComponentsInChildren<Effects>()[i];
				ef.StartEffect ("fade")
					.add (new PauseEffect (1f))
						.add (new FadeEffect(ef.gameObject, getColor(ef.gameObject), getTransparentColor(ef.gameObject), 0.25f));
			} 
			
			go.GetComponent<Effects> ().StartEffect ("fade")
				.add (new PauseEffect (1f))
				.add (new FadeEffect(go.gameObject, getColor(go.gameObject), getTransparentColor(go.gameObject), 0.25f));
		}
		show ();
	}

	void show() {
		if (!shown) {
			shown = true;
			Vector3 start = transform.position;

			effects.StartEffect("move").add(new MoveEffect(gameObject, start, position, 4f), 1);
			effects.StartEffect ("fade")
				.add (new PauseEffect (1f))
					.add (new FadeEffect(gameObject, Color.white, new Color(1,1,1,0), 0.25f))
					.add (new CustomEffect<float>(destroy, 0.1f, 0, 0));
		}
	}

	Color getColor(GameObject go) {
		if (go.GetComponent<SpriteRenderer>())
			return go.GetComponent<SpriteRenderer>().color;
		else
			return go.GetComponent<TextMesh>().color;
	}

	/// <summary>
	/// Keeps the current colour and clears only its alpha, so FadeEffect changes transparency
	/// alone.
	/// </summary>
	Color getTransparentColor(GameObject go) {
		Color color;
		if (go.GetComponent<SpriteRenderer>())
			color = go.GetComponent<SpriteRenderer>().color;
		else
			color = go.GetComponent<TextMesh>().color;
		
		color.a = 0;

		return color;
	}

	void destroy(float state, float a, float b) {
		// Earlier calls with state at or below 0.99 do nothing.
		if (state > 0.99) {
			Destroy (gameObject);
		}
	}
}
