/*
 * Drives the player's gun: Shoot turns it, fires a fan of bullets through ProjectileManager, sets
 * cooldown timers, pushes the player back and plays the shot animation. Update counts those timers
 * down, turning off the muzzle flash and finally clearing isShooting. One ProjectileStats object,
 * built in Start from the stat levels and passed with every shot, carries damage, speed and
 * lifespan. IncreaseStat raises a level up to Constants.maxStat and updates the stat and that
 * shared object.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

#region Public Fields

  public static Weapon instance;

  public Transform particlePrefab;
  public Player player;

  public Transform bulletLandmark;
  public Transform bulletPrefab;

  public bool isShooting;


  public Light muzzleFlash;

  public float damage = 1;
  public int damageLevel = 1;

  public float shotDelay = 0.5f;
  public int shotDelayLevel = 1;

  public float range = 3;
  public int rangeLevel = 1;

  public float shotSpeed = 0.3f;
  public int shotSpeedLevel = 1;

  public float spread = 25;
  public int spreadLevel = 1;

  public float knockbackX = 0.5f;
  public float knockbackY = 0.25f;

#endregion

#region Private Fields

  private ProjectileStats _projectileStats;

  private float _shotDelayTimer;
  /// <summary>
  /// After the cooldown ends, isShooting stays true for this many seconds.
  /// </summary>
  private float _shotDelayBuffer = 0.1f;
  
  private float _shotDelayBufferTimer;

  /// <summary>
  /// Both tables are indexed by (int)ShotDirection, so their order must match that enum: left, up,
  /// right, down.
  /// </summary>
  private Quaternion[] shotDirections = new Quaternion[] {
    Quaternion.Euler(0, 0, 180),
    Quaternion.Euler(0, 0, 90),
    Quaternion.Euler(0, 0, 0),
    Quaternion.Euler(0, 0, 270)
  };

  private Vector3[] shotVectors = new Vector3[] {
    Vector3.left,
    Vector3.up,
    Vector3.right,
    Vector3.down
  };

  private PickupText _text;

#endregion

#region Unity Functions

  void Awake()
  {
    // Set in Awake so other scripts can read it in their own Start.
    instance = this;
  }

	// Use this for initialization
	void Start () 
  {
    player = Player.instance;
    _text = GameObject.FindObjectOfType<PickupText>();

    damage = Constants.GetStatFromLevel(WeaponStats.Damage, damageLevel);
    shotDelay = Constants.GetStatFromLevel(WeaponStats.FireRate, shotDelayLevel);
    range = Constants.GetStatFromLevel(WeaponStats.Range, rangeLevel);
    shotSpeed = Constants.GetStatFromLevel(WeaponStats.ShotSpeed, shotSpeedLevel);
    spread = Constants.GetStatFromLevel(WeaponStats.Spread, spreadLevel);
    
    _projectileStats = new ProjectileStats();
    _projectileStats.team = Team.Player;
    _projectileStats.type = ProjectileType.Bullet;
    _projectileStats.damage = damage;
    // Lifespan is range divided by speed, so a bullet covers about range units. With the field
    // defaults, 0.3 gives speed 9, and range 3 gives a lifespan of 1/3 second.
    _projectileStats.speed = shotSpeed * 30;
    _projectileStats.lifeSpan = range / _projectileStats.speed;

	}
	
	// Update is called once per frame
	void Update () {

    // The cooldown runs first. The buffer timer only counts down once the cooldown is zero.
    if (_shotDelayTimer != 0)
    {
      _shotDelayTimer -= Time.deltaTime;

      // The flash stays on for the first 0.1 seconds of each cooldown.
      if (muzzleFlash.enabled && _shotDelayTimer <= shotDelay - 0.1f)
      {
        muzzleFlash.enabled = false;
      }

      if (_shotDelayTimer < 0)
      {
        _shotDelayTimer = 0;
      }
    }
    else if (_shotDelayBufferTimer != 0)
    {
      _shotDelayBufferTimer -= Time.deltaTime;

      if (_shotDelayBufferTimer < 0)
      {
        _shotDelayBufferTimer = 0;

        isShooting = false;
      }
    }

	}

  #endregion

  #region Public Functions

  public void Shoot(ShotDirection direction)
  {
    // Set even while cooling down, so holding fire keeps isShooting true.
    isShooting = true;

    if (_shotDelayTimer == 0)
    {
      transform.rotation = shotDirections[(int)direction];

      // Bullet Particles
      Transform bulletParticles = Instantiate(particlePrefab, bulletLandmark.position, bulletLandmark.rotation) as Transform;
      bulletParticles.parent = transform.parent;

      ProjectileFire(direction);
      
      
      // Both timers start here, and Update counts them down.
      _shotDelayTimer = shotDelay;

      _shotDelayBufferTimer = _shotDelayBuffer;

      // Repelling
      switch (direction)
      {
        case ShotDirection.Left:
          // The push is opposite to the shot. Sideways pushes need the player airborne and not
          // touching a wall on that side.
          if (!player.right.collision && !player.bottom.collision)
            player.momentum.x += knockbackX;
          break;
        case ShotDirection.Right:
          if (!player.left.collision && !player.bottom.collision)
            player.momentum.x -= knockbackX;
          break;
        case ShotDirection.Down:
          // Shooting down lifts the player unless the head touches something.
          if (!player.top.collision)
            player.momentum.y += knockbackY;
          break;
        case ShotDirection.Up:
          if (!player.bottom.collision)
            player.momentum.y -= knockbackY;
          break;
      }

      // Animation
      player.anim.SetTrigger("Shoot");
      player.anim.SetInteger("Direction", (int)direction);
      muzzleFlash.enabled = true;
    }
  }

  public void ProjectileFire(ShotDirection direction)
  {
    Vector3 forward = shotVectors[(int)direction];
    // The next vector in the cycle lies at 90 degrees: left gives up, up gives right, and so on.
    Vector3 perpendicular = shotVectors[((int)direction + 1) % shotDirections.Length];

    int numShots = 2 + spreadLevel;
    float meanShot = (numShots - 1) / 2f;
    float spreadAngle = 17f + spreadLevel * 3;    

    for (int i = 0; i < numShots; i++)
    {
      // The shots spread evenly across spreadAngle, centred on forward. spreadLevel 1 gives 3
      // shots, a mean of 1 and an angle of 20, so the offsets are -10, 0 and 10 degrees. Negative
      // angles turn away from perpendicular.
      float angle = spreadAngle * ((i - meanShot) / (numShots - 1));
      Debug.Log("Angle " + angle);
      Vector3 shotVector = Vector3.RotateTowards(forward, perpendicular, Mathf.Deg2Rad * angle, 0);

      // Every bullet uses the same _projectileStats object, so changes in IncreaseStat apply to
      // later shots.
      ProjectileManager.instance.FireProjectile(_projectileStats, bulletLandmark.position, shotVector);
    }
  }

  public void IncreaseStat(WeaponStats stat)
  {
    switch (stat)
    {
      case WeaponStats.Damage:
        // At the cap the level stays put, but the stat is still recomputed and the pickup text
        // still shows.
        if (damageLevel < Constants.maxStat)
          damageLevel++;

        damage = Constants.GetStatFromLevel(stat, damageLevel);
        _projectileStats.damage = damage;
        break;
      case WeaponStats.FireRate:
        if (shotDelayLevel < Constants.maxStat)
          shotDelayLevel++;
        
        // Only the next cooldown uses the new delay.
        shotDelay = Constants.GetStatFromLevel(stat, shotDelayLevel);
        break;
      case WeaponStats.Range:
        if (rangeLevel < Constants.maxStat)
          rangeLevel++;

        range = Constants.GetStatFromLevel(stat, rangeLevel);
        // Uses the current projectile speed; a later shot speed boost recomputes it.
        _projectileStats.lifeSpan = range / _projectileStats.speed;
        break;
      case WeaponStats.ShotSpeed:
        if (shotSpeedLevel < Constants.maxStat)
          shotSpeedLevel++;
        
        shotSpeed = Constants.GetStatFromLevel(stat, shotSpeedLevel);
        // Lifespan is recomputed so a bullet still dies after about range units.
        _projectileStats.speed = shotSpeed * 30;
        _projectileStats.lifeSpan = range / _projectileStats.speed;
        break;
      case WeaponStats.Spread:
        if (spreadLevel < Constants.maxStat)
          spreadLevel++;
        
        spread = Constants.GetStatFromLevel(stat, spreadLevel);

        break;
    }

    _text.Show(stat);

    // This runs on every call once all five levels are at the cap, not only the first time.
    if (spreadLevel >= Constants.maxStat && shotSpeedLevel >= Constants.maxStat && rangeLevel >= Constants.maxStat && shotDelayLevel >= Constants.maxStat && damageLevel >= Constants.maxStat)
    {
      AchievementService.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID");
    }

  }

  #endregion

}
