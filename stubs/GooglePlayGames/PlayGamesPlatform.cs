// Stand-in for the Google Play Games plugin's PlayGamesPlatform (no Play Games service here): sign-in, achievements, scores and saved games in memory.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		public readonly PlayGamesClientConfiguration Configuration;
		public readonly TurnBasedMultiplayerClient TurnBased;
		public readonly RealTimeMultiplayerClient RealTime;
		public readonly ISavedGameClient SavedGame;

		PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			Configuration = configuration;
			TurnBased = new TurnBasedMultiplayerClient(user);
			RealTime = new RealTimeMultiplayerClient(user);
			SavedGame = new SavedGameClient(user);
		}

		// Null until InitializeInstance or Activate.
		public static PlayGamesPlatform Instance
		{
			// Gives null when nothing has initialized it, unlike the plugin, whose Instance builds
			// a default instance on first access.
			get { return instance; }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform(configuration);
		}

		// Makes this platform the one that UnityEngine.Social answers through.
		public static PlayGamesPlatform Activate()
		{
			if (instance == null)
				InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
			Social.Active = instance;
			return instance;
		}

		public bool IsAuthenticated()
		{
			return user.authenticated;
		}

		public void SignOut()
		{
			user.authenticated = false;
		}
	}

	// One leaderboard entry.
	public class PlayGamesScore
	{
		public string leaderboardID;
		public string userID;
		public long value;
		public int rank;

		public PlayGamesScore(string leaderboardID, string userID, long value, int rank)
		{
			this.leaderboardID = leaderboardID;
			this.userID = userID;
			this.value = value;
			this.rank = rank;
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly,
	}

	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
