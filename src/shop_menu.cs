using UnityEngine;

/// <summary>
/// A panel below the menu (shop or share): the main camera slides down to it and back.
/// </summary>
public class shop_menu : MonoBehaviour {

	public void shopMenu () {
		Camera.main.GetComponent<camera> ().shopMenu ();
	}

	public void mainMenu () {
		Camera.main.GetComponent<camera> ().mainMenu ();
	}
}
