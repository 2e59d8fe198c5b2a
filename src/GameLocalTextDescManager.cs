using System.Xml;
using UnityEngine;

/// <summary>
/// Holds the LocalText table for one language: each row is a key (ID) and its text in every
/// language (ko, en, ja), and only the text of the language chosen at load is kept, keyed by ID.
/// </summary>
public class GameLocalTextDescManager : Data.DataManager, IAsyncLoader
{
	public float LoadProgress { get; private set; }
	public float PastProgress { get; set; }
	public bool IsLoaded { get; set; }

	/// <summary>
	/// The language column read from the table: "ko" and "ja" as given, anything else "en".
	/// </summary>
	public string Language { get; private set; }

	public GameLocalTextDescManager()
	{
		Language = "ko";
	}

	public override void LoadAssetBundle(string url, int Version = -1)
	{
	}

	public void LoadFromXml(AssetBundle assetBundle, string filePath, string country)
	{
		Language = (country == "ko" || country == "ja") ? country : "en";

		Singleton<GameManager>.Instance.AssetLoadManager.LoadXmlFromAssetBundle(assetBundle, filePath, null, (XmlDocument xmlDocument) =>
		{
			if (xmlDocument != null)
			{
				LoadFromXml(xmlDocument);
			}
		});
	}

	/// <summary>
	/// A row without a text in the chosen language falls back to its English text.
	/// </summary>
	public void LoadFromXml(XmlDocument xmlDocument)
	{
		XmlNodeList nodeList = Util.Xml.GetXmlNodes(xmlDocument, "xml/LocalText");
		foreach (XmlNode node in nodeList)
		{
			string key = Util.Xml.GetXmlNodeValue(node, ".//ID");
			if (string.IsNullOrEmpty(key))
			{
				continue;
			}

			string text = Util.Xml.GetXmlNodeValue(node, ".//" + Language);
			if (text == null)
			{
				text = Util.Xml.GetXmlNodeValue(node, ".//en");
			}

			AddData(key, text);
		}
		LoadProgress = 1;
		IsLoaded = true;
	}

	/// <summary>
	/// The text of key in the chosen language, or null for an unknown, null or empty key.
	/// </summary>
	public string GetTextDesc(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return null;
		}
		return GetData<string>(key);
	}
}
