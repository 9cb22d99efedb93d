using UnityEngine;

/// <summary>
/// The runner's sprite, on a child of the runner: it turns with the runner's angle.
/// </summary>
public class PlayerGraphics : MonoBehaviour {
	m_Player player;

	// Use this for initialization
	void Start () {
		player = transform.parent.GetComponent<m_Player> ();
	}

	// Update is called once per frame
	void Update () {
		if (player)
			transform.localEulerAngles = new Vector3 (0, 0, player.getAngle ());
	}

	/// <summary>
	/// Leaves the runner, which is destroyed right after, fades out and destroys itself.
	/// </summary>
	public void explode () {
		transform.parent = null;
		Color color = GetComponent<SpriteRenderer> ().color;
		GetComponent<Effects> ().StartEffect ("explode")
			.add (new FadeEffect (gameObject, color, new Color (color.r, color.g, color.b, 0), 0.5f))
			.add (new CustomEffect<float> (destroy, 0, 0, 0));
	}

	void destroy (float state, float a, float b) {
		Destroy (gameObject);
	}
}
