using UnityEngine;

public class constant_speed : MonoBehaviour {
	public bool loop = false;
	public float vel = 1;
	public float bottom = -12;
	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves vertically at gameSpeed scaled by vel per second, in local space.
		Vector3 delta = new Vector3 (0, gameLogic.getLogic ().gameSpeed) * vel; 

		transform.localPosition += delta * Time.deltaTime;

		if (loop) {
			// Wraps to -bottom, so with the default -12 a piece passing y -12 jumps to y 12.
			if (transform.position.y < bottom) {
				transform.position = new Vector3(transform.position.x, -bottom, transform.position.z);
			}
		}
	}
}
