// Stand-in for the Google Play Games plug-in (namespace GooglePlayGames): PlayGamesPlatform, whose
// calls go to the sign-in stand-in in UnityEngine.Social (see Social.cs), so signing in succeeds
// and reported achievements and scores are kept and printed there.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Instance
		{
			get { return instance; }
		}

		public static PlayGamesPlatform Activate()
		{
			Debug.Log("PlayGamesPlatform: activated");
			return instance;
		}

		public ILocalUser localUser
		{
			get { return Social.localUser; }
		}

		public void Authenticate(Action<bool> callback)
		{
			Social.localUser.Authenticate(callback);
		}

		public bool IsAuthenticated()
		{
			return Social.localUser.authenticated;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Social.ReportProgress(achievementID, progress, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Social.ReportScore(score, board, callback);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			Social.LoadAchievements(callback);
		}

		public void ShowAchievementsUI()
		{
			Social.ShowAchievementsUI();
		}

		public void ShowLeaderboardUI()
		{
			Social.ShowLeaderboardUI();
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Social.showLeaderboard(leaderboardId);
		}
	}
}
