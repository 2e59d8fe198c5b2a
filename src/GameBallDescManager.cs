/*
 * Loads GameBall descriptions from XML, either from the streaming assets folder or from an asset
 * bundle, and stores each as a GameBallDesc in the DataManager store keyed by its ball type. Both
 * loaders hand the parsed document to LoadFromXml(XmlDocument), which sets IsLoaded once every
 * node is added. GetBallDesc reads back by the same integer type key.
 */
using UnityEngine;
using System;
using System.Xml;

using Data;

public class GameBallDescManager : DataManager , IAsyncLoader
{
	public float LoadProgress{ get; private set; }	
	public float PastProgress { get; set; }
	public bool IsLoaded  { get; set; }
	
	public GameBallDescManager()
	{
	}
	
	public override void LoadAssetBundle(string url, int Version=-1)
	{
	}

	public void LoadFromXml(string url, int Version=-1)
	{
		string filepath = AssetHelper.GetStreamingAssetPath() +"/"+url;
		// LoadProgress follows the request's progress callback; a null document is only logged and
		// leaves IsLoaded false, so anything waiting on IsLoaded keeps waiting.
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
		// No progress callback is passed on this path, so LoadProgress keeps its old value, and a
		// null document is dropped without a log.
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null, delegate(XmlDocument xmlDocument) {
			
			if(xmlDocument!=null)
			{
				LoadFromXml(xmlDocument);
			}
		});
	}
	
	public void LoadFromXml(XmlDocument xmlDocument)
	{
		XmlNodeList xmlNodeList = Util.Xml.GetXmlNodes(xmlDocument, "xml/GameBall");
		foreach(XmlNode node in xmlNodeList)
		{
			GameBallDesc ballDesc = new GameBallDesc();
			ballDesc.LoadFromXmlNode(node);
			// The key is the type rather than BallID, so of two nodes sharing a Type the later
			// replaces the earlier in AddData.
			AddData((int)(ballDesc.BallType), ballDesc);
		}
		IsLoaded = true;
	}

	public GameBallDesc GetBallDesc(int itemtype)
	{
		return GetData<GameBallDesc>(itemtype);
	}
}
