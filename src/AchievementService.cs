/*
 * Reports achievements to Google Play Games through one shared instance, but only while isLoggedIn
 * is set. Signing out clears that flag and stores a DeclinedSignIn preference, which the title
 * screen reads.
 */
using UnityEngine;
using ChartboostSDK;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class AchievementService 
{
	public static readonly AchievementService instance = new AchievementService();

	public bool isLoggedIn { get; set; }

	public virtual void UnlockAchievement(string achievementId) {
		if (isLoggedIn)
		{
			// Reporting 100 percent progress unlocks the achievement. The callback ignores the
			// result.
			PlayGamesPlatform.Instance.ReportProgress(achievementId, 100, (success) => { });
		}
	}
	
	public void SignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
		isLoggedIn = false;

		PlayerPrefs.SetString("DeclinedSignIn", "1");
		PlayerPrefs.Save();
	}
	
	public virtual void OpenAchievements() {
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

}
