using UnityEngine;

/// <summary>
/// On tap, finds the DeathManager and runs its screenshot-sharing coroutine on this button.
/// </summary>
public class TouchButtonShare : TouchButton 
{
	public override void OnMouseDown ()
	{
		DeathManager deathManager = FindObjectOfType<DeathManager>();
		StartCoroutine(deathManager.ShareScreenShot());
	}
}
