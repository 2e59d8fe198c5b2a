using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using MyDebug;
using Util;
using Debug = MyDebug.Debug;

public class ParPlayTimeManager : Data.DataManager  , IAsyncLoader{
    
    public List<ParPlayTimeDesc> ParBalanceList = new List<ParPlayTimeDesc>();
    #region IAsyncLoader

    public ParPlayTimeManager()
    {

    }

    public float LoadProgress { get; private set; }

    public float PastProgress { get; set; }

    public bool IsLoaded { get; set; }

    /// <summary>
    /// Left empty; loading goes through LoadFromXml.
    /// </summary>
    public override void LoadAssetBundle(string url, int Version = -1)
    {

    }

    public void LoadFromXml(string url, int Version = -1)
    {
        // The file is read from the platform's streaming-assets folder, not from a remote server.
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
                
                // Logged on failure; IsLoaded stays false.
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
        XmlNodeList nodes = Util.Xml.GetXmlNodes(xmlDocument, "xml/ParPlayTime");
        foreach (XmlNode node in nodes)
        {
            ParPlayTimeDesc Desc = new ParPlayTimeDesc();
            Desc.LoadFromXmlNode(node);
            AddBalanceList(Desc);

        }

        IsLoaded = true;
    }

    /// <summary>
    /// Keeps only the first entry for each PlayTimeCondition; later duplicates are dropped.
    /// </summary>
    public void AddBalanceList(ParPlayTimeDesc data)
    {
        ParPlayTimeDesc t = null;
        t = ParBalanceList.Find((ParPlayTimeDesc temp) => { return temp.PlayTimeCondition == data.PlayTimeCondition; });
        if( t!= null)
        {
            return;
        }
        ParBalanceList.Add(data);
    }

    /// <summary>
    /// Bands are checked in list order, so the XML must list them by rising PlayTimeCondition. For
    /// example, with standard time 60 and playtime 30, CondPercent is 50. Against bands [40, 80],
    /// the first band covers 0–40 and the second above 40 to 80, so 50 falls in 80 and returns
    /// score * advantage/100. No match gives 0 and a null Desc.
    /// </summary>
    public float CalcScore(long score,int missionvalue, double playtime , out ParPlayTimeDesc Desc)
    {
        // If the standard time or missionvalue is 0, StandTime is 0 and CondPercent becomes
        // infinity or NaN, so no band matches.
        float StandTime = Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().ParStandTimeValue* missionvalue;
        float CondPercent = (float)playtime / StandTime * 100.0f;

        float per = 0;
        int datamin = 0;
        Desc = null;
        foreach( ParPlayTimeDesc desc in ParBalanceList)
        {
            int datamax = desc.PlayTimeCondition;

            if (datamin <= CondPercent && CondPercent <= datamax)
            {
                per = desc.PlayTimeAdvantage / 100.0f;
                Desc = desc;
                return score * per;                
            }
            else
            {
                // The next band starts where this one ends, so a value like 40.5 falls in the next
                // band; a value of exactly 40 has already matched this one.
                datamin = datamax;
            }
        }
        return score * per;
    }
}
