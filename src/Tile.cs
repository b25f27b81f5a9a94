/*
 * Holds a tile's data: its build and dig times, whether it can be built on, strength, flowability,
 * type text, and the prefabs it upgrades or downgrades to. Its grid owner and position are set
 * only through SetGrid.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
	public float placementTime;
	public float removeTime;
	public bool canBuild;
	protected GridManager parentGrid;
	private int row;
	private int col;
	public int strength;

	[SerializeField] protected bool flowable; 
	[SerializeField] protected string _type; 

	public GameObject UpgradesTo;
	public GameObject DowngradesTo;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Sets the grid.
	/// </summary>
	public void SetGrid(GridManager parent, int col, int row) {
		parentGrid = parent;
		this.col = col;
		this.row = row;
	}

	public int GetRow() {
		return row;
	}
	public int GetCol() {
		return col;
	}
	public int GetStrength() {
		return strength;
	}

	/// <summary>
	/// This is virtual, so a subclass can do extra work whenever strength is set.
	/// </summary>
	public virtual void SetStrength(int str) {
		strength = str;
	}

	public bool IsFlowable() {
		return flowable;
	}

	public string GetTileType() {
		return _type;
	}
}
