/*
 * On Start, places the object relative to the main orthographic camera's edges, starting from
 * offset and adding half-extents on the chosen axes.
 */
using UnityEngine;

public class AlignToScreen : MonoBehaviour 
{
	public bool x;
	public bool y;
	public bool left;
	public bool top;
	public Vector2 offset;
	
	private void Start()
	{
		var pos = offset;
		if (x)
		{
			if (left)
			{
				// Half the view width is orthographicSize times aspect; for example, size 5 at
				// 16:9 gives about 8.89.
				pos.x -= (Camera.main.orthographicSize * ((float)Screen.width/Screen.height) );
			}
			else
			{
				pos.x += Camera.main.orthographicSize * ((float)Screen.width/Screen.height);
			}
		}
		if (y)
		{
			if (top)
			{
				pos.y += Camera.main.orthographicSize;
			}
			else
			{
				pos.y -= Camera.main.orthographicSize;
			}
		}
		
		transform.position = pos;
	}
}
