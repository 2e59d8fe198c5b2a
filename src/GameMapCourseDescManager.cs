/*
 * Loads the course XML from streaming assets or from an asset bundle, and stores one
 * GameMapCourseDesc per GameCourse node, keyed by course number. Both loaders lead into the
 * XmlDocument overload, which parses all nodes and only then sets IsLoaded, so polling IsLoaded
 * tells when GetCourseDesc has data.
 */
using System.Collections.Generic;
using System.Xml;
using MyDebug;
using UnityEngine;
using DataFormat = System.Collections.Generic.Dictionary<string,string>;
using DataAttribute =System.Collections.Generic.List<System.Collections.Generic.Dictionary<string,string>>;

public class GameMapCourseDescManager : Data.DataManager ,IAsyncLoader
{
    public float LoadProgress { get; private set; }
    public bool IsLoaded { get; set; }
    public float PastProgress { get; set; }

    public override void LoadAssetBundle(string url, int Version = -1)
    {
    }

    public void LoadFromXml(string url, int Version = -1)
    {
        // The url is relative to the streaming assets folder. Progress updates LoadProgress while
        // loading, and a null document is only logged, leaving IsLoaded unchanged.
        string path = AssetHelper.GetStreamingAssetPath() + "/" + url;

        Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromWww(path, Version, (progress) => { this.LoadProgress = progress; },
             (xmlDocument) =>
             {
                 if (xmlDocument != null)
                 {
                     this.LoadFromXml(xmlDocument);
                 }
                 else
                 {
                     MyDebug.Debug.Log("------------------------- AsssetBundle Load ---------------" + this.GetType().ToString());
                 }
             });
    }

    public void LoadFromXml(AssetBundle assetBundle, string filePath)
    {
        // This path passes no progress callback, so LoadProgress is not updated, and a null
        // document is dropped without a log.
        Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null,
                  (xmlDocument) =>
                  {
                      if (xmlDocument != null)
                      {
                          this.LoadFromXml(xmlDocument);
                      }
                  });
    }

    public void LoadFromXml(XmlDocument xmlDocument)
    {
        // Reads the GameCourse children of the "xml" root; with no such nodes, IsLoaded is still
        // set.
        XmlNodeList nodes = Util.Xml.GetXmlNodes(xmlDocument, "xml/GameCourse");

        foreach (XmlNode node in nodes)
        {
            GameMapCourseDesc data = new GameMapCourseDesc();
            data.LoadFromXmlNode(node);

            // The course number is the key, so of two nodes with the same number AddData keeps
            // the later.
            AddData(data.CourseNumber, data);
        }
        this.IsLoaded = true;
    }

    public GameMapCourseDesc GetCourseDesc(int ID)
    {
        // The key is the CourseNumber used by AddData in LoadFromXml.
        return GetData<GameMapCourseDesc>(ID);
    }
}
