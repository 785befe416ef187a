/*
 * Tilts the parent around z by the horizontal gap to a times mod while the player's bottom has no
 * collision, and levels it otherwise.
 */
using UnityEngine;

public class CorgiSprites : MonoBehaviour
{	
	public Transform a;
	public float mod = 15;

	private void Start()
	{
		if(!a)
			a = FindObjectOfType<Anchor>().transform;
	}
	
	private void Update()
	{
		if(!Player.instance.bottom.collision)
			transform.parent.localRotation = Quaternion.Euler(0, 0, (a.position.x - transform.position.x) * mod);
		else
			transform.parent.localRotation = Quaternion.identity;
	}
}
