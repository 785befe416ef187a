using UnityEngine;

public class Hide : MonoBehaviour {

	void Start () {
		// Only the runtime view is hidden; the renderer stays visible while editing.
		renderer.enabled = false;
	}
}
