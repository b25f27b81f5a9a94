using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Endgame : MonoBehaviour {
	private PlayerController _controller;
	public GameObject ui;

	// Use this for initialization
	void Start () {
		_controller = FindObjectOfType<PlayerController>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Turning off the controller stops all digging and building input while the end screen shows.
	/// </summary>
	public void End() {
		_controller.enabled = false;
		ui.SetActive(true);
	}
	public void Reload() {
		// Reloading the active scene by build index restarts everything, including the wave timer
		// and sand count.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
}
