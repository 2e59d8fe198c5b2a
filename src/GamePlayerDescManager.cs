/*
 * Loads player descriptions from XML, either fetched from the streaming assets folder or read from
 * an asset bundle, through GameManager's AssetLoadManager callbacks. Both routes end in
 * LoadFromXml(XmlDocument), which builds one GamePlayerDesc per GamePlayer node and stores it by
 * PlayerID; IsLoaded turns true only there, after the asynchronous load has finished.
 */
using System.Xml;
using UnityEngine;

public class GamePlayerDescManager : Data.DataManager, IAsyncLoader
{
    public float LoadProgress { get; private set; }

    public bool IsLoaded { get; set; }

    public float PastProgress { get; set; }

    public override void LoadAssetBundle(string url, int Version = -1)
    {
    }

    public void LoadFromXml(string url, int Version = -1)
    {
        string AssetUrl = AssetHelper.GetStreamingAssetPath() + "/" + url;
        Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromWww(AssetUrl, Version,
            progress => { LoadProgress = progress; },
            xmlDocument =>
            {
                // A null document is only logged: IsLoaded stays false and LoadProgress keeps the
                // last reported value.
                if (xmlDocument != null)
                {
                    LoadFromXml(xmlDocument);
                }
                else
                {
                    MyDebug.Debug.Log("------------------------- AsssetBundle Load ---------------" + GetType().ToString());
                }
            }
            );
    }

    public void LoadFromXml(AssetBundle assetBundle, string filePath)
    {
        // No progress callback is passed, so LoadProgress does not move on this route, and a null
        // document is dropped without a log.
        Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null,
            xmlDocument =>
            {
                if (xmlDocument != null)
                {
                    LoadFromXml(xmlDocument);
                }
            }
            );
    }

    public void LoadFromXml(XmlDocument xmlDocument)
    {
        // Each GamePlayer element is keyed by PlayerID, so of duplicate IDs AddData keeps the last.
        XmlNodeList nodeList = xmlDocument.GetXmlNodes(@"xml/GamePlayer");
        foreach (XmlNode node in nodeList)
        {
            GamePlayerDesc desc = new GamePlayerDesc();
            desc.LoadFromXmlNode(node);

            AddData(desc.PlayerID, desc);
        }
        // Also set when the document holds no GamePlayer nodes.
        IsLoaded = true;
    }

    #region Getter
    public GamePlayerDesc GetPlayerDesc(int playerID)
    {
        // An unknown ID gives null.
        return GetData<GamePlayerDesc>(playerID);
    }

    #endregion

}
