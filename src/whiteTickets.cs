using UnityEngine;

public class whiteTickets : MonoBehaviour {
    TextMesh text;

	// Use this for initialization
	void Start () {
        text = GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
        // Only overwrites the text at zero and never restores it afterwards.
        if(gameLogic.getLogic().minLevel == 0) text.text = "infinit";
	}
} 
