/*
 * A wall-clinging enemy that tracks the player's height and fires through child Shooter
 * components. Start snaps it to the nearest wall on its side and raycasts its vertical limits.
 * Update then runs a state machine: shooter readiness moves it into Attack, Attack ends in
 * Cooldown, and each hit lerps it to a smaller scale, dropping it into Retreat at low health.
 * SetEnemyState turns the shooters and the attack animation on and off as states change.
 */
using UnityEngine;

public class Slime : Enemy {
    public Rigidbody healthPrefab; //for dropping health item when enemy DIES
    /// <summary>
    /// Rolled against Random.value when the death time runs out; .5 gives an even chance.
    /// </summary>
    public float healthDropChance = .5f;

	public Transform healthSpawn;
	
	private Vector3 _lastScale;
	private Vector3 _targetScale;
    public float moveTargetOffset = 0;
    
	private float _distanceFromPlayer;
    
    /// <summary>
    /// _scaleMax is the unsigned scale width; each hit and each dead frame lower it by .25.
    /// </summary>
    private float _scaleMax;
    private float _deathCounter = 0;
    private float _hitCounter = 0;
    private float _cooldownCounter = 0;

	/// <summary>
	/// Speed in units per second, used for both following and retreating.
	/// </summary>
	private float _speed = 3f + 0.05f;
    private float _deathTime = 0.7f;
	private float _hitTime = 0.45f;
	private float _cooldownTime = 1.5f;
    
    private bool _isSpriteFlipped = false;
	
	private Shooter[] _slimeShooters;

    private ParticleSystem _hurtSmoke;

    private bool _shooting;

    /// <summary>
    /// Vertical limits. Start overwrites each one only if its raycast hits; otherwise the inspector
    /// values stay.
    /// </summary>
    public float _minY;
    public float _maxY;

