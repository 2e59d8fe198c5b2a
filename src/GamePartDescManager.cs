/*
 * Loads game part descriptions from an XML document, fetched either from the streaming assets
 * folder or from an asset bundle through the game manager's asset loader. Both loading paths end
 * in the XmlDocument overload. That overload builds one GamePartDesc per xml/GamePart node, stores
 * it by Id and then sets IsLoaded. GetPartDesc reads stored entries back by id.
 */
using System.Xml;
using Util;
using UnityEngine;
using Data;
using MyDebug;

public class GamePartDesc
{
	public enum PartType
	{
		Head,
		Body,
	};

	public GamePartDesc() { }

	public int Id { get; protected set; }
	public PartType Type { get; protected set; }
	public string Name { get; protected set; }
	public string Description { get; protected set; }

	public virtual void LoadFromXmlNode(XmlNode node)
	{
		// Id is read from a child node's value, while Type, Name and Description come from
		// attributes of the same node.
		Id = Xml.GetXmlNodeValueInt(node, "ID");
		Type = Xml.LoadAttributeEnum<PartType>(node, "Type");
		Name = Xml.LoadAttributeString(node, "Name");
		Description = Xml.LoadAttributeString(node, "Description");
	}
};


public class GamePartDescManager : DataManager, IAsyncLoader
{
	public float LoadProgress { get; private set; }
	public bool IsLoaded { get; set; }
	public float PastProgress { get; set; }

	public GamePartDescManager()
	{
	}

	/// <summary>
	/// Empty override; loading goes through the LoadFromXml overloads instead.
	/// </summary>
	public override void LoadAssetBundle(string url, int Version = -1)
	{

	}

	public void LoadFromXml(string url, int Version = -1)
	{
		string filePath = AssetHelper.GetStreamingAssetPath() + "/" + url;
		// The progress callback updates LoadProgress. The completion callback parses the document,
		// or only logs when none arrived, which leaves IsLoaded false.
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromWww(filePath, Version, (float progress) =>
		{
			LoadProgress = progress;
		},
		(XmlDocument xmlDocument) =>
		{
			if (xmlDocument != null)
			{
				LoadFromXml(xmlDocument);
			}
			else
			{
				MyDebug.Debug.Log("------------------------- AsssetBundle Load ---------------" + GetType());
			}
		});
	}

	public void LoadFromXml(AssetBundle assetBundle, string filePath)
	{
		// No progress callback is passed, so LoadProgress is not updated on this path.
		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null, (XmlDocument xmlDocument) =>
		{
			if (xmlDocument != null)
			{
				LoadFromXml(xmlDocument);
			}
		});
	}

	public void LoadFromXml(XmlDocument xmlDocument)
	{
		XmlNodeList list = Xml.GetXmlNodes(xmlDocument, "xml/GamePart");
		foreach (XmlNode node in list)
		{
			GamePartDesc desc = new GamePartDesc();
			desc.LoadFromXmlNode(node);
			// Entries are keyed by Id; what happens on a repeated Id is up to AddData.
			AddData(desc.Id, desc);
		}
		IsLoaded = true;
	}

	public GamePartDesc GetPartDesc(int partId)
	{
		return GetData<GamePartDesc>(partId);
	}
}
