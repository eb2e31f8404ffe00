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
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static readonly List<IAchievement> ReportedAchievements = new List<IAchievement>();
		// Board id and score, in the order reported.
		public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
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
				ReportedScores.Add(new KeyValuePair<string, long>(board, score));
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
			if (!user.authenticated)
			{
				Debug.Log("Social: not signed in, no leaderboard screen");
				return;
			}
			Debug.Log("Social: leaderboard screen");
			foreach (KeyValuePair<string, long> s in ReportedScores)
				Debug.Log("Social:   " + s.Key + " " + s.Value);
		}

		class LocalUser : ILocalUser
		{
			bool signedIn;

			public bool authenticated
			{
				get { return signedIn; }
			}

			public void Authenticate(Action<bool> callback)
			{
				signedIn = true;
				Debug.Log("Social: signed in");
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
				set { percent = value; }
			}

			public bool completed
			{
				get { return percent >= 100.0; }
			}
		}
	}
}
