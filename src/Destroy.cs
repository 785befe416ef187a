/*
 * Removes its own game object 2.5 seconds after Start.
 */
using UnityEngine;

public class Destroy: MonoBehaviour
{
	private void Start()
	{
		Destroy(gameObject, 2.5f);
	}
}
