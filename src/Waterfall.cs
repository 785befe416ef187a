/*
 * Scrolls the material's texture up by scrollSpeed per second and keeps the offset within one
 * texture repeat.
 */
using UnityEngine;

public class Waterfall : MonoBehaviour 
{
	public float scrollSpeed = 0.2f;
	
	private void Update()
	{
		Vector2 offset = renderer.material.mainTextureOffset;
		offset.y += scrollSpeed * Time.deltaTime;
		offset.y %= 1f;
		renderer.material.mainTextureOffset = offset;
	}
}
