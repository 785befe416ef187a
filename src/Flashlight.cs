/*
 * Runs after the anchors have moved each frame: the light sits at positionAnchor plus offset and
 * aims at aimAnchor plus offset, with both z values fixed from Start.
 */
using UnityEngine;

public class Flashlight : MonoBehaviour {
	public Transform positionAnchor;
	public Transform aimAnchor;
	public Vector3 offset;
	private float _origZ1;
	private float _origZ2;
	public void Start(){
		_origZ1 = positionAnchor.position.z + offset.z;
		_origZ2 = aimAnchor.position.z + offset.z;
	}
	public void LateUpdate(){
		var position = positionAnchor.position + offset;
		position.z = _origZ1;
		// x is pushed 5% away from the world origin, so x 10 becomes 10.5.
		position.x *= 1.05f;
		transform.position = position;
		var aim = aimAnchor.position + offset;
		aim.z = _origZ2;
		aim.x *= 1.05f;
		transform.LookAt(aim);
	}
}
