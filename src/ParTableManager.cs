/*
 * Loads ParMissionScore rows from an XML file under the streaming-assets path or from an asset
 * bundle, groups them into one ParCompleData bucket per CompleTarget, and answers score lookups by
 * target and completion state. Loading is asynchronous through the game's AssetLoadManager, and
 * IsLoaded turns true only after a document has been parsed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using MyDebug;
using Util;
using Debug = MyDebug.Debug;

public class ParTableManager : Data.DataManager  , IAsyncLoader{

    /// <summary>
    /// One bucket: every row sharing a CompleTarget, kept in file order.
    /// </summary>
    [Serializable]
    public class ParCompleData
    {
        public int ComplePar;
        public List<ParTable> CompleBalanceList = new List<ParTable>();
    }
    public List<ParCompleData> ParBalanceList = new List<ParCompleData>();
    #region IAsyncLoader

    public ParTableManager()
    {

    }

    public float LoadProgress { get; private set; }

    public float PastProgress { get; set; }

    public bool IsLoaded { get; set; }

    public override void LoadAssetBundle(string url, int Version = -1)
    {

    }

    /// <summary>
    /// Builds the path as the streaming-assets root, a slash and url, and mirrors download progress
    /// into LoadProgress; a failed load only logs, leaving IsLoaded unchanged.
    /// </summary>
    public void LoadFromXml(string url, int Version = -1)
    {
        string serverPath = AssetHelper.GetStreamingAssetPath();  //플랫폼별로 디바이스내 데이터 경로 받아오기
        string filePath = serverPath + "/" + url;

        Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromWww(filePath, Version, (float progress) =>
        {
            LoadProgress = progress;
        }, (XmlDocument xmlDocument) =>
        {
            if (null != xmlDocument)
            {
                LoadFromXml(xmlDocument);
            }
            else
            {
                
                Debug.Log("------------------------- AsssetBundle Load ---------------" + this.GetType().ToString());
            }

        });
    }
    #endregion
    #region AssetBundle

    /// <summary>
    /// Bundle loads report no progress, and a null document is ignored silently.
    /// </summary>
    public void LoadFromXml(AssetBundle assetBundle, string filePath)
    {
        Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null, (XmlDocument xmlDocument) =>
        {
            if (null != xmlDocument)
            {
                LoadFromXml(xmlDocument);
            }
        });
    }
    #endregion
    /// <summary>
    /// Rows are appended to existing buckets, so parsing a second document adds to the first rather
    /// than replacing it.
    /// </summary>
    public void LoadFromXml(XmlDocument xmlDocument)
    {        
        XmlNodeList nodes = Util.Xml.GetXmlNodes(xmlDocument, "xml/ParMissionScore");
        foreach (XmlNode node in nodes)
        {
            ParTable table = new ParTable();
            table.LoadFromXmlNode(node);
            AddBalanceList(table);

        }

        IsLoaded = true;
    }

    public void AddBalanceList(ParTable data)
    {
        ParCompleData t = null;
        t = ParBalanceList.Find((ParCompleData temp) => { return temp.ComplePar == data.CompleTarget; });
        if( t == null)
        {
            t = new ParCompleData();
            t.ComplePar = data.CompleTarget;
            ParBalanceList.Add(t);
        }
        t.CompleBalanceList.Add(data);
    }

    /// <summary>
    /// Returns -1 with titlename null when no bucket matches target or no row in it matches curpar;
    /// otherwise the first matching row wins, so target 3 with curpar 2 returns that row's Score
    /// and StringID.
    /// </summary>
    public int GetParBalanceDataScore(int target , int curpar , out string titlename)
    {
        ParCompleData pardata = null;
        titlename = null;
        pardata = ParBalanceList.Find((ParCompleData temp) => { return temp.ComplePar == target; });
        if ( pardata == null)
        {
            return -1;
        }
        ParTable data = null;

        data = pardata.CompleBalanceList.Find((ParTable item) => { return item.CompleState == curpar; });
        if (data == null)
        {
            return -1;
        }
        titlename = data.StringID;
        return data.Score;
    }
}
