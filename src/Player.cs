/*
 * Drives the player each physics step. It reads both sticks from InputManager, moves the parent
 * container up or down the rope, and moves the player inside it horizontally and under gravity. It
 * then turns the sprite or fires through Weapon and clamps the final position against the previous
 * one. Hurt, AddHealth and IncreaseMaxHealth change health. When health reaches zero, Die sets
 * isDead and FixedUpdate switches to a timed sink before the Death scene loads.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	/// <summary>
	/// Each Awake overwrites instance; Projectile and Shooter read the player through it.
	/// </summary>
	public static Player instance = null;
	public Facing direction;
	public float hSpeed = 10f;
	public float vSpeedUp = 10f;
	public float vSpeedDown = 10f;
	public float vLimit = 7f;
	public float knockback = 100f;
	public float shotTime = .25f;
	public ParticleSystem shotParticles;
	public GameObject playerContainer;
	public MainCamera cam;
	public TriggerWithTag bottom;
	public TriggerWithTag top;
	public TriggerWithTag left;
	public TriggerWithTag right;
	public float gravity = 1f;
	/// <summary>
	/// Local rest height of the player inside the container, taken at Start; gravity and landing
	/// both work toward it.
	/// </summary>
	public float _startY;
	public Weapon weapon;
	public Vector3 momentum;
	public float health = 3;
	public float maxHealth = 3;
	public Animator anim;
	public float deathTimer = .75f;
	public InputManager input;
	public bool isDead;

	/// <summary>
	/// Static, so the value outlives the player object.
	/// </summary>
	public static float feetTraveled;
	private bool _lastGrounded;
	private Anchor _anchor;
	private float _lastHMove;
	private float _climbDownDelay;
	private Vector3 _lastPos;
	private bool _groundedStationary;
	/// <summary>
	/// Seconds of invulnerability left; Hurt adds 1 and FixedUpdate counts down, and hits are
	/// ignored while it is positive.
	/// </summary>
	private float _invuln;

	void Awake() {
		instance = this;
	}

	void Start () {
		// Initialization
		_anchor = FindObjectOfType<Anchor>();
		direction = Facing.Right;
		cam = FindObjectOfType<MainCamera>();
		// The player must have a parent transform, since climbing moves that parent rather than
		// the player.
		playerContainer = transform.parent.gameObject;
		_startY = transform.localPosition.y;
		if (!weapon) {
			weapon = GetComponentInChildren<Weapon>();
		}
		anim = GetComponentInChildren<Animator>();
		input = FindObjectOfType<InputManager>();
		_lastPos = transform.position;
	}

	void FixedUpdate () {
		if (_invuln > 0) {
			_invuln -= Time.deltaTime;
		}

		// Check if grounded and stationary
		if (momentum.x == 0 && bottom.collision) {
			_groundedStationary = true;
		}
		else {
			_groundedStationary = false;
		}

		if (!isDead) {

			// Calculate feet traveled for scoring
			feetTraveled = (-transform.position.y / 2) + 4;

			anim.SetBool("Grounded", _lastGrounded);

		#region MOMENTUM CLAMPING
			// Clamp max momentum
			if (Mathf.Abs(momentum.x) > Constants.maxXVelocity) {
				// Rescales momentum.x to exactly maxXVelocity while keeping its sign.
				momentum.x *= Constants.maxXVelocity / Mathf.Abs(momentum.x);
				Debug.Log("Stopping x momentum");
			}

			// Don't keep momentum against a surface
			if (top.collision) {
				momentum.y = Mathf.Min(momentum.y, 0);
			}

			if (bottom.collision) {
				momentum.y = Mathf.Max(momentum.y, 0);
			}
		#endregion
			
		#region INPUT

			float hInput = input.leftStick.hAxis;
			float vInput = input.leftStick.vAxis;
			Vector3 originalPosition = transform.position;

			// Climbing
			if (vInput > 0 && !top.collision) { // On rope

				// Check for low ceiling
				if (playerContainer.transform.position.y - Camera.main.transform.position.y < vLimit) {
					float climbDelta = vInput * vSpeedUp;
					playerContainer.transform.position += new Vector3(0, climbDelta, 0);
				}

				// Stop camera from updating
				cam.needsUpdate = false;
			}

			else if (vInput < 0 && !bottom.collision) { // Rappelling down

				// vInput is negative here, so this lowers the container.
				playerContainer.transform.position += new Vector3(0, vInput * vSpeedDown, 0);
				cam.needsUpdate = true;
			}
			

			anim.SetFloat("VMove", vInput);
			anim.SetBool("Shooting", weapon.isShooting);

			// The player must be on the ground, touching neither wall and not pushing down.
			if (bottom.collision && !left.collision && !right.collision && vInput >= 0) { // Set rope origin only on the ground
				cam.needsUpdate = true;
				// Moves the container so the player sits at its rest height in it, and puts the player
				// back, so the rope origin follows the landing spot without the player jumping.
				if (transform.localPosition.y != _startY) { // Ew gross
					Vector3 tempPos = transform.position;
					playerContainer.transform.position = transform.position - new Vector3(0, _startY, 0);
					transform.position = tempPos;
				}
			}
		

			// Horizontal movement
			if (hInput == 0) {
				if (!_groundedStationary) {
					// With no input, momentum carries over, scaled by .7 on the ground or .95 in
					// the air, and is then re-read from the real displacement. In the air it
					// decays 1, .95, .9025 per step.
					transform.position += new Vector3(momentum.x * (_lastGrounded ? .7f : .95f), 0, 0);
				}
				momentum.x = transform.position.x - originalPosition.x;
			}
			else {
				_groundedStationary = false;
				// Speed is halved while climbing and set to a quarter on the ground. On the ground
				// the lerp factor 1 takes the target at once, while in the air .1 eases toward it.
				float speed = vInput <= 0 ? hSpeed : hSpeed / 2;
				if (_lastGrounded) {
					speed = hSpeed * .25f;
				}

				momentum.x = Mathf.Lerp(momentum.x, speed * hInput, _lastGrounded ? 1f : .1f);
				transform.position += new Vector3(momentum.x, 0, 0);
				momentum.x = transform.position.x - originalPosition.x;
			}

			if (hInput == 0 && _lastHMove != 0) {
				hInput = 0;
			}

			anim.SetFloat("HMove", hInput);
			_lastHMove = hInput;
			#endregion


		#region SHOOTING
			bool shooting = false;
			ShotDirection direction = ShotDirection.Right;
			// On the ground the left stick only turns the sprite when not already shooting; the
			// right stick both turns and fires. Facing flips the animator's x scale.
			if (input.rightStick.right || (_lastGrounded && input.leftStick.right && !weapon.isShooting)) {
				if (this.direction != Facing.Right) {
					this.direction = Facing.Right;
					anim.transform.localScale = new Vector3(1, anim.transform.localScale.y, anim.transform.localScale.z);
				}

				if (input.rightStick.right) {
					shooting = true;
					direction = ShotDirection.Right;
				}
			}
			else if (input.rightStick.left || (_lastGrounded && input.leftStick.left && !weapon.isShooting)) {
				if (this.direction != Facing.Left) {
					this.direction = Facing.Left;
					anim.transform.localScale = new Vector3(-1, anim.transform.localScale.y, anim.transform.localScale.z);
				}

				if (input.rightStick.left) {
					shooting = true;
					direction = ShotDirection.Left;
				}
			}
			else if (input.rightStick.up) { // Shoot up
				shooting = true;
				direction = ShotDirection.Up;
			}
			else if (input.rightStick.down && !bottom.collision) { // Shoot down
				shooting = true;
				direction = ShotDirection.Down;
			}

			// Apply shooting
			if (shooting) {
				weapon.Shoot(direction);
				// Any shot sets the ClimbDelay animator flag for one second.
				_climbDownDelay = 1;
			}
		#endregion

			// Climb delay
			if (_climbDownDelay > 0) {
				_climbDownDelay -= Time.deltaTime;
				anim.SetBool("ClimbDelay", true);
			}
			else {
				anim.SetBool("ClimbDelay", false);
			}
		
			// Gravity
			if (transform.localPosition.y > _startY || momentum.y > 0) {
				momentum.y -= gravity * Time.deltaTime;
			}
			else if (transform.localPosition.y < _startY) {
				transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, _startY, transform.localPosition.z), .1f);
				momentum.y = 0;
			}
			transform.position += new Vector3(0, momentum.y, 0);
			
			// Physics velocity is cleared because all movement goes through the transform.
			rigidbody.velocity = Vector3.zero;

			// Center on spawn-pyramid when in air
			if (!bottom.collision) {
				// In the air, x eases 10% per step toward the Anchor's x.
				transform.position = Vector3.Lerp(transform.position, new Vector3(_anchor.transform.position.x, transform.position.y, transform.position.z), .1f);
			}

			// Check bottom contact
			if (_lastGrounded != bottom.collision) {
				_lastGrounded = bottom.collision;
				if (bottom.collision) {
					anim.SetTrigger("Land");
				}
			}

			// Test/check death
			if (health <= 0) {
				health = 0;
				Die();
			}
		}
		else { // Player disabled/dying
			// After deathTimer passes 0 the body sinks at 5 units per second; 3 seconds later the
			// Death scene loads.
			deathTimer -= Time.deltaTime;
			if (deathTimer <= 0) {
				transform.position += new Vector3(0, -Time.deltaTime * 5, 0);
			}
			if (deathTimer <= -3) {
				Application.LoadLevel("Death");
			}
		}


		// Position failsafe (white flash bug fix)
		if (Vector3.Distance(transform.position, _lastPos) > 3f) {
			transform.position = _lastPos;
		}

		// Pin on platform edge
		if (!bottom.collision) {
			// In the air, sideways movement into a wall touched on only that side is cancelled.
			if (((transform.position.x > _lastPos.x) && right.collision && !left.collision) || ((transform.position.x < _lastPos.x) && left.collision && !right.collision)) {
				transform.position = new Vector3(_lastPos.x, transform.position.y, transform.position.z);
			}
		}

		// Stage horizontal bounds
		if (transform.position.x < -5) {
			transform.position += new Vector3(-5 - transform.position.x, 0, 0);
			momentum.x = 0;
		}
		if (transform.position.x > 5) {
			transform.position -= new Vector3(transform.position.x - 5, 0, 0);
			momentum.x = 0;
		}

		// Kept for the failsafe and edge pinning in the next step.
		_lastPos = transform.position;
	}

	public void Hurt(float damage) {
		if (_invuln <= 0) {
			// Damage is truncated to halves: 1.3 becomes 1.0 and 0.4 becomes 0.
			int damageInHalves = (int)(damage * 2);
			float damageUsed = damageInHalves / 2f;
			health -= damageUsed;
			anim.SetTrigger("Hit");
			_invuln++;
		}
	}

	/// <summary>
	/// Health is capped at maxHealth.
	/// </summary>
	public void AddHealth(float h) {
		health += h;
		if (health > maxHealth) {
			health = maxHealth;
		}
	}

	/// <summary>
	/// maxHealth tops out at 5; health gains 1 within the new cap.
	/// </summary>
	public void IncreaseMaxHealth() {
		maxHealth++;
		if (maxHealth > 5) {
			maxHealth = 5;
		}
		health++;
		if (health > maxHealth) {
			health = maxHealth;
		}
	}

	public void Die() {
		anim.SetTrigger("Die");
		anim.SetBool("IsDead", true);
		isDead = true;
		FindObjectOfType<RopeRenderer>().SetPoints(11);
		GameObject.FindGameObjectWithTag("Fray").renderer.enabled = true;
	}
}
