using UnityEngine;

/// <summary>
/// Ends the game as soon as this object is spawned, using the first Endgame found in the scene.
/// </summary>
public class Ender : MonoBehaviour {
	// Use this for initialization
	void Start () {
		FindObjectOfType<Endgame>().End();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
