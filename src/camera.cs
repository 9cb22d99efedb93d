/*
 * Drives the shared gameLogic from the camera's own Start and Update. It runs screen transitions
 * through a child overlay named "square". On gameLogic's present and loading events, it fades the
 * overlay out, or fades it in and then loads a level. The subscriptions are added in OnEnable and
 * removed in OnDisable. The camera also slides between the main and shop views and plays a short
 * shake combined with a white flash.
 */
using UnityEngine;

public class camera : MonoBehaviour {

	public bool isMenu;

	Effects effects;
	Effects whiteScreen;
	public float loadPause;
	public float duration;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;	
		effects = GetComponent<Effects> ();
		// Throws if no direct child is named "square", because GetChildByName then returns null.
		whiteScreen = GetChildByName ("square").GetComponent<Effects>();

		gameLogic.getLogic ().Start ();
	}
	
	// Update is called once per frame
	void Update () {
		gameLogic.getLogic ().Update ();
	}

	public void hide() {
		// The overlay is looked up again here, so this works even when an event arrives before
		// Start has assigned whiteScreen.
		whiteScreen = GetChildByName ("square").GetComponent<Effects>();

		// The first presentation fades from dark grey over three times duration. Later ones fade
		// from the level-transition colour over duration.
		if (gameLogic.getLogic().firstPresenting) {
			whiteScreen.StartEffect("whiteScreen")
				.add(new FadeEffect(whiteScreen.gameObject, new Color(0.2f, 0.2f, 0.2f, 1), new Color(0.2f, 0.2f, 0.2f, 0), 3*duration));
		} else {
			whiteScreen.StartEffect("whiteScreen")
				.add(new FadeEffect(whiteScreen.gameObject, new Color(0.8f, 1, 0, 1), new Color(0.8f, 1, 0, 0), duration));
		}
	}

	public void show(int level) {
		whiteScreen = GetChildByName ("square").GetComponent<Effects>();
		// The order matters: wait loadPause, cover the screen, then load the level once the
		// overlay is opaque.
		whiteScreen.StartEffect("whiteScreen")
			.add (new PauseEffect (loadPause))
				.add(new FadeEffect(whiteScreen.gameObject, new Color(0.8f, 1, 0, 0), new Color(0.8f, 1, 0, 1), duration))
					.add(new LoadEffect(level));
	}

	public void explode() {
		whiteScreen.StartEffect("whiteScreen")
			.add(new FadeEffect(whiteScreen.gameObject, new Color(1, 1, 1, 0.8f), new Color(1, 1, 1, 0), 0.4f));
	}

	public void shopMenu() {
		// The move starts from the fixed main-menu position, not the current one, so calling this
		// mid-move makes the camera jump.
		effects.StartEffect("shop")
			.add(new MoveEffect(gameObject, new Vector3(0, 0, -10), new Vector3(0, -10, -10), 0.75f), 3);
	}

	public void mainMenu() {
		effects.StartEffect("shop")
			.add(new MoveEffect(gameObject, new Vector3(0, -10, -10), new Vector3(0, 0, -10), 0.75f), 3);
	}

	public void shake() {
		explode ();
		Vector3 start = transform.position;
		// Offsets are taken from the current position; the halved and quartered steps halve and
		// quarter the offset, so the shake settles back on start.
		Vector3 delta = transform.position + new Vector3(0.2f, 0.075f, 0);
		Vector3 delta1 = transform.position + new Vector3(-0.2f, -0.1f, 0);
		effects.StartEffect ("shake")
				.add (new MoveEffect (gameObject, delta, delta1, 0.025f))
				.add (new MoveEffect (gameObject, delta1, delta, 0.05f))
				.add (new MoveEffect (gameObject, delta, delta1, 0.055f))
				.add (new MoveEffect (gameObject, delta1, delta, 0.06f))
				.add (new MoveEffect (gameObject, delta, delta1, 0.065f))
				.add (new MoveEffect (gameObject, delta1, (start + delta) / 2, 0.07f))
				.add (new MoveEffect (gameObject, (start + delta) / 2, (start + delta1) / 2, 0.07f))
				.add (new MoveEffect (gameObject, (start + delta1) / 2, (start + delta) / 2, 0.08f))
				.add (new MoveEffect (gameObject, (start + delta) / 2, (start * 3 + delta1) / 4, 0.185f), 3)
				.add (new MoveEffect (gameObject, (start * 3 + delta1) / 4, start, 0.185f), 3);
	}

	
	void onPresenting() {
		hide ();
	}
	
	void onLoading(int level) {
		show (level);
	}
	
	void OnEnable() {
		// Removing a freshly created delegate in OnDisable works because C# delegate equality
		// compares target and method.
		gameLogic.getLogic ().onLoadingEvent += new gameLogic.Function (onLoading);
		gameLogic.getLogic ().onPresentEvent += new gameLogic.Action (onPresenting);
	}
	
	void OnDisable() {
		gameLogic.getLogic ().onLoadingEvent -= new gameLogic.Function (onLoading);
		gameLogic.getLogic ().onPresentEvent -= new gameLogic.Action (onPresenting);
	}

	GameObject GetChildByName(string label) {
		// Checks direct children only, not deeper descendants.
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild(i).name == label) 
				return  transform.GetChild(i).gameObject;
		}
		return null;
	}
}
