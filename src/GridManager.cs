/*
 * Builds a grid of tiles placed one world unit apart, with the column as x and the row as z, and
 * swaps single cells in place. Each swap destroys the old object, stores the new Tile and gives it
 * its cell through SetGrid.
 */
using UnityEngine;

public class GridManager : MonoBehaviour {
	public int rows;
	public int cols;

	public GameObject defaultTile;
	public GameObject waterTile;
	public GameObject castleTile;

	private Tile[,] grid;

	void Start() {
		// The array is indexed [col, row], so every access puts the column first.
		grid = new Tile[cols, rows];
		BuildGrid();
	}
	private void BuildGrid() {
		for (int row = 0; row < rows; row++) {
			for (int col = 0; col < cols; col++) {
				GameObject newTile = Instantiate(defaultTile, new Vector3(col, 0, row), Quaternion.identity);
				grid[col, row] = newTile.GetComponent<Tile>();
				grid[col, row].SetGrid(this, col, row);
			}
		}
		// After the default fill, the cell at column 0, row 3 becomes the castle, shifted by the
		// prefab's own position.
		ReplaceTileOffset(castleTile, 0, 3, castleTile.transform.position);

	}

	public void ClearWater() {
		for (int row = 0; row < rows; row++) {
			for (int col = 0; col < cols; col++) {
				if (grid[col, row] is WaterController) {
					ReplaceTile(defaultTile, col, row);
				}
			}
		}
	}

	public Tile GetTile(int col, int row) {
		// Coordinates outside the grid give null instead of throwing.
		if (col >= cols || row >= rows || col < 0 || row < 0 ) {
			return null;
		}

		return grid[col, row];
	}
	public GameObject ReplaceTile(GameObject tile, int col, int row) {
		if (col >= cols || row >= rows ) {
			return null;
		}

		var newTile = Instantiate(tile, new Vector3(col, 0, row), tile.transform.rotation);
		Destroy(GetTile(col, row).gameObject);
		grid[col, row] = newTile.GetComponent<Tile>();
		newTile.GetComponent<Tile>().SetGrid(this, col, row);



		return newTile;
	}

	public GameObject ReplaceTileOffset(GameObject tile, int col, int row, Vector3 offset){
		if (col >= cols || row >= rows ) {
			return null;
		}

		// Same as ReplaceTile except that the offset is added to the cell position, so cell (2,1)
		// with offset (0,0.5,0) spawns at (2,0.5,1).
		var newTile = Instantiate(tile, new Vector3(col, 0, row) + offset, tile.transform.rotation);
		Destroy(GetTile(col, row).gameObject);
		grid[col, row] = newTile.GetComponent<Tile>();
		newTile.GetComponent<Tile>().SetGrid(this, col, row);
		return newTile;
	}
}
