/*
 * Holds the spawn settings for the current depth. SetDifficulty recomputes them from the count of
 * rooms spawned so far, and Room and RoomGenerator read them through the static instance.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour {
	public static DifficultyManager instance;
	public int difficulty;
	public int flyersToSpawn = 1;
	public int testRoomsSpawned; // In editor
	public bool needSpawnChest;
	public float wispChance;
	public int maxWisps;
	public float pinkChance;
	public int maxPinks;
	public int batHealth = 1;

	void Awake() {
		if (!instance) {
			instance = this;
		}
		else {
			Destroy(this);
		}
		if (testRoomsSpawned != 0) {// testing
			SetDifficulty(testRoomsSpawned);
		}
	}


	public void SetDifficulty(int roomsSpawned) {
			
		// The integer division already floors. For example, roomsSpawned 10 gives difficulty 2,
		// batHealth 3, 5 flyers and a chest; maxPinks becomes 1 and pinkChance .25. wispChance
		// resets to 0, while maxWisps keeps its previous value.
		difficulty = (int)Mathf.Floor(roomsSpawned / 4);

		// Update HP
		batHealth = Mathf.Clamp(1 + difficulty, 1, 4);

		// Update room flyer count
		int minFlyersToSpawn = difficulty - 5;
		// C# remainder keeps the sign, so roomsSpawned 1 gives 3 + (-2) = 1 flyer; from room 3 on
		// the count cycles 3 to 7.
		flyersToSpawn = Mathf.Clamp(3 + (roomsSpawned - 3) % 5, minFlyersToSpawn, 8);

		// Check chest room spawn every other room
		needSpawnChest = (roomsSpawned % 2 == 0);
	
		// Difficulty specifics
		wispChance = 0;

		// Pink
		if (difficulty > 1) {
			maxPinks = difficulty - 1;
			pinkChance = Mathf.Clamp((difficulty - 1) / 10f, .25f, .9f);
		}

		// Wisps
		if (difficulty > 2) {
			maxWisps = difficulty - 2;
			wispChance = Mathf.Clamp((difficulty - 2) / 10f, .25f, .9f);
		}
	}

	void OnDestroy() {
		if (instance == this) instance = null;
	}
}
