using UnityEngine;

/// <summary>
/// Fades its object in, once, when the run is over.
/// </summary>
public class ShowAfterEnd : MonoBehaviour {
	public float duration = 0.5f;
	bool shown = false;

	// Update is called once per frame
	void Update () {
		if (!shown && gameLogic.getLogic ().gameState == gameLogic.OVER) {
			shown = true;
			SpriteRenderer sprite = GetComponent<SpriteRenderer> ();
			Color color = sprite ? sprite.color : GetComponent<TextMesh> ().color;
			GetComponent<Effects> ().StartEffect ("show")
				.add (new FadeEffect (gameObject, new Color (color.r, color.g, color.b, 0), new Color (color.r, color.g, color.b, 1), duration));
		}
	}
}
