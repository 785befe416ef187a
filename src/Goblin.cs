/*
 * Drives an enemy that climbs upward toward the player and speeds up once alerted. Update moves it
 * and removes it based on its height relative to the player. Hit applies damage behind a short
 * window that also pauses movement, since both use _hitTimer. Any hit that leaves it alive, and
 * its death, may each drop a bone at the player's depth.
 */
using UnityEngine;

public class Goblin : MonoBehaviour {

	public bool alerted;

	public float speed = 1.5f;
	public float alertSpeed = 3f;
	public float hitTime = 0.5f;
	public float health = 8f;

	public Transform bone;
	public Transform emptyBone;
	public float boneChance = 0.5f;
	public float emptyBoneChance = 0.5f;

	public bool hitTrigger;

	private float _hitTimer;
	private float _deathTimer = 1f;
	private Animator _anim;

	private bool _lastAlerted;

	void Start () {
		_anim = GetComponentInChildren<Animator>();
	}
	
	void Update () {
		if (hitTrigger) {
			Hit (1);
			hitTrigger = false;
		}
		if (Player.instance.transform.position.y - 9 < transform.position.y && health > 0) {
			_anim.SetBool ("OnScreen", true);
			if (!alerted) {
				if (Player.instance.transform.position.y - 4f < transform.position.y) {
					alerted = true;
				}
			}
			if (_hitTimer <= 0) {
				if (!alerted) {
					transform.position += Vector3.up * Time.deltaTime * speed;
				}
				else {
					transform.position += Vector3.up * Time.deltaTime * alertSpeed;
				}
			}
			else {
				_hitTimer -= Time.deltaTime;
			}
			_anim.SetBool("Alerted", alerted);
			// A change in alert state restarts the hit timer, so the goblin pauses for hitTime
			// before charging.
			if (_lastAlerted != alerted){
				_hitTimer = hitTime;
				_lastAlerted = alerted;
			}
		}
			
		_lastAlerted = alerted;
		// Once it is more than 6 units above the player it is removed, dead or alive.
		if (Player.instance.transform.position.y + 6f < transform.position.y) {
			Destroy (gameObject);
		}
	}

	public void Hit(float damage) {
		alerted = true;
		// Damage lands at most once per hitTime; with the defaults, 8 hits of 1 damage take at
		// least 3.5 s of contact.
		if (_hitTimer <= 0 && health > 0) {
			_hitTimer = hitTime;
			health -= damage;
			if (health > 0) {
				_anim.SetTrigger("Hit");
				if (Random.value <= boneChance) {
					Vector3 bonePos = transform.position;
					bonePos.z = Player.instance.transform.position.z;
					Instantiate(bone, bonePos, Quaternion.identity);
				}
			}
			else {
				_anim.SetTrigger("Death");
				if (Random.value <= emptyBoneChance) {
					Vector3 bonePos = transform.position;
					bonePos.z = Player.instance.transform.position.z;
					Instantiate (emptyBone, bonePos, Quaternion.identity);
				}
				AchievementService.instance.UnlockAchievement ("YOUR_ACHIEVEMENT_ID");
			}
		}
		// The death countdown only advances on further Hit calls made after health reaches zero.
		if (health <= 0) {
			_deathTimer -= Time.deltaTime;
			if (_deathTimer <= 0) {
				Destroy (gameObject);
			}
		}
	}

	public void OnTriggerStay(Collider col) {
		if (health > 0) {
			if (col.tag == "Bullet") {
				Hit(Player.instance.weapon.damage);
				Projectile p = col.GetComponent<Projectile>();
				if (p) {
					p.Die ();
				}
			}
			if (col.tag == "Player") {
				Player.instance.Hurt (0.5f);
			}
		}
	}
}
