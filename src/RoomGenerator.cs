/*
 * Builds the endless vertical run of rooms. Awake additively loads every scene from index 7 on
 * except three chosen at random. Start gathers each Room those scenes hold, parks it inactive
 * under a holder, sorts it into three difficulty pools and spawns three rooms. Update then spawns
 * one more each time the camera has moved a room height since the last spawn. At most three rooms
 * stay live, and each spawn passes the running count to DifficultyManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomGenerator : MonoBehaviour {
	public static RoomGenerator instance;
	public Vector3 nextRoomPos = Vector3.zero;
	public int roomsSpawned;
	public List<Room> emptyRoomPrefabs;
	public List<Room> spawnedRooms;
	public string lastRoomSpawnedName;

	public List<List<Room>> _roomPool;
	public List<Room> _miniBossRoomsPool = new List<Room>();
	public List<Room> _bossRoomsPool = new List<Room>();
	public Room _lastRoomSpawned;
	private int _roomHeight;
	private float _roomZ = 6;
	private int _minScene = 7;
	private float _lastSpawnCameraY;
	private GameObject _prefabHolder;
	private int _maxScene;
	private int _lastRoomIndex;

	// Use this for initialization
	void Awake () {
		nextRoomPos.z = _roomZ;
		instance = this;
		_prefabHolder = new GameObject();
		_prefabHolder.transform.parent = transform;
		_prefabHolder.name = "PrefabHolder";


		// Load levels
		_maxScene = Application.levelCount;
		List<int> randomScenes = new List<int>();
		for (int i = _minScene; i < _maxScene; i++) {
			randomScenes.Add(i);
		}
		// Needs at least three scenes from index 7 on, or RemoveAt fails on an empty list.
		for (int i = 0; i < 3; i++) { // CUT SCENES!!!
			randomScenes.RemoveAt(Random.Range(0, randomScenes.Count));
		}
		for (int i = 0; i < randomScenes.Count; i++) {
			Application.LoadLevelAdditive(randomScenes[i]);
		}
	}

	void Start() {

		// Setup
		Room[] rooms = FindObjectsOfType<Room>();
		_roomPool = new List<List<Room>>();
		for (int i = 0; i < 3; i++) {
			_roomPool.Add(new List<Room>());
		}

		// Organize rooms
		for (int i = 0; i < rooms.Length; i++) {
			Room r = rooms[i];
			r.transform.parent = _prefabHolder.transform;
			r.gameObject.SetActive(false);

			// Add to appropriate pool
			for (int d = r.minDifficulty; d <= r.maxDifficulty; d++) {
				if (d < _roomPool.Count) {
					for (int j = 0; j < r.wieght; j++) {
						_roomPool[d].Add(r);
					}
				}
			}
		}

		// Initial population
		_roomHeight = 64;
		for (int i = 0; i < 3; i++) {
			SpawnNextRoom();
		}
	}

	// Update is called once per frame
	void Update () {
		if (Mathf.Abs(Camera.main.transform.position.y - _lastSpawnCameraY) > _roomHeight) {
			SpawnNextRoom();
		}
	}

	

	private void SpawnNextRoom() {
		// Select room
		Room prefab;
		// The first room always comes from emptyRoomPrefabs.
		if (spawnedRooms.Count == 0) {
			prefab = emptyRoomPrefabs[Random.Range(0, emptyRoomPrefabs.Count)];
		}
		else {
			// Get pool
			int poolIndex = Mathf.Clamp(Random.Range(DifficultyManager.instance.difficulty - 1, DifficultyManager.instance.difficulty + 1), 0, _roomPool.Count - 1);
			List<Room> chosenPool = _roomPool[poolIndex];

			// Random pool too
			int roomIndex = Random.Range(0, chosenPool.Count);
			// Stepping to the next index avoids repeating the last pick, wrapping at the end. A
			// one-room pool still yields 0, and the comparison ignores which pool was used last.
			if (roomIndex == _lastRoomIndex) {
				roomIndex = (roomIndex + 1) % chosenPool.Count;
			}
			prefab = chosenPool[roomIndex];
			_lastRoomIndex = roomIndex;
		}
		
		// Move and activate
		Room newRoom = Instantiate(prefab, nextRoomPos, Quaternion.identity) as Room;
		newRoom.gameObject.SetActive(true);
		
		// Final initializations
		spawnedRooms.Add(newRoom);
		_lastRoomSpawned = newRoom;
		_lastSpawnCameraY = Camera.main.transform.position.y;
		// Rooms stack downward, one room height of 64 units apart.
		nextRoomPos.y -= _roomHeight;

		// Remove trailing room
		if (spawnedRooms.Count > 3) {
			Room trail = spawnedRooms[0];
			spawnedRooms.RemoveAt(0);
			trail.Destroy();
		}

		// Count
		roomsSpawned++;
		// The count includes the first empty room.
		DifficultyManager.instance.SetDifficulty(roomsSpawned);

		// Debug
		lastRoomSpawnedName = prefab.name;
		Debug.Log("Difficulty at " + DifficultyManager.instance.difficulty);
	}
}
