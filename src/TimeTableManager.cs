/*
 * Loads TimeMissionScore rows from a streaming-assets XML file or an asset bundle into DataManager
 * storage keyed by CompleState, and maps an arbitrary state value onto one of those keys. Only
 * rows whose CompleState is a multiple of 10 can be reached, because GetTableDesc rounds every
 * request to the nearest multiple of 10 before the lookup.
 */
using UnityEngine;
using System;
using System.Xml;
using MyDebug;
using Util;
using Debug = MyDebug.Debug;

public class TimeTableManager : Data.DataManager  , IAsyncLoader{
    
    #region IAsyncLoader

    public TimeTableManager()
    {

    }

    public float LoadProgress { get; private set; }

    public float PastProgress { get; set; }

    public bool IsLoaded { get; set; }

    public override void LoadAssetBundle(string url, int Version = -1)
    {

    }

    /// <summary>
    /// Progress is mirrored into LoadProgress; a failed download is only logged and IsLoaded stays
    /// unchanged.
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
    public void LoadFromXml(XmlDocument xmlDocument)
    {        
        XmlNodeList nodes = Util.Xml.GetXmlNodes(xmlDocument, "xml/TimeMissionScore");
        foreach (XmlNode node in nodes)
        {
            TimeTable Desc = new TimeTable();
            Desc.LoadFromXmlNode(node);                        
            // Rows are stored by CompleState; a later row with the same key replaces the earlier
            // one in DataManager.AddData.
            AddData(Desc.CompleState, Desc);
        }

        IsLoaded = true;
    }

    public TimeTable GetTableDesc(int complestate)
    {
        // Anything at or below -50 is clamped to -50; there is no upper clamp.
        if(complestate <= -50)
        {
            complestate = -50;
        }
        
        // Math.Round rounds midpoints to even: 34 becomes 3.4 and then 30, 35 becomes 3.5 and then
        // 40, 25 becomes 2.5 and then 20, and -73 clamped to -50 stays -50.
        complestate = (int)System.Math.Round(complestate / 10.0) * 10;

        return GetData<TimeTable>(complestate);

    }

}
