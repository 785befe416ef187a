/*
 * Populates a room instance at Start from DifficultyManager's settings. It may spawn a chest at
 * one random ChestSpawn, fills up to flyersToSpawn random FlyerSpawn points, then destroys every
 * marker. Awake loads the Gameplay scene additively when no Player exists yet. RoomGenerator reads
 * the weight and difficulty fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class Room : MonoBehaviour {
	public bool loadGameplay = true;
	public int wieght = 1;
	public int minDifficulty;
	public int maxDifficulty = 4;

	List<ChestSpawn> _chestSpawns;
	List<FlyerSpawn> _flyerSpawns;

	void Awake() {
		if (loadGameplay && !Player.instance) {
			Application.LoadLevelAdditive("Gameplay");
		}

		// Check Difficulty Manager
		{
			DifficultyManager difficultyManager = GetComponent<DifficultyManager>();
			if (difficultyManager) {
				Debug.Log("Warning! difficultyManger is still in level " + gameObject.name);
			}
		}
	}

	void Start() {
		_chestSpawns = new List<ChestSpawn>(GetComponentsInChildren<ChestSpawn>());
		// Start needs DifficultyManager.instance to exist.
		if (DifficultyManager.instance.needSpawnChest && _chestSpawns.Count > 0) {
			_chestSpawns[Random.Range(0, _chestSpawns.Count)].Spawn();
		}
		_flyerSpawns = new List<FlyerSpawn>(GetComponentsInChildren<FlyerSpawn>());

		int wispCount = 0;
		int pinkCount = 0;
		for (int i = 0; i < DifficultyManager.instance.flyersToSpawn; i++) {
			if (_flyerSpawns.Count <= 0) {
				break;// nothing can spawn :(
			}

			// Wisps
			if (wispCount < DifficultyManager.instance.maxWisps && Random.value < DifficultyManager.instance.wispChance) {
				int random = Random.Range(0, _flyerSpawns.Count);
				_flyerSpawns[random].SpawnWisp();
				_flyerSpawns.RemoveAt(random);
				wispCount++;
			}

			// Pinks
			else if (pinkCount < DifficultyManager.instance.maxPinks && Random.value < DifficultyManager.instance.pinkChance) {
				int random = Random.Range(0, _flyerSpawns.Count);
				_flyerSpawns[random].SpawnPinkSlime();
				_flyerSpawns.RemoveAt(random);
				pinkCount++;
			}

			// Bats
			else {
				int random = Random.Range(0, _flyerSpawns.Count);
				_flyerSpawns[random].SpawnBat();
				_flyerSpawns.RemoveAt(random);
			}
		}

		// Cleanup
		for (int i = 0; i < _chestSpawns.Count; i++) {
			Destroy(_chestSpawns[i].gameObject);
		}

		for (int i = 0; i < _flyerSpawns.Count; i++) {
			Destroy(_flyerSpawns[i].gameObject);
		}
	}

	public void Destroy() {
		Destroy(gameObject);
	}
}
