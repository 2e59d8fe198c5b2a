/*
 * Describes one game map from its XML node. LoadFromXmlNode copies child elements into properties,
 * then turns the pipe-separated tutorial, limit, recommendation and reward strings into typed
 * lists. EnumTypeList parses any '|' list into enum values, and AddRewardItemDataList pairs reward
 * names with counts by position. The list fields are created on first use and appended to, so a
 * second LoadFromXmlNode call on one instance adds to the earlier entries rather than replacing
 * them. GameMapDescManager builds one instance per GameMap node.
 */
using System.Collections.Generic;
using System.Xml;

public class GameMapDesc
{
    public enum eMAP_TYPE
    {
        eNORMAL_MAP,
        eROTATION_MAP,
    }

    public int MapID { get; protected set; }
    public int CourseNumber { get; protected set; }
    public int StageNumber { get; protected set; }
    public int EpisodeNumber { get; protected set; }
    public int MissionID { get; protected set; }
    public string BgPrefab { get; protected set; }
    public string MapName { get; protected set; }
    public string Description { get; protected set; }
    public string PrefabName { get; protected set; }
    public string BgSound { get; protected set; }
    public string FireCracker { get; protected set; }
    public string TutorialType { get; protected set; }
    public string LimitItemType { get; protected set; }
    public string LobbyAtlas { get; protected set; }
    public string LobbySpr { get; protected set; }
    public string RewardItem { get; protected set; }
    public string RewardCount { get; protected set; }
    public long MaxScore { get; protected set; }
    public string RecommendItemList { get; protected set; }
    public string StartMapComment { get; protected set; }
    public int UseTeeCount { get; protected set; }
    public int UseSkillCount { get; protected set; }
    public long HoleExp { get; protected set; }
    public string AdsRewardType { get; protected set; }
    public int AdsRewardItemCount { get; protected set; }

    /// <summary>
    /// Not set by LoadFromXmlNode.
    /// </summary>
    public bool TutorialValue;

    public int QuestID { get; protected set; }

    public SharedData.MAP_MODE MapMode { get; protected set; }

    public SharedData.eWeatherType WeatherType { get; protected set; }

    public SharedData.INVEN_ITEM_TYPE AdsRewardItem;
    /// <summary>
    /// These lists are null until LoadFromXmlNode runs, and non-null afterwards even when their
    /// element was empty.
    /// </summary>
    public List<SharedData.INVEN_ITEM_TYPE> LimitInvenItemList;
    public List<SharedData.TutorialType> TutorialList;
    public List<SharedData.INVEN_ITEM_TYPE> RecommendItem;
    public List<SharedData.RewardItemData> RewardDataList;

