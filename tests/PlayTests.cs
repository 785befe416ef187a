/*
 * Drives the example's scenes with keys, axes, buttons and touches set on the host, then checks
 * the player, camera, rope, weapon pool, enemies, rooms, chests and health bar after counted
 * frames. Keys stay held until they are set false, while the sets of keys and buttons pressed this
 * frame are cleared at the end of every Step. Some checks step one frame at a time up to a cap, so
 * they wait for the first hit whatever its timing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The descent itself: input, the rope, shooting, enemies, rooms, upgrades and health.</summary>
public class PlayTests : GameTest
{
	[Fact]
	public void KeysAxesButtonsAndTouchesFeedTheSticksAndFlags()
	{
		Load("Gameplay");
		InputManager input = Find<InputManager>();
		UnityHost.SetKey(KeyCode.D, true);
		UnityHost.SetKey(KeyCode.Minus, true);
		UnityHost.SetKey(KeyCode.Return, true);
		Frames(1);
		// On the next frame, zoomOut and confirm are expected false while Minus and Return are
		// still held, so only the frame of the press counts for them.
		Assert.True(input.leftStick.right && input.zoomOut && input.confirm);
		Assert.Equal(1, input.leftStick.hAxis);
		UnityHost.SetKey(KeyCode.D, false);
		UnityHost.SetAxis("Horizontal1", -0.5f);
		UnityHost.SetButton("Button1", true);
		Frames(1);
		Assert.Equal(-0.5f, input.leftStick.hAxis);
		Assert.True(input.rightStick.right && !input.confirm && !input.zoomOut);

		UnityHost.SetAxis("Horizontal1", 0);
		Joystick stick = input.leftVirtualStick;
		Assert.Equal(new Rect(48, 48, 240, 240), stick.guiTexture.pixelInset);
		// The stick's inset starts at 48 with a side of 240, so its centre is at 168. A touch 100
		// pixels right of the centre gives 100 over the half width of 120, about 0.83. The second
		// touch lands on the right part of the 1280-wide screen.
		UnityHost.SetTouches(new Vector2(168 + 100, 168), new Vector2(1180, 200));
		Frames(2);
		Assert.Equal(100 / 120f, input.leftStick.hAxis, 4);
		Assert.True(input.rightStick.right && input.rightButtons.right && !input.rightButtons.up);
		JoystickButton button = input.rightButtons.rightButton.GetComponent<JoystickButton>();
		Assert.True(button.gameObject.activeSelf);
		Frames(30);
		Assert.False(button.enabled);
	}

	[Fact]
	public void RappellingLowersTheContainerAndTheCameraScoreAndRopeFollow()
	{
		Load("RoomLevel");
		Player player = Player.instance;
		Transform camera = Camera.main.transform;
		UnityHost.SetKey(KeyCode.S, true);
		// After 101 frames with S held, the rope is expected to have 21 points, the last at the
		// player.
		Frames(101);
		Assert.Equal(-20, player.transform.parent.position.y, 3);
		Assert.Equal(13.9f, Player.feetTraveled, 3);
		Assert.Equal("13.9 FT.", Find<ScoreText>().guiText.text);
		Assert.Equal(-20, camera.position.y, 1);
		LineRenderer line = Find<RopeRenderer>().GetComponent<LineRenderer>();
		Assert.Equal(21, line.positions.Length);
		Assert.Equal(player.transform.position, line.positions[20]);

		UnityHost.SetKey(KeyCode.S, false);
		UnityHost.SetKey(KeyCode.W, true);
		Frames(11);
		Assert.Equal(-19.2f, player.transform.parent.position.y, 3);
		UnityHost.SetKey(KeyCode.W, false);
		UnityHost.SetKey(KeyCode.D, true);
		Frames(10);
		Assert.True(player.transform.position.x > 0.2f);
		Assert.NotEqual(Quaternion.identity, player.anim.transform.localRotation);
		Frames(200);
		Assert.True(player.transform.position.x <= 5);
	}

	[Fact]
	public void APlayerStartingAboveItsContainerComesBackToItsRestHeightInTheAirAndOnTheGround()
	{
		// The scene is loaded without a frame, so Start has not run when the player is lifted to a
		// local y of 1. The player is expected to sink, settle back to 1, and later rest there on
		// a Terrain box placed just below.
		UnityHost.Load("Gameplay");
		Player player = Player.instance;
		player.transform.localPosition = new Vector3(0, 1, 0);
		Frames(1);
		Press(KeyCode.UpArrow);
		Frames(3);
		Assert.True(player.transform.localPosition.y < 0.99f);
		Frames(100);
		Assert.Equal(1, player.transform.localPosition.y, 2);

		Scenes.Box(Scenes.Make("Ground", null, 0, 0.05f), 4, 0.8f, false).tag = "Terrain";
		player.transform.localPosition = new Vector3(0, 0.95f, 0);
		Frames(5);
		Assert.Equal(1, player.transform.localPosition.y, 3);
	}

	[Fact]
	public void TheShakingCameraStaysWithinShakeFactorOfWhereItFollows()
	{
		Load("Gameplay");
		MainCamera cam = Find<MainCamera>();
		Vector3 rest = cam.transform.position;
		cam.shakeTrigger = true;
		// Each frame, the offset from the rest position must stay within shakeFactor on every
		// axis. After 60 frames the shake is over and the camera is exactly back at rest.
		for (int i = 0; i < 60; i++) {
			Frames(1);
			Vector3 d = cam.transform.position - rest;
			Assert.True(Mathf.Abs(d.x) <= cam.shakeFactor && Mathf.Abs(d.y) <= cam.shakeFactor && Mathf.Abs(d.z) <= cam.shakeFactor, d.ToString());
		}
		Assert.False(cam.shaking);
		Assert.Equal(rest, cam.transform.position);
	}

	[Fact]
	public void TheRightArrowFiresAFanOfThreeBulletsThatFlyRightExpireAndAreReused()
	{
		Load("Gameplay");
		Player player = Player.instance;
		UnityHost.SetKey(KeyCode.RightArrow, true);
		Frames(2);
		List<Projectile> fan = Flying(ProjectileType.Bullet);
		Assert.Equal(3, fan.Count);
		Assert.True(player.weapon.muzzleFlash.enabled);
		Assert.True(player.momentum.x < 0);
		Frames(10);
		Assert.Equal(3, Flying(ProjectileType.Bullet).Count);
		Assert.All(fan, p => Assert.True(p.transform.position.x > 2));
		UnityHost.SetKey(KeyCode.RightArrow, false);
		Frames(15);
		Assert.Empty(Flying(ProjectileType.Bullet));
		Assert.False(player.weapon.muzzleFlash.enabled);
		Press(KeyCode.RightArrow);
		Frames(1);
		// The same three projectiles come back from the pool, which still holds 20.
		Assert.Equal(fan, Flying(ProjectileType.Bullet));
		Assert.Equal(20, ProjectileManager.instance.projectiles[ProjectileType.Bullet].Count);

		// With a Terrain wall at x = -4, bullets fired left are expected to stop short of it with
		// their renderers off.
		GameObject wall = Scenes.Make("Wall", null, -4);
		wall.tag = "Terrain";
		Scenes.Box(wall, 1, 10, false);
		Frames(30);
		Press(KeyCode.LeftArrow);
		Frames(10);
		List<Projectile> stopped = Flying(ProjectileType.Bullet);
		Assert.Equal(3, stopped.Count);
		Assert.All(stopped, p => Assert.True(!p.projectileRenderer.enabled && p.transform.position.x > -4));
	}

	[Fact]
	public void ABatDashingIntoThePlayerHurtsItAndBulletsKillItForADrop()
	{
		Load("Gameplay");
		Player player = Player.instance;
		Bat prefab = Scenes.Bat(Scenes.PrefabHolder(), Scenes.HealthPickup(Scenes.PrefabHolder()));
		prefab.healthDropChance = 1;
		Bat bat = Spawn(prefab, 3, 0);
		Frames(60);
		// Health starts at 3 here, as the loops in the next test show, so the dash costs half a
		// point.
		Assert.Equal(2.5f, player.health);

		bat = Spawn(prefab, 3, 0);
		UnityHost.SetKey(KeyCode.RightArrow, true);
		Frames(10);
		Assert.Equal(EnemyState.Dead, bat.enemyState);
		Frames(60);
		Assert.False(bat);
		Assert.NotNull(Find<HealthPickup>());
	}

	[Fact]
	public void AShooterFiresAnEnemyProjectileThatHurtsThePlayer()
	{
		Load("Gameplay");
		Player player = Player.instance;
		Transform prefabs = Scenes.PrefabHolder();
		Slime slime = Spawn(Scenes.Slime(prefabs, Scenes.HealthPickup(prefabs)), 4, 0);
		// This loop runs up to 250 frames and ends at the first change of health, so the timing of
		// the shot does not matter.
		for (int i = 0; i < 250 && player.health == 3; i++) { Frames(1); }
		Assert.Equal(2, player.health);
		Object.Destroy(slime.gameObject);
		Frames(60);
		Spawn(Scenes.Wisp(prefabs), 6, 0);
		for (int i = 0; i < 250 && player.health == 2; i++) { Frames(1); }
		Assert.Equal(1, player.health);
	}

	[Fact]
	public void GoblinsTakeBulletsThroughTheirOwnTriggerAndGoblinsAndHazardsHurtThePlayer()
	{
		Load("Gameplay");
		Player player = Player.instance;
		Transform prefabs = Scenes.PrefabHolder();
		Goblin prefab = Scenes.Goblin(prefabs, Scenes.HealthPickup(prefabs));
		// A bone chance of 0 keeps bones out of the test. The goblin sits 2.5 below the player,
		// where DownArrow shots reach it.
		prefab.boneChance = 0;
		Goblin goblin = Spawn(prefab, 0, -2.5f);
		UnityHost.SetKey(KeyCode.DownArrow, true);
		Frames(35);
		Assert.Equal(7, goblin.health);
		UnityHost.SetKey(KeyCode.DownArrow, false);
		Frames(100);
		Assert.Equal(2.5f, player.health);

		// The spikes are a trigger box 3 below the player. Holding S lowers the player into them,
		// which costs another half point.
		Hazard spikes = Scenes.Add<Hazard>("Spikes", null, 0, -3);
		Scenes.Box(spikes.gameObject, 4, 0.5f, true);
		UnityHost.SetKey(KeyCode.S, true);
		Frames(20);
		Assert.Equal(2, player.health);
	}

	[Fact]
	public void RoomsStreamDownThreeAtATimeAsDifficultyRises()
	{
		Load("RoomLevel");
		RoomGenerator rooms = RoomGenerator.instance;
		// Three rooms exist straight after load, and the pools together are expected to hold all
		// the room scenes but three.
		Assert.Equal(3, rooms.roomsSpawned);
		Assert.All(rooms._roomPool, pool => Assert.NotEmpty(pool));
		Assert.Equal(Scenes.roomScenes - 3, rooms._roomPool.SelectMany(pool => pool).Distinct().Count());
		UnityHost.SetKey(KeyCode.S, true);
		// 340 frames of descent spawn a fourth room while three stay live. Four rooms give
		// difficulty 1, the count divided by four that RuleTests also expects.
		Frames(340);
		Assert.Equal(4, rooms.roomsSpawned);
		Assert.Equal(3, rooms.spawnedRooms.Count);
		Assert.Equal(3, Object.FindObjectsOfType<Room>().Length);
		Assert.Equal(1, DifficultyManager.instance.difficulty);
	}

	[Fact]
	public void ChestsOpenForTheDogOrABulletAndTheBoostRaisesANamedStatUpToTheAchievement()
	{
		Load("Gameplay");
		Weapon weapon = Player.instance.weapon;
		Chest prefab = Scenes.Chest(Scenes.PrefabHolder());
		Chest touched = Spawn(prefab, 0, -0.75f);
		Chest shot = Spawn(prefab, 3, 0);
		Press(KeyCode.RightArrow);
		Frames(10);
		Assert.True(touched.opened && shot.opened && touched.GetComponent<Animator>().GetBool("Open"));
		Frames(30);
		Assert.Equal(6, weapon.damageLevel + weapon.shotDelayLevel + weapon.rangeLevel + weapon.shotSpeedLevel + weapon.spreadLevel);
		Assert.Matches("~ [A-Z]+ BOOST ~", Find<PickupText>().text.text);
		Assert.Same(prefab.pickup, touched.GetComponent<AudioSource>().lastPlayed);
		// GUI.draws is cleared at the start of every Step, so these counts cover only the last
		// frame's OnGUI.
		Assert.Equal(5, GUI.draws.Count);
		Assert.Equal(50, GUI.draws.Sum(d => d.Key.height));

		// Authenticate's callback marks the service logged in, which Restart clears before each
		// test. With four stats at 5 and spread raised from 4, the achievement is expected at 100.
		GooglePlayGames.PlayGamesPlatform.Activate().Authenticate(success => AchievementService.instance.isLoggedIn = success);
		weapon.damageLevel = weapon.shotDelayLevel = weapon.rangeLevel = weapon.shotSpeedLevel = 5;
		weapon.spreadLevel = 4;
		weapon.IncreaseStat(WeaponStats.Spread);
		Assert.Equal(100, GooglePlayGames.PlayGamesPlatform.Instance.progress["YOUR_ACHIEVEMENT_ID"]);
	}

	[Fact]
	public void HeartsHealAndRaiseMaxHealthTheBarShowsBonesAndDeathFraysTheRopeAndLoadsDeath()
	{
		Load("Gameplay");
		Player player = Player.instance;
		UIHealthBar bar = Find<UIHealthBar>();
		player.Hurt(1.5f);
		Frames(1);
		Assert.Equal(new[] { bar.full, bar.half, bar.empty }, bar.bones.Take(3).Select(b => b.texture));
		Assert.False(bar.bones[3].enabled);
		Transform prefabs = Scenes.PrefabHolder();
		HealthPickup heart = Scenes.HealthPickup(prefabs);
		Spawn(heart, 0, 0);
		Frames(2);
		Assert.Equal(2.5f, player.health);
		// The goblin's empty-bone prefab raises max health to 4, adds a point of health and shows
		// the fourth bone.
		Spawn(Scenes.Goblin(prefabs, heart).emptyBone, 0, 0);
		Frames(2);
		Assert.Equal(4, player.maxHealth);
		Assert.Equal(3.5f, player.health);
		Assert.True(bar.bones[3].enabled);

		Frames(50);
		LineRenderer line = Find<RopeRenderer>().GetComponent<LineRenderer>();
		Assert.True(line.positions.Length > 11);
		// A fatal hurt cuts the rope to 11 points with the fray at the last one, and within 200
		// frames the Death scene is loaded.
		player.Hurt(4);
		Frames(1);
		Assert.True(player.isDead);
		Assert.Equal(11, line.positions.Length);
		GameObject fray = GameObject.FindGameObjectWithTag("Fray");
		Assert.True(fray.renderer.enabled);
		Assert.Equal(fray.transform.position, line.positions[10]);
		Frames(200);
		Assert.Equal("Death", Application.loadedLevelName);
	}
}
