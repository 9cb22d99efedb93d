using UnityEngine;

/// <summary>
/// A wall piece. A touch of the runner scores during a run.
/// </summary>
public class wall : MonoBehaviour {
	public bool isLeft;

	public void ForceCollision (Collision2D col) {
		if (gameLogic.getLogic ().gameState == gameLogic.STARTED)
			gameLogic.getLogic ().addScore ();
	}
}
