/*
 * Reports achievements and scores to Google Play Games and opens its built-in screens, all through
 * Unity's Social API; each report logs whether it succeeded.
 */
using UnityEngine;

/// <summary>
/// Google Play Games achievements and leaderboards, through UnityEngine's Social.
/// </summary>
public class PlayServicesManager {

	public static void UnlockAchievement(string id)
	{
		// Progress is a percentage, so 100 unlocks the achievement outright.
		Social.ReportProgress(id, 100.0, (bool success) => {
			Debug.Log("Achievement " + id + " unlocked: " + success);
		});
	}

	public static void SubmitScore(int score, string boardId)
	{
		Social.ReportScore(score, boardId, (bool success) => {
			Debug.Log("Score " + score + " to " + boardId + " submitted: " + success);
		});
	}

	public static void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	public static void ShowAchievement()
	{
		Social.ShowAchievementsUI();
	}
}
