using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine with the example's scenes registered, and plays them through
/// the host: keys, touches and frames.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "corgi-tests", Guid.NewGuid().ToString("N"));

	protected GameTest() { Restart(); }

	/// <summary>A fresh start of the game on this test's data folder.</summary>
	protected void Restart()
	{
		UnityHost.Reset(data);
		UnityHost.log = TextWriter.Null;
		Scenes.RegisterAll();
		AchievementService.instance.isLoggedIn = false;
		Player.feetTraveled = 0;
	}

	public void Dispose()
	{
		UnityHost.Reset(data);
		Directory.Delete(data, true);
	}

	protected static void Frames(int count) { UnityHost.Step(count); }

	protected static void Press(KeyCode key)
	{
		UnityHost.SetKey(key, true);
		Frames(1);
		UnityHost.SetKey(key, false);
		Frames(1);
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	protected static List<Projectile> Flying(ProjectileType type)
	{
		return ProjectileManager.instance.projectiles[type].Where(p => p.gameObject.activeSelf).ToList();
	}

	protected static T Spawn<T>(T prefab, float x, float y) where T : Component
	{
		return (T)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
	}

	/// <summary>Loads a scene and lets every Start run.</summary>
	protected static void Load(string scene)
	{
		UnityHost.Load(scene);
		Frames(1);
	}
}
