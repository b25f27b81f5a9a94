/*
 * Holds the sand count, which starts at zero, and rewrites the label as "x " plus the count after
 * every gain or loss.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceManager : MonoBehaviour {
	int Sand;
	public Text SandDisplay;

	// Use this for initialization
	void Start () {
		Sand = 0;
	}

	public void GainSand(int amount) {
		Sand += amount;
		SandDisplay.text = "x " + Sand;
	}
	public void LoseSand(int amount) {
		Sand -= amount;
		SandDisplay.text = "x " + Sand;
	}
	public int GetSand() {
		return Sand;
	}
}
