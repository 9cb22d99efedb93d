using UnityEngine;

public class blackTickets : MonoBehaviour
{

	private TextMesh textMesh;
	
	
	// Use this for initialization
	void Start () {
		
		// Stays null if this object has no TextMesh.
		textMesh = GetComponent<TextMesh>();
	}
	// Update is called once per frame
	void Update () {
		// Like the white ticket text, it shows "infinit" once the lowest level is 0.
		if(gameLogic.getLogic().minLevel == 0) textMesh.text = "infinit";
	}
}
