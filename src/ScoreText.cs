/*
 * Shows feetTraveled with one decimal each frame. It unlocks an achievement the first time the
 * value reaches 1000, once per component.
 */
using UnityEngine;

public class ScoreText : MonoBehaviour 
{
	private bool _achievementEarned;

	public void Update()
	{
		guiText.text = Player.feetTraveled.ToString("0.0") + " FT.";

		if (Player.feetTraveled >= 1000f && !_achievementEarned)
		{
			_achievementEarned = true;
			AchievementService.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID");
		}
	}
}
