/*
 * Fades this object in when the game enters BEFORE_START and fades it out once it leaves that
 * state. The mark flag makes each fade start only on a change of state, and clearing the "show"
 * effect cancels a fade still running before the opposite one starts.
 */
using UnityEngine;

public class hide_after_start : MonoBehaviour {

    private const float showDuration = 0.5f;
    private const float hideDuration = 0.3f;

    private bool mark;
    private Effects effects;
    private Color visibleColor = new Color(1, 1, 1, 1);
    private Color invisibleColor = new Color(1, 1, 1, 0);

	// Use this for initialization
	void Start ()
    {
        effects = GetComponent<Effects>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (gameLogic.getLogic().gameState == gameLogic.BEFORE_START)
        {
            show();
        }
        else
        {
            hide();
        }
	}

    void show()
    {
        if (!mark)
        {
            // Clearing first stops a half-finished hide from fighting the new fade-in.
            effects.Clear("show");
            effects.StartEffect("show").add(new FadeEffect(gameObject, invisibleColor, visibleColor, showDuration));
        }
        mark = true;
    }

    void hide()
    {
        if (mark)
        {
            mark = false;
            effects.Clear("show");
            effects.StartEffect("show").add(new FadeEffect(gameObject, visibleColor, invisibleColor, hideDuration));
        }
        mark = false;
    }
}
