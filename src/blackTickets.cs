using UnityEngine;

public class blackTickets : MonoBehaviour
{

	private TextMesh textMesh;
	
	
	// Use this for initialization
	void Start () {
		
		// Stays null if this object has no TextMesh; nothing reads it yet.
		textMesh = GetComponent<TextMesh>();
	}
	// Update is called once per frame
	void Update () {
		
	}
}
