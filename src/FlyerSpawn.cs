/*
 * Marks a spot for one flying enemy. Each Spawn method puts its prefab here with the prefab's own
 * rotation, under this object's parent. It then destroys the marker, so only the first call on a
 * marker spawns anything.
 */
using UnityEngine;

public class FlyerSpawn : MonoBehaviour 
{
	public Bat batPrefab;
	public Wisp wispPrefab;
	public SlimerPink pinkSlimePrefab;
	
	public void SpawnBat () 
	{
		Bat b = Instantiate(batPrefab, transform.position, batPrefab.transform.rotation) as Bat;
		b.transform.parent = transform.parent; // move to self's container
		Destroy(gameObject);
	}

	public void SpawnWisp()
	{
		Wisp w = Instantiate(wispPrefab, transform.position, wispPrefab.transform.rotation) as Wisp;
		w.transform.parent = transform.parent; // move to self's container
		Destroy(gameObject);
	}

	public void SpawnPinkSlime()
	{
		SlimerPink s = Instantiate(pinkSlimePrefab, transform.position, pinkSlimePrefab.transform.rotation) as SlimerPink;
		s.transform.parent = transform.parent; // move to self's container
		Destroy(gameObject);
	}
}
