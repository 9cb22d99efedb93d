using UnityEngine;

public class m_score : MonoBehaviour {

    public bool floor = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // floor shows the current level instead of the score.
        if (!floor)
        {
            GetComponent<TextMesh>().text = "" + gameLogic.getLogic().score;
        }
        else
        {
            GetComponent<TextMesh>().text = "" + gameLogic.getLogic().level;
        }
	}
}
