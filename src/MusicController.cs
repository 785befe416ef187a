/*
 * Keeps one music object alive across scene loads. A newer object with forceInstance replaces the
 * old one; any other duplicate removes itself.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

	public static MusicController instance;

	public bool forceInstance;

	void Awake() {
		if (instance == null || forceInstance) {
			if (instance) {
				Destroy (instance.gameObject);
			}
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}
}
