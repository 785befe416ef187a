using UnityEngine;

/// <summary>
/// Quits the application when the collider is tapped.
/// </summary>
public class TouchButtonExit : TouchButton 
{
	public override void OnMouseDown ()
	{
		Application.Quit();
	}
}
