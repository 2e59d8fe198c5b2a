/*
 * Keeps inventory items grouped by INVEN_GROUP, with one list per group created on the first
 * update, and looks items up by item type or slot.
 */
using SharedData;
using System.Collections.Generic;
using UnityEngine;

public class GameInvenManager
{
	public Dictionary<INVEN_GROUP, List<InvenData>> InventoryList = new Dictionary<INVEN_GROUP, List<InvenData>>();

	public GameInvenManager()
	{
	
	}

	public void UpdateInventoryData( INVEN_GROUP group, InvenData data )
	{
		List<InvenData> inventorydata = null;
		
		InvenData findinvenitem = null ;

		if( !InventoryList.TryGetValue( group, out inventorydata ) )
		{
			inventorydata = new List<InvenData>();
			
			InventoryList.Add( group , inventorydata );
		}
		
		// Items are matched by itemindex. An existing entry keeps its own object and slot and
		// takes only the new count, so the passed data object is stored only when it is new.
		findinvenitem = inventorydata.Find (invendata => invendata.itemindex.Equals (data.itemindex));
		
		if (findinvenitem == null )
		{
			inventorydata.Add(data);
		}
		else
		{
			findinvenitem.itemcount = data.itemcount;
		}
	}

	public void FindInventoryList ( INVEN_GROUP group, out List<InvenData> list )
	{
		// A missing group yields null for the out list.
		if( !InventoryList.TryGetValue( group, out list ) )	
		{
			list = null;		
		}
	}

	public void FindInventoryData( INVEN_GROUP group, INVEN_ITEM_TYPE index , out InvenData data )
	{
		List<InvenData> inventorydata = null;

		if( !InventoryList.TryGetValue( group, out inventorydata ) )
		{
			data = null;
		}
		else
		{
			data = inventorydata.Find( invendata => invendata.itemindex.Equals( index ) );
		}
	}

	public void FindInventoryData( INVEN_GROUP group, INVEN_SLOT slot , out InvenData data )
	{
		List<InvenData> inventorydata = null;
		
		if( !InventoryList.TryGetValue( group, out inventorydata ) )
		{
			data = null;
		}
		else
		{
			// Find returns the first match or null, so with duplicate slot numbers only the first
			// item is found.
			data = inventorydata.Find( invendata => invendata.SlotNumber.Equals( slot ) );
		}
	}
}
