/*
 * Loads mission descriptions from an XML file, either from the streaming assets folder or from an
 * asset bundle, and indexes them by MissionID for GetMissionDesc.
 */
using UnityEngine;

public class GameMissionDescManager : Data.DataManager, IAsyncLoader
{
    public float LoadProgress { get; private set; }
    public bool IsLoaded { get; set; }
    public float PastProgress { get; set; }

    public override void LoadAssetBundle(string url, int Version = -1)
    {
    }

    public void LoadFromXml(string url, int Version = -1)
    {
        // Loading is asynchronous: progress updates LoadProgress, and a null document is only
        // logged, which leaves IsLoaded unset.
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

    /// <summary>
    /// No progress callback is passed, so LoadProgress does not change on this path.
    /// </summary>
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
    /// Each xml/GameMission node becomes one description keyed by its ID; IsLoaded turns true only
    /// after all nodes are added.
    /// </summary>
    public void LoadFromXml(System.Xml.XmlDocument xmlDocument)
    {
        System.Xml.XmlNodeList nodeList = Util.Xml.GetXmlNodes(xmlDocument, "xml/GameMission");
        foreach (System.Xml.XmlNode node in nodeList)
        {
            GameMissionDesc pd = new GameMissionDesc();
            pd.LoadFromXmlNode(node);
            AddData(pd.MissionID, pd);
        }
        IsLoaded = true;
    }

    /// <summary>
    /// GameMission.AddMission returns without adding a mission when this yields null.
    /// </summary>
    public GameMissionDesc GetMissionDesc(int missionID)
    {
        return GetData<GameMissionDesc>(missionID);
    }
}
