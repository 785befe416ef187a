/*
 * Turns the current touches into four direction flags each frame. All flags are reset first, then
 * a touch inside a button's GUITexture sets that button's flag. Several flags can be true
 * together, and each stays true only while a finger remains on its button.
 */
using UnityEngine;

public class ShootButtons : MonoBehaviour
{
	public bool up = false;
	public bool down = false;
	public bool left = false;
	public bool right = false;

	public MultitouchButton upButton;
	public MultitouchButton downButton;
	public MultitouchButton leftButton;
	public MultitouchButton rightButton;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		up = false;
		down = false;
		left = false;
		right = false;

		for (int i = 0; i < Input.touches.Length; i++)
		{
			Touch t = Input.touches[i];
			if (upButton.guiTexture.HitTest(t.position, Camera.main))
			{
				up = true;
			}
			if (downButton.guiTexture.HitTest(t.position, Camera.main))
			{
				down = true;
			}
			if (leftButton.guiTexture.HitTest(t.position, Camera.main))
			{
				left = true;
			}
			if (rightButton.guiTexture.HitTest(t.position, Camera.main))
			{
				right = true;
			}
		}


	}
}
