/*
 * Keeps a JoystickButton enabled for half a second after start, then turns it off, and tracks
 * whether the pointer is over this object.
 */
using UnityEngine;

public class MultitouchButton : MonoBehaviour {

	public bool mouseOver;

	private JoystickButton stick;
	private float _setupTimer = 0.5f;

	public void Start () {
		stick = GetComponent<JoystickButton>();
	}
	
	public void Update () {
		if (stick.enabled) {
			_setupTimer -= Time.deltaTime;
			if (_setupTimer <= 0) {
				stick.enabled = false;
			}
		}
	}

	public void OnMouseOver() {
		mouseOver = true;
	}

	public void OnMouseExit() {
		mouseOver = false;
	}
}
