/*
 * Drives the game only through the example's Program entry points: typed lines for mouse, keys and
 * waits, and "press" lines for UI buttons. Each test starts from the constructor, which reloads
 * the beach and runs one frame, then reads the results back from the scene's components and the
 * sand label. The engine's objects, input and clock are static and shared, so nothing may run in
 * parallel. Console output is swapped out where a test counts the sounds played.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scenes through the stand-in's input and frame loop, starting on a
/// fresh beach.
/// </summary>
public class GameTests {
	/// <summary>
	/// Looked up after each scene load, because loading removes every object of the previous scene.
	/// </summary>
	private GridManager grid;

	/// <summary>
	/// Start(1) loads at once, since no frame is running; the one 0.02 s frame (1 frame of 1/50 s)
	/// then calls every Start method before a test acts.
	/// </summary>
	public GameTests() {
		Program.Start(1);
		Program.Play("wait 0.02");
		grid = Object.FindObjectOfType<GridManager>();
	}

	private string Type(int col, int row) {
		return grid.GetTile(col, row).GetTileType();
	}

	private static string Label() {
		return Object.FindObjectOfType<ResourceManager>().SandDisplay.text;
	}

	/// <summary>
	/// Reads the grid in row-major order: with 8 columns, i = 9 gives column 1, row 1.
	/// </summary>
	private WaterController[] Waters() {
		return Enumerable.Range(0, grid.cols * grid.rows).Select(i => grid.GetTile(i % grid.cols, i / grid.cols)).OfType<WaterController>().ToArray();
	}

	private void Water(int col, int row, int strength) {
		grid.ReplaceTile(grid.waterTile, col, row).GetComponent<WaterController>().SetStrength(strength);
	}

	/// <summary>
	/// The menu is built first, so each part reloads it with Start(0); "press" passes "Beach" as
	/// the method's one argument.
	/// </summary>
	[Fact]
	public void MenuStartsTheBeachAndQuits() {
		Program.Start(0);
		Assert.True(Program.Play("press ButtonManager newGame Beach"));
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Object.FindObjectOfType<GridManager>().GetTile(0, 0));
		Program.Start(0);
		Program.Play("press ButtonManager quitGame");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void BeachIsEightBySixSandWithTheCastleAtColumnZeroRowThree() {
		for (int col = 0; col < 8; col++) {
			for (int row = 0; row < 6; row++) {
				var tile = grid.GetTile(col, row);
				Assert.Equal(col == 0 && row == 3 ? "castle" : "sand", tile.GetTileType());
				Assert.Equal((col, row), (tile.GetCol(), tile.GetRow()));
				Assert.Equal(new Vector3(col, 0, row), tile.transform.position);
			}
		}
		// Columns run 0 to 7 and rows 0 to 5, so these are the first places past each edge.
		Assert.Null(grid.GetTile(8, 0));
		Assert.Null(grid.GetTile(0, 6));
	}

	/// <summary>
	/// A hold of 0.2 s is 10 frames, too short to dig, and the tile stays fully opaque.
	/// </summary>
	[Fact]
	public void LeftHoldDigsOneTrenchUntilReleased() {
		Program.Play("mouse 2 2");
		Program.Play("left 0.2");
		Assert.Equal("sand", Type(2, 2));
		Assert.Equal(1f, grid.GetTile(2, 2).GetComponent<Renderer>().materials[0].color.a);

		// Sounds are written to the console, so capturing it lets the test count exactly one dig
		// while the button stays held across two tiles.
		var console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		Input.held.Add(KeyCode.Mouse0);
		Program.Play("wait 0.6");
		Program.Play("mouse 3 2");
		Program.Play("wait 0.6");
		Input.held.Remove(KeyCode.Mouse0);
		Program.Play("wait 0.02");
		Console.SetOut(console);
		Assert.Equal("trench", Type(2, 2));
		Assert.Equal("sand", Type(3, 2));
		Assert.Equal("x 1", Label());
		Assert.Single(output.ToString().Split('\n'), line => line == "sound: dig");

		Program.Play("left 0.6");
		Assert.Equal("trench", Type(3, 2));
		Assert.Equal("x 2", Label());

		// Off the grid neither button acts on the tile last pointed at, and pointing back at it
		// shows the cursor there again.
		Program.Play("mouse 5 4");
		Program.Play("wait 0.02");
		// The ray starts above (20, 20) and misses every unit cube of the grid, so nothing should
		// sound.
		Program.Play("mouse 20 20");
		Console.SetOut(output = new StringWriter());
		Program.Play("left 0.2");
		Program.Play("right 0.2");
		Console.SetOut(console);
		Assert.Empty(output.ToString());
		Program.Play("mouse 5 4");
		Program.Play("wait 0.02");
		var player = Object.FindObjectOfType<PlayerController>();
		// The cursor instance is private, so it is read by reflection.
		var cursor = (GameObject)typeof(PlayerController).GetField("_CursorInstance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
		Assert.True(cursor != null);
		Assert.Equal(new Vector3(5, 0, 4), cursor.transform.position);
	}

	/// <summary>
	/// Without dug sand no wall appears; after one dig, 0.4 s (20 frames) is under the wall's 0.5 s
	/// placement time, while 0.6 s builds it and spends the sand.
	/// </summary>
	[Fact]
	public void RightHoldBuildsAWallOnlyWithSand() {
		Program.Play("mouse 5 1");
		Program.Play("right 0.6");
		Assert.Equal("sand", Type(5, 1));

		Program.Play("mouse 4 1");
		Program.Play("left 0.6");
		Program.Play("mouse 5 1");
		Program.Play("right 0.4");
		Assert.Equal("sand", Type(5, 1));
		Program.Play("right 0.6");
		Assert.Equal("wall", Type(5, 1));
		Assert.Equal("x 0", Label());
	}

	/// <summary>
	/// The spawner's wave time is 5 s: 4.9 s passes with no water, 5.1 s brings one wave in column
	/// 7, the last of 8.
	/// </summary>
	[Fact]
	public void WavesComeInTheLastColumnAndChangeStrength() {
		var spawner = Object.FindObjectOfType<WaveSpawner>();
		Program.Play("wait 4.9");
		Assert.Empty(Waters());
		Program.Play("wait 0.2");
		var wave = Assert.Single(Waters());
		Assert.Equal((7, 4), (wave.GetCol(), wave.GetStrength()));
		Program.Play("wait 15");
		Assert.Equal(6, spawner.tileStrength);
		Program.Play("wait 5");
		Assert.Equal(4, spawner.tileStrength);
	}

	[Fact]
	public void WaterSpreadsLeftDownUpAndWearsWallsDown() {
		Water(5, 1, 3);
		grid.ReplaceTile(grid.defaultTile.GetComponent<Tile>().UpgradesTo, 1, 4);
		Water(2, 4, 5);
		Program.Play("wait 1.1");
		// Tuples sort by column, row and strength, so the order Waters finds them in does not
		// matter.
		var expected = new[] { (1, 4, 2), (2, 3, 1), (2, 5, 0), (4, 1, 2), (5, 0, 1), (5, 2, 0) };
		Assert.Equal(expected, Waters().Select(w => (w.GetCol(), w.GetRow(), w.GetStrength())).OrderBy(w => w));
		Assert.Equal("sand", Type(5, 1));
		Assert.Equal("sand", Type(6, 1));
		Assert.Equal("sand", Type(2, 4));
	}

	/// <summary>
	/// The sand dollar's invincibility time is 10 s; afterwards the component is gone and the
	/// strength drops.
	/// </summary>
	[Fact]
	public void SandDollarHoldsForItsTime() {
		var dollar = grid.ReplaceTile(grid.waterTile.GetComponent<Tile>().UpgradesTo, 1, 0).GetComponent<Tile>();
		Program.Play("wait 0.1");
		Assert.Equal(10000, dollar.GetStrength());
		Program.Play("wait 10");
		Assert.Equal(2, dollar.GetStrength());
		Assert.Null(dollar.GetComponent<SandDollarInvincibility>());
	}

	[Fact]
	public void WaterAtTheCastleEndsTheGameUntilReload() {
		Program.Play("mouse 6 5");
		Program.Play("left 0.6");
		Water(1, 3, 5);
		Program.Play("wait 1.1");
		Assert.Equal("ruin", Type(0, 3));
		Assert.True(Object.FindObjectOfType<Endgame>().ui.activeInHierarchy);
		Assert.False(Object.FindObjectOfType<PlayerController>().enabled);

		// One frame of Space is held, then released for a frame.
		Program.Play("key Space 0.02");
		Program.Play("press Endgame Reload");
		Assert.False(Object.FindObjectOfType<Endgame>().ui.activeInHierarchy);
		Assert.True(Object.FindObjectOfType<PlayerController>().enabled);
		Assert.Equal("x 0", Label());
		Assert.Equal(1f, Time.timeScale);

		// Fetched again so Water acts on the grid present after the reload.
		grid = Object.FindObjectOfType<GridManager>();
		Water(0, 0, 5);
		Program.Play("wait 1.1");
		Assert.True(Object.FindObjectOfType<Endgame>().ui.activeInHierarchy);
		Assert.False(Object.FindObjectOfType<PlayerController>().enabled);
	}

	[Fact]
	public void SpacePausesTheWavesAndResumes() {
		var canvas = Object.FindObjectOfType<PauseGame>().canvas.gameObject;
		Program.Play("key Space 0.02");
		Assert.True(canvas.activeInHierarchy);
		Program.Play("wait 6");
		Assert.Empty(Waters());
		Program.Play("key Space 0.02");
		Assert.False(canvas.activeInHierarchy);
		Program.Play("wait 5");
		Assert.NotEmpty(Waters());
	}

	/// <summary>
	/// CameraMove's speed is 90, so holding D for 1 s should turn the camera a quarter turn: from
	/// (3.5, 8, -4) the offset (0, -6.5) in x and z becomes perpendicular, with the same length and
	/// height.
	/// </summary>
	[Fact]
	public void DAndAOrbitTheCameraRoundTheGridCentre() {
		var camera = Camera.main.transform;
		var centre = new Vector3(3.5f, 0, 2.5f);
		var start = camera.position;
		Program.Play("key D 1");
		Vector3 before = start - centre, after = camera.position - centre;
		Assert.Equal(0, before.x * after.x + before.z * after.z, 3);
		Assert.Equal(before.x * before.x + before.z * before.z, after.x * after.x + after.z * after.z, 3);
		Assert.Equal(start.y, camera.position.y);
		var look = (centre - camera.position) * (1 / Vector3.Distance(centre, camera.position));
		Assert.Equal(look.x, camera.forward.x, 3);
		Assert.Equal(look.y, camera.forward.y, 3);
		Assert.Equal(look.z, camera.forward.z, 3);
		Program.Play("key A 1");
		Assert.Equal(start.x, camera.position.x, 3);
		Assert.Equal(start.z, camera.position.z, 3);
	}

	[Fact]
	public void ClearWaterTurnsEveryWaterTileBackToSand() {
		Water(6, 1, 3);
		Water(2, 4, 3);
		// Three words call ClearWater with no arguments.
		Program.Play("press GridManager ClearWater");
		Assert.Empty(Waters());
		Assert.Equal("sand", Type(6, 1));
		Assert.Equal("sand", Type(2, 4));
	}
}
