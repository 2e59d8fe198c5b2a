/*
 * Parses one UserDefaultData row holding a new user's starting values along with level limits and
 * version numbers. Besides plain fields, it splits the pipe-separated DefaultQuestList into
 * integer quest IDs and pairs the pipe-separated item names and counts into RewardItemData
 * entries. LoadFromXmlNode reads every field first and builds both lists last, from the strings it
 * has just read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using MyDebug;
using Util;

public class UserDefaultDataDesc  {
    /// <summary>
    /// Stays null until AddDefaultItemDataList runs, which creates it on first use and afterwards
    /// only appends.
    /// </summary>
    public List<SharedData.RewardItemData> DefaultItemDataList;
    /// <summary>
    /// Quest IDs are appended on each LoadFromXmlNode call and never cleared.
    /// </summary>
    public List<int> DefaultQuestIDList = new List<int>();


    public UserDefaultDataDesc()
    {

    }
    public int ID { get; protected set; }

    public long DefaultLevel { get; protected set; }

    /// <summary>
    /// 경험치
    /// </summary>
    public long DefaultExp { get; protected set; }

    // 포인트
    public long DefaultPoint { get; protected set; }

    // 스킬 포인트
    public long DefaultTeeCount { get; protected set; }

    // 잔액
    public long DefaultGold { get; protected set; }
    // 최대 스킬 포인트
    public long DefaultMaxTeeCount { get; protected set; }
    // 성별
    public int DefaultGender { get; protected set; }
    // 보유 아이템 ID
    public string DefaultInvenItem { get; protected set; }
    // 보유 아이템 숫자
    public string DefaultInvenItemCnt { get; protected set; }

    //처음 시작시 기본 제공되는 퀘스트의 아이디값
    public string DefaultQuestList { get; protected set; }
    public int iVersion { get; protected set; }

    public int MajorVersion { get; protected set; }

    public int GetFreeEnable { get; protected set; }

    public long MaxLevel { get; protected set; }

    public long MaxExp { get; protected set; }

    public string LeaderBoardID { get; protected set; }
    public virtual void LoadFromXmlNode(XmlNode node)
    {
        ID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");

        
        // Int readings are widened to long here, while MaxLevel and MaxExp use the long reader and
        // so can exceed the int range.
        DefaultPoint = Util.Xml.GetXmlNodeValueInt(node, ".//Point");
        DefaultTeeCount = Util.Xml.GetXmlNodeValueInt(node, ".//TeeCount");
        DefaultGold = Util.Xml.GetXmlNodeValueInt(node, ".//Gold");
        DefaultMaxTeeCount = Util.Xml.GetXmlNodeValueInt(node, ".//MaxTeeCount");
        DefaultGender = Util.Xml.GetXmlNodeValueInt(node, ".//Gender");
        DefaultInvenItem = Util.Xml.GetXmlNodeValue(node, ".//InvenItemList");
        DefaultInvenItemCnt = Util.Xml.GetXmlNodeValue(node, ".//InvenItemListCount");
        DefaultQuestList = Util.Xml.GetXmlNodeValue(node, ".//DefaultQuestList");
        iVersion = Util.Xml.GetXmlNodeValueInt(node, ".//Version");
        DefaultLevel = Util.Xml.GetXmlNodeValueInt(node, ".//Level");
        DefaultExp = Util.Xml.GetXmlNodeValueInt(node, ".//Exp");

        GetFreeEnable = Util.Xml.GetXmlNodeValueInt(node, ".//GetFreeEnable");
        MajorVersion = Util.Xml.GetXmlNodeValueInt(node, ".//MajorVersion");
        MaxLevel = Util.Xml.GetXmlNodeValueLong(node, ".//MaxLevel");
        MaxExp = Util.Xml.GetXmlNodeValueLong(node, ".//MaxExp");
        LeaderBoardID = Util.Xml.GetXmlNodeValue(node, ".//LeaderboardID");
        
        // Empty pieces are skipped, so "3||7|" yields 3 and 7; a non-numeric piece makes
        // Convert.ToInt32 throw FormatException.
        string[] questIds = GetStringDivision(DefaultQuestList);
        for(int i =0 ; i < questIds.Length ; ++i)
        {
            if (!(questIds[i].Equals(string.Empty)))
                DefaultQuestIDList.Add(System.Convert.ToInt32(questIds[i]));
        }

        AddDefaultItemDataList(DefaultInvenItem, DefaultInvenItemCnt);
    }

    /// <summary>
    /// Splits on '|' keeping empty pieces, so a trailing separator adds an empty last element.
    /// </summary>
    public string[] GetStringDivision(string target)
    {
        string[] array = target.Split('|');
        return array;
    }

    /// <summary>
    /// Each non-empty piece goes through Enum.Parse into SharedData.INVEN_ITEM_TYPE, which is
    /// case-sensitive here and throws ArgumentException for an unknown name.
    /// </summary>
    public void AddDefaultItemDataList(string reward, string rewardcnt)
    {
        if (DefaultItemDataList == null)
        {
            DefaultItemDataList = new List<SharedData.RewardItemData>();
        }
        string[] array = reward.Split('|');
        for (int i = 0; i < array.Length; ++i)
        {
            if (!(array[i].Equals(string.Empty)))
            {
                SharedData.RewardItemData data = new SharedData.RewardItemData();
                data.Rewarditem = (SharedData.INVEN_ITEM_TYPE)Enum.Parse(typeof(SharedData.INVEN_ITEM_TYPE), array[i]);
                DefaultItemDataList.Add(data);
            }
        }

        // Counts are matched to items by raw split index; the count at an empty item name is
        // skipped and the others go to the items in the order they were added. More counts than
        // items throws ArgumentOutOfRange. Items without a count keep the default value.
        string[] arraygiftcnt = rewardcnt.Split('|');
        // For names A and B written as "A||B" with counts "2|9|3", A and B are added; i=0 sets
        // A.Count to 2, i=1 is skipped because its item piece is empty, and i=2 sets B.Count to 3
        // at item index 1.
        int item = 0;
        for (int i = 0; i < arraygiftcnt.Length; ++i)
        {
            if (i < array.Length && array[i].Equals(string.Empty))
                continue;
            if (!arraygiftcnt[i].Equals(string.Empty))
                DefaultItemDataList[item].Count = System.Convert.ToInt32(arraygiftcnt[i]);
            item++;
        }
    }

}
