/*
 * Destroys its object after half a second, pushing it along its local down meanwhile.
 */
using UnityEngine;

public class ProjectileDestroy : MonoBehaviour {
	void Start() {
		Destroy(gameObject, .5f);
	}

	void FixedUpdate() {
		rigidbody.AddRelativeForce(Vector3.down * 100);
	}
}
