/*
 * Animates a pressable button between its up and down looks. buttonDown and buttonUp fade the
 * background and a child named "sign", and drive every LightEdges child. Both are guarded by Up,
 * so repeated calls start effects only on a change. Update releases the button after a few frames
 * without touches. Start colours the parts, fits any "round_corners" edges to their sprite, and,
 * while disabled is set, hides and switches off the edge lights.
 */
using UnityEngine;

public class button_effects : MonoBehaviour {
	Effects effects;
	public bool Up;
	public int framesIdleLeft = 0;
	public bool shopButton = false;

	private Color shopColor = new Color (0, 0, 0,  0.2f);
	private Color shopOnColor = new Color (0, 0, 0,  0.25f);
	
	private Color lightColor = new Color (0, 0, 0,  1);
	private Color lightOnColor = new Color (0.8f, 0.8f, 0.8f,  1);
	private Color lightOffColor = new Color (0.4f, 0.4f, 0.4f,  1);
	
	private Color lightOnBgColor = new Color (1, 1, 1, 1);
	private Color lightOffBgColor = new Color (0.75f, 0.75f, 0.75f, 1);
	
	private float frequency = 0.5f;
	private bool disabled = true;

	// Use this for initialization
	void Start () {
		// Shop buttons use the translucent shop colours as their up and down background colours.
		if (shopButton) {
			lightOnBgColor = shopColor;
			lightOffBgColor = shopOnColor;
		}

		Up = true;
		effects = GetComponent<Effects> ();
		// Only the RGB is replaced, so any transparency set on the sprite in the scene is kept.
		float alpha = gameObject.GetComponent<SpriteRenderer> ().color.a;

		gameObject.GetComponent<SpriteRenderer> ().color = new Color (lightOnBgColor.r, lightOnBgColor.g, lightOnBgColor.b, alpha);

		Effects sign = getEffectsByName ("sign");
		if (sign) {
			if (sign.gameObject.GetComponent<SpriteRenderer> ()) 
				sign.gameObject.GetComponent<SpriteRenderer> ()
					.color = new Color (lightOnColor.r, lightOnColor.g, lightOnColor.b, alpha);
			else 
				sign.gameObject.GetComponent<TextMesh> ()
						.color = new Color (lightOnColor.r, lightOnColor.g, lightOnColor.b, alpha);
		}

		LightEdges[] les = GetComponentsInChildren<LightEdges> ();
		for (int i = 0; i < les.Length; i++) {
			if(les[i].gameObject.name == "round_corners") {
				les[i].resizablex = true;
				les[i].resizabley = true;
				// A base scale near zero is treated as unset and replaced by 1 on both axes.
				if (les[i].baseScalex < 0.01) {
					les[i].baseScalex = 1;
					les[i].baseScaley = 1;
				}
				// Gives a fixed margin of 0.06 world units in sprite-relative terms. For example,
				// a sprite 0.5 units wide gets deltax 0.12.
				les[i].deltax = 0.06f/les[i].GetComponent<SpriteRenderer>().sprite.bounds.size.x;
				les[i].deltay = 0.06f/les[i].GetComponent<SpriteRenderer>().sprite.bounds.size.y;
				les[i].reAdjust();
			}

			// The edge light is hidden by a transparent colour and disabled. If it has a
			// ShowAfterEnd, that component is switched off instead of zeroing power.
			if (disabled) {
				ShowAfterEnd show = les[i].GetComponent<ShowAfterEnd>();
				if (show) {
					show.enabled = false;
				} else {
					les[i].power = 0;
				}
				les[i].GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
				les[i].enabled = false;
			}
		
			les[i].color = lightColor;
			les[i].f = frequency;
		}
	

	}
	
	// Update is called once per frame
	void Update () {
		// The check runs before the decrement. After the last touched frame sets 4, the counter
		// reaches 0 on the fourth free frame, so buttonUp fires on the fifth.
		if (gameLogic.getLogic ().touchCount () == 0 && framesIdleLeft <= 0)
			buttonUp ();
		if (gameLogic.getLogic ().touchCount () != 0) {
			framesIdleLeft = 4;
		}
		else {
			--framesIdleLeft;
		}
	}

	public void buttonDown() {
		// The fades start only on an up-to-down change. Up is still cleared afterwards either way.
		if (Up) {
			effects.StartEffect("buttonEffect", false)
				.add(new FadeEffect(gameObject, lightOnBgColor, lightOffBgColor, 0.2f));
			Effects sign = getEffectsByName("sign");
			if (sign)
				sign.StartEffect("buttonEffect", false)
					.add(new FadeEffect(sign.gameObject, lightOnColor, lightOffColor, 0.2f));

			LightEdges[] les = GetComponentsInChildren<LightEdges>();
			for (int i = 0; i < les.Length; i++) {
				if (disabled) {
					les[i].power = 0;
				} else {
					les[i].lightup(0, 1, 0, 0.2f, false);
				}
				
				les[i].color = lightColor;
			}
		}
		Up = false;
	}


	public void buttonUp() {
		if (!Up) {
			effects.StartEffect("buttonEffect", false)
				.add(new FadeEffect(gameObject, lightOffBgColor, lightOnBgColor, 0.1f));
			Effects sign = getEffectsByName("sign");
			if (sign)
				sign.StartEffect("buttonEffect", false)
					.add(new FadeEffect(sign.gameObject, lightOffColor, lightOnColor, 0.1f));

			LightEdges[] les = GetComponentsInChildren<LightEdges>();
			for (int i = 0; i < les.Length; i++) {
				if (disabled) {
					les[i].power = 0;
				} else {
					les[i].lightup(0, 0, 1, 0.2f, false);
				}
			}
		}
		Up = true;
	}

	/// <summary>
	/// Searches this object and its descendants, returns the first Effects whose object has the
	/// given name, or null when none matches.
	/// </summary>
	Effects getEffectsByName(string name) {
		Effects[] efs = GetComponentsInChildren<Effects> ();
		for (int i = 0; i < efs.Length; i++) {
			if (efs [i].gameObject.name == name)
				return efs [i];
		}

		return null;
	}
}
