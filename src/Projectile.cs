/*
 * A pooled projectile. ProjectileManager calls Fire to reset and activate it, and Update moves it
 * along its direction, re-aiming at the player each frame when an enemy shot is homing. It
 * deactivates when its lifespan ends or when a player shot is 8 units below the player's
 * container. Die hides the collider and renderer and shows deathObject, and after _deathTime
 * seconds deactivation frees it for reuse by the pool.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
	public Renderer projectileRenderer;
	public GameObject deathObject;

	public ProjectileStats _stats;
	protected Vector3 _direction;
	protected float _lifeSpanCounter;

	protected bool _dying;
	protected float _deathCounter;
	protected float _deathTime = 1f; // in seconds

	/// <summary>
	/// Awake runs once per instance, so new pool entries start inactive and Fire's reactivation is
	/// not undone.
	/// </summary>
	void Awake() {
		gameObject.SetActive(false);
	}

	void Update() {
		// Check for dying projectile
		if (_dying) {
			_deathCounter += Time.deltaTime;
			if (_deathCounter >= _deathTime) {
				// Actually destroy projectile
				gameObject.SetActive(false);
			}
		}
		else { // Main loop
		// Homing if any
			if (_stats.homing && _stats.team == Team.Enemy) {
				if (Player.instance) {
					_direction = (Player.instance.transform.position - transform.position).normalized;
				}
				transform.rotation = Quaternion.FromToRotation(Vector3.right, _direction);
			}
			transform.position += _direction * _stats.speed * Time.deltaTime;
		
		// Increment lifespan timer
			if (_lifeSpanCounter < _stats.lifeSpan) {
				_lifeSpanCounter += Time.deltaTime;
			}
			else {
				// End
				gameObject.SetActive(false);
			}

		// Clean up if past player (quick fix)
			if (_stats.team == Team.Player && transform.position.y + 8 < Player.instance.transform.parent.position.y) {
				// End
				gameObject.SetActive(false);
			}
		}
	}

	public void Fire(ProjectileStats stats, Vector3 origin, Vector3 direction) {
		transform.position = origin;
		_stats = stats;
		_direction = direction;
		// Reset lifespan timer
		_lifeSpanCounter = 0;
		_dying = false;

		Quaternion newRotation = Quaternion.FromToRotation(Vector3.right, direction);
		// A 180° turn about y, possible for a direction opposite Vector3.right, is replaced by the
		// same turn about z so the rotation stays in the x–y plane.
		if (newRotation.eulerAngles.y == 180) {
			newRotation = Quaternion.Euler(new Vector3(0,0,180));
		}

		// Enable collider and renderer
		collider.enabled = true;
		transform.rotation = newRotation;
		if (projectileRenderer) {
			projectileRenderer.enabled = true;
		}
		if (deathObject) {
			deathObject.SetActive(false);
		}
	
		gameObject.SetActive(true);
	}

	public void Die() {
		_deathCounter = 0;
		_dying = true;
	
		collider.enabled = false;
		if (projectileRenderer) {
			projectileRenderer.enabled = false;
		}
		if (deathObject) {
			deathObject.SetActive(true);
		}
	}

	void OnTriggerEnter(Collider collider) {
		if (_dying) {
			return;
		}
		if (gameObject.activeInHierarchy) {
			if (_stats.team == Team.Enemy && collider.gameObject.name == "Player") {
				Player.instance.Hurt(_stats.damage);
				Die();
			}
		}
		// Hits on bullets, terrain or boundaries are ignored during the first 0.1 seconds of life.
		if (_lifeSpanCounter > .1f) {
			if (collider.tag == "Bullet" || collider.tag == "Terrain" || collider.tag == "Boundary") {
				Die();
			}
		}
	}
}
