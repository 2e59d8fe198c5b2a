/*
 * Holds one ball's settings read from a GameBall XML node: id, type, name, description, sound
 * names, effect prefab names and a colour string. LoadFromXmlNode fills the properties from child
 * elements, then passes the colour string to SelectBallColor, which turns it into a Unity Color
 * kept in selectballcolor. A BallColor value that SelectBallColor rejects makes the load throw at
 * that last step, after the other properties are already set.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using Data;

public class GameBallDesc
{
	public enum eGAME_BALL_TYPE
	{
		IronBall,
		FrozeBall,
		GlueBall,
		GravityBall,
		ControllBall,
		PowerBall,
		ElectricBall
	}

	public int BallID { get; protected set; }
	public SharedData.INVEN_ITEM_TYPE BallType { get; protected set; }
	public string BallName { get; protected set; }
	public string Description { get; protected set; }
	public string shotSound { get; protected set; }
	public string powerSound { get; protected set; } 
	public string ballcolor { get; protected set; }
	public string EffectPrefabName { get; protected set; }
	public string EffectTailPrefabName { get; protected set; }
	public string ShotEffectName { get; protected set; }
	public string PowerShotEffectName { get; protected set; }
	
	public Color selectballcolor { get; set; }
	
	public List<string> BallSoundList;
	
	public GameBallDesc()
	{
	}
	
	public virtual void LoadFromXmlNode(XmlNode node)
	{
		// The './/' paths match descendant elements at any depth below the node, so each element
		// name is expected once per GameBall node.
		BallID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");
		BallType = Util.Xml.GetXmlNodeValueEnum<SharedData.INVEN_ITEM_TYPE>(node, ".//Type");
		
		BallName = Util.Xml.GetXmlNodeValue(node, ".//Name");
		Description = Util.Xml.GetXmlNodeValue(node, ".//Description");

		shotSound = Util.Xml.GetXmlNodeValue(node, ".//ShotSound");
    	powerSound = Util.Xml.GetXmlNodeValue(node, ".//PowerShotSound");
    	ballcolor = Util.Xml.GetXmlNodeValue(node, ".//BallColor");
		
		EffectPrefabName = Util.Xml.GetXmlNodeValue(node, ".//EffectPrefab");
		EffectTailPrefabName = Util.Xml.GetXmlNodeValue(node, ".//EffectTailPrefab");
		ShotEffectName = Util.Xml.GetXmlNodeValue(node, ".//ShotEffectPrefab");
		PowerShotEffectName = Util.Xml.GetXmlNodeValue(node, ".//PowerShotEffectPrefab");
		
		// Runs last so the colour is parsed from the string read just above; selectballcolor has a
		// public setter, so later code can still replace the result.
		SelectBallColor(ballcolor);
	}
	
	/// <summary>
	/// Expects "r|g|b" with at least three parts, written with a '.' decimal point whatever the
	/// device's locale; fewer parts throws IndexOutOfRangeException and a non-number throws
	/// FormatException. Extra parts are ignored and alpha stays 1.
	/// </summary>
	public void SelectBallColor(string color)
	{
		// For example "1|0.5|0" splits into three parts and gives Color(1, 0.5, 0).
		string[] colorParts = color.Split ('|');
		float r = float.Parse(colorParts [0], System.Globalization.CultureInfo.InvariantCulture);
		float g = float.Parse(colorParts [1], System.Globalization.CultureInfo.InvariantCulture);
		float b = float.Parse(colorParts [2], System.Globalization.CultureInfo.InvariantCulture);
		selectballcolor = new Color(r, g, b);
	}
}
