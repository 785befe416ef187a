/*
 * Checks the game's rules one at a time by calling its code directly: stat tables, difficulty
 * steps, hurting, high scores, title selection, the weapon fan and pool, the health bar, spawners,
 * room spawns and enemy states. Frames are run only where a rule depends on time or on Start
 * having run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, each through the game's own code.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void StatTablesFallBackToLevelOneAndBoneRanksCapAtRainbow()
	{
		// Range at level 5 reads 9. FireRate at level 6 and Spread at level 0 fall outside the
		// table and are expected to give the level-one value, and bone ranks stop at 7.
		Assert.Equal(9, Constants.GetStatFromLevel(WeaponStats.Range, 5));
		Assert.Equal(0.1f, Constants.GetStatFromLevel(WeaponStats.FireRate, 5));
		Assert.Equal(0.5f, Constants.GetStatFromLevel(WeaponStats.FireRate, 6));
		Assert.Equal(25f, Constants.GetStatFromLevel(WeaponStats.Spread, 0));
		Assert.Equal(Color.green, Constants.GetColorFromStat(WeaponStats.Spread));
		Assert.Equal(2, Constants.BoneFromScore(250));
		Assert.Equal(7, Constants.BoneFromScore(5000));
	}

	[Fact]
	public void DifficultyRisesEveryFourRoomsWithBatHealthFlyersChestsPinksAndWisps()
	{
		Load("Gameplay");
		DifficultyManager d = DifficultyManager.instance;
		// After a frame for the duplicate to wake and start, the first manager must still be the
		// instance.
		Scenes.Add<DifficultyManager>("Duplicate");
		Frames(1);
		Assert.Same(d, DifficultyManager.instance);
		// SetDifficulty takes a room count: 10 gives 2, 1 gives 0 and 52 gives 13, each being the
		// count divided by four and rounded down.
		d.SetDifficulty(10);
		Assert.Equal(new object[] { 2, 3, 5, true, 1, 0.25f, 0f }, new object[] { d.difficulty, d.batHealth, d.flyersToSpawn, d.needSpawnChest, d.maxPinks, d.pinkChance, d.wispChance });
		d.SetDifficulty(1);
		Assert.Equal(new object[] { 0, 1, 1, false }, new object[] { d.difficulty, d.batHealth, d.flyersToSpawn, d.needSpawnChest });
		d.SetDifficulty(52);
		Assert.Equal(new object[] { 13, 4, 8, 11, 0.9f }, new object[] { d.difficulty, d.batHealth, d.flyersToSpawn, d.maxWisps, d.wispChance });
	}

	[Fact]
	public void HurtTakesHalfPointsAndASecondOfInvulnerability()
	{
		Load("Gameplay");
		Player player = Player.instance;
		// A hurt of 1.7 takes 1.5 from 3, in whole half points. The Hurt right after leaves health
		// unchanged, and so do both calls after 51 frames.
		player.Hurt(1.7f);
		Assert.Equal(1.5f, player.health);
		player.Hurt(1);
		Assert.Equal(1.5f, player.health);
		Frames(51);
		player.Hurt(0.4f);
		player.Hurt(1);
		Assert.Equal(1.5f, player.health);
	}

	[Fact]
	public void TheDeathScreenKeepsTheTopFiveAndSkipsScoresBelowAFullList()
	{
		// 250 enters the full five-score list and pushes out 100. 150 is below the lowest score
		// and changes nothing, so the new-high-score banner stays hidden.
		PlayerPrefs.SetString("highscores", "500,400,300,200,100");
		Player.feetTraveled = 250;
		Load("Death");
		Assert.Equal("500,400,300,250,200", PlayerPrefs.GetString("highscores"));
		Player.feetTraveled = 150;
		Load("Death");
		Assert.Equal("500,400,300,250,200", PlayerPrefs.GetString("highscores"));
		Assert.False(Find<DeathManager>().newHighScore.activeSelf);
	}

	[Fact]
	public void TheTitleSelectionWrapsBothWaysAndRepeatsAfterHalfASecondHeld()
	{
		Load("Title");
		TitleScreenManager title = Find<TitleScreenManager>();
		Press(KeyCode.W);
		Assert.True(title.buttons[1].selected && !title.buttons[0].selected);
		Press(KeyCode.S);
		Assert.True(title.buttons[0].selected);
		int moves = 0;
		// With two buttons, each move flips buttons[0].selected, so counting flips over 40 held
		// frames counts moves. 13 to 15 is the range expected once the repeat begins.
		UnityHost.SetKey(KeyCode.S, true);
		for (int i = 0; i < 40; i++) {
			bool before = title.buttons[0].selected;
			Frames(1);
			moves += before != title.buttons[0].selected ? 1 : 0;
		}
		Assert.InRange(moves, 13, 15);
	}

	[Fact]
	public void TheFanSpreadsWithSpreadLevelStatsStopAtTheCapAndThePoolGrowsWhenAllAreBusy()
	{
		Load("Gameplay");
		Weapon weapon = Player.instance.weapon;
		weapon.ProjectileFire(ShotDirection.Right);
		// Each bullet's heading is its rotation applied to Vector3.right, taken as an angle in
		// degrees and rounded to two places. Level-one spread gives -10, 0 and 10.
		IEnumerable<double> angles = Flying(ProjectileType.Bullet).Select(p => p.transform.rotation * Vector3.right).Select(d => System.Math.Round(System.Math.Atan2(d.y, d.x) * Mathf.Rad2Deg, 2));
		Assert.Equal(new double[] { -10, 0, 10 }, angles.OrderBy(a => a));
		for (int i = 0; i < 6; i++) { weapon.IncreaseStat(WeaponStats.Spread); weapon.IncreaseStat(WeaponStats.Damage); weapon.IncreaseStat(WeaponStats.FireRate); }
		Assert.Equal(new object[] { 5, 5, 3f }, new object[] { weapon.spreadLevel, weapon.damageLevel, weapon.damage });
		// At spread level 5 one volley is seven bullets, so three volleys need 21 and the pool
		// grows from 20 to 21.
		Frames(30);
		weapon.ProjectileFire(ShotDirection.Up);
		Assert.Equal(7, Flying(ProjectileType.Bullet).Count);
		weapon.ProjectileFire(ShotDirection.Up);
		weapon.ProjectileFire(ShotDirection.Up);
		Assert.Equal(21, Flying(ProjectileType.Bullet).Count);
		Assert.Equal(21, ProjectileManager.instance.projectiles[ProjectileType.Bullet].Count);
		weapon.Shoot(ShotDirection.Up);
		Frames(10);
		Assert.False(weapon.muzzleFlash.enabled);
	}

	[Fact]
	public void BonesShowFullHalfOrEmptyAndOnlyUpToMaxHealthRoundedUp()
	{
		Load("Gameplay");
		UIHealthBar bar = Find<UIHealthBar>();
		bar.player.maxHealth = 2.5f;
		bar.player.health = 1.3f;
		bar.UpdateBones();
		Assert.Equal(new[] { true, true, true, false, false }, bar.bones.Select(b => b.enabled));
		Assert.Equal(new[] { bar.full, bar.half, bar.empty }, bar.bones.Take(3).Select(b => b.texture));
	}

	[Fact]
	public void SpawnersPickTheHighestFilledListAtOrBelowTheDifficultyAndChanceCullsByDifficulty()
	{
		Load("Gameplay");
		Transform prefabs = Scenes.PrefabHolder();
		HealthPickup heart = Scenes.HealthPickup(prefabs);
		Slime slime = Scenes.Slime(prefabs, heart);
		Enemy goblin = Scenes.Goblin(prefabs, heart).GetComponent<Enemy>();
		// Difficulty 12 gives 3, so the spawner takes its difficulty-1 list, the highest filled
		// one at or below 3, and spawns the goblin.
		DifficultyManager.instance.SetDifficulty(12);
		EnemySpawner spawner = Scenes.Add<EnemySpawner>("Spawner", null, 0, -20);
		spawner.difficulty0Prefabs.Add(slime);
		spawner.difficulty1Prefabs.Add(goblin);
		GenericSpawner generic = Scenes.Add<GenericSpawner>("Generic", null, 0, -30);
		generic.prefabs.Add(heart.gameObject);
		// Both chance arrays end at index 1, below difficulty 3, and the test expects the last
		// entry to decide. Never's whole object is removed, while Always loses only its
		// SpawnChance component.
		SpawnChance never = Scenes.Add<SpawnChance>("Never");
		never.spawnChancePerDifficulty = new[] { 1f, 0f };
		SpawnChance always = Scenes.Add<SpawnChance>("Always");
		always.spawnChancePerDifficulty = new[] { 0f, 1f };
		Frames(2);
		Assert.NotNull(Find<Goblin>());
		Assert.Null(Find<Slime>());
		Assert.Equal(-30, Find<HealthPickup>().transform.position.y);
		Assert.False(spawner || generic || never);
		Assert.True(always.gameObject && !always);
	}

	[Fact]
	public void ARoomSpawnsItsChestOnEvenRoomsAndAsManyFlyersAsAskedAndClearsTheRestOfItsSpawns()
	{
		// The room is loaded without a frame, so SetDifficulty(2) comes after Awake and before any
		// Start. Two rooms mean two bats and a chest, and the spawn markers are removed.
		UnityHost.Load("Room0");
		DifficultyManager.instance.SetDifficulty(2);
		Frames(2);
		Assert.Equal(2, Object.FindObjectsOfType<Bat>().Length);
		Assert.NotNull(Find<Chest>());
		Assert.Empty(Object.FindObjectsOfType<FlyerSpawn>());
		Assert.Empty(Object.FindObjectsOfType<ChestSpawn>());
		Assert.Equal(-4 - 1.5f + 0.75f, Find<Slime>().transform.position.x, 3);
		Transform prefabs = Scenes.PrefabHolder();
		Slime right = Spawn(Scenes.Slime(prefabs, Scenes.HealthPickup(prefabs)), 4, -12);
		Frames(1);
		Assert.Equal(4 + 1.5f - 0.75f, right.transform.position.x, 3);
	}

	[Fact]
	public void EnemiesChangeStateWhenHurt()
	{
		Load("Gameplay");
		Transform prefabs = Scenes.PrefabHolder();
		HealthPickup heart = Scenes.HealthPickup(prefabs);
		Bat bat = Spawn(Scenes.Bat(prefabs, heart), 0, 20);
		Slime slime = Spawn(Scenes.Slime(prefabs, heart), -1, 20);
		Wisp wisp = Spawn(Scenes.Wisp(prefabs), 0, 20);
		SlimerPink pink = Spawn(Scenes.Pink(prefabs, heart), 0, 20);
		Frames(1);
		DifficultyManager.instance.SetDifficulty(4);
		bat.health = 2;
		// The second Hurt lands while the bat is in Hit and is expected not to count, leaving 1 of
		// its 2 health.
		bat.Hurt(1);
		bat.Hurt(1);
		Assert.Equal(1, bat.health);
		Assert.Equal(EnemyState.Hit, bat.enemyState);
		Frames(1);
		Assert.Equal(EnemyState.Idle, bat.enemyState);

		slime.Hurt(1);
		Assert.Equal(EnemyState.Hit, slime.enemyState);
		Frames(30);
		slime.Hurt(1);
		Assert.Equal(EnemyState.Retreat, slime.enemyState);
		Frames(30);
		Assert.Equal(0.5f, slime.transform.localScale.x, 3);
		wisp.Hurt(0.5f);
		Assert.Equal(EnemyState.Hit, wisp.enemyState);
		Frames(1);
		Assert.Equal(EnemyState.Idle, wisp.enemyState);
		// Two points kill the pink, which is expected to release eight rainbow projectiles and be
		// gone after 51 frames.
		pink.Hurt(2);
		Assert.Equal(EnemyState.Dead, pink.enemyState);
		Assert.Equal(8, Flying(ProjectileType.Rainbow).Count);
		Frames(51);
		Assert.False(pink);
	}
}
