using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One-shot spawner choosing one prefab at random; null entries spawn nothing.
/// </summary>
public class GenericSpawner : MonoBehaviour 
{
	public List<GameObject> prefabs;
	public float spawnChance = 1f;

	// Use this for initialization
	void Start () 
	{
		Spawn ();
		Destroy(gameObject);
	}

	void Spawn()
	{
		if (Random.value < spawnChance)
		{
			//~ number of available enemies to index
			GameObject o = prefabs[Random.Range(0, prefabs.Count)];
			
			//~ No spawn if null
			if (o == null)
			{
				return;
			}
			
			GameObject n = Instantiate(o, transform.position, o.transform.rotation) as GameObject;
			n.transform.parent = transform.parent;
		}
	}
}
