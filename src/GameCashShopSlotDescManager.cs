/*
 * Loads cash shop slot records from an XML file under the streaming assets path or from an asset
 * bundle. Both loaders hand the document to the asset load manager through a callback, which
 * passes it to the XmlDocument overload. That overload turns every GameCashShopSlot node into a
 * GameCashShopSlotDesc, stores it under its ID in the inherited data store and then sets IsLoaded.
 * Callers should wait for IsLoaded before calling GetItemDesc.
 */
using UnityEngine;
using System.Xml;
using Data;

public class GameCashShopSlotDescManager : DataManager, IAsyncLoader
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
		// Progress is passed as null, so LoadProgress is not updated here, and a null document is
		// dropped without a log.
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null,
			delegate(System.Xml.XmlDocument xmlDocument) {
				if(xmlDocument != null)
				LoadFromXml(xmlDocument);
		});
	}
	
	public void LoadFromXml(XmlDocument xmlDocument) {
		XmlNodeList xmlNodeList = Util.Xml.GetXmlNodes(xmlDocument, "xml/GameCashShopSlot");
		foreach(XmlNode node in xmlNodeList) {
			GameCashShopSlotDesc ItemDesc = new GameCashShopSlotDesc();
			ItemDesc.LoadFromXmlNode(node);
			AddData(ItemDesc.TempID, ItemDesc);
		}
		
		IsLoaded = true;
	}
	
	public GameCashShopSlotDesc GetItemDesc(int ID)
	{
		return this.GetData<GameCashShopSlotDesc>(ID);
	}
}
