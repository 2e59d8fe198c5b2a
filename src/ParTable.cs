/*
 * Holds one ParMissionScore row; ParTableManager groups rows by CompleTarget, finds them by
 * CompleState and returns Score with the ScoreTitle text kept in StringID.
 */
using UnityEngine;
using System.Xml;
using MyDebug;
using Util;

public class ParTable  {
    

    public ParTable()
    {

    }
    public int ID { get; protected set; }
    public int CompleTarget { get; protected set; }
    public int CompleState { get; protected set; }
    public int Score { get; protected set; }
    public string StringID { get; protected set; }

    public virtual void LoadFromXmlNode(XmlNode node)
    {
        ID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");
        
        CompleTarget = Util.Xml.GetXmlNodeValueInt(node, ".//CompleTarget");
        CompleState = Util.Xml.GetXmlNodeValueInt(node, ".//CompleState");
        // Score is read as a float and truncated toward zero, so 12.9 becomes 12.
        Score = (int)Util.Xml.GetXmlNodeValueFloat(node, ".//Score");
        StringID = Util.Xml.GetXmlNodeValue(node, ".//ScoreTitle");

    }

}
