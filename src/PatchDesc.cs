/*
 * Holds one patch table row read from an XML node: id, asset type, prefab name and version. The
 * setters are protected, so only this class or subclasses assign them.
 */
using UnityEngine;

public class PatchDesc
{
    public enum PatchType
    {
        Effect,
        World,
        WorldTexture,
        Sound,
        Atlas,
        GUI
    }

    public int ID { get; protected set; }
    public PatchType Type { get; protected set; } 
    public string PrefabName { get; protected set; }
    public int Version { get; protected set; }

    public virtual void LoadFromXmlNode(System.Xml.XmlNode node)
    {
        ID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");
        Type = Util.Xml.GetXmlNodeValueEnum<PatchType>(node, ".//Type");
        PrefabName = Util.Xml.GetXmlNodeValue(node, ".//PrefabName");
        Version = Util.Xml.GetXmlNodeValueInt(node, ".//Version");
    }
}
