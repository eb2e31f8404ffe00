// Stand-in for Unity's social API (UnityEngine.Social and UnityEngine.SocialPlatforms), the sign-in
// stand-in of the game's Google Play Games services. Signing in (localUser.Authenticate) succeeds
// at once. As with Google Play Games, achievements and scores are taken only from a signed-in
// player: they are kept in Social.ReportedAchievements (one per id, its latest progress) and
// Social.ReportedScores (every score) and printed; before sign-in a report is printed as refused
// and its callback gets false. The achievements and leaderboard screens print what they would show.
// Engine.OnReset signs out and clears the kept reports.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		DateTime lastReportedDate { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		DateTime date { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static readonly List<IAchievement> ReportedAchievements = new List<IAchievement>();
		public static readonly List<IScore> ReportedScores = new List<IScore>();
		static LocalUser user = new LocalUser();

		static Social()
		{
			Engine.OnReset += () => { user = new LocalUser(); ReportedAchievements.Clear(); ReportedScores.Clear(); };
		}

		public static ILocalUser localUser
		{
			get { return user; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				IAchievement a = ReportedAchievements.Find(x => x.id == achievementID);
				if (a == null)
				{
					a = new Achievement(achievementID);
					ReportedAchievements.Add(a);
				}
				a.percentCompleted = Math.Max(a.percentCompleted, progress);
				Debug.Log("Social: achievement " + achievementID + " progress " + progress);
			}
			else
				Debug.Log("Social: not signed in, achievement " + achievementID + " not reported");
			if (callback != null)
				callback(ok);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				ReportedScores.Add(new Score(board, score));
				Debug.Log("Social: score " + score + " on leaderboard " + board);
			}
			else
				Debug.Log("Social: not signed in, score " + score + " on leaderboard " + board + " not reported");
			if (callback != null)
				callback(ok);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] achievements = user.authenticated ? ReportedAchievements.ToArray() : new IAchievement[0];
			if (callback != null)
				callback(achievements);
		}

		public static void ShowAchievementsUI()
		{
			if (!user.authenticated)
			{
				Debug.Log("Social: not signed in, no achievements screen");
				return;
			}
			Debug.Log("Social: achievements screen, " + ReportedAchievements.Count + " achievements");
			foreach (IAchievement a in ReportedAchievements)
				Debug.Log("Social:   " + a.id + " " + a.percentCompleted + "%" + (a.completed ? " unlocked" : ""));
		}

		public static void ShowLeaderboardUI()
		{
			showLeaderboard(null);
		}

		/// <summary>The leaderboards screen, or one board's when boardId is given (Google Play Games).</summary>
		internal static void showLeaderboard(string boardId)
		{
			if (!user.authenticated)
			{
				Debug.Log("Social: not signed in, no leaderboard screen");
				return;
			}
			Debug.Log("Social: leaderboard screen" + (boardId == null ? "" : " " + boardId));
			foreach (IScore s in ReportedScores)
				if (boardId == null || s.leaderboardID == boardId)
					Debug.Log("Social:   " + s.leaderboardID + " " + s.value);
		}

		class LocalUser : ILocalUser
		{
			bool signedIn;

			public string userName
			{
				get { return "Player"; }
			}

			public string id
			{
				get { return "local-player"; }
			}

			public bool authenticated
			{
				get { return signedIn; }
			}

			public void Authenticate(Action<bool> callback)
			{
				signedIn = true;
				Debug.Log("Social: signed in as " + userName);
				if (callback != null)
					callback(true);
			}
		}

		class Achievement : IAchievement
		{
			double percent;

			public Achievement(string id)
			{
				this.id = id;
			}

			public string id { get; set; }

			public double percentCompleted
			{
				get { return percent; }
				set { percent = value; lastReportedDate = DateTime.Now; }
			}

			public bool completed
			{
				get { return percent >= 100.0; }
			}

			public DateTime lastReportedDate { get; private set; }
		}

		class Score : IScore
		{
			public Score(string board, long value)
			{
				leaderboardID = board;
				this.value = value;
				date = DateTime.Now;
			}

			public string leaderboardID { get; set; }
			public long value { get; set; }
			public DateTime date { get; private set; }
		}
	}
}
