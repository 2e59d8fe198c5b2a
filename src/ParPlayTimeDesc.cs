/*
 * Holds one ParPlayTime row read from XML: a play-time band limit, the score percentage for that
 * band and a message.
 */
using UnityEngine;
using System.Xml;
using MyDebug;
using Util;

public class ParPlayTimeDesc  {
    

    public ParPlayTimeDesc()
    {

    }
    public int ID { get; protected set; }
    public int PlayTimeCondition { get; protected set; }
    public int PlayTimeAdvantage { get; protected set; }
    public string PlayTimeMsg { get; protected set; }

    /// <summary>
    /// The .// paths search every descendant of node, not just its direct children.
    /// </summary>
    public virtual void LoadFromXmlNode(XmlNode node)
    {
        ID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");
        
        PlayTimeCondition = Util.Xml.GetXmlNodeValueInt(node, ".//PlayTimeCondition");
        PlayTimeAdvantage = Util.Xml.GetXmlNodeValueInt(node, ".//PlayTimeAdvantage");
        PlayTimeMsg = Util.Xml.GetXmlNodeValue(node, ".//PlayTimeMsg");
    }

}
