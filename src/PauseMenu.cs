/*
 * Toggles a pause menu and freezes game time by setting timeScale to 0. Update still polls input
 * while frozen, so pressing pause again resumes.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public bool isPaused;

	private GameObject _container;
	private InputManager _input;

	// Use this for initialization
	void Start () {
		_input = FindObjectOfType<InputManager> ();
		_container = transform.GetChild (0).gameObject;
		_container.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Back can only unpause; it never opens the menu.
		if (_input.pause || (isPaused && _input.back)) {
			SetPaused(!isPaused);
		}
	}

	void OnApplicationPause (bool pauseStatus) {
		// The game pauses when the app goes to the background but does not resume on its own.
		if (pauseStatus) {
			SetPaused (true);
		}
	}

	private void SetPaused(bool paused) {
		_container.SetActive (isPaused = paused);
		Time.timeScale = isPaused ? 0 : 1;
	}
}
