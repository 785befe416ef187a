/*
 * Scales this GUI texture's pixel rectangle by screen height over defaultHeight; e.g. a
 * 750-pixel-high screen halves a 200-wide inset to 100.
 */
using UnityEngine;

public class JoystickScaler : MonoBehaviour {
	public float defaultHeight = 1500;

	// Use this for initialization
	void Start () {
		Rect rect = guiTexture.pixelInset;
		float multiplier = Screen.height / defaultHeight;
		rect.x *= multiplier;
		rect.y *= multiplier;
		rect.width *= multiplier;
		rect.height *= multiplier;
		guiTexture.pixelInset = rect;
	}
}
