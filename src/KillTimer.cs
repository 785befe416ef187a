/*
 * Removes its object once time seconds have counted down.
 */
using UnityEngine;

public class KillTimer : MonoBehaviour {

	public float time = 1;

	void Update() {
		time -= Time.deltaTime;
		if (time <= 0) {
			Destroy (gameObject);
		}
	}
}
