/*
 * A flying enemy that sways up and down while idle, spins and then dashes at the player when
 * close, is knocked back when hit, and backs off sideways after touching the player before cooling
 * down. Update drives everything from flag fields checked in a fixed priority: death, hit,
 * knockback, retreat, cooldown, attack, and finally idle swaying or vertical recalibration.
 * Collision callbacks and Hurt only set flags or states, and Update acts on them on later frames.
 * The timer methods are called from Update each frame and clear their own flags when their time
 * runs out.
 */
using UnityEngine;

public class Bat : Enemy
{

    public Rigidbody healthPrefab; //for dropping health item when enemy DIES
    /// <summary>
    /// Chance from 0 to 1, compared against Random.value once on death; the default .2 gives a
    /// one-in-five drop.
    /// </summary>
    public float healthDropChance = .2f;


    /// <summary>
    /// Attack starts when the player is within this many units; the attack branch in Update has a
    /// second trigger as well.
    /// </summary>
    float _distanceAgroPlayer = 5f;
    float _speedAttack = 4f;
    float _speedDash = 8f;
    float _speedRetreat = 10f;
    /// <summary>
    /// Overwritten on every idle sway frame from the distance to the sway midpoint, so this
    /// starting value never moves the bat.
    /// </summary>
    float _speedSwaying = .5f;
    float _speedKnockback = 20;


    /// <summary>
    /// Turn-around thresholds on the distance to _swayPointUp: upward travel turns within .5 of the
    /// top point, and downward travel turns once more than 9.5 below it. With a radius of 5 the
    /// points are 10 apart, so that is within .5 of the bottom point.
    /// </summary>
    float _swayRangeLess = .5f;
    float _swayRangeGreater = 9.5f;
    float _swayRadius = 5;

    float _timeDuringDeath = 1f;
    /// <summary>
    /// At speed 20 this gives a push of about 0.3 units, and since a frame usually lasts longer
    /// than .015 s, the push normally ends after a single frame.
    /// </summary>
    float _timeDuringKnockback = .015f;
    float _timeDuringSpin = .5f;
    float _timeDuringCooldown = 3;

    public Transform retreatOffset;

    public bool isIdle = false;
    public bool isSwayingUp = false;

    /// <summary>
    /// State flags read by Update. Several can be true at once, and the order of checks in Update
    /// decides which one acts.
    /// </summary>
    public bool _isRetreat = false;    
    public bool _isSpin = false;
    public bool _isDash = false;
    public bool _isDestroy = false;

    public bool _isParticle = false;
    public bool _isCallibrateY = false;
    public bool _isCallibrateX = false;
    public bool _isKnockback = false;
    public bool _isCooldown = false;

    /// <summary>
    /// Makes the death setup (health roll and knockback direction) run only on the first dead
    /// frame.
    /// </summary>
    public bool _setDeathKnockback = false;
    public bool _setIdleVelocity = false;
    public bool _hasSeenPlayer = false;

    public GameObject particleDeath;

    bool _isSpriteFlipped = false;
    bool _setRetreatPoint = false;

    Vector3 _swayPointUp;
    Vector3 _swayPointDown;
    Vector3 _swayMiddleVertical;

    Vector3 _swayCallibratePoint;
    Vector3 _retreatPoint;

    Vector3 _knockbackDirection;
    Vector3 _attackDirection;
    /// <summary>
    /// Fixed in Start at the bat's starting x and z with the player's y at that moment; it is never
    /// moved afterwards.
    /// </summary>
    Vector3 _targetY;


    float _distanceFromPlayer;
    float _distanceFromTargetY;
    float _distanceFromCallibration;
    float _distanceFromOrigin;
    float _distanceFromRetreat;
    float _distanceFromTarget;

    float _swayPosition;
    float _timerDeath = 0f;
    float _timerKnockback = 0f;
    float _timerSpin = 0f;
    float _timerCooldown = 0f;

    /// <summary>
    /// Seconds of invulnerability left after a hit; Hurt sets it and Update counts it down.
    /// </summary>
    float _hurtCounter = 0;

