/*
 * Makes a light pulse: intensity rises at 2 per second from 0 to 4, then falls at 1 per second.
 * Direction flips only at those bounds.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour {

	private Light _light;
	private float _lightMod = 2f;

	void Start () {
		_light = GetComponent<Light>();
	}

	void Update () {
		if (_light.intensity <= 0) {
			_lightMod = 2f;
		}
		else if (_light.intensity >= 4) {
			_lightMod = -1;
		}
		_light.intensity += Time.deltaTime * _lightMod;
	}
}
