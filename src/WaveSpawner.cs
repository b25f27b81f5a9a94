/*
 * Each time the wave interval runs out, turns a random cell in the last column into water with the
 * current strength. It then adjusts difficulty from the wave count.
 */
using UnityEngine;

public class WaveSpawner : MonoBehaviour {
	private GridManager gridManager;
	[SerializeField] private GameObject waterTile;
	[SerializeField] private float _WaveTime = 5f;
	public int rowNum = 0;
	public int tileStrength;
	public int topRow;

	private float _Timer;
	private int waveCount;

	// Use this for initialization
	void Start () {
		gridManager = FindObjectOfType<GridManager>();
		_Timer = _WaveTime;
		waveCount = 0;
	}

	// Update is called once per frame
	void Update () {

		// Wave Spawning
		if (_Timer >= 0f) {
			_Timer -= Time.deltaTime;

			if (_Timer <= 0f) {
				_SpawnWater();
				_Timer = _WaveTime;
			}
		}
	}

	private void _SpawnWater() {
		rowNum = Random.Range(0, gridManager.rows);
		gridManager.ReplaceTile(waterTile, gridManager.cols - 1, rowNum).GetComponent<WaterController>().SetStrength(tileStrength);

		waveCount++;
		// Every fifth wave divides the interval by 1.1 and lowers strength by 2, and other even
		// waves add 1. So waves 2, 4, 6 and 8 each add 1, and wave 10 subtracts 2.
		if(waveCount % 5 == 0) {
			_WaveTime /= 1.1f;
			tileStrength-=2;
		} else if(waveCount % 2 == 0) {
			tileStrength++;
		}
	}
}
