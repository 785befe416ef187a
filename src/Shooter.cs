/*
 * Controls enemy firing. While idle it adds time to fireCounter and starts a burst once that
 * passes fireTime with the player within range. During a burst it fires through ProjectileManager
 * every burstDelay seconds until bursts shots are out. It aims along the inspector direction, at
 * the player when shootPlayer is set (held during a burst if lockBurstsToPlayer), or in a rotating
 * spray.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {
	public float range = 8;
	public float fireTime = 2;
	public float fireCounter;
	public ProjectileStats slimeballStats = new ProjectileStats();
	public bool shootPlayer;
	public bool sprayAndPray;
	public Vector3 direction;
	private Vector3 _sprayDirection;
	public bool lockBurstsToPlayer = true;
	public bool burstsInProgress;
	public int bursts = 1;
	public AudioSource audioSource;
	public AudioClip shootSound;
	public float burstDelay;
	private float _burstCounter;
	private int _shotsFired;
	private int _sprayAngle;
	private Slime _slime;

	// Use this for initialization
	virtual protected void Start () {
		if (!audioSource) {
			audioSource = GetComponent<AudioSource>();
			if (!audioSource) {
				audioSource = GetComponentInParent<AudioSource>();
			}
		}
		slimeballStats.team = Team.Enemy;
		direction.Normalize(); // Forward
	}
	
	// Update is called once per frame
	virtual protected void Update () {
		// Update projectile end
		if (shootPlayer) {
			if (!lockBurstsToPlayer || !burstsInProgress) {
				// Player.instance must exist whenever this runs.
				direction = (Player.instance.transform.position - transform.position).normalized;
			}
		}

		// Fire
		if (!burstsInProgress) { // Waiting
			float dist = Vector3.Distance(Player.instance.transform.position, transform.position);

			fireCounter += Time.deltaTime;
			if (fireCounter > fireTime && dist < range) {
				fireCounter = 0;
				_shotsFired = 0;
				_burstCounter = 0;
				burstsInProgress = true;
			}
		}
		else { // Shooting
			_burstCounter += Time.deltaTime;
			if (_burstCounter > burstDelay) {
				if (audioSource && shootSound) {
					audioSource.PlayOneShot(shootSound);
				}
				if (sprayAndPray) {
					// The angle steps by 360/bursts degrees per shot, so one burst circles once.
					// With bursts 4 it goes 90, 180, 270, 0; integer division makes bursts 7 step
					// 51°.
					_sprayAngle = (_sprayAngle + (360 / bursts)) % 360;
					_sprayDirection = new Vector3(Mathf.Sin(_sprayAngle * Mathf.Deg2Rad), Mathf.Cos(_sprayAngle * Mathf.Deg2Rad), 0);
					// Scaling by lossyScale lets a negatively scaled shooter mirror the spray.
					_sprayDirection.Scale(transform.lossyScale);
					_sprayDirection.Normalize();
					ProjectileManager.instance.FireProjectile(slimeballStats, transform.position, _sprayDirection);
				}
				else {
					Vector3 scaledDirection = direction;
					// Aim at the player is already in world space; only an inspector direction is mirrored.
					if (!shootPlayer) scaledDirection.Scale(transform.lossyScale);
					scaledDirection.Normalize();
					ProjectileManager.instance.FireProjectile(slimeballStats, transform.position, scaledDirection);
				}
				_shotsFired++;
				_burstCounter = 0;
			}

			// Clean up
			if (_shotsFired >= bursts) {
				burstsInProgress = false;
			}
		}
	}
}
