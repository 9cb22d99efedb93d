/*
 * When gameLogic fires onLoadingEvent, moves this object from where it currently is to endPos over
 * duration, subscribing only while enabled.
 */
using UnityEngine;

public class moveAfterLoad : MonoBehaviour {

    private Effects effects;
    public Vector3 endPos;
    public float duration;

	// Use this for initialization
	void Start () {
        effects = GetComponent<Effects>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void onLoading(int level)
	{
        effects.StartEffect("move").add(new MoveEffect(gameObject, transform.position, endPos, duration), 3);
	}

    void OnEnable()
    {
        gameLogic.getLogic().onLoadingEvent += onLoading;
    }

    void OnDisable()
    {
        gameLogic.getLogic().onLoadingEvent -= onLoading;
    }
}
