using UnityEngine;

public class colliderWhenVisible : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The collider is enabled only while the sprite is more than 1% opaque, so faded-out
		// sprites can't be hit.
		if (GetComponent<SpriteRenderer> ().color.a > 0.01f) {
			GetComponent<BoxCollider> ().enabled = true;
		} else {
			GetComponent<BoxCollider> ().enabled = false;
		}
	}
}
