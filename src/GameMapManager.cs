/*
 * Supplies world-map prefabs by name, caching them in MapList, and drives a loading progress that
 * callers poll through LoadProgress and IsLoaded. WorldMapLoad looks in the cache, then in
 * Resources under Prefab/WorldMap, then falls back to LoadFromBundle, which can only load after
 * LoadAssetBundle has stored AssetBundleData. Every path through WorldMapLoad ends in
 * LoadingAsync, which resets the GameManager's ResourceAsync state and sets IsLoaded from the
 * async result.
 */
using UnityEngine;
using System.Collections.Generic;
using MyDebug;

public class GameMapManager : Data.DataManager, IAsyncLoader
{
    protected Dictionary<string, AssetBundle> AssetBundleDataList = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Keyed by the name passed in; holds prefabs from either Resources or the bundle.
    /// </summary>
    public Dictionary<string, GameObject> MapList = new Dictionary<string, GameObject>();

    public AssetBundle AssetBundleData { get; private set; }

    public bool IsLoaded { get; set; }

    public float LoadProgress { get; private set; }
    public float PastProgress { get; set; }

    /// <summary>
    /// Downloads the bundle that LoadFromBundle needs. IsLoaded stays false if the download returns
    /// null.
    /// </summary>
    public override void LoadAssetBundle(string url,int Version=-1)
    {
        // Cleared before the download starts so pollers wait for this load.
        IsLoaded = false;

        Singleton<GameManager>.Instance.AssetLoadManager.LoadFromWww(url, Version,
            (progress) => { this.LoadProgress = progress; },
            (www) =>
            {
                if (www != null)
                {
                    this.AssetBundleData = www.assetBundle;
                    this.IsLoaded = true;
                }
            });
    }


    /// <summary>
    /// IsLoaded stays false until LoadingAsync completes. A Resources hit is cached before
    /// LoadingAsync starts, while the bundle path caches only when its prefab callback fires. If
    /// there is no AssetBundleData, LoadFromBundle returns at once and nothing is cached, yet
    /// LoadingAsync still runs.
    /// </summary>
    public void WorldMapLoad(string filename)
    {
        GameObject prefabdata = null;
        
        IsLoaded = false;

        if (MapList.TryGetValue(filename, out prefabdata))
        {
            LoadingAsync();
        }
        else
        {
            GameObject prefab = Resources.Load("Prefab/WorldMap/" + filename) as GameObject;

            if (prefab != null)
            {
                MapList.Add(filename, prefab);
            }
            else
            {
                LoadFromBundle(filename);
            }
            LoadingAsync();
        }
    }

    public void LoadingAsync()
    {
        Singleton<GameManager>.Instance.ResourceAsync.isDone = false;
        // These fields live on the GameManager's ResourceAsync object, so each call restarts
        // progress for every load that shares it.
        Singleton<GameManager>.Instance.ResourceAsync.AsyncValue = 2.5f;
        Singleton<GameManager>.Instance.ResourceAsync.AsyncTime = 0;

        PastProgress = 0;
        Singleton<GameManager>.Instance.AssetLoadManager.ResourceLoadAsync(Singleton<GameManager>.Instance.ResourceAsync, (progress) =>
                                                        {
                                                            LoadProgress = progress;
                                                        },
                                                        (result) =>
                                                        {
                                                            // Progress is forced to full even when result is
                                                            // false; IsLoaded alone carries success.
                                                            LoadProgress = 1;
                                                            IsLoaded = result;
                                                        });
    }

    /// <summary>
    /// Returns without touching IsLoaded when no bundle is stored. For a cached path it runs
    /// LoadingAsync itself; otherwise it only starts the prefab load and leaves IsLoaded false for
    /// the caller's LoadingAsync to set.
    /// </summary>
    public void LoadFromBundle(string filePath)
    {
        if (AssetBundleData == null)
        {
            return;
        }

        GameObject prefabdata = null;
        IsLoaded = false;

        if (MapList.TryGetValue(filePath, out prefabdata))
        {
            LoadingAsync();
        }
        else
        {
            // This load writes the same LoadProgress that LoadingAsync writes, so the two can
            // overwrite each other's progress.
            Singleton<GameManager>.Instance.AssetLoadManager.LoadPrefabFromAssetBundle(AssetBundleData, filePath, (progress) => { this.LoadProgress = progress; },
                                                                                   (prefab) =>
                                                                                   {
                                                                                       if (prefab != null)
                                                                                       {
                                                                                           // Stored by key, so a second request for the same path
                                                                                           // before this callback returns keeps the later prefab.
                                                                                           this.MapList[filePath] = prefab;
                                                                                       }
                                                                                   });
        }
    }
}
