/*
 * Holds one course's settings read from an XML node and turns its pipe-separated unlock and reward
 * strings into structured data. LoadFromXmlNode copies each child element into a property, then
 * splits UnLock into CourseUnLockCondition. When RewardCondition is not empty, it fills
 * RewardConditionList before RewardConditionItemData uses that list to group reward items per
 * condition. GetGradeFromPercent reads the same RewardConditionList, so both depend on
 * LoadFromXmlNode having run on the instance first. All splitting goes through GetStringDivision
 * on the '|' character.
 */
using System.Collections.Generic;
using System.Xml;

public class GameMapCourseDesc
{
    [System.Serializable]
    public class UnLock
    {
        public int GoldGradeCount;
        public int Level;
    }

    [System.Serializable]
    public class RewardData
    {
        public int Condition;
        public int RewardCount;
        public List<RewardItemData> RewardItemList = new List<RewardItemData>();
    }

    [System.Serializable]
    public class RewardItemData
    {
        public int ItemCount;
        public SharedData.INVEN_ITEM_TYPE Itemtype;
    }

    public int CourseNumber { get; protected set; }
    public string Name { get; protected set; }
    public string Description { get; protected set; }
    public string Level { get; protected set; }
    public string Compensation { get; protected set; }
    public string Sprite { get; protected set; }
    public string CourseGuard { get; protected set; }
    public string Atlas { get; protected set; }
    public long MaxScore { get; protected set; }
    public string LeaderboardID { get; protected set; }

    public int RankViewCount { get; protected set; }
    public string UnLockString { get; protected set; }

    public string RewardConditionString { get; protected set; }
    public string RewardCountString { get; protected set; }
    public string RewardItemString { get; protected set; }
    public string RewardItemCountString { get; protected set; }
    
    /// <summary>
    /// Stays at zero values when the UnLock element is empty.
    /// </summary>
    public UnLock CourseUnLockCondition = new UnLock();

    /// <summary>
    /// Thresholds in XML order; GetGradeFromPercent returns indexes into this list, and
    /// RewardConditionItemData pairs entry k with field k of RewardCount.
    /// </summary>
    public List<int> RewardConditionList = new List<int>();
    public List<RewardData> RewardDataList = new List<RewardData>();

    public int NewCourseValue { get; protected set; }

    public virtual void LoadFromXmlNode(XmlNode node)
    {
        // Every path starts with ".//", the XPath form for a descendant at any depth below node.
        CourseNumber = Util.Xml.GetXmlNodeValueInt(node, ".//CourseNumber");
        Name = Util.Xml.GetXmlNodeValue(node, ".//Name");
        Description = Util.Xml.GetXmlNodeValue(node, ".//Description");
        Level = Util.Xml.GetXmlNodeValue(node, ".//Level");
        Atlas = Util.Xml.GetXmlNodeValue(node, ".//Atlas");
        Compensation = Util.Xml.GetXmlNodeValue(node, ".//Compensation");
        Sprite = Util.Xml.GetXmlNodeValue(node, ".//Sprite");
        CourseGuard = Util.Xml.GetXmlNodeValue(node, ".//CourseGuard");
        MaxScore = Util.Xml.GetXmlNodeValueLong(node, ".//MaxScore");
        LeaderboardID = Util.Xml.GetXmlNodeValue(node, ".//LeaderboardID");
        RankViewCount = Util.Xml.GetXmlNodeValueInt(node, ".//RankViewCount");
        UnLockString = Util.Xml.GetXmlNodeValue(node, ".//UnLock");
        RewardConditionString = Util.Xml.GetXmlNodeValue(node, ".//RewardCondition");
        RewardCountString = Util.Xml.GetXmlNodeValue(node, ".//RewardCount");
        RewardItemString = Util.Xml.GetXmlNodeValue(node, ".//Reward");
        RewardItemCountString = Util.Xml.GetXmlNodeValue(node, ".//RewardItemCount");
        NewCourseValue = Util.Xml.GetXmlNodeValueInt(node, ".//NewCourseValue");

        string[] strings;

        // Example "3|2" gives GoldGradeCount 3 and Level 2. strings[1] is read without a length
        // check, so the string needs two fields; extra fields are ignored and non-numeric text
        // makes Convert.ToInt32 throw FormatException.
        if (!UnLockString.Equals(string.Empty))
        {
            strings = GetStringDivision(UnLockString);
            CourseUnLockCondition.GoldGradeCount = System.Convert.ToInt32(strings[0]);
            CourseUnLockCondition.Level = System.Convert.ToInt32(strings[1]);
        }

        // Reward items are built only when conditions exist, since RewardConditionItemData walks
        // RewardConditionList to index the other strings.
        if (!RewardConditionString.Equals(string.Empty))
        {
            strings = GetStringDivision(RewardConditionString);

            for (int i = 0; i < strings.Length; i++)
            {
                // Each field must be integer text; duplicate values are kept as separate entries.
                RewardConditionList.Add(System.Convert.ToInt32(strings[i]));
            }

            RewardConditionItemData(RewardCountString, RewardItemString, RewardItemCountString);
        }
    }

