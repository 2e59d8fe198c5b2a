/*
 * Drives a lobby inventory panel that has an equipment tab and an inventory tab. InitInvenUIGroup
 * builds the inventory tab once, creating one button for each item type listed for the current
 * inventory slot. InvenSlotRefresh then writes each item's held count onto its button. Clicking a
 * button fills the detail area through OnSelectItem, and OnSelectTab switches which tab's widgets
 * are active. While the item list is dragged, the drag area's collider is widened to the screen
 * and the item buttons' colliders are off; both are put back when the drag ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LobbyInvenUI : MonoBehaviour
{
    [Serializable]
	public class EquipTabData
	{
		public UIGrid EquipTabGrid;
		[HideInInspector]
		public List<QuickButtonInfo> EuqipItemList = new List<QuickButtonInfo>();
		
		public void Show( bool show )
		{
			EquipTabGrid.gameObject.SetActive( show );
		}
	}
	
	[Serializable]
	public class InvenTabData : SharedData.DragViewData
	{
		public UIGrid InvenTabGrid;
		public UIImageButton EquipBtn;
		public UISprite StatusSpr;
		public UILabel CharStatus;
		
		public UISprite ItemIcon;
		public UILabel ItemName;
		public UILabel ItemComment;
		
		[HideInInspector]
		public List<QuickButtonInfo> InvenItemList = new List<QuickButtonInfo>();
		
		/// <summary>
		/// This value is read and written through CurrentInvenSlot and starts at 1.
		/// </summary>
		protected int CurrentSlot = 1;
		/// <summary>
		/// Works as both getter and setter. An argument of 0 returns the stored slot, and any other
		/// value is stored and returned, so this method can never set the slot to 0.
		/// </summary>
		public int CurrentInvenSlot( int slot =0 )
		{
			if( slot == 0 )
				return CurrentSlot;
			
			return CurrentSlot = slot;
		}
		
		/// <summary>
		/// Hides the equip button and status sprite along with the grid; InitInvenTabGroup hides
		/// the equip button again on its own.
		/// </summary>
		public void Show( bool show )
		{
			InvenTabGrid.gameObject.SetActive( show );
			EquipBtn.gameObject.SetActive( show );
			StatusSpr.gameObject.SetActive( show );
		}
	}
    
    [Serializable]
    public class InvenUIGroups
    {
        public UIToggle EquipTab;
        public UIToggle InvenTab;
        
        public EquipTabData  EquipData;
        public InvenTabData InvenData;
        
        /// <summary>
        /// The two tabs are always shown opposite each other: true shows the inventory tab and
        /// hides the equipment tab, and false does the reverse.
        /// </summary>
        public void InvenTabShow(bool show = true )
        {
            EquipData.Show( !show );
            InvenData.Show( show );
        }
    }
    
    /////////////////////////////////////////////
    public  InvenUIGroups InvenUIGroup;
    
    /////////////////////////////////////////////
    protected int SelectInvenSlot = 0;
    
    public void InitInvenUIGroup()
    {
        gameObject.SetActive(true);
        
        InitInvenTabGroup();
        InitEquipTabGroup();
    }
    
    /// <summary>
    /// The first call builds the item buttons and hooks the drag events. Later calls find
    /// InvenItemList already filled and only refresh the counts, so buttons and drag handlers are
    /// not added twice.
    /// </summary>
    public void InitInvenTabGroup()
    {
        InvenUIGroup.InvenData.EquipBtn.gameObject.SetActive( false );
        
        // The drag area's collider is added if it is missing and kept disabled while the list is
        // set up. It is enabled again on both exit paths.
        BoxCollider EventArea = InvenUIGroup.InvenData.DragView.GetComponent<BoxCollider>();
        if( EventArea == null )
		{
			EventArea = InvenUIGroup.InvenData.DragView.gameObject.AddComponent<BoxCollider>();
		}
		
        EventArea.enabled = false;
        
        // Saves the collider's resting size and center so OnItemListDragFinish can restore them
        // after OnItemListDragStart enlarges it.
        InvenUIGroup.InvenData.ColliderOrgSize   = InvenUIGroup.InvenData.Collider.size;
		InvenUIGroup.InvenData.ColliderOrgCenter = InvenUIGroup.InvenData.Collider.center;
        
        if( InvenUIGroup.InvenData.InvenItemList.Count != 0 )
        {
            InvenSlotRefresh();
            
            EventArea.enabled = true;
            return;
        }
        
        GameInvenSlotDesc slotdesc = Singleton<GameManager>.Instance.GameInvenSlotManager.GetItemDesc( InvenUIGroup.InvenData.CurrentInvenSlot() );
        
		GameObject resource = Resources.Load("Prefab/UI/UIComponent/InvenItem" ) as GameObject;
		
        // Existing children are only detached from the grid, not destroyed, before one button is
        // made for each item type in the slot description.
        InvenUIGroup.InvenData.InvenTabGrid.transform.DetachChildren();
        foreach( SharedData.INVEN_ITEM_TYPE slot in slotdesc.ItemList )
        {
            CreateItemData( resource, (int)slot, new UiButtonHandlerWithSender(OnSelectItem), 
                            InvenUIGroup.InvenData.InvenTabGrid.transform, InvenUIGroup.InvenData.InvenItemList);
        }
        
        // CreateItemData leaves the new buttons disabled; this refresh enables them and fills in
        // their counts.
        InvenSlotRefresh();
        
        UIHelper.RegisterUIButtonHandler( InvenUIGroup.InvenData.EquipBtn, gameObject, 
                                            new UiButtonHandlerWithSender(OnEquip), 
                                            UIButtonMessage.Trigger.OnRelease );
        EventArea.enabled = true;
        InvenUIGroup.InvenData.ScrollView.onDragStart += OnItemListDragStart;
		InvenUIGroup.InvenData.ScrollView.onDragFinished += OnItemListDragFinish;
    }
    
    public void InitEquipTabGroup()
    {
    }
    
    /// <summary>
    /// Builds one item button from the prefab and fills it from the item description with the given
    /// id. It then appends the button to list and registers OnEvent for clicks on it.
    /// </summary>
    public void CreateItemData(GameObject resource, int slot, UiButtonHandlerWithSender OnEvent, 
                               Transform parent , List<QuickButtonInfo> list)
    {
        GameObject Item = Instantiate( resource, new Vector3(0f, 0f, 0f), Quaternion.identity ) as GameObject;
        // Reparenting keeps the world transform, so the local scale is reset to 1 afterwards to
        // match the grid.
        Item.transform.parent = parent;
        Item.transform.localScale = new Vector3(1f,1f,1f);
        
        QuickButtonInfo info = Item.GetComponent<QuickButtonInfo>();
        
        SharedData.InvenData InvenDataInfo;
        
        info.BtnIndex = slot;
        GameItemDesc table = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(slot);
        // Every button state uses the same icon, so the item looks alike whether normal, hovered,
        // pressed or disabled.
        info.Btn.pressedSprite 	= table.IConName;
        info.Btn.disabledSprite = table.IConName;
        info.Btn.hoverSprite 	= table.IConName;
        info.Btn.normalSprite 	= table.IConName;
        
        string ItemName = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(table.ItemName);
        UIHelper.SetLabelText( info.Etc1, ItemName );            
        
        // Stays disabled until InvenSlotRefresh has written its count.
        info.Btn.enabled = false;
        
        list.Add( info );
        UIHelper.RegisterUIButtonHandler( info.Btn, gameObject, OnEvent, UIButtonMessage.Trigger.OnClick );
    }
    
    /// <summary>
    /// For each button, looks up the item's description to find its inventory record and writes the
    /// count. Afterwards it clears the detail area, since no item is selected.
    /// </summary>
    public void InvenSlotRefresh()
    {
        foreach( QuickButtonInfo itembutton in InvenUIGroup.InvenData.InvenItemList )
        {
            SharedData.InvenData InvenDataInfo;
            GameItemDesc table = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc( itembutton.BtnIndex );
		    Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData( table.InvenGroupType, table.ItemType, out InvenDataInfo );
		    
            // A count of -1 or 0 shows a dash; any other count shows as x followed by the number,
            // so 3 becomes x3.
            if( InvenDataInfo.itemcount == -1 || InvenDataInfo.itemcount == 0 )
            {
                UIHelper.SetLabelText( itembutton.Label, "-" );
            }
            else
            {
                UIHelper.SetLabelText( itembutton.Label, "x"+InvenDataInfo.itemcount );
            }
            
            // Only an exact 0 dims the button to 0.7 alpha; a count of -1 shows a dash but stays
            // at full alpha.
            if( InvenDataInfo.itemcount == 0 )
            {
                itembutton.Btn.target.alpha = 0.7f;
            }
            else
            {
                itembutton.Btn.target.alpha = 1f;
            }
            
            itembutton.Btn.enabled = true;
        }
        
        InvenUIGroup.InvenData.ItemIcon.gameObject.SetActive( false );
        UIHelper.SetLabelText( InvenUIGroup.InvenData.ItemComment, string.Empty );
        UIHelper.SetLabelText( InvenUIGroup.InvenData.ItemName, string.Empty );
    }
	
	private void OnItemListDragStart()
	{
		// Scales the screen into a space 720 units tall. On a 1920x1080 screen the factor is
		// 720/1080 ≈ 0.667, which gives a collider of 1280x720 centered on the drag area.
		float pixelSizeAdjustment 							= 720f / Screen.height;
		InvenUIGroup.InvenData.Collider.size 				= new Vector3( Screen.width * pixelSizeAdjustment, Screen.height * pixelSizeAdjustment, 1f );
		InvenUIGroup.InvenData.Collider.center 				= Vector3.zero;
		
		// Item colliders are switched off for the drag so input during it reaches the enlarged
		// collider rather than the buttons.
		foreach( QuickButtonInfo item in InvenUIGroup.InvenData.InvenItemList )
        {
        	BoxCollider box = item.Btn.GetComponent<BoxCollider>();
			box.enabled = false;
        }
	}
	
	private void OnItemListDragFinish()
	{
		// The drag area collider is off while the item colliders come back, then on again. After
		// that the collider's saved size and center are restored.
		BoxCollider EventArea = InvenUIGroup.InvenData.DragView.GetComponent<BoxCollider>();
		
		EventArea.enabled = false;
		foreach( QuickButtonInfo item in InvenUIGroup.InvenData.InvenItemList )
        {
        	BoxCollider box = item.Btn.GetComponent<BoxCollider>();
			box.enabled = true;
        }
		EventArea.enabled = true;
		
		InvenUIGroup.InvenData.Collider.size   				= InvenUIGroup.InvenData.ColliderOrgSize;
		InvenUIGroup.InvenData.Collider.center 				= InvenUIGroup.InvenData.ColliderOrgCenter;
	}
    
    public void OnEquip(GameObject obj)
    {
        
    }
    
    /// <summary>
    /// obj is a child of the item button, and the QuickButtonInfo sits on its parent. If either the
    /// info or the item description is missing, the detail area is left unchanged.
    /// </summary>
    public void OnSelectItem(GameObject obj)
    {
        QuickButtonInfo info = obj.transform.parent.gameObject.GetComponent<QuickButtonInfo>();
        if( info == null ) return;
        
        GameItemDesc table = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(info.BtnIndex);
        if( table == null ) return;
        
        InvenUIGroup.InvenData.ItemIcon.gameObject.SetActive(true);
        InvenUIGroup.InvenData.ItemIcon.spriteName = table.IConName;
        
        string strItemName  = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(table.ItemName);
        UIHelper.SetLabelText( InvenUIGroup.InvenData.ItemName, strItemName );
        
        string heading = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Item_Description");
        string strItemComment = string.Empty;
        strItemComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(table.Description);
        // The detail text is the localized heading, a blank line, then the item's localized
        // description.
        UIHelper.SetLabelText( InvenUIGroup.InvenData.ItemComment, heading + "\n\n" + strItemComment );
    }
    
    /// <summary>
    /// A sender whose name contains Inven shows the inventory tab, and any other shows the
    /// equipment tab. SelectInvenSlot is reset to -1 in both cases.
    /// </summary>
    public void OnSelectTab(GameObject obj)
    {
        InvenUIGroup.InvenTabShow( obj.name.Contains("Inven"));
        SelectInvenSlot = -1;
    }
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
