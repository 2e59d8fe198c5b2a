/*
 * Holds one item's settings read from a GameItem XML node and turns its pipe-separated cost types
 * and costs into ItemCostData entries. LoadFromXmlNode fills every property first and calls
 * AddItemCostDataList last, which appends to ItemCostDataList rather than replacing it.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using Data;

public class GameItemDesc 
{
	
	public int ID { get; protected set; }
	public SharedData.INVEN_ITEM_TYPE ItemType { get; protected set; }
	public string CostTypeStr { get; protected set;}
	public SharedData.ITEM_PROPERTY PropertyType { get; protected set;}
	public string CostStr { get; protected set;}	
	public int MaxCount { get; protected set;}	
	public SharedData.INVEN_GROUP InvenGroupType { get; protected set;}
	public string ItemName { get; protected set; }
	public string Description { get; protected set; }
	public string IConName { get; protected set; }
	public int RechargeTime { get; protected set; }
	public int BuyDefaultCount { get; protected set;}
	public int SaleCost { get; protected set;}
	public int SaleCount { get; protected set;}
	
	public List<SharedData.ItemCostData> ItemCostDataList;
	
	public GameItemDesc()
	{
	}
	
	public virtual void LoadFromXmlNode(XmlNode node)
	{
		ID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");
		ItemType = Util.Xml.GetXmlNodeValueEnum<SharedData.INVEN_ITEM_TYPE>(node, ".//ItemType");
		PropertyType = Util.Xml.GetXmlNodeValueEnum<SharedData.ITEM_PROPERTY>(node, ".//Property");
		CostTypeStr = Util.Xml.GetXmlNodeValue(node, ".//CostType");
		CostStr = Util.Xml.GetXmlNodeValue(node, ".//Cost");
		MaxCount = Util.Xml.GetXmlNodeValueInt(node, ".//MaxCount");
		InvenGroupType = Util.Xml.GetXmlNodeValueEnum<SharedData.INVEN_GROUP>(node, ".//InvenGroup");
		ItemName = Util.Xml.GetXmlNodeValue(node, ".//Name");
		Description = Util.Xml.GetXmlNodeValue(node, ".//Description");
		IConName = Util.Xml.GetXmlNodeValue(node, ".//IConName");
		RechargeTime = Util.Xml.GetXmlNodeValueInt(node, ".//ReCharge");
		BuyDefaultCount = Util.Xml.GetXmlNodeValueInt(node, ".//BuyDefaultCount");
		SaleCost = Util.Xml.GetXmlNodeValueInt(node, ".//SaleCost");
		SaleCount = Util.Xml.GetXmlNodeValueInt(node, ".//SaleCount");
	
		AddItemCostDataList(CostTypeStr,CostStr);
				
	}
	
	/// <summary>
	/// CostType "A|B" with Cost "10|20" gives two entries costing 10 and 20. Costs pair with types
	/// by position; an empty type part is skipped together with the cost at its position.
	/// </summary>
	public void AddItemCostDataList(string costtype, string cost)
	{
		if(ItemCostDataList == null)
		{
			ItemCostDataList = new List<SharedData.ItemCostData>();
		}
		
		// Pass one: each non-empty type part becomes an entry, parsed by exact enum name; an
		// unknown name makes Enum.Parse throw ArgumentException.
		string[] asplit = costtype.Split('|');
		for(int i = 0; i < asplit.Length; ++i)
		{
			if( !asplit[i].Equals(string.Empty) )
			{
				SharedData.ItemCostData costdata = new SharedData.ItemCostData();
				costdata.costtype = (SharedData.GAME_COSTTYPE)System.Enum.Parse(typeof(SharedData.GAME_COSTTYPE), asplit[i]);
				ItemCostDataList.Add(costdata);
			}
			
		}
		
		string[] bsplit = cost.Split('|');
		// added indexes the entries made in pass one and advances for every cost part except those
		// skipped for an empty type. Example: types "A||B" with costs "5|9|7" make entries A and
		// B, skip 9, and give A 5 and B 7.
		int added = 0;
		for(int i = 0; i < bsplit.Length; ++i)
		{
			if( i < asplit.Length && asplit[i].Equals(string.Empty) )
				continue;
			// An empty or non-numeric cost part leaves that entry's cost unset but still advances
			// added, so the following cost goes to the following entry.
			if( !bsplit[i].Equals(string.Empty) )
			{
				int costval;
				bool success = int.TryParse(bsplit[i], out costval);
				if(success)
				{
					// If there are more costs than types, ItemCostDataList[added] throws; a negative
					// cost throws OverflowException.
					ItemCostDataList[added].cost = System.Convert.ToUInt32( bsplit[i] );
				}
			}
			added++;
		}
		
	}
}
