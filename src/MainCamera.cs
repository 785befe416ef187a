/*
 * Follows the player's parent downward with x pinned at 0, and adds a decaying random shake on
 * top. Each LateUpdate first restores the unshaken position, so shake offsets never build up.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {

	public Transform player;
	public Vector3 offset;
	public bool needsUpdate;
	public bool shakeTrigger;
	public bool shaking;

	public float shakeFactor = 1f;
	public float shakeTime = 1f;
	private float _shakeTimer;
	private Vector3 _defaultShakePos;
	private Vector3 _shakeDelta;
	
	// Use this for initialization
	void Start () {
		player = FindObjectOfType<Player>().transform.parent;
		offset = transform.position - player.position;
		_defaultShakePos = transform.position;
	}

	void LateUpdate () {
		transform.position = _defaultShakePos;
		if (needsUpdate) {
			// The camera only follows when the target is at or below its current height, plus 0.1.
			if (player.position.y + offset.y <= transform.position.y + 0.1f) {
				transform.position = player.position + offset;
				transform.position -= new Vector3(transform.position.x, 0f, 0);
				Vector3 position = player.position + offset;
				position.x = 0;
				transform.position = Vector3.Lerp (transform.position, position, 0.05f);
			}
		}
		_defaultShakePos = transform.position;
		if (shakeTrigger) {
			Shake (shakeFactor, shakeTime);
		}
		if (shaking) {
			_shakeTimer += Time.deltaTime;
			if (_shakeTimer >= shakeTime) {
				shaking = false;
				_shakeTimer = 0;
			}
			else {
				// Progress runs 0 to 1 over shakeTime, steadily pulling the offset toward zero, its
				// rest.
				float currentShakeFactor = _shakeTimer / shakeTime;
				_shakeDelta = Vector3.Lerp(_shakeDelta, Vector3.zero, currentShakeFactor);
				transform.position += _shakeDelta;
			}
		}
	}

	public void Shake(float factor = 1f, float time = 1f) {
		// The offset is drawn from the current shakeFactor before the new factor is stored, so the
		// factor passed in affects the next shake.
		_shakeDelta = Vector3.up * Random.Range(-shakeFactor, shakeFactor) + Vector3.left * Random.Range (-shakeFactor, shakeFactor);
		_shakeTimer = 0f;
		shaking = true;
		shakeTrigger = false;
		shakeTime = time;
		shakeFactor = factor;
	}
}
