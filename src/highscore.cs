using UnityEngine;

public class highscore : MonoBehaviour {

    public bool floors = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (floors)
        {
            // floors shows minLevel, the lowest level reached, instead of the high score.
            GetComponent<TextMesh>().text = "" + gameLogic.getLogic().minLevel;
        }
        else
        {
            GetComponent<TextMesh>().text = "" + gameLogic.getLogic().highscore;
        }
	}
}
