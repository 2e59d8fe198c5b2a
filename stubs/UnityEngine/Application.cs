// Stand-in for UnityEngine's Application (engine not rebuilt): platform and folders that the host sets, scene loads through Engine.cs, OpenURL and Quit recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public sealed class Application
	{
		internal static RuntimePlatform currentPlatform = RuntimePlatform.Android;
		internal static string persistentPath = Path.Combine(Path.GetTempPath(), "StandInPersistent");
		internal static readonly List<string> openedUrls = new List<string>();
		internal static bool quitRequested;
		internal static string levelName = "";

		public static RuntimePlatform platform
		{
			get { return currentPlatform; }
		}

		public static bool isPlaying
		{
			// Always true here; Unity gives false in the Editor outside Play mode.
			get { return true; }
		}

		public static string persistentDataPath
		{
			get { return persistentPath; }
		}

		public static string dataPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets"); }
		}

		public static string loadedLevelName
		{
			get { return levelName; }
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestLevel(name);
		}

		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
		}

		public static void Quit()
		{
			quitRequested = true;
		}
	}
}
