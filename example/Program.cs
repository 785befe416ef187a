/*
 * Runs one headless session of the game from start to finish. Main resets the host in a fresh temp
 * folder, registers the scenes, then moves through the screens by pressing keys, stepping frames
 * and clicking one button. Every frame passes through Frames, which records the loaded level in
 * _scene. Main and Descend read _scene to know which screen is showing and to stop. The exit code
 * is 0 only when the game quit while the Title scene was loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays Unity's part: registers the scenes, loads Title and plays one scripted run through the
/// menus, a descent until the player dies, the death screen, and back to Title to quit.
/// </summary>
public static class Program
{
	/// <summary>
	/// Name of the level Frames last saw loaded; null until the first step.
	/// </summary>
	static string _scene;

	public static int Main()
	{
		string data = Path.Combine(Path.GetTempPath(), "corgi-example");
		// Delete with true also removes the folder's contents, so the run starts from an empty
		// data folder.
		if (Directory.Exists(data)) { Directory.Delete(data, true); }
		UnityHost.Reset(data);
		UnityHost.log = new StreamWriter(Path.Combine(data, "player.log")) { AutoFlush = true };
		UnityHost.SetScreen(1280, 720);
		// A fixed seed makes UnityEngine.Random give the same draws, and so the same descent, on
		// every run.
		UnityEngine.Random.seed = 42;
		Scenes.RegisterAll();

		UnityHost.Load("Title");
		Frames(10);
		Press(KeyCode.S);
		Console.WriteLine("Title selection: " + Selected());
		Press(KeyCode.Return);
		Frames(5);
		Press(KeyCode.Backspace);
		Frames(5);
		Console.WriteLine("Title selection: " + Selected());
		// First throws if no TouchButtonScene leads to HighScores.
		UnityHost.Click(UnityEngine.Object.FindObjectsOfType<TouchButtonScene>().First(b => b.scene == "HighScores").gameObject);
		Frames(5);
		Press(KeyCode.Backspace);
		Frames(5);
		Console.WriteLine("Title selection: " + Selected());
		Press(KeyCode.Return);
		Frames(5);
		// Short-circuit: Descend runs only when Start reached RoomLevel, and a descent that does
		// not end in Death fails the run.
		if (_scene != "RoomLevel" || !Descend()) { return 1; }
		Frames(2);

		DeathManager death = UnityEngine.Object.FindObjectOfType<DeathManager>();
		Console.WriteLine("Death screen: " + death.score.text + " " + death.rank.text + " \"" + death.message.text + "\"");
		Console.WriteLine("Saved high scores: " + PlayerPrefs.GetString("highscores"));
		Press(KeyCode.Backspace);
		Frames(5);
		Press(KeyCode.Escape);
		Frames(5);
		Console.WriteLine(UnityHost.quit ? "Application.Quit: the run ends" : "Still running");
		return UnityHost.quit && _scene == "Title" ? 0 : 1;
	}

	static TextButtonType Selected()
	{
		// First throws when no button is selected.
		return UnityEngine.Object.FindObjectOfType<TitleScreenManager>().buttons.First(b => b.selected).action;
	}

	/// <summary>
	/// Each press takes two frames: the key is down for one frame and up for the next, so the game
	/// sees both edges.
	/// </summary>
	static void Press(KeyCode key)
	{
		UnityHost.SetKey(key, true);
		Frames(1);
		UnityHost.SetKey(key, false);
		Frames(1);
	}

	static void Frames(int count)
	{
		// Stops early once the game has quit, so later calls step nothing.
		for (int i = 0; i < count && !UnityHost.quit; i++) {
			UnityHost.Step();
			if (Application.loadedLevelName != _scene) {
				_scene = Application.loadedLevelName;
				Console.WriteLine("Scene loaded: " + _scene);
			}
		}
	}

	/// <summary>Holds S to rappel and fires with the arrow keys at what is near, steering toward
	/// boosts, until the game's own damage kills the player and the Death scene loads.</summary>
	static bool Descend()
	{
		// seen holds every enemy found so far and gives the spawned count; flying holds the
		// bullets active after the last frame and is used to count shots.
		var seen = new HashSet<UnityEngine.Object>();
		var killed = new HashSet<UnityEngine.Object>();
		var flying = new HashSet<Projectile>();
		int fired = 0;
		float lastHealth = -1;
		// The 60000-frame cap ends a descent that never dies; Descend then returns false.
		for (int frame = 0; frame < 60000 && _scene == "RoomLevel"; frame++) {
			Player player = Player.instance;
			Vector3 me = player.transform.position;
			Enemy[] enemies = UnityEngine.Object.FindObjectsOfType<Enemy>();
			foreach (Enemy e in enemies) {
				seen.Add(e);
				Goblin goblin = e.GetComponent<Goblin>();
				// A Goblin also carries a plain Enemy, so it is judged dead by its own health
				// rather than by enemyState.
				if (goblin ? goblin.health <= 0 : e.enemyState == EnemyState.Dead) { killed.Add(e); }
			}
			// Targets are live enemies and unopened chests within 7 units, nearest first.
			var targets = enemies.Where(e => !killed.Contains(e)).Select(e => e.transform)
				.Concat(UnityEngine.Object.FindObjectsOfType<Chest>().Where(c => !c.opened).Select(c => c.transform))
				.Where(t => Vector3.Distance(t.position, me) < 7).OrderBy(t => Vector3.Distance(t.position, me)).ToList();
			StatBoost boost = UnityEngine.Object.FindObjectsOfType<StatBoost>().FirstOrDefault(b => Mathf.Abs(b.transform.position.y - me.y) < 6);

			float goalX = boost ? boost.transform.position.x : 0;
			UnityHost.SetKey(KeyCode.A, me.x > goalX + 0.5f);
			UnityHost.SetKey(KeyCode.D, me.x < goalX - 0.5f);
			// S is held unless a boost is more than 0.3 above. For example, me.y -10 and boost y
			// -9.5 give W only.
			UnityHost.SetKey(KeyCode.S, !boost || boost.transform.position.y < me.y - 0.3f);
			UnityHost.SetKey(KeyCode.W, boost && boost.transform.position.y > me.y + 0.3f);
			Vector3 aim = targets.Count > 0 ? targets[0].position - me : Vector3.zero;
			// Fires along the larger axis. Aim (3, -1) presses RightArrow; equal parts count as
			// vertical.
			bool sideways = Mathf.Abs(aim.x) > Mathf.Abs(aim.y);
			UnityHost.SetKey(KeyCode.LeftArrow, targets.Count > 0 && sideways && aim.x < 0);
			UnityHost.SetKey(KeyCode.RightArrow, targets.Count > 0 && sideways && aim.x > 0);
			UnityHost.SetKey(KeyCode.UpArrow, targets.Count > 0 && !sideways && aim.y > 0);
			UnityHost.SetKey(KeyCode.DownArrow, targets.Count > 0 && !sideways && aim.y < 0);

			Frames(1);
			if (_scene != "RoomLevel") { break; }
			foreach (Projectile p in ProjectileManager.instance.projectiles[ProjectileType.Bullet]) {
				// Add is true only for a bullet that just became active, which counts as one shot.
				// Remove drops it once it is inactive, so a reused pooled bullet counts again.
				if (p.gameObject.activeSelf ? flying.Add(p) : flying.Remove(p)) { fired += p.gameObject.activeSelf ? 1 : 0; }
			}
			// Starting lastHealth at -1 forces a log line on the first frame.
			if (player.health != lastHealth || frame % 500 == 0) {
				Weapon w = player.weapon;
				// Subtracting 5 makes five stats all at level 1 read as zero boosts.
				int boosts = w.damageLevel + w.shotDelayLevel + w.rangeLevel + w.shotSpeedLevel + w.spreadLevel - 5;
				Console.WriteLine(string.Format("t={0,5:0.00}s feet={1,6:0.0} health={2}/{3} fired={4} rooms={5} difficulty={6} enemies spawned={7} killed={8} boosts={9}",
					Time.time, Player.feetTraveled, player.health, player.maxHealth, fired, RoomGenerator.instance.roomsSpawned,
					DifficultyManager.instance.difficulty, seen.Count, killed.Count, boosts));
				lastHealth = player.health;
			}
		}
		// Releases every key so none stays held into the Death scene.
		foreach (KeyCode key in new[] { KeyCode.A, KeyCode.D, KeyCode.S, KeyCode.W, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow }) {
			UnityHost.SetKey(key, false);
		}
		return _scene == "Death";
	}
}
