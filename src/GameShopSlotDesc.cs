/*
 * Reads one shop slot record from an XML node: its ID, a slot count, and one item type per slot
 * from numbered SHOP_INDEX elements.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class GameShopSlotDesc
{
	public List<SharedData.INVEN_ITEM_TYPE> ItemList = new List<SharedData.INVEN_ITEM_TYPE>();
	
	public int TempID{get;protected set;}
	public int MaxSlotCount{get;protected set;}
	
	public virtual void LoadFromXmlNode(XmlNode node)
	{
		TempID = Util.Xml.GetXmlNodeValueInt(node, ".//ID");
		MaxSlotCount = Util.Xml.GetXmlNodeValueInt(node, ".//MaxSlot");
		
		// With MaxSlot 4 this reads SHOP_INDEX0 to SHOP_INDEX3; a count of zero or less reads
		// nothing, and repeated calls append to ItemList.
		for(int i = 0; i < MaxSlotCount; ++i)
		{
			SharedData.INVEN_ITEM_TYPE itemType = Util.Xml.GetXmlNodeValueEnum<SharedData.INVEN_ITEM_TYPE>(node, ".//SHOP_INDEX" + i);
			ItemList.Add(itemType);
		}
	}
}
