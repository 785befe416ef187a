/*
 * Turns on every direct child when it starts, including in the editor because of
 * ExecuteInEditMode.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class JoystickManager : MonoBehaviour {

	public bool forceOn;
	private bool _lastForceOn;

	void Start() {
		SetChildrenActive (true);
	}

	private void SetChildrenActive(bool active) {
		foreach (Transform item in transform) {
			item.gameObject.SetActive (active);
		}
	}
}