    /// <summary>
    /// Pairs the reward strings by position. Field k of rewarditemcount says how many items
    /// condition k gets, and itemlist and itemcount are flat lists consumed in that order through
    /// the itemlistCount cursor. Example: conditions "30|60" with counts "1|2" give condition 30
    /// item field 0 and condition 60 fields 1 and 2, so both item strings need three fields.
    /// Shorter strings throw IndexOutOfRangeException.
    /// </summary>
    public void RewardConditionItemData(string rewarditemcount, string itemlist, string itemcount)
    {
        string[] itemrewardCount = GetStringDivision(rewarditemcount);
        string[] items = GetStringDivision(itemlist);
        string[] itemCounts = GetStringDivision(itemcount);
        int itemlistCount = 0;

        for (int conditionindex = 0; conditionindex < RewardConditionList.Count; conditionindex++)
        {
            RewardData data = null;
            RewardItemData itemdata = null;

            int condition = RewardConditionList[conditionindex];

            // A repeated condition reuses its RewardData: RewardCount is overwritten with the
            // later count and the further items are appended to the same list.
            data = RewardDataList.Find((item) => { return item.Condition == condition; });

            if (data == null)
            {
                data = new RewardData();
                data.Condition = condition;
                RewardDataList.Add(data);
            }

            data.RewardCount = System.Convert.ToInt32(itemrewardCount[conditionindex]);

            for (int i = itemlistCount; i < itemlistCount + data.RewardCount; i++)
            {
                itemdata = new RewardItemData();
                // Enum.Parse needs a member name of INVEN_ITEM_TYPE (case-sensitive) and throws
                // ArgumentException otherwise.
                itemdata.Itemtype = (SharedData.INVEN_ITEM_TYPE)System.Enum.Parse(typeof(SharedData.INVEN_ITEM_TYPE), items[i]);
                itemdata.ItemCount = System.Convert.ToInt32(itemCounts[i]);
                data.RewardItemList.Add(itemdata);
            }

            // Moves the cursor past this condition's items so the next condition starts where this
            // one ended.
            itemlistCount += data.RewardCount;
        }
    }

    /// <summary>
    /// Split keeps empty fields: an empty string gives one empty element and "1||2" gives three.
    /// </summary>
    public string[] GetStringDivision(string target)
    {
        string[] strings = target.Split('|');

        return strings;
    }

    /// <summary>
    /// Returns the index of the first inclusive band that contains the truncated percent. A band
    /// runs from one above the previous condition (0 for the first) up to the current condition.
    /// Example: conditions 50|80|100 and percent 65.7 become 65, which misses 0..50 and falls in
    /// 51..80, so the result is 1. A value in no band, or an empty list, gives -1. A condition not
    /// above the one before it forms an empty band that never matches.
    /// </summary>
    public int GetGradeFromPercent(float percent)
    {
        int prev = 0;

        for (int i = 0; i < RewardConditionList.Count; i++)
        {
            int condition = RewardConditionList[i];
            if (prev <= (int)percent && (int)percent <= condition)
            {
                return i;
            }

            prev = condition + 1;
        }

        return -1;
    }
}
