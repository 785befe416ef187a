// Stand-in for Unity's mobile standard-asset Joystick (not served anywhere): a behaviour on a
// GUITexture whose position follows the first touch over it.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;

	/// <summary>The first touch inside the texture's rect, as an offset from its centre over half its
	/// size, clamped to -1..1; zero with no such touch.</summary>
	void Update()
	{
		GUITexture gui = GetComponent<GUITexture>();
		position = Vector2.zero;
		foreach (Touch touch in Input.touches) {
			if (gui.HitTest(touch.position, Camera.main)) {
				Rect r = gui.pixelInset;
				Vector3 p = transform.position;
				float cx = p.x * Screen.width + r.x + r.width / 2, cy = p.y * Screen.height + r.y + r.height / 2;
				position = new Vector2(Mathf.Clamp((touch.position.x - cx) / (r.width / 2), -1, 1), Mathf.Clamp((touch.position.y - cy) / (r.height / 2), -1, 1));
				break;
			}
		}
	}
}
