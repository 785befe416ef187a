/*
 * Zeroes the container's rigidbody velocity every frame, so only scripted moves shift it.
 */
using UnityEngine;

public class PlayerContainer : MonoBehaviour {
	void Update() {
		this.rigidbody.velocity = Vector3.zero;
	}
}
