// Stand-in for Unity Ads (UnityEngine.Advertisements; no ad network here): ready once initialized, and an ad shows at once and reports Finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static string GameId { get; private set; }
		public static bool TestMode { get; private set; }

		// The placements shown, in order (null is the default placement).
		public static readonly List<string> Shown = new List<string>();

		// Unity Ads runs on the phone platforms only.
		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		public static bool isInitialized { get; private set; }

		// The host's side: how many more ads the network fills (no limit while negative); with none
		// left, no placement is ready, as Unity Ads answers when it has no ad to show.
		public static int Fill = -1;

		public static void Initialize(string gameId, bool testMode)
		{
			GameId = gameId;
			TestMode = testMode;
			isInitialized = isSupported && !string.IsNullOrEmpty(gameId);
		}

		public static bool IsReady(string placementId = null)
		{
			return isInitialized && Fill != 0;
		}

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			ShowResult result = ShowResult.Failed;
			if (IsReady(placementId))
			{
				Shown.Add(placementId);
				if (Fill > 0)
					Fill--;
				result = ShowResult.Finished;
			}
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
