/*
 * Loads asset bundles and resolves UI atlases by name, caching both in dictionaries.
 * LoadAssetBundle registers a progress entry, stores each downloaded bundle under its bare file
 * name, and sets IsLoaded only when every registered entry has finished. AtlasLoad checks the
 * atlas cache, then Resources, then falls back to LoadFromBundle. Both paths report through the
 * shared IsLoaded flag, which callers poll.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Data;
using UnityEngine;


/// <summary>
/// UIAtlas를 담당하는 매니져 사용한다
/// </summary>
public class AtlasManager : DataManager, IAsyncLoader
{
    /// <summary>
    /// Keyed by bundle file name without folder or ".unity3D" extension; the first bundle stored
    /// under a name is kept.
    /// </summary>
    protected Dictionary<string, AssetBundle> AssetBundleDataList = new Dictionary<string, AssetBundle>();

    public Dictionary<string, UIAtlas> AtlasList = new Dictionary<string, UIAtlas>();

    public bool IsLoaded
    {
        get;
        set;
    }

    public float LoadProgress
    {
        get;
        private set;
    }

    public float PastProgress
    {
        get;
        set;
    }
    
    public override void LoadAssetBundle(string url, int Version = -1)
    {
        // The name is the text after the last '/', minus the extension: "path/to/Main.unity3D"
        // gives SplitString "path/to/", FullFileName "Main.unity3D" and FileName "Main". The
        // extension match is case-sensitive.
        string SplitString = url.Substring(0, url.LastIndexOf('/') + 1);
        string FullFileName = url.Replace(SplitString, string.Empty);
        string FileName = FullFileName.Replace(".unity3D",string.Empty);

        AssetBundle assetdata = null;

        // The entry is added before the download starts, so IsLoaded cannot read true while this
        // bundle is still pending.
        LoadData dataasset = new LoadData(FileName, false);
        datalist.Add(dataasset);

        Singleton<GameManager>.Instance.AssetLoadManager.LoadFromWww(url, Version, delegate(float progress)
       {
           dataasset.progress = progress;
       },
        delegate(WWW www)
        {
            if (www != null)
            {
                SplitString = www.url.Substring(0, url.LastIndexOf('/') + 1);
                FullFileName = www.url.Replace(SplitString, string.Empty);
                FileName = FullFileName.Replace(".unity3D", string.Empty);

                if (AssetBundleDataList.TryGetValue(FileName, out assetdata) == false)
                {
                    AssetBundleDataList.Add(FileName, www.assetBundle);
                }

                LoadData data = datalist.Find(x => x.dataname.Equals(FileName));

                if (data != null)
                {
                    data.isloaded = true;
                }
            }

            // IsLoaded becomes true only when no entry in datalist is still unloaded; one pending
            // download keeps it false.
            if (datalist == null)
            {
                this.IsLoaded = true;
            }
            else
            {
                bool flag = true;

                foreach (var t in datalist)
                {
                    if (t.isloaded == false)
                    {
                        flag = false;
                        break;
                    }
                }

                this.IsLoaded = flag;
            }
        }
        );
    }
    
    //AssetBundle 상태에서 가져오기
    public void AtlasLoad(string filename)
    {
        UIAtlas atlas = null;
        // IsLoaded is cleared, and set again at once for an atlas already cached or in Resources.
        this.IsLoaded = false;

        if (AtlasList.TryGetValue(filename, out atlas))
        {
            this.IsLoaded = true;
            return;
        }

        // An atlas shipped inside Resources is looked up at "GUI/<name>/<name>".
        UIAtlas uiatlas = Resources.Load("GUI/" + filename + "/" + filename) as UIAtlas;

        if (uiatlas != null)
        {
            AtlasList.Add(filename,uiatlas);
            this.IsLoaded = true;
            return;
        }
        else
        {
            LoadFromBundle(filename);
        }
    }

    public void LoadFromBundle(string filePath)
    {
        // With no bundles cached, or none under this name, nothing is loaded and IsLoaded stays
        // false when reached from AtlasLoad.
        if (AssetBundleDataList.Count == 0)
            return;
        AssetBundle abundle = null;
        IsLoaded = false;
        if (!AssetBundleDataList.TryGetValue(filePath, out abundle))
            return;

        Singleton<GameManager>.Instance.AssetLoadManager.LoadPrefabFromAssetBundle(abundle, filePath, delegate(float progress)
        {
            this.LoadProgress = progress;
        },
        delegate(GameObject prefabdata)
        {
            if (prefabdata != null)
            {
                UIAtlas data = prefabdata.GetComponent<UIAtlas>();
                // The indexer overwrites any earlier entry; a prefab without a UIAtlas component
                // stores null.
                AtlasList[filePath] = data;
            }
            // Set whether or not a prefab came back, so polling also ends when the load fails.
            IsLoaded = true;
        }
        );
    }
}
