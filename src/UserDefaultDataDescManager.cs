/*
 * Loads UserDefaultData rows from a streaming-assets XML file or an asset bundle and stores each
 * under its ID in DataManager storage. GetUserDefaultData reads the row with ID 0, so the file
 * needs a row with that ID for the default profile to be found.
 */
using UnityEngine;
using System;
using System.Xml;
using MyDebug;
using Util;
using Debug = MyDebug.Debug;

public class UserDefaultDataDescManager : Data.DataManager  , IAsyncLoader{

   
 #region IAsyncLoader

    public UserDefaultDataDescManager()
    {

    }

    public float LoadProgress
    {
        get;
        private set;
    }

    public bool IsLoaded
    {
        get;
        set;
    }

    public float PastProgress
    {
        get;
        set;
    }

    public override void LoadAssetBundle(string url, int Version = -1)
    {

    }

    /// <summary>
    /// Download progress goes to LoadProgress; a null document is only logged, so IsLoaded stays as
    /// it was.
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
    /// The bundle path passes no progress callback and drops a null document without a log.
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
    /// IsLoaded is set only after every row has been parsed and stored.
    /// </summary>
    public void LoadFromXml(XmlDocument xmlDocument)
    {        
        XmlNodeList nodes = Util.Xml.GetXmlNodes(xmlDocument, "xml/UserDefaultData");
        foreach (XmlNode node in nodes)
        {
            UserDefaultDataDesc Desc = new UserDefaultDataDesc();
            Desc.LoadFromXmlNode(node);
            AddData(Desc.ID, Desc);
        }

        IsLoaded = true;
    }

    public UserDefaultDataDesc GetUserDefaultData()
    {
        return GetData<UserDefaultDataDesc>(0);
    }
}
