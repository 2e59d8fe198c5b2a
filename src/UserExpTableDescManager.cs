/*
 * Loads the per-level user experience table from XML, either streamed from the streaming-assets
 * folder or read from an asset bundle, and stores each row under its Level. Both paths end in the
 * XmlDocument overload, which sets IsLoaded; LoadAssetBundle does nothing here.
 */
using MyDebug;
using System;
using System.Xml;
using UnityEngine;

public class UserExpTableDescManager : Data.DataManager, IAsyncLoader
{
	// 진행률
	public float LoadProgress { get; private set; }

	// 로드 완료 여부
	public bool IsLoaded { get; set; }

	// 진행률
	public float PastProgress { get; set; }

	public override void LoadAssetBundle(string url, int Version = -1)
	{
	}

	public void LoadFromXml(string url, int Version = -1)
	{
		string filePath = AssetHelper.GetStreamingAssetPath() + "/" + url;

		// Loading is asynchronous: the callbacks update LoadProgress and parse later, so IsLoaded
		// stays false until the document arrives, and stays false if the document is null.
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromWww(filePath, Version, (float progress) => {
			LoadProgress = progress;
		}, (XmlDocument xmlDocument) => {
			if (xmlDocument != null) {
				LoadFromXml(xmlDocument);
			}
			else {
				MyDebug.Debug.Log("------------------------- AsssetBundle Load ---------------" + GetType().ToString());
			}
		});
	}

	public void LoadFromXml(AssetBundle assetBundle, string filePath)
	{
		// No progress callback is passed, so LoadProgress is not updated on this path.
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null, (XmlDocument xmlDocument) => {
			if (xmlDocument != null) {
				LoadFromXml(xmlDocument);
			}
		});
	}

	public void LoadFromXml(XmlDocument xmlDocument)
	{
		XmlNodeList nodeList = Util.Xml.GetXmlNodes(xmlDocument, "xml/GameLevel");

		foreach (XmlNode node in nodeList) {
			UserExpTableDesc data = new UserExpTableDesc();
			data.LoadFromXmlNode(node);
			// AddData overwrites, so if two rows share a Level, the last one is kept.
			AddData(data.Level, data);
		}
		IsLoaded = true;
	}

	/// <summary>
	/// 레벨별 유저 경험치 정보를 반환한다.
	/// </summary>
	public UserExpTableDesc GetUserExpDesc(int level) { return GetData<UserExpTableDesc>(level); }
}