    //set the scale based on the slimes x position
	//set the max y so it doesn't try to leave the area
	void Start(){
        // Health is fixed at 4 here, replacing any value set on the component.
        health = 4;

		_slimeShooters = GetComponentsInChildren<Shooter>();

        var pos = transform.position;

        RaycastHit hit;
        // Slimes left of x 0 face right and slide left to a wall; the rest flip and slide right.
        // The step leaves them 0.75 from the hit point: a wall 3 units away moves the slime 2.25.
        if(transform.position.x < 0){
            _isSpriteFlipped = false;
            if(Physics.Raycast(transform.position, Vector3.left, out hit))
            {
                pos.x -= hit.distance - 0.75f;
            }
        }else{
            _isSpriteFlipped = true;
            transform.localScale = new Vector3 (transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            if (Physics.Raycast(transform.position, Vector3.right, out hit))
            {
                pos.x += hit.distance - 0.75f;
            }
        }

        // _lastScale keeps the flip sign, while _scaleMax drops it.
        _lastScale = transform.localScale;
        _scaleMax = Mathf.Abs (_lastScale.x);

        _hurtSmoke = GetComponentInChildren<ParticleSystem>();
        _hurtSmoke.enableEmission = false;
        
        pos.z = 0.1f;
        transform.position = pos;
        var hpos = healthSpawn.position;
        hpos.z = 0;
        // The limits sit .75 inside the first surfaces above and below the health spawn point,
        // raycast at z 0.
        if (Physics.Raycast(hpos, Vector3.up, out hit))
        {
            _maxY = hit.point.y - 0.75f;
        }
        if (Physics.Raycast(hpos, Vector3.down, out hit))
        {
            _minY = hit.point.y + 0.75f;
        }
        foreach(var shooter in _slimeShooters)
        {
            pos = shooter.transform.position;
            pos.z = 0;
            shooter.transform.position = pos;
        }
    }
	
	void Update () {
        if (transform.position.y - 128f >= Player.instance.transform.position.y)
        {
            Destroy(gameObject);
        }
        _distanceFromPlayer = Vector3.Distance (Player.instance.transform.position, transform.position);
        _shooting = false;
        // The slime counts as shooting while any shooter is mid-burst, or when the player is in a
        // shooter's range and that shooter is within .2 s of its fire time. This lets the attack
        // state start just before the shot.
        foreach (var shooter in _slimeShooters)
        {
            if (shooter.burstsInProgress || (_distanceFromPlayer < shooter.range && shooter.fireCounter > shooter.fireTime - .2f))
            {
                _shooting = true;
                break;
            }
        }
		switch(enemyState){
		case EnemyState.Dead:
			_animator.SetTrigger ("Dead");

            // Every dead frame lowers _scaleMax by .25, and UpdateDeath eases the scale toward it
            // by deltaTime/16 per frame, so the slime keeps shrinking until the .7 s death time
            // ends.
            _scaleMax -= 0.25f;
            _targetScale = new Vector3(_scaleMax, _scaleMax, _scaleMax);

            foreach (var shooter in _slimeShooters)
            {
                shooter.enabled = false;
            }

            UpdateDeath();
			break;
		case EnemyState.Hit:
		    UpdateHit();
			break;
		case EnemyState.Retreat:
            // Retreat reuses UpdateHit, which returns to Idle after .45 s. Meanwhile the slime
            // heads 5 units down, kept between _minY and _maxY.
            UpdateHit();

			Vector3 position = new Vector3(transform.position.x, transform.position.y - 5f, transform.position.z);
            position.y = Mathf.Clamp(position.y, _minY, _maxY);
			transform.position = Vector3.MoveTowards (transform.position, position, _speed * Time.deltaTime);

			if(_shooting)
            {
				SetEnemyState (EnemyState.Attack);
			}
			break;
		case EnemyState.Cooldown:
            // Cooldown keeps following the player while the shooters stay off.
            UpdateCooldown();
			UpdateMovement ();
			break;
		case EnemyState.Attack:
            UpdateAttack();
			break;
		default:
			UpdateMovement ();
			
			if (_shooting)
            {
				SetEnemyState (EnemyState.Attack);
			}
			break;
		}
	}
	
	/// <summary>
	/// Follows the player's height plus moveTargetOffset. A target past a limit is pulled 2 units
	/// inside it: with _maxY 10, a target of 11 becomes 8.
	/// </summary>
	public void UpdateMovement(){
        Vector3 newPosition = new Vector3(transform.position.x, Player.instance.transform.position.y, transform.position.z);
        newPosition.y += moveTargetOffset;
        if (newPosition.y > _maxY)
            newPosition.y = _maxY - 2;
        if (newPosition.y < _minY)
            newPosition.y = _minY + 2;
		transform.position = Vector3.MoveTowards (transform.position, newPosition, _speed * Time.deltaTime);
    }
	
	/// <summary>
	/// The counter is reset in SetEnemyState on entering Cooldown. After 1.5 s the slime goes Idle
	/// and its shooters are enabled again.
	/// </summary>
	public void UpdateCooldown(){
		_cooldownCounter += Time.deltaTime;
		if(_cooldownCounter >= _cooldownTime){
			SetEnemyState(EnemyState.Idle);
            foreach (var shooter in _slimeShooters)
            {
                shooter.enabled = true;
            }
        }
	}
	
	/// <summary>
	/// Holds Attack until no shooter is mid-burst or about to fire, then enters Cooldown.
	/// </summary>
	public void UpdateAttack(){
		if(!_shooting){
			SetEnemyState(EnemyState.Cooldown);
		}
	}
	
	/// <summary>
	/// Lerps from the scale saved in Hurt to the smaller target over .45 s. It then saves the
	/// result as the new starting scale and returns to Idle.
	/// </summary>
	public void UpdateHit(){
		_hitCounter += Time.deltaTime;
		transform.localScale = Vector3.Lerp(_lastScale, _targetScale, _hitCounter/_hitTime);
		if(_hitCounter >= _hitTime){
			_hitCounter = 0;
            SetEnemyState (EnemyState.Idle);
            _lastScale = transform.localScale;
        }
    }

	public override void SetEnemyState(EnemyState state){
        base.SetEnemyState (state);
		switch(state){
			// Entering Cooldown restarts its timer and disables the shooters.
			case EnemyState.Cooldown:
				_cooldownCounter = 0;
				foreach(var shooter in _slimeShooters){
					shooter.enabled = false;
				}
				_animator.SetBool ("Attacking", false);
				break;
			case EnemyState.Idle:
                _hurtSmoke.enableEmission = false;
                break;
			case EnemyState.Attack:
                _hurtSmoke.enableEmission = false;
                _animator.SetBool("Attacking", true);
				break;
			default:
				_animator.SetBool ("Attacking", false);
				break;
		}
	}

    /// <summary>
    /// The health item chance is rolled once, just before the object is destroyed after .7 s.
    /// </summary>
    public void UpdateDeath(){
		_deathCounter += Time.deltaTime;
        transform.localScale = Vector3.Lerp(transform.localScale, _targetScale, Time.deltaTime / 16);
        if (_deathCounter >= _deathTime){
			_deathCounter = 0;
            if (Random.value < healthDropChance)
            {
                Instantiate(healthPrefab, healthSpawn.position, healthSpawn.rotation); //spawn health item on enemy DEATH
            }
            Destroy(gameObject);
		}
	}
	
	public override void Hurt(float damage){
		if(enemyState == EnemyState.Dead){
			return;
		}
		// A hit during Cooldown leaves that state without passing through UpdateCooldown, so the
		// shooters are re-enabled here.
		if(enemyState == EnemyState.Cooldown){
			foreach(var shooter in _slimeShooters){
				shooter.enabled = true;
			}
		}
		base.Hurt (damage);

        _hurtSmoke.enableEmission = true;

        if (enemyState != EnemyState.Dead)
        {
            // Smoke and the hit animation grow with damage: health 3 gives 0 (one particle),
            // health 2 gives 1, and health 1 or less gives 2 (three particles).
            int smokeState = (int)Mathf.Clamp(3f - health, 0f, 2f);
            _hurtSmoke.maxParticles = smokeState + 1;
            _animator.SetInteger("HitState", smokeState);
            
            _scaleMax -= 0.25f;
            if (health <= 2)
            {
                // Assigned directly, so SetEnemyState's switch does not run for Retreat.
                enemyState = EnemyState.Retreat;
            }
            _lastScale = transform.localScale;
            _targetScale = new Vector3(_scaleMax, _scaleMax, 1f);
            // A flipped slime keeps its negative x scale in the new target.
            if (_lastScale.x < 0f)
            {
                _targetScale.x = -Mathf.Abs(_targetScale.x);
            }

            _animator.SetTrigger("Hit");
        }
        
    }
}
