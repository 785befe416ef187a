/*
 * Signs the player out of Google Play Games, then hides this button.
 */
using UnityEngine;

public class SignOutButton : TouchButton 
{
	public override void OnMouseDown ()
	{
		AchievementService.instance.SignOut();
		gameObject.SetActive(false);
	}
}
