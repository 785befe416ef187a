/*
 * Moves itself to z 0. Spawn then puts a Chest prefab at that spot under the same parent and
 * removes the marker.
 */
using UnityEngine;

public class ChestSpawn : MonoBehaviour
{
	public Chest prefab;
	void Awake () 
	{
		Vector3 pos = transform.position;
		pos.z = 0f;
		transform.position = pos;
	}
	
	public void Spawn() 
	{
		Chest c = Instantiate(prefab, transform.position, prefab.transform.rotation) as Chest;
		c.transform.parent = transform.parent; // move to self's container
		Destroy(gameObject);
	}
}
