/*
 * Loads inventory slot records from an XML file under the streaming assets path or from an asset
 * bundle. Either loader gets its document back through a callback from the asset load manager and
 * passes it to the XmlDocument overload. That overload builds a GameInvenSlotDesc from every
 * GameInvenSlot node, stores it by its ID in the inherited data store and then sets IsLoaded.
 * GetItemDesc should only be used once IsLoaded is true.
 */
using UnityEngine;
using System.Xml;
using Data;

public class GameInvenSlotDescManager : DataManager, IAsyncLoader
{
	public float LoadProgress{get; private set;}
	public bool IsLoaded{get; set;}
	public float PastProgress{get; set;}
	
	public override void LoadAssetBundle(string url, int Version = -1) {
	}
	
	public void LoadFromXml(string url, int Version = -1) {
		string localURL = AssetHelper.GetStreamingAssetPath() + "/" + url;
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromWww(localURL, Version,
			(float progress)=>{
				LoadProgress = progress;
			},
			delegate(System.Xml.XmlDocument xmlDocument) {
				if(xmlDocument != null)
					LoadFromXml(xmlDocument);
				else 
					MyDebug.Debug.Log("------------------------- AsssetBundle Load ---------------"+ GetType().ToString());
			}
		);
	}
	
	public void LoadFromXml(UnityEngine.AssetBundle assetBundle, string filePath) {
		// No progress callback here, and a null document is ignored without a log.
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null,
			delegate(System.Xml.XmlDocument xmlDocument) {
				if(xmlDocument != null)
				LoadFromXml(xmlDocument);
		});
	}
	
	public void LoadFromXml(XmlDocument xmlDocument) {
		XmlNodeList xmlNodeList = Util.Xml.GetXmlNodes(xmlDocument, "xml/GameInvenSlot");
		foreach(XmlNode node in xmlNodeList) {
			GameInvenSlotDesc ItemDesc = new GameInvenSlotDesc();
			ItemDesc.LoadFromXmlNode(node);
			AddData(ItemDesc.TempID, ItemDesc);
		}
		
		IsLoaded = true;
	}
	
	public GameInvenSlotDesc GetItemDesc(int ID)
	{
		return this.GetData<GameInvenSlotDesc>(ID);
	}
}
