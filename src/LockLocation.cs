/*
 * Pins the chosen world axes to where the object stood at Start, leaving the other axes free.
 */
using UnityEngine;

public class LockLocation : MonoBehaviour {

	public bool x;
	public bool y;
	public bool z;

	private Vector3 _start;

	void Start () {
		_start = transform.position;
	}

	void Update () {
		Vector3 position = transform.position;
		if (x) {
			position.x = _start.x;
		}
		if (y) {
			position.y = _start.y;
		}
		if (z) {
			position.z = _start.z;
		}
		// Writing back every frame undoes any movement on the locked axes made elsewhere.
		transform.position = position;
	}
}
