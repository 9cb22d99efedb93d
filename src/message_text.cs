/*
 * Shows a text message when gameLogic fires onMessageEvent. The text slides in, drifts slowly for
 * the requested pause, then slides out. Subscribing in OnEnable and unsubscribing in OnDisable
 * keeps the long-lived singleton from calling a disabled component.
 */
using UnityEngine;

public class message_text : MonoBehaviour {

	Effects effects;//effect component
    TextMesh text;
    public Vector3 beginPosition;
    public Vector3 position;
    public Vector3 endPosition;

	// Use this for initialization
	void Start () {
        effects = GetComponent<Effects>();
        text = GetComponent<TextMesh>();
	}

    void show(float pause)
    {
        // The text enters over 0.5 s to 0.2 left of position, drifts 0.4 to the right for pause
        // seconds, and leaves over 0.5 s to endPosition.
        effects.StartEffect("move").add(new MoveEffect(gameObject, beginPosition, new Vector3(position.x - 0.2f, position.y, position.z), 0.5f), 2)
            .add(new MoveEffect(gameObject, new Vector3(position.x - 0.2f, position.y, position.z), new Vector3(position.x + 0.2f, position.y, position.z), pause), 0)
            .add(new MoveEffect(gameObject, new Vector3(position.x + 0.2f, position.y, position.z), endPosition, 0.5f), 1);

    }

	// Update is called once per frame
	void Update () {
	
	}

    public void sendMessage(string text, float pause)
    {
        this.text.text = text;
        show(pause);
    }

    void OnEnable()
    {
        gameLogic.getLogic().onMessageEvent += sendMessage;
    }

    void OnDisable()
    {
        gameLogic.getLogic().onMessageEvent -= sendMessage;
    }
}
