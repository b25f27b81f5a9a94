using UnityEngine;

/// <summary>
/// Left mouse held digs the tile under the cursor into a trench for one sand; right mouse held
/// builds its upgrade for one sand.
/// </summary>
public class PlayerController : MonoBehaviour
{
	[SerializeField] private LayerMask _TileLayer;
	[SerializeField] private GameObject _Cursor;

	[SerializeField] private GameObject _TrenchPrefab;
	[SerializeField] private GameObject _WallPrefab;

	private GameObject _SelectedObject;
	private Tile _SelectedTile;
	private GameObject _CursorInstance;
	private GridManager _TileGrid;
	private float _LeftClickTimer;
	private float _RightClickTimer;
	private ResourceManager _Resources;
	private GameObject _TempBuildObject;

	[SerializeField] private AudioClip _PlaceSound;
	[SerializeField] private AudioClip _DigSound;

	private AudioSource _SoundSource;

	public GameObject _DigParticles;
	private GameObject _ParticleInstance;

	/// <summary>
	/// Set once a dig completes, so holding the button does not dig the next tile; cleared only on
	/// left button release.
	/// </summary>
	private bool _Cooldown;


	// Use this for initialization
	void Start()
	{
		// Creates a cursor prefab to work with.
		_CursorInstance = Instantiate(_Cursor, _Cursor.transform.position, Quaternion.identity);
		// The Start instance is hidden; each new selection creates its own cursor.
		_CursorInstance.SetActive(false);

		_Resources = FindObjectOfType<ResourceManager>();
		_TileGrid = FindObjectOfType<GridManager>();
		_SoundSource = FindObjectOfType<AudioSource>();
	}

	// Update is called once per frame
	void Update()
	{
		// Finds the current tile under the cursor.
		_FindSelectedTile();

		// Start editing a tile
		if (Input.GetMouseButton(0) && _RightClickTimer == 0f && !_Cooldown) {
			// A removeTime of zero marks a tile that cannot be dug, and it also avoids a divide by
			// zero in the fade.
			if (_SelectedTile != null && _SelectedTile.removeTime != 0f) {
				_UpdateLeftClick();

				// The timer is still zero on the first frame of the hold, so the dig sound plays
				// once per hold.
				if(_LeftClickTimer == 0) {
					_SoundSource.PlayOneShot(_DigSound);
				}
				if(Input.GetMouseButtonDown(0)) {
					_ParticleInstance = Instantiate(_DigParticles, new Vector3(_SelectedTile.GetCol(), 0f, _SelectedTile.GetRow()) + _DigParticles.transform.position, _DigParticles.transform.rotation);
				}
			}
			_LeftClickTimer += Time.deltaTime;

		} else if (Input.GetMouseButton(1) && _LeftClickTimer == 0f) {
			// Building needs at least one sand, which keeps the count from going below zero
			// through this path.
			if(_SelectedTile != null && _SelectedTile.canBuild && _Resources.GetSand() > 0) {
				if(_RightClickTimer == 0f) {
					_SoundSource.PlayOneShot(_PlaceSound);
				}
				_UpdateRightClick();
			}
			_RightClickTimer += Time.deltaTime;
		} else if(Input.GetMouseButtonUp(0)) {
			_EndParticles();
			_Cooldown = false;
			_Deselect();
		} else if(Input.GetMouseButtonUp(1)) {
			_Deselect();
		}
	}

	private void _UpdateLeftClick() {
		// The tile fades out as the hold goes on, e.g. 0.5 s into a 2 s removeTime gives alpha
		// 0.75.
		var alpha = 1f - _LeftClickTimer / _SelectedTile.removeTime;
		_SetMaterialAlpha(alpha, _SelectedObject);

		if(_LeftClickTimer >= _SelectedTile.removeTime) {
			_Cooldown = true;
			_EndParticles();
			_Resources.GainSand(1);
			// Replacing the tile destroys the selected object; the next raycast then selects the
			// new trench.
			_TileGrid.ReplaceTileOffset(_TrenchPrefab, _SelectedTile.GetCol(), _SelectedTile.GetRow(), _TrenchPrefab.transform.position);
		}
	}

