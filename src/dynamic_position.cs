using UnityEngine;

public class dynamic_position : MonoBehaviour {
	public float delta;
	public float multiplier;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// X follows wallDistance every frame: delta plus wallDistance times multiplier; y is kept.
		transform.position = new Vector2 (delta + gameLogic.wallDistance*multiplier, transform.position.y);
	
	}
}
