/*
 * Builds each scene of the game in code and registers it with UnityHost under its name. Every
 * scene builder creates GameObjects through Make and Add, then fills the components' fields by
 * hand. Prefabs go under an inactive holder so that they are neither found nor updated. RoomLevel
 * is Gameplay plus a RoomGenerator, and each Room scene builds one Room together with the enemy,
 * chest and pickup prefabs its spawners point to.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's scenes, built in code in place of Unity's scene files, with only what the scripts look
/// up. Blank textures and materials stand for the art.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The seven screen names, in the same order RegisterAll adds them; the room scenes are not
	/// listed.
	/// </summary>
	public static readonly string[] names = { "Title", "Loading", "RoomLevel", "Gameplay", "Death", "Options", "HighScores" };
	/// <summary>
	/// Number of room scenes, named Room0 up to Room4.
	/// </summary>
	public const int roomScenes = 5;

	/// <summary>Registers every scene in build order: the seven screens, then the room scenes.</summary>
	public static void RegisterAll()
	{
		UnityHost.AddScene("Title", Title);
		UnityHost.AddScene("Loading", Loading);
		UnityHost.AddScene("RoomLevel", RoomLevel);
		UnityHost.AddScene("Gameplay", Gameplay);
		UnityHost.AddScene("Death", Death);
		UnityHost.AddScene("Options", Options);
		UnityHost.AddScene("HighScores", HighScores);
		for (int i = 0; i < roomScenes; i++) {
			// A for loop shares one variable across iterations, so each lambda needs its own copy;
			// without it, every room scene would build variant 5.
			int variant = i;
			UnityHost.AddScene("Room" + i, () => RoomScene(variant));
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent; without a
	/// parent they are world coordinates.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent != null) { g.transform.parent = parent; }
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>An inactive holder: what is under it is a prefab, neither found nor updated.</summary>
	public static Transform PrefabHolder()
	{
		// Each call makes a separate holder, so each scene keeps its own prefabs.
		GameObject g = Make("Prefabs");
		g.SetActive(false);
		return g.transform;
	}

	/// <summary>
	/// depth sets the box's size along z.
	/// </summary>
	public static BoxCollider Box(GameObject g, float w, float h, bool trigger, float depth = 4)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, depth);
		box.isTrigger = trigger;
		return box;
	}

	static Material[] Materials(int count)
	{
		var list = new Material[count];
		for (int i = 0; i < count; i++) { list[i] = new Material { name = "Material" + i }; }
		return list;
	}

	static T[] Children<T>(Transform parent, string name, int count, System.Func<GameObject, T> make)
	{
		var list = new T[count];
		// Child i sits at local x = i, so the children are one unit apart.
		for (int i = 0; i < count; i++) { list[i] = make(Make(name + i, parent, i)); }
		return list;
	}

	static InputManager Input(bool menuMode)
	{
		InputManager input = Add<InputManager>("InputManager");
		input.menuMode = menuMode;
		return input;
	}

	static Camera MainCamera()
	{
		// Sits at z -10 and is tagged MainCamera, which is how Camera.main finds it.
		GameObject cam = Make("Main Camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographicSize = 8;
		return camera;
	}

	static TouchButtonScene SceneButton(string scene, bool loadingScreen)
	{
		TouchButtonScene button = Add<TouchButtonScene>("To " + scene);
		button.scene = scene;
		button.loadingScreen = loadingScreen;
		return button;
	}

	public static void Title()
	{
		Input(true);
		TitleScreenManager manager = Add<TitleScreenManager>("TitleScreenManager");
		manager.buttons = new[] { TextButton("Start", TextButtonType.Start), TextButton("Options", TextButtonType.Options) };
		SignOutButton signOut = Add<SignOutButton>("SignOutButton");
		Add<AchievementButton>("AchievementButton").signOutButton = signOut;
		// The HighScores button passes through the loading screen.
		SceneButton("HighScores", true);
		Add<TouchButtonExit>("ExitButton");
		Add<MusicController>("Music");
		Add<Raygun>("Raygun");
		MainCamera();
	}

	static TextButton TextButton(string name, TextButtonType action)
	{
		TextButton button = Add<TextButton>(name);
		button.action = action;
		button.selectedColor = Color.yellow;
		GameObject text = Make("Text", button.transform);
		text.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		text.AddComponent<TextMesh>().text = name.ToUpper();
		return button;
	}

	public static void Loading()
	{
		Add<LoadingManager>("LoadingManager");
	}

	public static void RoomLevel()
	{
		// The generator's only empty room is a Room with walls and no spawns, kept under its own
		// inactive holder.
		Gameplay();
		RoomGenerator generator = Add<RoomGenerator>("RoomGenerator");
		generator.emptyRoomPrefabs = new List<Room> { Room(PrefabHolder(), "EmptyRoom") };
	}

	/// <summary>The player on its rope, the camera, the controls, the projectile pool and the HUD.</summary>
	public static void Gameplay()
	{
		Transform prefabs = PrefabHolder();
		GameObject container = Make("PlayerContainer");
		container.AddComponent<Rigidbody>();
		container.AddComponent<PlayerContainer>();
		Player player = Player(container.transform, prefabs);

		// The anchor tops the rope at y 10.
		RopePoint anchor = Add<RopePoint>("Anchor", container.transform, 0, 10);
		anchor.gameObject.AddComponent<Anchor>();
		// Death cuts the line to its first 11 points (Player.Die), so the rope holds more than that, and
		// the Fray sits on the rope point at the cut end.
		Transform cut = null;
		// Rope points run down from y 9.5 to 0.5 in steps of 0.5. The anchor plus i = 19 down to
		// 10 makes 11 points, so the cut point is i = 10, at y 5.
		for (int i = 19; i >= 1; i--) {
			RopePoint point = Add<RopePoint>("RopePoint", container.transform, 0, i / 2f);
			if (i == 10) { cut = point.transform; }
		}
		RopeRenderer rope = Add<RopeRenderer>("Rope");
		rope.anchor = anchor;
		rope.player = player.transform;
		GameObject fray = Make("Fray", cut);
		fray.tag = "Fray";
		// The Fray is present for lookup by tag, with its renderer switched off.
		fray.AddComponent<Renderer>().enabled = false;

		// MainCamera returns the Camera, so the MainCamera behaviour goes on the same object.
		MainCamera().gameObject.AddComponent<MainCamera>();
		Controls();
		Projectiles(prefabs);
		Add<DifficultyManager>("DifficultyManager");

		PickupText pickup = Add<PickupText>("PickupText");
		pickup.gameObject.AddComponent<Animator>();
		Add<GUIText>("Text", pickup.transform);

		UIHealthBar health = Add<UIHealthBar>("HealthBar");
		health.bones = Children(health.transform, "Bone", 5, g => g.AddComponent<GUITexture>());
		health.full = new Texture { name = "full" };
		health.half = new Texture { name = "half" };
		health.empty = new Texture { name = "empty" };

		UIStatsBar stats = Add<UIStatsBar>("StatsBar");
		GUITexture[] backs = Children(stats.transform, "Back", 5, g => g.AddComponent<GUITexture>());
		// Insets of -60, -120, up to -300, each 50 wide, place the five backs side by side 10
		// pixels apart, left of their anchor.
		for (int i = 0; i < 5; i++) { backs[i].pixelInset = new Rect(-60 * (i + 1), 0, 50, 200); }
		// The backs map to stats in order: bullets, damage, range, speed, spread.
		stats.bulletsBack = backs[0]; stats.damageBack = backs[1]; stats.rangeBack = backs[2]; stats.speedBack = backs[3]; stats.spreadBack = backs[4];
		stats.bullets = new Texture(); stats.damage = new Texture(); stats.range = new Texture(); stats.speed = new Texture(); stats.spread = new Texture();

		Add<GUIText>("ScoreText").gameObject.AddComponent<ScoreText>();
		PauseMenu pause = Add<PauseMenu>("PauseMenu");
		Make("Menu", pause.transform);
	}

	static Player Player(Transform container, Transform prefabs)
	{
		GameObject g = Make("Player", container);
		g.tag = "Player";
		g.AddComponent<Rigidbody>();
		Box(g, 0.8f, 1, false);
		Player player = g.AddComponent<Player>();
		player.hSpeed = 0.15f;
		player.vSpeedUp = 0.1f;
		player.vSpeedDown = 0.2f;
		// Each side is a thin trigger on one edge of the 0.8 by 1 body. Bottom spans y -0.65 to
		// -0.45, across the body's edge at -0.5.
		player.bottom = Side(g.transform, "Bottom", 0, -0.55f, 0.6f, 0.2f);
		player.top = Side(g.transform, "Top", 0, 0.55f, 0.6f, 0.2f);
		player.left = Side(g.transform, "Left", -0.5f, 0, 0.2f, 0.8f);
		player.right = Side(g.transform, "Right", 0.5f, 0, 0.2f, 0.8f);

		GameObject sprite = Make("Sprite", g.transform);
		sprite.AddComponent<Animator>();
		Add<CorgiSprites>("Corgi", sprite.transform);

		Weapon weapon = Add<Weapon>("Weapon", g.transform);
		// The bullet landmark sits 0.6 in front of the weapon and the muzzle flash 0.7.
		weapon.bulletLandmark = Make("BulletLandmark", weapon.transform, 0.6f).transform;
		weapon.muzzleFlash = Add<Light>("MuzzleFlash", weapon.transform, 0.7f);
		weapon.knockbackX = 0.05f;
		weapon.knockbackY = 0.05f;
		weapon.particlePrefab = Add<Destroy>("ShotParticles", prefabs).transform;
		return player;
	}

	static TriggerWithTag Side(Transform player, string name, float x, float y, float w, float h)
	{
		TriggerWithTag side = Add<TriggerWithTag>(name, player, x, y);
		// A side reacts only to objects tagged Terrain.
		side.targetTags = new[] { "Terrain" };
		Box(side.gameObject, w, h, true);
		return side;
	}

	/// <summary>The on-screen stick at the bottom left and the four shoot buttons at the bottom right.</summary>
	static void Controls()
	{
		// Gameplay input is not in menu mode, unlike the screen scenes.
		InputManager input = Input(false);
		Joystick stick = Add<Joystick>("Joystick");
		stick.gameObject.AddComponent<GUITexture>().pixelInset = new Rect(100, 100, 500, 500);
		stick.gameObject.AddComponent<JoystickScaler>();
		input.leftVirtualStick = stick;

		// At x 1, the right edge of the screen in screen fractions, negative insets place the
		// buttons leftward. On a 1280-wide screen, Up spans 1030 to 1130 pixels.
		GameObject buttons = Make("ShootButtons", null, 1);
		buttons.AddComponent<JoystickManager>();
		ShootButtons shoot = buttons.AddComponent<ShootButtons>();
		shoot.upButton = ShootButton(buttons.transform, "Up", -250, 250);
		shoot.downButton = ShootButton(buttons.transform, "Down", -250, 50);
		shoot.leftButton = ShootButton(buttons.transform, "Left", -350, 150);
		shoot.rightButton = ShootButton(buttons.transform, "Right", -150, 150);
		input.rightButtons = shoot;
	}

	static MultitouchButton ShootButton(Transform parent, string name, float x, float y)
	{
		GameObject g = Make(name, parent);
		g.AddComponent<GUITexture>().pixelInset = new Rect(x, y, 100, 100);
		g.AddComponent<JoystickButton>();
		// Each shoot button object starts inactive.
		g.SetActive(false);
		return g.AddComponent<MultitouchButton>();
	}

	static void Projectiles(Transform prefabs)
	{
		ProjectileManager manager = Add<ProjectileManager>("ProjectileManager");
		manager.slimeBallGreenPrefab = Projectile(prefabs, "SlimeBallGreen");
		manager.slimeBallOrangePrefab = Projectile(prefabs, "SlimeBallOrange");
		manager.slimeBallBluePrefab = Projectile(prefabs, "SlimeBallBlue");
		manager.slimeBallPurplePrefab = Projectile(prefabs, "SlimeBallPurple");
		manager.rainbowPrefab = Projectile(prefabs, "Rainbow");
		manager.bulletPrefab = Projectile(prefabs, "Bullet");
		// Only the bullet prefab is tagged Bullet.
		manager.bulletPrefab.tag = "Bullet";
	}

	static Projectile Projectile(Transform prefabs, string name)
	{
		Projectile p = Add<Projectile>(name, prefabs);
		Box(p.gameObject, 0.3f, 0.3f, true);
		p.projectileRenderer = p.gameObject.AddComponent<Renderer>();
		return p;
	}

	public static void Death()
	{
		Input(true);
		DeathManager death = Add<DeathManager>("DeathManager");
		death.score = Add<TextMesh>("Score");
		death.message = Add<TextMesh>("Message");
		death.rank = Add<TextMesh>("Rank");
		death.bone = Add<Renderer>("Bone");
		death.sparkles = Add<ParticleSystem>("Sparkles");
		death.newHighScore = Make("NewHighScore");
		// Eight messages and eight bone materials, so the two lists are the same length.
		death.messages = new[] { "Keep digging.", "Not bad.", "Good dog!", "Great dog!", "Deep dog!", "Deeper dog!", "Deepest dog!", "Legendary dog!" };
		death.boneMaterials = Materials(8);
		// Retry goes through the loading screen; the Title button does not.
		SceneButton("RoomLevel", true);
		SceneButton("Title", false);
		Add<TouchButtonShare>("ShareButton");
	}

	public static void Options()
	{
		Input(true);
		Add<BackToTitle>("BackToTitle");
		TouchButtonSound sound = Add<TouchButtonSound>("SoundButton");
		sound.enable = Make("SoundOn", sound.transform);
		// The SoundOn marker starts hidden.
		sound.enable.SetActive(false);
	}

	public static void HighScores()
	{
		Input(true);
		HighScoreManager scores = Add<HighScoreManager>("HighScoreManager");
		// Five bones and five score texts, one pair per listed score.
		scores.bones = Children(scores.transform, "Bone", 5, g => g.AddComponent<Renderer>());
		scores.boneMaterials = Materials(8);
		scores.scoreTexts = Children(scores.transform, "Score", 5, g => g.AddComponent<TextMesh>());
	}

	/// <summary>A room 64 high centred on its origin: walls, side ledges and, unless empty, the spawn
	/// points. Rooms sit at z 6 and the player at 0: walls reach deep in z, and spawns sit at local z -6.</summary>
	static Room Room(Transform parent, string name)
	{
		Room room = Add<Room>(name, parent);
		// Walls at x ±6.75, 2.5 wide and 64 tall, leave an 11-wide shaft between x -5.5 and 5.5,
		// spanning y -32 to 32 and 20 deep in z.
		Terrain(room.transform, -6.75f, 0, 2.5f, 64);
		Terrain(room.transform, 6.75f, 0, 2.5f, 64);
		return room;
	}

	static void Terrain(Transform room, float x, float y, float w, float h)
	{
		GameObject g = Make("Terrain", room, x, y);
		g.tag = "Terrain";
		Box(g, w, h, false, 20);
	}

	/// <summary>One room scene: the Room with its spawns and hazard, and the enemy and chest prefabs
	/// they use.</summary>
	public static void RoomScene(int variant)
	{
		Transform prefabs = PrefabHolder();
		// side is -1 for even variants and 1 for odd ones, which mirrors the ledges, chests and
		// spawner.
		float side = variant % 2 == 0 ? -1 : 1;
		Room room = Room(null, "Room" + variant);
		// Every room serves difficulties 0 to 2, so whichever three scenes RoomGenerator cuts, none of
		// its pools is left empty.
		room.minDifficulty = 0;
		// Even variants serve up to difficulty 4 and odd ones only up to 2. Odd variants also
		// weigh 2 against 1.
		room.maxDifficulty = variant % 2 == 0 ? 4 : 2;
		room.wieght = 1 + variant % 2;
		// A ledge 2 wide at x 4.5 spans 3.5 to 5.5, meeting the wall's inner face.
		Terrain(room.transform, side * 4.5f, -4, 2, 1);
		Terrain(room.transform, side * 4.5f, -20, 2, 1);
		Terrain(room.transform, -side * 4.5f, 12, 2, 1);

		Chest chest = Chest(prefabs);
		Add<ChestSpawn>("ChestSpawn", room.transform, side * 4.5f, -17, -6).prefab = chest;
		Add<ChestSpawn>("ChestSpawn", room.transform, -side * 4.5f, 15, -6).prefab = chest;

		HealthPickup heart = HealthPickup(prefabs);
		Bat bat = Bat(prefabs, heart);
		Wisp wisp = Wisp(prefabs);
		SlimerPink pink = Pink(prefabs, heart);
		float[] flyers = { 24, 8, -8, -26 };
		for (int i = 0; i < flyers.Length; i++) {
			// The four flyer spawns alternate between x -2 and 2, from high in the room to low.
			FlyerSpawn spawn = Add<FlyerSpawn>("FlyerSpawn", room.transform, (i % 2 == 0 ? -2 : 2), flyers[i], -6);
			spawn.batPrefab = bat; spawn.wispPrefab = wisp; spawn.pinkSlimePrefab = pink;
		}

		Slime slime = Slime(prefabs, heart);
		Goblin goblin = Goblin(prefabs, heart);
		EnemySpawner spawner = Add<EnemySpawner>("EnemySpawner", room.transform, side * 4, -12, -6);
		spawner.difficulty0Prefabs.Add(slime);
		// The Goblin goes into the list through its Enemy component, because the list holds Enemy.
		spawner.difficulty1Prefabs.Add(goblin.GetComponent<Enemy>());

		// Spikes near the bottom at y -29, 4 wide, inside the room's lower end at -32.
		Hazard hazard = Add<Hazard>("Spikes", room.transform, side * 3.5f, -29, -6);
		Box(hazard.gameObject, 4, 0.5f, true, 20);
		Add<SpriteRenderer>("Spike", hazard.transform);
	}

	public static Bat Bat(Transform prefabs, HealthPickup heart)
	{
		Bat bat = Enemy<Bat>(prefabs, "Bat", 1);
		bat.gameObject.AddComponent<Rigidbody>();
		// The same heart prefab is handed over in different forms: its Rigidbody for Bat and
		// Slime, its GameObject for SlimerPink, its Transform for Goblin.
		bat.healthPrefab = heart.rigidbody;
		bat.particleDeath = Add<DeathParticle>("BatCloud", prefabs).gameObject;
		// The death cloud gets a KillTimer of 2.
		bat.particleDeath.AddComponent<KillTimer>().time = 2;
		return bat;
	}

	public static Wisp Wisp(Transform prefabs)
	{
		Wisp wisp = Enemy<Wisp>(prefabs, "Wisp", 1);
		wisp.health = 3;
		Add<Light>("Light", wisp.transform);
		Shooter(wisp.transform, ProjectileType.SlimeBallBlue);
		return wisp;
	}

	public static SlimerPink Pink(Transform prefabs, HealthPickup heart)
	{
		SlimerPink pink = Enemy<SlimerPink>(prefabs, "SlimerPink", 1);
		pink.health = 2;
		pink.projectileStats = new ProjectileStats { team = Team.Enemy, type = ProjectileType.Rainbow };
		pink.healthPrefab = heart.gameObject;
		return pink;
	}

	public static Slime Slime(Transform prefabs, HealthPickup heart)
	{
		Slime slime = Enemy<Slime>(prefabs, "Slime", 1.5f);
		Shooter(slime.transform, ProjectileType.SlimeBallGreen);
		Add<ParticleSystem>("HurtSmoke", slime.transform);
		slime.healthSpawn = Make("HealthSpawn", slime.transform).transform;
		slime.healthPrefab = heart.rigidbody;
		return slime;
	}

	/// <summary>A Goblin with a plain Enemy beside it, so that it fits EnemySpawner's lists; it takes hits
	/// through its own trigger, drops the heart while hit and a max-health bone when it dies.</summary>
	public static Goblin Goblin(Transform prefabs, HealthPickup heart)
	{
		// Built without Enemy<T>, whose constraint needs an Enemy type, so its collider and sprite
		// are added by hand.
		Goblin goblin = Add<Goblin>("Goblin", prefabs);
		goblin.gameObject.AddComponent<Enemy>();
		Box(goblin.gameObject, 1, 1.5f, true);
		Add<Animator>("Sprite", goblin.transform);
		goblin.bone = heart.transform;
		// A second heart prefab, set to maxHealth, is used for the bone the Goblin drops on death.
		HealthPickup emptyBone = HealthPickup(prefabs);
		emptyBone.maxHealth = true;
		goblin.emptyBone = emptyBone.transform;
		return goblin;
	}

	static T Enemy<T>(Transform prefabs, string name, float size) where T : Enemy
	{
		T enemy = Add<T>(name, prefabs);
		// A solid body box, plus a trigger of the same size on a child that takes the hits.
		Box(enemy.gameObject, size, size, false);
		Add<Animator>("Sprite", enemy.transform);
		Box(Add<EnemyHitTrigger>("HitTrigger", enemy.transform).gameObject, size, size, true);
		return enemy;
	}

	static void Shooter(Transform enemy, ProjectileType type)
	{
		Shooter shooter = Add<Shooter>("Shooter", enemy);
		shooter.shootPlayer = true;
		shooter.slimeballStats.type = type;
		shooter.gameObject.AddComponent<AudioSource>();
		shooter.shootSound = new AudioClip();
	}

	public static HealthPickup HealthPickup(Transform prefabs)
	{
		HealthPickup heart = Add<HealthPickup>("Heart", prefabs);
		heart.gameObject.AddComponent<Rigidbody>();
		heart.gameObject.AddComponent<AudioSource>();
		Box(heart.gameObject, 0.6f, 0.6f, true);
		return heart;
	}

	public static Chest Chest(Transform prefabs)
	{
		Chest chest = Add<Chest>("Chest", prefabs);
		chest.gameObject.AddComponent<AudioSource>();
		chest.gameObject.AddComponent<Animator>();
		chest.hitCollider = Box(chest.gameObject, 1, 1, true);
		chest.pickup = new AudioClip();
		// Each chest gets its own StatBoost prefab, whose sprite holder starts hidden and which
		// has five materials.
		StatBoost boost = Add<StatBoost>("StatBoost", prefabs);
		Box(boost.gameObject, 0.8f, 0.8f, true);
		boost.sprites = Make("Sprites", boost.transform);
		boost.sprites.SetActive(false);
		boost.sprite = boost.sprites.AddComponent<Renderer>();
		boost.particles = boost.gameObject.AddComponent<ParticleSystem>();
		boost.statMaterials = Materials(5);
		chest.statBoostPrefab = boost.transform;
		return chest;
	}
}
