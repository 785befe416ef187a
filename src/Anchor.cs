/*
 * Updates the sibling RopePoint's position on every physics step.
 */
using UnityEngine;

public class Anchor : MonoBehaviour 
{
	private RopePoint _rope;

	public void Start()
	{
		_rope = GetComponent<RopePoint>();
	}

	public void FixedUpdate()
	{
		_rope.UpdatePosition();
	}
}
