using UnityEngine;
using System.Timers;

/// <summary>
/// Counts a repeating countdown of time seconds, but nothing else reads it, so the object does not
/// change on each lap.
/// </summary>
public class DecorWater : MonoBehaviour {
	private Timer _timer;
	private float _timeLeft;
	private bool up;

	public float time;

	// Use this for initialization
	void Start () {
		up = false;
		_timeLeft = time;
	}
	
	// Update is called once per frame
	void Update () {

		_timeLeft -= Time.deltaTime;
		if (_timeLeft <= 0f){
			_timeLeft = time;
		}
	}
}
