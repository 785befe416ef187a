using UnityEngine;

/// <summary>
/// Culls this object by a chance read per difficulty; difficulties past the array end use the last
/// entry.
/// </summary>
public class SpawnChance : MonoBehaviour 
{
	public float[] spawnChancePerDifficulty;

	// Use this for initialization
	void Start () 
	{
		float spawnChance = 1f;
		// The array must hold at least one entry.
		if (DifficultyManager.instance.difficulty < spawnChancePerDifficulty.Length)
		{
			spawnChance = spawnChancePerDifficulty[DifficultyManager.instance.difficulty];
		}
		else
		{
			spawnChance = spawnChancePerDifficulty[spawnChancePerDifficulty.Length - 1];
		}
		
		// no spawn
		if (Random.value > spawnChance)
		{
			Destroy(gameObject);
		}
		else
		{
			// Still need this behaviour for the next spawn in the queue
			Destroy(this);
		}
	}
}
