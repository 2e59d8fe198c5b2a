/*
 * Holds one TimeMissionScore row, which TimeTableManager stores under its CompleState.
 */
using UnityEngine;
using System.Xml;
using MyDebug;
using Util;

public class TimeTable  {
    

    public TimeTable()
    {

    }
    public int ID { get; protected set; }
    
    public int CompleState { get; protected set; }
    public int Score { get; protected set; }

    public virtual void LoadFromXmlNode(XmlNode node)
    {
        ID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");
                
        CompleState = Util.Xml.GetXmlNodeValueInt(node, ".//CompleState");
        // Score is parsed as a float and truncated toward zero, so 7.8 becomes 7.
        Score = (int)Util.Xml.GetXmlNodeValueFloat(node, ".//Score");
        
    }

}
