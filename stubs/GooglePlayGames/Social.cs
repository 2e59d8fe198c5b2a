// Stand-in for UnityEngine's Social API (no sign-in service here): the active platform, a local user, achievements and scores kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		// Until a platform is activated, Unity's own local platform answers.
		public static ISocialPlatform Active
		{
			get
			{
				if (active == null)
					active = new Local();
				return active;
			}
			set { active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	// The local user: sign-in always succeeds at once (there is no account service to refuse it).
	public class LocalUser : ILocalUser
	{
		public string id { get; private set; }
		public string userName { get; private set; }
		public bool authenticated { get; internal set; }

		public LocalUser(string id, string userName)
		{
			this.id = id;
			this.userName = userName;
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null)
				callback(true);
		}
	}

	// Unity's local platform: achievement progress and best scores are kept in memory per id and
	// are accepted only while the user is signed in.
	public class Local : ISocialPlatform
	{
		protected readonly LocalUser user = new LocalUser("local", "Player");
		public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		public int AchievementsUIShown;
		public int LeaderboardUIShown;

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated && !string.IsNullOrEmpty(achievementID);
			if (ok)
			{
				double old;
				if (!Achievements.TryGetValue(achievementID, out old) || progress > old)
					Achievements[achievementID] = progress;
			}
			if (callback != null)
				callback(ok);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated && !string.IsNullOrEmpty(board);
			if (ok)
			{
				long old;
				if (!Scores.TryGetValue(board, out old) || score > old)
					Scores[board] = score;
			}
			if (callback != null)
				callback(ok);
		}

		public void ShowAchievementsUI()
		{
			AchievementsUIShown++;
		}

		public void ShowLeaderboardUI()
		{
			LeaderboardUIShown++;
		}
	}
}
