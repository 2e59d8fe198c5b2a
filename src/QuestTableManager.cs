/*
 * Loads quest definitions from XML, fetched from the streaming assets folder or from an asset
 * bundle, and stores them keyed by quest id. Each xml/GameQuestTable node becomes a
 * QuestTableDesc. The node's child values fill that object's fields. Its pipe-separated reward
 * names and counts are expanded into a list of reward items. IsLoaded is set only after every node
 * has been parsed.
 */
using System.Xml;
using Util;
using UnityEngine;
using System.Collections.Generic;
using Data;
using MyDebug;
using SharedData;

public class QuestTableDesc {
	/// <summary>
	/// Filled by LoadFromXmlNode; calling it twice on one instance appends the rewards again.
	/// </summary>
	public List<QuestRewardItem> RewardItemList = new List<QuestRewardItem>();

	public QuestTableDesc() {
	}

	public int QuestID { get; protected set; }
	public SharedData.QUEST_TYPE QuestType { get; protected set; }
	public SharedData.STARTQUEST_TYPE StartQuestType { get; protected set; }
	public int RandomValue { get; protected set; }
	public string Description { get; protected set; }
	public int QuestValue { get; protected set; }
	public string RewardItemString { get; protected set; }
	public string RewardItemCountString { get; protected set; }
	public int NextQuestID { get; protected set; }
	    
	    
	/// <summary>
	/// Marked serializable so Unity can serialize reward entries.
	/// </summary>
	[System.Serializable]
	public class QuestRewardItem {
		public SharedData.INVEN_ITEM_TYPE RewardItemType;
		public int Count;
	}

	public virtual void LoadFromXmlNode(XmlNode node) {
		// The ".//" paths match the named element anywhere below the node, not only direct
		// children.
		QuestID				= Xml.GetXmlNodeValueInt(node, ".//ID");
		QuestType 			= Xml.GetXmlNodeValueEnum<SharedData.QUEST_TYPE>(node, ".//QuestType");
		StartQuestType 		= Xml.GetXmlNodeValueEnum<SharedData.STARTQUEST_TYPE>(node, ".//StartQuestType");
		Description 		= Xml.GetXmlNodeValue(node, ".//Description");
		QuestValue 			= Xml.GetXmlNodeValueInt(node, ".//Value");
		RewardItemString 	= Xml.GetXmlNodeValue(node, ".//Reward");
		RewardItemCountString = Xml.GetXmlNodeValue(node, ".//RewardCount");
		NextQuestID 		= Xml.GetXmlNodeValueInt(node, ".//NextQuest");
		RandomValue			= Xml.GetXmlNodeValueInt(node, ".//RandomValue");

		// An empty Reward skips reward parsing, leaving the list empty.
		if(RewardItemString.Equals(string.Empty) == false){
			// Names and counts pair up by position. Reward "X|Y" with RewardCount "3|5" gives two
			// items: X with count 3 and Y with count 5.
			string[] rewardNames 	= GetStringDivision(RewardItemString);
			string[] rewardCounts = GetStringDivision(RewardItemCountString);
			
			for(int i=0; i < rewardNames.Length; i++)
			{
				var quest_reward_item = new QuestRewardItem();
				// Each name must match an INVEN_ITEM_TYPE member, or Enum.Parse throws.
				quest_reward_item.RewardItemType = (SharedData.INVEN_ITEM_TYPE)System.Enum.Parse(typeof(SharedData.INVEN_ITEM_TYPE),  rewardNames[i]);
				// Convert.ToInt32 throws on non-numeric text. Fewer counts than names makes
				// rewardCounts[i] go out of range.
				quest_reward_item.Count = System.Convert.ToInt32(rewardCounts[i]);
				
				RewardItemList.Add(quest_reward_item);
			}
		}
	}
	
	public string[] GetStringDivision(string target)
	{
		// Split keeps empty segments, so "X||Y" yields three entries, the middle one empty.
		var division = target.Split('|');
		
		return division;
	}
};


public class QuestTableManager : DataManager, IAsyncLoader 
{
	public float LoadProgress { get; private set; }
	public bool IsLoaded { get; set; }
	public float PastProgress { get; set; }
	
	public QuestTableManager() {
	}
	
	public override void LoadAssetBundle(string url, int Version = -1)
	{
		
	}
	
	public void LoadFromXml(string url, int Version = -1)
	{
		string filePath = AssetHelper.GetStreamingAssetPath() + "/" + url;
		// Progress updates LoadProgress. A null document is only logged and leaves IsLoaded false.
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
		// This path passes no progress callback, so LoadProgress stays unchanged.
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
		XmlNodeList list = Xml.GetXmlNodes(xmlDocument, "xml/GameQuestTable");
		foreach (XmlNode node in list)
		{
			QuestTableDesc desc = new QuestTableDesc();
			desc.LoadFromXmlNode(node);
			AddData(desc.QuestID, desc);
		}
		// A throw in LoadFromXmlNode stops the loop before this, so IsLoaded stays false.
		IsLoaded = true;
	}

	public QuestTableDesc GetQuestDesc(int QuestID)
	{
		// Looks up the entry stored by LoadFromXml under QuestID.
		return GetData<QuestTableDesc>(QuestID);
	}
}
