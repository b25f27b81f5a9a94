using UnityEngine;

public class PauseGame : MonoBehaviour {
	public Transform canvas;

    // Use this for initialization
    void Start() {
		// Resets the time scale because it persists across scene loads, and a reload from the
		// pause menu would otherwise stay frozen at 0.
		Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update() {
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape)) {
			Pause();
		}
	}

	/// <summary>
	/// Toggles the pause canvas; timeScale 0 halts every Time.deltaTime-driven timer, including the
	/// waves and water flow.
	/// </summary>
	public void Pause() {
		if(canvas.gameObject.activeInHierarchy == false) {
			canvas.gameObject.SetActive(true);
			Time.timeScale = 0;
		}
		else {
			canvas.gameObject.SetActive(false);
			Time.timeScale = 1;
		}
	}
}
