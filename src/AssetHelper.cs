using UnityEngine;

/// <summary>
/// Where the game's data lies: the streaming assets shipped with the build, and the patch server
/// that serves newer asset bundles.
/// </summary>
public static class AssetHelper
{
	/// <summary>
	/// The patch server's root URL.
	/// </summary>
	public static string PatchServerUrl = "https://patch.invalid/";

	/// <summary>
	/// A URL that WWW reads: on Android the streaming assets path is a URL already.
	/// </summary>
	public static string GetStreamingAssetPath()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return Application.streamingAssetsPath;
		}
		return "file://" + Application.streamingAssetsPath;
	}

	public static string GetStreamingDataPath(string path)
	{
		return GetStreamingAssetPath() + "/" + path;
	}

	public static string GetAssetBundleTargetPath(string path)
	{
		return PatchServerUrl + path;
	}
}
