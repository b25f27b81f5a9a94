using UnityEngine;

/// <summary>
/// Makes its tile almost unbreakable for time seconds, then sets strength 2 and removes only this
/// component.
/// </summary>
public class SandDollarInvincibility : MonoBehaviour {

	public float time;

	private float _timeLeft;

	// Use this for initialization
	void Start () {
		transform.GetComponent<Tile>().SetStrength(10000);
		_timeLeft = time;
	}

	// Update is called once per frame
	void Update () {
		_timeLeft -= Time.deltaTime;
		if (_timeLeft <= 0f){
			transform.GetComponent<Tile>().SetStrength(2);
			Destroy(this);
		}
	}
}
