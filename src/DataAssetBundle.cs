using UnityEngine;

/// <summary>
/// The table bundle: loaded from the patch server or, when that fails, from the streaming assets.
/// IsLoaded also becomes true when the load fails, with NetConnetFailed set.
/// </summary>
public class DataAssetBundle : IAsyncLoader
{
	public AssetBundle AssetBundleData { get; private set; }

	public bool NetConnetFailed { get; set; }

	public bool IsLoaded { get; set; }

	public float LoadProgress { get; private set; }

	public float PastProgress { get; set; }

	public void LoadAssetBundle(string url)
	{
		IsLoaded = false;
		NetConnetFailed = false;

		Singleton<GameManager>.Instance.AssetLoadManager.LoadFromWww(url, -1,
			(progress) => { LoadProgress = progress; },
			(www) =>
			{
				if (www != null)
				{
					AssetBundleData = www.assetBundle;
				}
				NetConnetFailed = (www == null);
				LoadProgress = 1;
				IsLoaded = true;
			});
	}
}
