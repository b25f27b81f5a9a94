using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds handlers for menu buttons; the scene name comes from the button setup.
/// </summary>
public class ButtonManager : MonoBehaviour {
	/// <summary>
	/// Starts a new game by loading the given scene.
	/// </summary>
	public void newGame(string startLevel) {
		SceneManager.LoadScene(startLevel);
	}

	public void quitGame() {
		Application.Quit();
	}
}