	/// <summary>
	/// Shows a collider-less ghost of the upgrade fading in, then swaps in the real tile when the
	/// hold reaches its placementTime.
	/// </summary>
	private void _UpdateRightClick() {
		var upgradeObject = _SelectedTile.UpgradesTo;
		var upgradeTile = upgradeObject.GetComponent<Tile>();

		var maxTime = upgradeTile.placementTime;
		var amount = _RightClickTimer / maxTime;

		if (_TempBuildObject == null) {
			_TempBuildObject = Instantiate(upgradeObject, new Vector3(_SelectedTile.GetCol(), 0f, _SelectedTile.GetRow()) + upgradeTile.transform.position, upgradeTile.transform.rotation);
			// The ghost's physics parts are removed so the tile raycast keeps hitting the tile
			// underneath.
			Destroy(_TempBuildObject.GetComponent<Rigidbody>());
			Destroy(_TempBuildObject.GetComponent<Collider>());
		}

		_SetMaterialAlpha(amount, _TempBuildObject);

		if(_RightClickTimer >= maxTime) {
			_Resources.LoseSand(1);
			_TileGrid.ReplaceTileOffset(upgradeObject, _SelectedTile.GetCol(), _SelectedTile.GetRow(), upgradeObject.transform.position);
			// Resetting the timer lets continued holding start another build on the newly placed
			// tile.
			_RightClickTimer = 0;
		}
	}

	#region Privates
	/// <summary>
	/// Selection changes only when the ray hits a different rigidbody; missing the tile layer
	/// clears the selection and any progress.
	/// </summary>
	private void _FindSelectedTile() {
		// Get the position of the mouse on the screen as a raycast.
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastInfo;

		// Send out a ray to check for any collisions with an object on the _TileLayer
		Physics.Raycast(ray, out raycastInfo, 100f, _TileLayer);

		if(raycastInfo.rigidbody != null) {
			// See if we hit the same object as we remember having hit, if so, just ignore this function call.
			if (raycastInfo.rigidbody.gameObject == _SelectedObject) return;

			// Clean up the old cursor if exists and then deselect the object to prepare for selecting a new one.
			if (_CursorInstance != null) {
				_Deselect();
			}
			_Select(raycastInfo.rigidbody.gameObject);

		} else {
			_Deselect();
		}
	}

	/// <summary>
	/// Updates an object child's material alpha by a percentage.
	/// This CANNOT be used for opaque items since they don't render in material editors.
	/// </summary>
	/// <param name="val">The float value of percentage from 0 to 1.</param>
	/// <param name="obj">The game object to mutate, this CANNOT be an opaque object.</param>
	private void _SetMaterialAlpha(float val, GameObject obj) {
		if(_SelectedObject != null) {
			Renderer renderer = obj.GetComponent<Renderer>();
			for (int i = 0; i < renderer.materials.Length; i++) {
				Color color = renderer.materials[i].color;
				color.a = val;
				renderer.materials[i].color = color;
			}
		}
	}

	/// <summary>
	/// Responsible for selecting an object and highlighting it in the world.
	/// </summary>
	/// <param name="selectObj">The object to select and highlight.</param>
	private void _Select(GameObject selectObj) {
		// Sets the object whichs is selected currently.
		_SelectedObject = selectObj;

		// Creates a cursor prefab to work with.
		_CursorInstance = Instantiate(_Cursor, _Cursor.transform.position, Quaternion.identity);

		// Gets a reference to the script of the object we're working with.
		_SelectedTile = _SelectedObject.GetComponent<Tile>();

		// Sets the position of the cursor in the world.
		_CursorInstance.transform.position += new Vector3(_SelectedTile.GetCol(), 0f, _SelectedTile.GetRow());

		// A running dig effect follows the cursor onto the newly selected tile unless a dig has
		// just finished.
		if (_ParticleInstance != null && !_ParticleInstance.GetComponent<ParticleSystem>().isPaused && !_Cooldown) {
			_ParticleInstance.transform.position = new Vector3(_SelectedTile.GetCol(), _ParticleInstance.transform.position.y, _SelectedTile.GetRow());
		}
	}

	private void _EndParticles() {
		if (_ParticleInstance == null) {
			return;
		}
		_ParticleInstance.GetComponent<ParticleSystem>().Stop();
		// The delay lets the particles already emitted play out before the object is removed.
		Destroy(_ParticleInstance, 1f);
	}

	/// <summary>
	/// Responsible for cleaning up the environment and fixing the mesh renderers.
	/// </summary>
	private void _Deselect() {
		_RightClickTimer = 0f;
		_LeftClickTimer = 0f;

		if (_SelectedObject != null) {
			_SetMaterialAlpha(1, _SelectedObject);
		}
		_SelectedObject = null;
		_SelectedTile = null;
		if (_TempBuildObject != null) {
			Destroy(_TempBuildObject);
		}
		Destroy(_CursorInstance);
	}
	#endregion
}
