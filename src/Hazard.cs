/*
 * Makes an object hurt the player on entry, and can optionally make its child sprites flicker or
 * scatter them randomly. Awake caches every child SpriteRenderer, which both the scattering and
 * the flicker in Update use.
 */
using UnityEngine;

public class Hazard : MonoBehaviour {
	public float damage = 0.5f;
	public bool flicker;
	public bool randomizeChildren;

	private SpriteRenderer[] _spriteRenderers;
	private float _flickerCounter = 0;
	private Color _flickerColor = new Color(1f, 0.9f, 0.9f);
	private bool _isTint;

	void Awake() {
		_spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		if (randomizeChildren) {
			// The bounds start at 0, so the local origin always lies inside the range the children
			// are spread over.
			float lowest = 0;
			float highest = 0;
			float back = 0;
			float frontest = 0;
			foreach (SpriteRenderer renderer in _spriteRenderers) {
				if (renderer.transform.localPosition.x < lowest) {
					lowest = renderer.transform.localPosition.x;
				}
				else if (renderer.transform.localPosition.x > highest) {
					highest = renderer.transform.localPosition.x;
				}
				if (renderer.transform.localPosition.z < back) {
					back = renderer.transform.localPosition.z;
				}
				else if (renderer.transform.localPosition.z > frontest) {
					frontest = renderer.transform.localPosition.z;
				}
			}
			foreach (SpriteRenderer renderer in _spriteRenderers) {
				Vector3 position = renderer.transform.localPosition;
				// Each child gets a new random x and z within those bounds; its y is kept.
				position.x = Random.Range (lowest, highest);
				position.z = Random.Range (back, frontest);
				renderer.transform.localPosition = position;
				if (Random.value > 0.5f) {
					transform.localScale.Scale (Vector3.left);
				}
			}
		}
	}
	void OnTriggerEnter(Collider col) {
		// Matches the player by object name rather than by tag.
		if (col.name == "Player") {
			Player.instance.Hurt(damage);
		}
	}

	void Update() {
		if (flicker && _spriteRenderers.Length > 0) {
			_flickerCounter += Time.deltaTime;
			// Every 0.1 s all sprites swap between white and a pale red tint, giving a
			// five-swaps-per-second flash.
			if (_flickerCounter > 0.1f) {
				for (int i = 0; i < _spriteRenderers.Length; i++) {
					if (_isTint) {
						_spriteRenderers [i].color = Color.white;
					} else {
						_spriteRenderers [i].color = _flickerColor;
					}
				}
				_isTint = !_isTint;
				_flickerCounter = 0;
			}
		}
	}
}
