using UnityEngine;

/// <summary>
/// On the menu: the audio button's sign tells whether the sound is on.
/// </summary>
public class GameEvents : MonoBehaviour {
	GameObject audioButton;

	public void setReference () {
		audioButton = GameObject.FindGameObjectWithTag ("audio_button");
	}

	public void settingUpSoundStatus (bool mute) {
		audioButton.GetComponentInChildren<TextMesh> ().text = mute ? "sound off" : "sound on";
	}
}
