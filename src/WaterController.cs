using UnityEngine;
using System.Timers;

/// <summary>
/// A water cell. Every time seconds it spreads into flowable neighbours and pays strength to do so,
/// turning into sandTile at zero.
/// </summary>
public class WaterController : Tile {

	private int _dir;

	private Timer _timer;
	private float _timeLeft;

	public GameObject sandTile;
	public GameObject waterTile;
	[SerializeField] private GameObject _waterStack;

	public float time;
	// Use this for initialization
	void Start () {
		_timeLeft = time;
	}

	// Update is called once per frame
	void Update () {

		_timeLeft -= Time.deltaTime;
		if (_timeLeft <= 0f) {
			Flow();
			_timeLeft = time;
		    CheckEndGame();
		}
	}

	private void CheckEndGame() {
		if(GetCol() == 0 && strength > 1) {
			FindObjectOfType<Endgame>().End();
		}
	}

	/// <summary>
	/// Checks whether the tile lies inside the grid and water can flow into it.
	/// </summary>
	private bool CheckTile(int col, int row) {
		// The grid bounds are checked before GetTile, which would return null outside the grid.
		return row < parentGrid.rows && col < parentGrid.cols && row >= 0 && col >= 0 && parentGrid.GetTile(col, row).IsFlowable();
	}

	private void Flow() {
		int row = this.GetRow();
		int col = this.GetCol();

		// Neighbours are tried in the order left, down, up, right. Each spread costs strength, so
		// later directions may get nothing.
		bool flowed = false;
		if(CheckTile(col - 1, row) && strength > 0) {
			_ExpandTo(col - 1, row);
			flowed = true;
		}
		if(CheckTile(col, row - 1) && strength > 0) {
			_ExpandTo(col, row - 1);
			flowed = true;
		}
		if (CheckTile(col, row + 1) && strength > 0) {
			_ExpandTo(col, row + 1);
			flowed = true;
		}
		if (CheckTile(col + 1, row) && strength > 0) {
			_ExpandTo(col + 1, row);
			flowed = true;
		}

		// Decrease the power by one for dissipation.
		if(!flowed && strength > 0) {
			SetStrength(this.strength - 1);
		}

		if(strength <= 0) {
			parentGrid.ReplaceTile(sandTile, col, row);
		}
	}

	public override void SetStrength(int str) {
		strength = str;
		// Raises or lowers two child objects by 0.1 per strength point to show the water level.
		// Water prefabs need at least two children.
		transform.GetChild(0).position = new Vector3(transform.GetChild(0).position.x, transform.position.y + .5f + (strength * .1f), transform.GetChild(0).position.z);
		transform.GetChild(1).position = new Vector3(transform.GetChild(1).position.x, transform.position.y - .5f + (strength * .1f), transform.GetChild(1).position.z);
	}

	private void _ExpandTo(int col, int row) {
		// Prepare to expand a tile, but first check the tile strength


		// If the tile is too strong it needs to be struck
		// until its level is, at most, equal to this level.
		Tile flowToTile = parentGrid.GetTile(col, row);

		// Each round trades one strength from each side until one of them drops to 1.
		while(flowToTile.strength > 1 && this.strength > 1) {
			SetStrength(this.strength - 1);
			flowToTile.SetStrength(flowToTile.GetStrength() - 1);

			if (flowToTile.GetStrength() <= 1) {
				// A worn-down trench has a 20% chance to become this tile's UpgradesTo instead of
				// its DowngradesTo.
				if(Random.Range(0f, 1f) < .2 && string.Compare(flowToTile.GetTileType(), "trench") == 0) {
					parentGrid.ReplaceTile(UpgradesTo, col, row);
					return;
				}
				flowToTile = parentGrid.ReplaceTileOffset(flowToTile.DowngradesTo, col, row, new Vector3(0f, flowToTile.transform.position.y, 0f)).GetComponent<Tile>();
				break;
			}
		}

		// No dissipating power, placing water
		if (flowToTile.strength <= 1) {
			// The new water cell gets this cell's strength after a one-point loss, so the flow
			// weakens as it spreads; e.g. 5 gives 4.
			SetStrength(this.strength - 1);
			parentGrid.ReplaceTile(waterTile.GetComponent<WaterPrefabHolder>().GetPrefab(), col, row).GetComponent<WaterController>().SetStrength(strength);
			return;
		}
	}
}
