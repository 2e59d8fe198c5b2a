/*
 * Holds one row of a level table read from XML.
 */
using UnityEngine;
using System.Xml;
using MyDebug;
using Util;

public class UserExpTableDesc  {
    

    public UserExpTableDesc()
    {

    }
    public int ID { get; protected set; }
    public int Level { get; protected set; }
    public long NextLevelExp { get; protected set; }

    /// <summary>
    /// 스킬 포인트
    /// </summary>
    public int TeeCount { get; protected set; }

    public virtual void LoadFromXmlNode(XmlNode node)
    {
        ID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");

        Level = Util.Xml.GetXmlNodeValueInt(node, ".//Level");
        // NextLevelExp comes from the LevelCondition element and TeeCount from MaxTee, so the XML
        // names differ from the property names.
        NextLevelExp = Util.Xml.GetXmlNodeValueLong(node, ".//LevelCondition");
        TeeCount = Util.Xml.GetXmlNodeValueInt(node, ".//MaxTee");
    }
    
}
