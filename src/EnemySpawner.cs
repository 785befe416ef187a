/*
 * Spawns at most one enemy at its own position on Start, then destroys itself. It picks the
 * highest difficulty tier whose list has entries and whose number is at or below the current
 * difficulty. With no DifficultyManager it uses tier 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawner : MonoBehaviour 
{
	public List<Enemy> difficulty0Prefabs;
	public List<Enemy> difficulty1Prefabs;
	public List<Enemy> difficulty2Prefabs;
	public List<Enemy> difficulty3Prefabs;
	public List<Enemy> difficulty4Prefabs;
	public float spawnChance = 1f;

	// Use this for initialization
	void Start () 
	{
		SpawnEnemy();
		Destroy(gameObject);
	}

	private void SpawnEnemy()
	{
		if (!DifficultyManager.instance)
		{
			SpawnEnemy(difficulty0Prefabs);
			return;
		}

		// Example: at difficulty 3 with an empty difficulty3Prefabs list, the check falls through
		// to tier 2 if that list has entries.
		if (DifficultyManager.instance.difficulty >= 4 && difficulty4Prefabs.Count > 0)
		{
			SpawnEnemy(difficulty4Prefabs);
		}
		else if (DifficultyManager.instance.difficulty >= 3 && difficulty3Prefabs.Count > 0)
		{
			SpawnEnemy(difficulty3Prefabs);
		}
		else if (DifficultyManager.instance.difficulty >= 2 && difficulty2Prefabs.Count > 0)
		{
			SpawnEnemy(difficulty2Prefabs);
		}
		else if (DifficultyManager.instance.difficulty >= 1 && difficulty1Prefabs.Count > 0)
		{
			SpawnEnemy(difficulty1Prefabs);
		}
		else if (difficulty0Prefabs.Count >= 0)
		{
			SpawnEnemy(difficulty0Prefabs);
		}

	}

	private void SpawnEnemy(List<Enemy> prefabList)
	{
		// Nothing spawns unless the roll is under spawnChance and the list has entries. Int
		// Random.Range excludes its upper bound, so the picked index stays inside the list.
		if (Random.value < spawnChance && prefabList.Count > 0)
		{
			//~ number of available enemies to index
			Enemy enemy = prefabList[Random.Range(0, prefabList.Count)];
			
			//~ No spawn if null
			if (!enemy)
			{
				return;
			}
			
			Instantiate(enemy, transform.position, Quaternion.identity);
		}
	}
}
