// The example: does the engine's part of loading the menu and the beach scene, created in code, and
// the player's part of moving the mouse and pressing keys, read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
	private const float Frame = 1f / 50;
	private const int TileLayer = 8;
	private const string Commands = "commands: mouse C R | left S | right S | key A|D|Space|Escape S | wait S | press TYPE METHOD [ARG]";

	public static void Main() {
		Start(0);
		Show();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			if (Play(line)) {
				Show();
			} else {
				Console.WriteLine(Commands);
			}
		}
	}

	/// <summary>
	/// Fills the build list once and loads the scene at the given place in it.
	/// </summary>
	public static void Start(int scene) {
		if (SceneManager.buildList.Count == 0) {
			SceneManager.buildList.Add(("Menu", () => new GameObject("Menu").AddComponent<ButtonManager>()));
			SceneManager.buildList.Add(("Beach", Beach));
		}
		SceneManager.LoadScene(scene);
	}

	/// <summary>
	/// Does what one typed line says; false for a line it does not know.
	/// </summary>
	public static bool Play(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var seconds = Number(words.LastOrDefault());
		switch (words.FirstOrDefault(), words.Length) {
			case ("mouse", 3):
				Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
				break;
			case ("left", 2):
				Hold(KeyCode.Mouse0, seconds);
				break;
			case ("right", 2):
				Hold(KeyCode.Mouse1, seconds);
				break;
			case ("key", 3) when Enum.TryParse(words[1], out KeyCode key):
				Hold(key, seconds);
				break;
			case ("wait", 2):
				Run(seconds);
				break;
			case ("press", 3 or 4):
				// What a UI button does: calls the method on the scene's component of that type.
				var target = Object.FindObjectOfType(typeof(GridManager).Assembly.GetType(words[1]) ?? typeof(void));
				var method = target?.GetType().GetMethod(words[2]);
				if (method == null) {
					return false;
				}
				method.Invoke(target, words.Skip(3).ToArray());
				Run(Frame);
				break;
			default:
				return false;
		}
		return true;
	}

	private static float Number(string word) {
		float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number);
		return number;
	}

	private static void Hold(KeyCode key, float seconds) {
		Input.held.Add(key);
		Run(seconds);
		Input.held.Remove(key);
		Run(Frame);
	}

	private static void Run(float seconds) {
		for (int frame = 0; frame < Math.Round(seconds / Frame); frame++) {
			Engine.Frame(Frame);
		}
	}

	/// <summary>
	/// Prints what the screen shows: the scene, the sand label, the pause canvas, the end screen,
	/// the camera's position and the grid, top row first.
	/// </summary>
	private static void Show() {
		var line = SceneManager.GetActiveScene().name;
		var resources = Object.FindObjectOfType<ResourceManager>();
		if (resources != null) {
			var camera = Camera.main.transform.position;
			line += string.Format(CultureInfo.InvariantCulture, "  sand {0}  pause {1}  end {2}  camera ({3:0.0}, {4:0.0}, {5:0.0})", resources.SandDisplay.text,
				Object.FindObjectOfType<PauseGame>().canvas.gameObject.activeInHierarchy ? "shown" : "hidden",
				Object.FindObjectOfType<Endgame>().ui.activeInHierarchy ? "shown" : "hidden", camera.x, camera.y, camera.z);
		}
		Console.WriteLine(line);
		var grid = Object.FindObjectOfType<GridManager>();
		for (int row = grid == null ? -1 : grid.rows - 1; row >= 0; row--) {
			Console.WriteLine(string.Concat(Enumerable.Range(0, grid.cols).Select(col => grid.GetTile(col, row)).Select(tile => tile is WaterController ? tile.GetStrength().ToString() : tile.GetTileType().Substring(0, 1))));
		}
	}

	/// <summary>
	/// The beach: the camera, the game's scripts on one object, and the prefabs, blank.
	/// </summary>
	private static void Beach() {
		var sand = Prefab<Tile>("sand", 1, true);
		var trench = Prefab<Tile>("trench", 2, true);
		var wall = Prefab<Tile>("wall", 3, true);
		var castle = Prefab<Tile>("castle", 5, true);
		var ruin = Prefab<Tile>("ruin", 10, false);
		var water = Prefab<WaterController>("water", 0, false);
		var dollar = Prefab<Tile>("dollar", 1, true);
		sand.canBuild = true;
		sand.removeTime = .5f;
		sand.UpgradesTo = wall.gameObject;
		trench.DowngradesTo = sand.gameObject;
		wall.placementTime = .5f;
		wall.DowngradesTo = sand.gameObject;
		castle.DowngradesTo = ruin.gameObject;
		ruin.gameObject.AddComponent<Ender>();
		water.time = 1;
		water.sandTile = sand.gameObject;
		water.waterTile = new GameObject("water holder") { asset = true }.AddComponent<WaterPrefabHolder>().Set("prefab", water.gameObject).gameObject;
		water.UpgradesTo = dollar.gameObject;
		new GameObject("surface").transform.SetParent(water.transform);
		new GameObject("bottom").transform.SetParent(water.transform);
		dollar.DowngradesTo = sand.gameObject;
		dollar.gameObject.AddComponent<SandDollarInvincibility>().time = 10;
		var particles = new GameObject("dig particles") { asset = true };
		particles.AddComponent<ParticleSystem>();

		var centre = new GameObject("grid centre");
		centre.transform.position = new Vector3(3.5f, 0, 2.5f);
		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(3.5f, 8, -4);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<CameraMove>().Set("_LookAt", centre.transform).Set("_Speed", 90f);

		var game = new GameObject("Game");
		var grid = game.AddComponent<GridManager>();
		grid.cols = 8;
		grid.rows = 6;
		grid.defaultTile = sand.gameObject;
		grid.waterTile = water.gameObject;
		grid.castleTile = castle.gameObject;
		game.AddComponent<PlayerController>().Set("_TileLayer", new LayerMask { value = 1 << TileLayer }).Set("_Cursor", new GameObject("cursor") { asset = true })
			.Set("_TrenchPrefab", trench.gameObject).Set("_WallPrefab", wall.gameObject).Set("_PlaceSound", new AudioClip { name = "place" })
			.Set("_DigSound", new AudioClip { name = "dig" })._DigParticles = particles;
		var label = new GameObject("sand label").AddComponent<Text>();
		label.text = "x 0";
		game.AddComponent<ResourceManager>().SandDisplay = label;
		game.AddComponent<WaveSpawner>().Set("waterTile", water.gameObject).Set("_WaveTime", 5f).tileStrength = 4;
		game.AddComponent<Endgame>().ui = Hidden("end screen");
		game.AddComponent<PauseGame>().canvas = Hidden("pause canvas").transform;
	}

	/// <summary>
	/// A blank tile prefab that the mouse's ray can hit.
	/// </summary>
	private static T Prefab<T>(string type, int strength, bool flowable) where T : Tile, new() {
		var tile = new GameObject(type) { asset = true, layer = TileLayer };
		tile.AddComponent<Renderer>().materials = new[] { new Material { color = new Color { r = 1, g = 1, b = 1, a = 1 } } };
		tile.AddComponent<Collider>();
		tile.AddComponent<Rigidbody>();
		return tile.AddComponent<T>().Set("_type", type).Set("strength", strength).Set("flowable", flowable);
	}

	private static GameObject Hidden(string name) {
		var obj = new GameObject(name);
		obj.SetActive(false);
		return obj;
	}
}