    public virtual void LoadFromXmlNode(XmlNode node)
    {
        // The ID element becomes MapID, the key GameMapDescManager stores this description under.
        MapID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");
        CourseNumber = Util.Xml.GetXmlNodeValueInt(node, ".//CourseNumber");
        StageNumber = Util.Xml.GetXmlNodeValueInt(node, ".//StageNumber");
        MissionID = Util.Xml.GetXmlNodeValueInt(node, ".//MissionID");
        BgPrefab = Util.Xml.GetXmlNodeValue(node, ".//BgPrefab");
        WeatherType = Util.Xml.GetXmlNodeValueEnum<SharedData.eWeatherType>(node, ".//WeatherType");
        MapMode = Util.Xml.GetXmlNodeValueEnum<SharedData.MAP_MODE>(node, ".//MapMode");
        LobbyAtlas = Util.Xml.GetXmlNodeValue(node, ".//LobbyAtlas");
        LobbySpr = Util.Xml.GetXmlNodeValue(node, ".//LobbySpr");
        MapName = Util.Xml.GetXmlNodeValue(node, ".//Name");
        Description = Util.Xml.GetXmlNodeValue(node, ".//Description");
        PrefabName = Util.Xml.GetXmlNodeValue(node, ".//PrefabName");
        BgSound = Util.Xml.GetXmlNodeValue(node, ".//MapBGSound");
        FireCracker = Util.Xml.GetXmlNodeValue(node, ".//FireCracker");
        TutorialType = Util.Xml.GetXmlNodeValue(node, ".//TutorialList");
        LimitItemType = Util.Xml.GetXmlNodeValue(node, ".//LimitInvenItemList");
        MaxScore = Util.Xml.GetXmlNodeValueLong(node, ".//MaxScore");
        RewardItem = Util.Xml.GetXmlNodeValue(node, ".//Reward");
        // "_x0020_" is the encoded form of a space in an XML name, as XmlConvert produces it.
        RewardCount = Util.Xml.GetXmlNodeValue(node, ".//Reward_x0020_Count");
        RecommendItemList = Util.Xml.GetXmlNodeValue(node, ".//RecommendItemList");
        UseTeeCount = Util.Xml.GetXmlNodeValueInt(node, ".//UseTeeCount");
        UseSkillCount = Util.Xml.GetXmlNodeValueInt(node, ".//UseSkillCount");
        HoleExp = Util.Xml.GetXmlNodeValueLong(node, ".//HoleExp");

        StartMapComment = Util.Xml.GetXmlNodeValue(node, ".//StartMapComment");
        AdsRewardType = Util.Xml.GetXmlNodeValue(node, ".//AdsRewardItem");
        AdsRewardItemCount = Util.Xml.GetXmlNodeValueInt(node, ".//AdsRewardItemCount");
        QuestID = Util.Xml.GetXmlNodeValueInt(node, ".//QuestID");
        EpisodeNumber = Util.Xml.GetXmlNodeValueInt(node, ".//EpisodeNumber");

        // Unlike the list fields, this parse has no empty check: Enum.Parse throws
        // ArgumentException when the text is not a member name.
        AdsRewardItem = (SharedData.INVEN_ITEM_TYPE)System.Enum.Parse(typeof(SharedData.INVEN_ITEM_TYPE), AdsRewardType);

        EnumTypeList<SharedData.TutorialType>(TutorialType, ref TutorialList);
        EnumTypeList<SharedData.INVEN_ITEM_TYPE>(LimitItemType, ref LimitInvenItemList);
        AddRewardItemDataList(RewardItem, RewardCount);
        EnumTypeList<SharedData.INVEN_ITEM_TYPE>(RecommendItemList, ref RecommendItem);
    }

    /// <summary>
    /// Parses a '|' list into values of enum T and appends them to list, creating it if null. Empty
    /// fields are skipped, so an empty string leaves an empty list and a doubled or trailing '|'
    /// adds nothing. Enum.Parse throws ArgumentException if T is not an enum or a field is not a
    /// member name.
    /// </summary>
    public void EnumTypeList<T>(string typelist,ref List<T> list)
    {
        if (list == null)
        {
            list = new List<T>();
        }

        string[] strings = typelist.Split('|');

        for (int i = 0; i < strings.Length; i++)
        {
            if (!strings[i].Equals(string.Empty))
            {
                list.Add((T)System.Enum.Parse(typeof(T), strings[i]));
            }
        }
    }

    /// <summary>
    /// Works in two passes: the first adds one RewardItemData per non-empty reward name, the second
    /// sets Count by index. Example: two names with counts "3|1" give the first item 3 and the
    /// second 1. Count field i goes to list entry i, while empty name fields add no entry, so
    /// counts pair with added items, not with name fields; more count fields than entries throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void AddRewardItemDataList(string reward,string rewardcnt)
    {

        if (RewardDataList == null)
        {
            RewardDataList = new List<SharedData.RewardItemData>();
        }

        string[] rewarditem = reward.Split('|');

        for (int i = 0; i < rewarditem.Length; i++)
        {
            if (!rewarditem[i].Equals(string.Empty))
            {
                SharedData.RewardItemData rewardData = new SharedData.RewardItemData();
                rewardData.Rewarditem = (SharedData.INVEN_ITEM_TYPE)System.Enum.Parse(typeof(SharedData.INVEN_ITEM_TYPE), rewarditem[i]);

                RewardDataList.Add(rewardData);
            }
        }

        string[] rewardItemCount = rewardcnt.Split('|');

        for (int i = 0; i < rewardItemCount.Length; i++)
        {
            if (!rewardItemCount[i].Equals(string.Empty))
            {
                // An empty count field leaves that entry's Count as constructed.
                RewardDataList[i].Count = System.Convert.ToInt32(rewardItemCount[i]);
            }
        }
    }
}
