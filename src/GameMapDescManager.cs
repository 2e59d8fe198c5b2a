/*
 * Loads the map XML and, for each GameMap node, stores a GameMapDesc by MapID and records it in
 * two lookup tables. Stagelist maps a course number to its stage-to-map entries, and Courselist
 * maps an episode number to its course numbers, while AllCourseList records course numbers as they
 * are first seen. The query methods walk these tables to turn an episode, a course or a
 * course-and-stage pair into descriptions, lists or counts, and they find nothing until the
 * XmlDocument overload has run. Presence checks use List.Find on int lists, which yields the
 * matching value or 0 when none matches, and the code reads a 0 result as absent.
 */
using System.Collections.Generic;
using System.Xml;
using MyDebug;
using UnityEngine;
using DataFormat = System.Collections.Generic.Dictionary<string,string>;
using DataAttribute = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>;

public class GameMapDescManager : Data.DataManager, IAsyncLoader
{
    [System.Serializable]
    public class StageData
    {
        /// <summary>
        /// stageID holds the node's StageNumber; mapdescID holds the MapID that GetStageDesc passes
        /// to GetMapDesc.
        /// </summary>
        public int stageID;
        public int mapdescID;
    }

    public float LoadProgress { get; private set; }
    public float PastProgress { get; set; }

    public bool IsLoaded { get; set; }

    /// <summary>
    /// Kept in the order courses first appear in the XML.
    /// </summary>
    public List<int> AllCourseList = new List<int>();

    /// <summary>
    /// Keyed by episode number; each list holds course numbers in first-seen order.
    /// </summary>
    public Dictionary<int, List<int>> Courselist = new Dictionary<int, List<int>>();

    /// <summary>
    /// Keyed by course number; each list holds one entry per distinct stage, in node order.
    /// </summary>
    public Dictionary<int, List<StageData>> Stagelist = new Dictionary<int, List<StageData>>();

    public override void LoadAssetBundle(string url, int Version = -1)
    {
    }

    public void LoadFromXml(string url, int Version = -1)
    {
        string path = AssetHelper.GetStreamingAssetPath() + "/" + url;

        // Same flow as the course loader: progress goes to LoadProgress, and a null document is
        // logged with IsLoaded left unchanged.
        Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromWww(path, Version, 
                                                                                        (progress) => { this.LoadProgress = progress; },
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
        // No progress callback here, and a null document is dropped silently.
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
        // Each node feeds the three stores in turn; a later node with the same course and stage
        // repoints that stage to its own MapID.
        XmlNodeList nodes = Util.Xml.GetXmlNodes(xmlDocument, "xml/GameMap");

        foreach (XmlNode node in nodes)
        {
            GameMapDesc data = new GameMapDesc();
            data.LoadFromXmlNode(node);

            AddData(data.MapID, data);
            AddStageList(data.CourseNumber, data.StageNumber, data.MapID);
            AddEpisodeCourseList(data.EpisodeNumber ,data.CourseNumber);
        }
        this.IsLoaded = true;
    }

    public GameMapDesc GetMapDesc(int mapID)
    {
        return GetData<GameMapDesc>(mapID);
    }

    /// <summary>
    /// Resolves a course-and-stage pair through Stagelist, then GetMapDesc. Example: a node with
    /// course 2, stage 1 and ID 201 makes GetStageDesc(2, 1) return GetMapDesc(201). It returns
    /// null when nothing is loaded, the course is unknown, or the stage is not in the course's
    /// list.
    /// </summary>
    public GameMapDesc GetStageDesc(int courseid ,int stageid)
    {
        List<StageData> stageList = null;
        StageData data = null;

        // Courselist and Stagelist are filled together in LoadFromXml, so an empty Courselist
        // means no nodes were loaded.
        if (Courselist.Count == 0)
        {
            return null;
        }

        int index = AllCourseList.Find((id) => { return id == courseid; });

        if (index == 0)
        {
            return null;
        }

        if (!Stagelist.TryGetValue(courseid,out stageList))
        {
            return null;
        }

        data = stageList.Find((find) => { return find.stageID == stageid; });

        if (data == null)
        {
            return null;
        }

        return GetMapDesc(data.mapdescID);
    }

    /// <summary>
    /// Adds the course to AllCourseList the first time it appears, creates its stage list on
    /// demand, then finds or adds the StageData for the stage and sets its map; for a duplicate
    /// stage the last mapID wins.
    /// </summary>
    public void AddStageList(int courseid, int stageid, int mapID)
    {
        List<StageData> stageList = null;
        StageData data = null;
        int index = AllCourseList.Find((id) => { return id == courseid; });

        if (index == 0)
        {
            AllCourseList.Add(courseid);
        }

        if (!Stagelist.TryGetValue(courseid, out stageList))
        {
            stageList = new List<StageData>();
            Stagelist.Add(courseid, stageList);
        }

        data = stageList.Find((find) => { return find.stageID == stageid; });

        if (data == null)
        {
            data = new StageData();

            stageList.Add(data);
        }

        data.mapdescID = mapID;
        data.stageID = stageid;
    }

    /// <summary>
    /// Adds the course to the episode's list only once, so the list keeps first-appearance order
    /// without repeats.
    /// </summary>
    public void AddEpisodeCourseList(int episode,int courseid)
    {
        List<int> courseList = null;

        if (!Courselist.TryGetValue(episode,out courseList))
        {
            courseList = new List<int>();
            Courselist.Add(episode, courseList);
        }
        
        int index = courseList.Find((id) => { return id == courseid; });

        if (index == 0)
        {
            courseList.Add(courseid);
        }
    }

    /// <summary>
    /// Counts distinct stages recorded for the course, or 0 when the course is unknown.
    /// </summary>
    public int CourseStageCount(int courseid)
    {
        List<StageData> stageList = null;
        int index = AllCourseList.Find((id) => { return id == courseid; });

        if (index == 0)
        {
            return 0;
        }

        if (!Stagelist.TryGetValue(courseid, out stageList))
        {
            return 0;
        }

        return stageList.Count;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller alter the manager's table;
    /// null when nothing is loaded or the episode is absent.
    /// </summary>
    public List<int> GetEpisodeCourseList(int episode)
    {
        if (Courselist.Count == 0)
        {
            return null;
        }

        List<int> courseList = null;

        if (!Courselist.TryGetValue(episode,out courseList))
        {
            return null;
        }

        return courseList;
    }

    /// <summary>
    /// Returns the stored stage list itself, not a copy; null when the course is unknown.
    /// </summary>
    public List<StageData> GetCourseStageData(int courseid)
    {
        List<StageData> stageList = null;
        int index = AllCourseList.Find((id) => { return id == courseid; });

        if (index == 0)
        {
            return null;
        }

        if (!Stagelist.TryGetValue(courseid, out stageList))
        {
            return null;
        }

        return stageList;
    }
}
