/*
 * Loads GameItem descriptions from XML in the streaming assets folder or an asset bundle and
 * stores each as a GameItemDesc in the DataManager store. Both loaders end in
 * LoadFromXml(XmlDocument), which sets IsLoaded once the node list is added, and GetItemDesc reads
 * back by the same integer key.
 */
using UnityEngine;
using System;
using System.Xml;

using Data;

/// <summary>
/// Keys GameItem descriptions by ItemType, so of duplicate types AddData keeps the last.
/// </summary>
public class GameItemDescManager : DataManager , IAsyncLoader
{
	public float LoadProgress{ get; private set; }	
	
	public bool IsLoaded  { get; set; }

	public float PastProgress { get; set; }

	public GameItemDescManager()
	{
	}
	
	public override void LoadAssetBundle(string url, int Version=-1)
	{
	}

	public void LoadFromXml(string url, int Version=-1)
	{
		string filepath = AssetHelper.GetStreamingAssetPath() +"/"+url;
		// LoadProgress follows the request's progress callback; if no document arrives the failure
		// is only logged and IsLoaded stays false.
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromWww(filepath, Version, (progress)=> {
			LoadProgress = progress;
		}, (xmlDocument) => {
			if(xmlDocument!=null)
			{
				LoadFromXml(xmlDocument);
			}
			else
			{
				MyDebug.Debug.Log("------------------------- AsssetBundle Load ---------------"+ this.GetType().ToString());
			}
		});
	}
	
	public void LoadFromXml(AssetBundle assetBundle, string filePath)
	{
		// This path passes no progress callback, so LoadProgress keeps its old value, and a null
		// document is ignored without a log.
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null, delegate(XmlDocument xmlDocument) {
			
			if(xmlDocument!=null)
			{
				LoadFromXml(xmlDocument);
			}
		});
	}
	
	public void LoadFromXml(XmlDocument xmlDocument)
	{
		XmlNodeList xmlNodeList = Util.Xml.GetXmlNodes(xmlDocument, "xml/GameItem");
		foreach(XmlNode node in xmlNodeList)
		{
			GameItemDesc itemDesc = new GameItemDesc();
			itemDesc.LoadFromXmlNode(node);
			AddData((int)(itemDesc.ItemType), itemDesc);
		}
		IsLoaded = true;
	}

	/// <summary>
	/// type is the integer value of an INVEN_ITEM_TYPE, matching the key used when storing.
	/// </summary>
	public GameItemDesc GetItemDesc(int type)
	{
		return GetData<GameItemDesc>(type);
	}
}
