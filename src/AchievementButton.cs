/*
 * Opens the achievement screen when signed in; otherwise starts Google Play Games sign-in, stores
 * the result on the shared service, and shows the sign-out button on success.
 */
using UnityEngine;

public class AchievementButton : TouchButton
{
	public SignOutButton signOutButton;
	
	public override void OnMouseDown()
	{
		if (AchievementService.instance.isLoggedIn)
		{
			AchievementService.instance.OpenAchievements();
		}
		else
		{
			GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) => {
			    // handle success or failure
			    Debug.Log("GPG Authenticate: " + success);
				AchievementService.instance.isLoggedIn = success;
				if (success)
				{
					signOutButton.gameObject.SetActive(true);
				}
			});
		}
	}
}
