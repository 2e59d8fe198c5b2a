/*
 * Loads the penalty table through the same two routes as the player description loader, streaming
 * assets or asset bundle, builds one PenaltyDesc per GamePenalty node keyed by ID, and marks
 * itself loaded once parsing finishes.
 */
using System.Xml;
using UnityEngine;

public class PenaltyDescManager : Data.DataManager, IAsyncLoader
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
                // A null document is only logged and IsLoaded stays false.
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
        // No progress callback here, so LoadProgress does not move.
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
        XmlNodeList nodeList = xmlDocument.GetXmlNodes(@"xml/GamePenalty");
        foreach (XmlNode node in nodeList)
        {
            PenaltyDesc penaltyDesc = new PenaltyDesc();
            penaltyDesc.LoadFromXmlNode(node);

            AddData(penaltyDesc.ID, penaltyDesc);
        }
    
        // Set even when the table has no rows.
        IsLoaded = true;
    }

    public PenaltyDesc GetPenaltyDesc()
    {
        // Only the row with ID 0 is returned here; rows with other IDs are stored but this getter
        // never reaches them.
        return GetData<PenaltyDesc>(0);
    }
}
