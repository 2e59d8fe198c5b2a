/*
 * Holds one mission definition read from an XML node, splitting its pipe-separated fields into
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameMissionDesc
{
    public enum eMISSION_TYPE
    {
        eNORMAL_MISSION = 0,
        eTIME_MISSION,
        eSTRING_MISSION,
        eCALC_MISSION,
        eNOHAZARD_MISSION,
    }

    public enum eGAME_MISSION_TYPE
    {
        eGAME_MISSION_ONEBALL_PLAY = 0,
        eGAME_MISSION_MULTYBALL_PLAY,
    }

    public int MissionID;
    public eMISSION_TYPE MissionType;
    public eGAME_MISSION_TYPE GameMissionType;
    /// <summary>
    /// Read from the same element as MissionValue, so the two hold the same number.
    /// </summary>
    public float GameMissionValue;

    public List<string> TargetList;
    public List<string> TargetColorList;
    public float MissionValue;
    public string MissionName;
    public string Description;
    /// <summary>
    /// Kept as raw text; AddMission follows the parsed LinkMissionIDList.
    /// </summary>
    public string LinkMissionID;
    public List<int> LinkMissionIDList;

    public string TargetValueColor;
    public string TargetValueString;

    /// <summary>
    /// Each list is created when null and appended to otherwise, so loading twice into one instance
    /// duplicates the entries.
    /// </summary>
    public virtual void LoadFromXmlNode(System.Xml.XmlNode node)
    {
        MissionID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");
        MissionType = Util.Xml.GetXmlNodeValueEnum<eMISSION_TYPE>(node, ".//Type");
        GameMissionType = Util.Xml.GetXmlNodeValueEnum<eGAME_MISSION_TYPE>(node, ".//GameMissionType");
        GameMissionValue = Util.Xml.GetXmlNodeValueFloat(node, ".//MissionValue");
        TargetValueString = Util.Xml.GetXmlNodeValue(node, ".//TargetValue");
        TargetValueList(TargetValueString, ref TargetList);
        TargetValueColor = Util.Xml.GetXmlNodeValue(node, ".//TargetValueColor");
        TargetValueList(TargetValueColor, ref TargetColorList);
        MissionValue = Util.Xml.GetXmlNodeValueFloat(node, ".//MissionValue");
        MissionName = Util.Xml.GetXmlNodeValue(node, ".//Name");
        Description = Util.Xml.GetXmlNodeValue(node, ".//Description");
        LinkMissionID = Util.Xml.GetXmlNodeValue(node, ".//LinkMissionTypeID");
        TargetValueList(LinkMissionID, ref LinkMissionIDList);
    }
    
    /// <summary>
    /// Splits on '|' and skips empty parts, so "A||B|" gives "A" and "B". A null string throws at
    /// Split.
    /// </summary>
    public void TargetValueList(string targetvalue, ref List<string> list)
    {
        if (list == null)
        {
            list = new List<string>();
        }

        string[] parts = targetvalue.Split('|');
        for (int i = 0; i < parts.Length; i++)
        {
            if (!parts[i].Equals(string.Empty))
            {
                list.Add(parts[i]);
            }
        }
    }

    /// <summary>
    /// Splits the same way, but parses each part with Convert.ToInt32, which throws on text that is
    /// not an integer.
    /// </summary>
    public void TargetValueList(string targetvalue, ref List<int> list)
    {
        if (list == null)
        {
            list = new List<int>();
        }

        string[] parts = targetvalue.Split('|');
        for (int i = 0 ; i < parts.Length ; i++)
        {
            if (parts[i].Equals(string.Empty) == false)
            {
                list.Add(System.Convert.ToInt32(parts[i]));
            }
        }
    }
}
