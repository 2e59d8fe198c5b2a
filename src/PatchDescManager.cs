/*
 * Loads patch table rows from XML and groups them by patch type in TypeList, keeping only the
 * first row for each prefab name within a type. The XML comes from the streaming assets folder,
 * with progress reporting, or from an asset bundle. Callers then fetch the rows of a type or test
 * a type name.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatchDescManager : Data.DataManager, IAsyncLoader
{
    public Dictionary<PatchDesc.PatchType, List<PatchDesc>> TypeList = new Dictionary<PatchDesc.PatchType, List<PatchDesc>>();

    public float LoadProgress { get; private set; }
    public bool IsLoaded { get; set; }
    public float PastProgress { get; set; }

    public override void LoadAssetBundle(string url, int Version = -1)
    {
    }

    public void LoadFromXml(string url, int Version = -1)
    {
        string filePath = AssetHelper.GetStreamingAssetPath() + "/" + url;

        Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromWww(
            filePath,
            Version,
            new AssetLoadManager.OnAssetLoading((float progress) =>
            {
                LoadProgress = progress;
            }),
            new AssetLoadManager.OnXmlDocumentLoaded((System.Xml.XmlDocument xmlDocument) =>
            {
                if (xmlDocument != null)
                {
                    LoadFromXml(xmlDocument);
                }
                else
                {
                    MyDebug.Debug.Log("------------------------- AsssetBundle Load ---------------" + GetType().ToString());
                }
            })
           );
    }

    public void LoadFromXml(AssetBundle assetBundle, string filePath)
    {
        Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(
            assetBundle,
            filePath,
            null,
            new AssetLoadManager.OnXmlDocumentLoaded((System.Xml.XmlDocument xmlDocument) =>
            {
                if (xmlDocument != null)
                {
                    LoadFromXml(xmlDocument);
                }
            })
        );
    }

    /// <summary>
    /// Rows go into TypeList rather than AddData, and nothing here clears TypeList, so a second
    /// load adds only prefabs not already listed.
    /// </summary>
    public void LoadFromXml(System.Xml.XmlDocument xmlDocument)
    {
        System.Xml.XmlNodeList nodeList = Util.Xml.GetXmlNodes(xmlDocument, "xml/PatchTable");
        foreach (System.Xml.XmlNode node in nodeList)
        {
            PatchDesc pd = new PatchDesc();
            pd.LoadFromXmlNode(node);

            AddPatchTableData(pd, pd.Type);
        }
        IsLoaded = true;
    }

    private void AddPatchTableData(PatchDesc desc, PatchDesc.PatchType type)
    {
        List<PatchDesc> list = null;

        // Creates the first type's list, which TryGetValue then finds, so each type gets exactly
        // one list either way.
        if (TypeList.Count == 0)
        {
            list = new List<PatchDesc>();
            TypeList.Add(type, list);
        }

        if (TypeList.TryGetValue(type, out list) == false)
        {
            list = new List<PatchDesc>();
            TypeList.Add(type, list);
        }

        // A later row with the same prefab name in the same type is dropped, even if its Version
        // is higher.
        PatchDesc find = list.Find(data => data.PrefabName.Equals(desc.PrefabName));
        
        if (find != null)
            return;

        list.Add(desc);
    }

    /// <summary>
    /// Returns true only for the names of WorldTexture, Effect and World, compared
    /// case-sensitively; Sound, Atlas and GUI give false.
    /// </summary>
    public bool IsPatchType(string typestring)
    {
        bool ispatch = false;
        ispatch |= typestring.Equals( PatchDesc.PatchType.WorldTexture.ToString() );
        ispatch |= typestring.Equals(PatchDesc.PatchType.Effect.ToString());
        ispatch |= typestring.Equals(PatchDesc.PatchType.World.ToString());

        return ispatch;
    }

    /// <summary>
    /// Returns null for a type with no rows, since TryGetValue leaves the list at its default.
    /// </summary>
    public List<PatchDesc> GetPatchTypeList( PatchDesc.PatchType type)
    {
        List<PatchDesc> list = null;
        TypeList.TryGetValue(type, out list);
        return list;
    }
}