    void Start()
    {
        _targetY = new Vector3(transform.position.x, Player.instance.transform.position.y,transform.position.z);

        health = DifficultyManager.instance.batHealth;
        // Bats with more health are drawn larger: scale is .5 plus ln(health + 1) capped at 8.
        // Health 0 gives .5, and health 3 gives about .5 + 1.39 = 1.89. z stays 1.
        float s = .5f + Mathf.Clamp(Mathf.Log(health + 1), 0, 8);
        transform.localScale = new Vector3(s, s, 1f);

        // The first sway band is centred on the spawn point, 5 units above and 5 below.
        _swayPointUp = new Vector3(transform.position.x, transform.position.y + _swayRadius, transform.position.z);
        _swayPointDown = new Vector3(transform.position.x, transform.position.y - _swayRadius, transform.position.z);

    }
    void Update()
    {
        if (_hurtCounter > 0)
        {
            _hurtCounter -= Time.deltaTime;
        }

        // Bats 128 or more units above the player are removed. Destroy takes effect at the end of
        // the frame, so the rest of Update still runs this time.
        if(transform.position.y-128f>=Player.instance.transform.position.y)
        {
            Destroy(gameObject);
        }

        if (enemyState == EnemyState.Dead)
        {
            if (!_setDeathKnockback)
            {
                if (Random.value < healthDropChance)
                {
                    Instantiate(healthPrefab, transform.position, Quaternion.identity); //spawn health item on enemy DEATH
                }
                _setDeathKnockback = true;
                // Knockback pushes straight away from the player's position at the moment of
                // death.
                _knockbackDirection = (transform.position - Player.instance.transform.position).normalized;
            }
            _animator.SetTrigger("Dead");
            // Called without checking _isKnockback, so the bat keeps drifting away from the player
            // at speed 20 for the whole death time, not just the knockback time.
            UpdateTimerKnockback();
            UpdateTimerDeath();
        }

        else if (enemyState == EnemyState.Hit)
        {
            // Hit is turned straight back into Idle, so the base Hurt accepts damage again;
            // _hurtCounter in Hurt is what spaces hits apart. This branch returns before any
            // movement, so the knockback motion starts on the next frame.
            enemyState = EnemyState.Idle;
            _isKnockback = true;
            _animator.SetTrigger("Hit");
            _knockbackDirection = (transform.position - Player.instance.transform.position).normalized;
            return;
        }
        else
        {

            _distanceFromPlayer = Vector3.Distance(Player.instance.transform.position, transform.position);
            _distanceFromTargetY = Vector3.Distance(_targetY, transform.position);

            // Knockback freezes all flipping and steering until UpdateTimerKnockback clears the
            // flag.
            if (_isKnockback)
            {
                UpdateTimerKnockback();
                return;
            }

            {
                // Negating scale x flips the sprite whenever the player crosses to the other side;
                // _isSpriteFlipped means the bat is to the right of the player.
                if (_isSpriteFlipped)
                {
                    if (transform.position.x < Player.instance.transform.position.x)
                    {
                        _isSpriteFlipped = false;
                        transform.localScale = new Vector3(transform.localScale.x * -1f, transform.localScale.y, transform.localScale.z);
                    }
                }
                if (!_isSpriteFlipped)
                {
                    if (transform.position.x > Player.instance.transform.position.x)
                    {
                        _isSpriteFlipped = true;
                        transform.localScale = new Vector3(transform.localScale.x * -1f, transform.localScale.y, transform.localScale.z);
                    }
                }

                // Retreat is set by touching the player and takes priority over cooldown, attack
                // and idle.
                if (_isRetreat)
                {
                    // The retreat target is picked once per retreat: 5 units left if flipped, 5
                    // right otherwise, at the height of the current bottom sway point.
                    if (!_setRetreatPoint)
                    {
                        if (_isSpriteFlipped)
                        {
                            _setRetreatPoint = true;
                            _retreatPoint = new Vector3(transform.position.x - 5, _swayPointDown.y, transform.position.z);
                        }
                        else
                        {
                            _setRetreatPoint = true;
                            _retreatPoint = new Vector3(transform.position.x + 5, _swayPointDown.y, transform.position.z);
                        }
                    }
                    _distanceFromRetreat = Vector3.Distance(transform.position, _retreatPoint);

                    if (_distanceFromRetreat < 0.5f)
                    {
                        // On arrival the sway band is re-centred so idle swaying resumes around
                        // the new position.
                        _isRetreat = false;
                        _setRetreatPoint = false;

                        _swayPointUp = new Vector3(transform.position.x, transform.position.y + _swayRadius, transform.position.z);
                        _swayPointDown = new Vector3(transform.position.x, transform.position.y - _swayRadius, transform.position.z);
                    }

                    else
                    {
                        transform.position = Vector3.MoveTowards(transform.position, _retreatPoint, _speedRetreat * Time.deltaTime);
                    }
                }
                else if (_isCooldown)
                {
                    // During cooldown the bat only counts time and holds still until the flag
                    // clears after 3 s.
                    UpdateTimerCooldown();
                }

                else if (_distanceAgroPlayer >= _distanceFromPlayer || _distanceFromTargetY <= 1f)
                {
                    isIdle = false;
                    _hasSeenPlayer = true;

                    // The bat closes in at 4 units/s the whole time, while spinning and while
                    // dashing.
                    transform.position = Vector3.MoveTowards(transform.position, Player.instance.transform.position, _speedAttack * Time.deltaTime);

                    if (!_isDash)
                    {
                        // The Spin trigger fires once because _isSpin stays true. After .5 s
                        // UpdateTimerSpin switches to the dash and fixes its direction.
                        if (!_isSpin)
                        {
                            _isSpin = true;
                            _animator.SetTrigger("Spin");
                        }
                        UpdateTimerSpin();
                    }
                    else
                    {
                        // The dash ends in cooldown once the bat passes x < -6 when flipped, or x
                        // > 4 otherwise; the dash step below still runs on that frame.
                        if ((_isSpriteFlipped && transform.position.x < -6f) || !_isSpriteFlipped && transform.position.x > 4f)
                        {
                            _isCooldown = true;
                            _isDash = false;
                            _isSpin = false;
                            _animator.SetBool("Dash", false);

                        }
                        // The dash moves 8 units/s in the fixed direction, on top of the 4 units/s
                        // chase above.
                        transform.position += _attackDirection * (_speedDash * Time.deltaTime);
                    }

                }

                else
                {
                    // Recalibration slides the bat vertically to the player's current height at
                    // speed 4 and returns early, skipping the sway. Once the bat is within .5,
                    // clearing _setIdleVelocity makes the next idle frame rebuild the sway band
                    // there.
                    if (_isCallibrateY)
                    {
                        _swayCallibratePoint = new Vector3(transform.position.x, Player.instance.transform.position.y, transform.position.z);

                        _distanceFromCallibration = Vector3.Distance(transform.position, _swayCallibratePoint);

                        if (_distanceFromCallibration < 0.5f)
                        {
                            _isCallibrateY = false;
                            _setIdleVelocity = false;
                        }
                        else
                        {
                            transform.position = Vector3.MoveTowards(transform.position, _swayCallibratePoint, _speedAttack * Time.deltaTime);
                        }
                        return;
                    }

                    if (!isIdle)
                    {
                        isIdle = true;
                    }
                    if (_isSpin)
                    {
                        _isSpin = false;
                    }
                    if (_isDash)
                    {
                        _isDash = false;
                    }

                    // On the first idle frame, any physics motion stops and a new sway band is
                    // centred on the current position.
                    if (!_setIdleVelocity)
                    {
                        _setIdleVelocity = true;
                        rigidbody.velocity = Vector3.zero;
                        rigidbody.angularVelocity = Vector3.zero;

                        _swayPointUp = new Vector3(transform.position.x, transform.position.y + _swayRadius, transform.position.z);
                        _swayPointDown = new Vector3(transform.position.x, transform.position.y - _swayRadius, transform.position.z);
                    }
                    else
                    {
                        // Distance from the top point, used to decide when to turn; it is measured
                        // before the points are realigned to the bat's x and z.
                        _swayPosition = Vector3.Distance(transform.position, _swayPointUp);

                        // Only the y values of the sway points are kept; their x and z follow the
                        // bat, so the band moves sideways with it.
                        _swayPointUp = new Vector3(transform.position.x, _swayPointUp.y, transform.position.z);
                        _swayPointDown = new Vector3(transform.position.x, _swayPointDown.y, transform.position.z);

                        _swayMiddleVertical = Vector3.Lerp(_swayPointUp, _swayPointDown, .5f);
                        _distanceFromOrigin = Vector3.Distance(transform.position, _swayMiddleVertical);

                        // Speed falls off away from the midpoint: 12 units/s at the centre and
                        // 12/6 = 2 units/s at 5 units out, so the bat slows near the ends of its
                        // swing.
                        _speedSwaying = 12f / (_distanceFromOrigin + 1f);
                        if (isSwayingUp)
                        {
                            // After the bat has attacked once, being 25 or more units from the
                            // player switches it to recalibration instead of swaying.
                            if (_hasSeenPlayer && _distanceFromPlayer >= 25)
                            {
                                _isCallibrateY = true;
                            }

                            else if (_swayPosition >= _swayRangeLess)
                            {
                                transform.position = Vector3.MoveTowards(transform.position, _swayPointUp, _speedSwaying * Time.deltaTime);
                            }

                            else
                            {
                                // Direction flips within .5 of the top point; MoveTowards stops at
                                // the point, so the bat reaches this threshold rather than passing
                                // it.
                                isSwayingUp = !isSwayingUp;
                            }
                        }

                        else
                        {
                            if (_hasSeenPlayer && _distanceFromPlayer >= 25)
                            {
                                _isCallibrateY = true;
                            }

                            else if (_swayPosition <= _swayRangeGreater)
                            {
                                transform.position = Vector3.MoveTowards(transform.position, _swayPointDown, _speedSwaying * Time.deltaTime);
                            }

                            else
                            {
                                isSwayingUp = !isSwayingUp;
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Called on each attack frame while not dashing. After .5 s it starts the dash aimed at where
    /// the player is at that moment, and resets its own timer so the next spin starts from zero.
    /// </summary>
    public void UpdateTimerSpin()
    {
        _timerSpin += Time.deltaTime;
        if (_timerSpin >= _timeDuringSpin)
        {
            _timerSpin = 0f;
            _isDash = true;

            _animator.SetBool("Dash", true);

            _attackDirection = (Player.instance.transform.position - transform.position).normalized;

        }
    }
    /// <summary>
    /// Counts up to 3 s, then clears _isCooldown so Update's attack and idle branches run again.
    /// </summary>
    public void UpdateTimerCooldown()
    {
        _timerCooldown += Time.deltaTime;
        if (_timerCooldown >= _timeDuringCooldown)
        {
            _timerCooldown = 0;
            _isCooldown = false;
        }
    }
    /// <summary>
    /// Each call moves the bat along _knockbackDirection at speed 20. The knockback ends after .015
    /// s, or earlier once the bat is outside the x range -6.5 to 4. The position step always
    /// happens before either check.
    /// </summary>
    public void UpdateTimerKnockback()
    {
        _timerKnockback += Time.deltaTime;
        transform.position += _knockbackDirection * (_speedKnockback* Time.deltaTime);
        if (_timerKnockback >= _timeDuringKnockback)
        {
            _timerKnockback = 0;
            _isKnockback = false;
        }
        else if(transform.position.x<-6.5f || transform.position.x > 4f)
        {
            _timerKnockback = 0;
            _isKnockback = false;
        }
    }
    /// <summary>
    /// Counts dead frames and destroys the bat after 1 s.
    /// </summary>
    public void UpdateTimerDeath()
    {
        _timerDeath += Time.deltaTime;
        if (_timerDeath >= _timeDuringDeath)
        {
            _timerDeath = 0f;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// While idle, touching terrain sends the sway away from it: terrain at or above the bat's y
    /// turns it downward, terrain below turns it upward.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (isIdle && col.transform.tag == "Terrain")
        {
            if (col.transform.position.y >=  transform.position.y)
            {
                isSwayingUp = false;
            }

            else
            {
                isSwayingUp = true;
            }
        }
    }
    /// <summary>
    /// The base call applies contact damage to the player first. Touching the player starts a
    /// retreat. A dash into terrain ends the dash, starts the cooldown and cancels any retreat.
    /// Reaching a boundary while retreating ends the retreat. Each ended retreat re-centres the
    /// sway band on the current position.
    /// </summary>
    protected override void OnCollisionEnter(Collision col)
    {
        base.OnCollisionEnter(col);
        if (!_isRetreat && col.gameObject.name == "Player")
        {
            // _isDash is left set; the retreat branch in Update comes before the attack branch, so
            // the dash does not move the bat while it retreats.
            _isRetreat = true;
            _animator.SetTrigger("Attack");
            _animator.SetBool("Dash", false);
        }

        else if (_isDash && col.transform.tag == "Terrain")
        {
            _isDash = false;
            _isSpin = false;
            _isCooldown = true;
            _animator.SetBool("Dash", false);

            if (_isRetreat)
            {
                _isRetreat = false;
                _setRetreatPoint = false;

                _swayPointUp = new Vector3(transform.position.x, transform.position.y + _swayRadius, transform.position.z);
                _swayPointDown = new Vector3(transform.position.x, transform.position.y - _swayRadius, transform.position.z);
            }
        }

        else if (_isRetreat && col.transform.tag == "Boundary")
        {
            _isRetreat = false;
            _setRetreatPoint = false;

            _swayPointUp = new Vector3(transform.position.x, transform.position.y + _swayRadius, transform.position.z);
            _swayPointDown = new Vector3(transform.position.x, transform.position.y - _swayRadius, transform.position.z);
        }
    }

    /// <summary>
    /// Hits arriving within .33 s of the last call are ignored. The timer is reset even when the
    /// base Hurt rejects the hit for being Dead or Hit.
    /// </summary>
    public override void Hurt(float damage)
    {
		if(_hurtCounter > 0){
			return;
		}

		base.Hurt(damage);

		_hurtCounter = 0.33f;
    }

    /// <summary>
    /// Adds a death particle to the base state change when the state becomes Dead.
    /// </summary>
    public override void SetEnemyState(EnemyState state)
    {
        base.SetEnemyState(state);

        if (state == EnemyState.Dead)
        {
            //spawn black cloud underneath
            Vector3 blackPos = new Vector3(transform.position.x, transform.position.y - 2.5f, transform.position.z);
            Object black = Instantiate(particleDeath, blackPos, transform.rotation);
            // The particle object is created unparented, so it outlives the bat (destroyed 1 s
            // later) and is removed on its own after 10 s.
            Destroy(black, 10f);
        }
    }
}
