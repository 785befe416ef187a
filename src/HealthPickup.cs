/*
 * Spawns a pickup that pops up with a random push and spin, and on touching the player either
 * heals one point or raises max health. After collection its collider is disabled so it cannot
 * trigger twice. The object then lives one more second, which lets the sound started on its
 * AudioSource play.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour {

	public GameObject[] destroyOnPickup;
	public bool maxHealth;

	private bool _collected;
	private float _collectTimer = 1f;

	void Start() {
		rigidbody.AddForce(Random.Range(-250, 250), Random.Range(250, 500), 0);
		rigidbody.AddTorque(0, 0, Random.Range(-500, 500));
	}

	void Update () {
		if (_collected) {

			if (_collectTimer > 0) {
				_collectTimer -= Time.deltaTime;
			}
			else {
				Destroy(gameObject);
			}
		}
	}

	public void OnTriggerEnter(Collider other) {
		if (!_collected) {
			if (other.tag == "Player") {
				if (!maxHealth) {
					FindObjectOfType<Player>().AddHealth (1f);
				}
				else {
					FindObjectOfType<Player>().IncreaseMaxHealth ();
				}
				GetComponent<AudioSource>().Play ();
				_collected = true;
				collider.enabled = false;
				foreach (GameObject go in destroyOnPickup) {
					Destroy (go);
				}
			}
		}
	}
}
