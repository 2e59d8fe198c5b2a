/*
 * Builds and runs a lobby shop panel with two centred, scrolling item strips: a game-money tab
 * filled from GameShopSlotManager and a cash tab filled from GameCashShopSlotManager. The visible
 * tab is chosen by the tab buttons or by a request stored on GameManager. Each strip is built once
 * into its list with two blank slots at each end, so real items sit from index 2 to Count - 3, and
 * the drag and spring callbacks keep the centred slot inside that range. Tapping an item stores
 * its description, currency and price in SelectItemData and raises BuyItemEventHandler. The
 * listener then calls OnItemBuyResult, which credits the item or currency, deducts the price,
 * saves through Config and clears the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedData;

public class LobbyShopUI : MonoBehaviour
{
    //--------------------------------------------------------------------------
    [System.Serializable]
    public class ShopUIGroups
    {
        public UIToggle ShopTab;
        public UIToggle CashShopTab;

        /// <summary>
        /// CashShopUI and GM_ShopUI are kept in opposite active states by OnSelectTab and
        /// InitShopUIGroup, and OnBuyItem and OnSelectItem read GM_ShopUI's activeSelf to tell
        /// which tab a tap came from.
        /// </summary>
        public GameObject CashShopUI;          
        public GameObject GM_ShopUI;          
        /// <summary>
        /// Tab chooser, shown by SelectShopTab when no direct entry is requested and hidden once a
        /// tab is picked in OnSelectTab.
        /// </summary>
        public GameObject SelectTabObj;

        /// <summary>
        /// GoodsButton and CashButton both route to OnSelectTab on release, which picks the tab
        /// from the pressed object's name, so these GameObject names must contain "Cash" or "GM".
        /// </summary>
        public UIImageButton GoodsButton;
        public UIImageButton CashButton;
        public UILabel GoodsShopString;
        public UILabel CashShopString;
        //--------------------------------------------------------------------------
        public GameMoneyShopTabData ShopData;
        public CashShopTabData      CashShopData;

        /// <summary>
        /// Shows exactly one tab's grid, buy button and status sprite: true shows the cash tab's
        /// and hides the game-money tab's, and false does the reverse.
        /// </summary>
        public void CashShopTabShow( bool show = true )
        {            
            ShopData.Show( !show );
            CashShopData.Show( show );
        }
        //--------------------------------------------------------------------------
    }
    public ShopUIGroups ShopUIGroup;
    //--------------------------------------------------------------------------
    [System.Serializable]
    public class CashShopTabData : DragViewData
    {
        public UIGrid       CashShopTabGrid;
        public UIImageButton     BuyBtn;
        public UILabel      BuyName;
        public UILabel      TabName;
        public UISprite     StatusSpr;
        public UILabel      ItemInfo;
        public UISprite     ItemIcon;
        public UILabel      ItemName;
        public UILabel      ItemCount;
        public UIImageButton     Exit;
        public UILabel      ExitLabel;
        /// <summary>
        /// ShopCenterUI is optional: InitShopUIGroup turns it on and OnExit turns it off, and each
        /// does so only when it is assigned.
        /// </summary>
        public GameObject   ShopCenterUI;
        public UILabel      ShopCenterUIName;

        /// <summary>
        /// Filled once by InitCashShopTabGroup in grid order: two leading blanks with BtnIndex -1,
        /// one entry per shown item with BtnIndex set to its item type, then two trailing blanks
        /// with BtnIndex -2.
        /// </summary>
        public List<QuickButtonInfo> CashShopItemList = new List<QuickButtonInfo>();
        /// <summary>
        /// Set by the spring callbacks when the strip bounces at its left or right end, and read
        /// and then cleared by OnCashItemListDragFinish when nothing ended up centred.
        /// </summary>
        public bool         LeftButton  = false;
        public bool         RightButton = false;
        
        /// <summary>
        /// Slot number passed to the slot manager's GetItemDesc when the list is built; it starts
        /// at 1.
        /// </summary>
        protected int CurrentSlot = 1;
        /// <summary>
        /// Zero reads the current slot, and any other value stores it and returns it. So
        /// CurrentInvenSlot(0) gives 1 at first, and after CurrentInvenSlot(3) later reads give 3.
        /// </summary>
        public int CurrentInvenSlot( int slot = 0 )
        {
            return ( ( slot == 0 ) ? CurrentSlot : CurrentSlot = slot );
        }

        /// <summary>
        /// Only the grid, buy button and status sprite are toggled; labels, icons and the exit
        /// controls keep their state.
        /// </summary>
        public void Show( bool show )
        {
            CashShopTabGrid.gameObject  .SetActive( show );
            BuyBtn.gameObject           .SetActive( show );

            StatusSpr.gameObject        .SetActive( show );
        }
    }

    [System.Serializable]
    public class GameMoneyShopTabData : DragViewData
    {
        /// <summary>
        /// Same layout as CashShopTabData but without the exit and centre controls. Its list is
        /// built by InitShopTabGroup and driven by the non-cash drag and spring handlers.
        /// </summary>
        public UIGrid       GMShopTabGrid;
        public UIImageButton     BuyBtn;
        public UILabel      BuyName;
        public UILabel      TabName;
        public UISprite     StatusSpr;
        public UILabel      ItemInfo;
        public UISprite     ItemIcon;
        public UILabel      ItemName;
        public UILabel      ItemCount;

        /// <summary>
        /// Same layout as CashShopItemList: blanks sit at indices 0, 1, Count - 2 and Count - 1,
        /// with the real items between them.
        /// </summary>
        public List<QuickButtonInfo> GMShopItemList = new List<QuickButtonInfo>();
        public bool LeftButton  = false;
        public bool RightButton = false;

        /// <summary>
        /// Slot number read by InitShopTabGroup for GameShopSlotManager.GetItemDesc; it starts at
        /// 1.
        /// </summary>
        protected int CurrentSlot = 1;
        public int CurrentInvenSlot( int slot = 0 )
        {
            return ( ( slot == 0 ) ? CurrentSlot : CurrentSlot = slot );
        }

        public void Show( bool show )
        {
            GMShopTabGrid.gameObject    .SetActive( show );
            BuyBtn.gameObject           .SetActive( show );

            StatusSpr.gameObject        .SetActive( show );
        }
    }
    //--------------------------------------------------------------------------

    public delegate void    OnNormalStringEvent (string name);
    public delegate void    OnNormalVoidEvent   ();
    /// <summary>
    /// The int argument is the item type of the selected description, because OnBuyItem passes
    /// SelectItemData.Desc.ItemType cast to int.
    /// </summary>
    public delegate void    OnNormalIntEvent    (int index, BuyItemData data);

    /// <summary>
    /// Raised with a localized title whenever the visible tab changes.
    /// </summary>
    public event OnNormalStringEvent    OnCenterViewTitleEventHandler;
    /// <summary>
    /// Raised by OnItemBuyResult after balances or inventory have changed, so listeners can redraw
    /// their counts.
    /// </summary>
    public event OnNormalVoidEvent      UpdateGameFactorEventHandler;
    /// <summary>
    /// Raised by OnBuyItem; the listener carries out the purchase and reports back through
    /// OnItemBuyResult.
    /// </summary>
    public event OnNormalIntEvent       BuyItemEventHandler;
    /// <summary>
    /// Raised first in OnExit, before the panel deactivates itself.
    /// </summary>
    public event OnNormalVoidEvent      CloseEventHandler;
    
    protected int SelectInvenSlot;
    //--------------------------------------------------------------------------
    public class BuyItemData
    {
        /// <summary>
        /// type and Cost are overwritten only when a matching cost entry is found, so a reused
        /// instance keeps its earlier values otherwise.
        /// </summary>
        public GameItemDesc Desc;
        public GAME_COSTTYPE type;
        public long Cost;
    }
    /// <summary>
    /// Shared by OnSelectItem, OnBuyItem and OnItemBuyResult, and null means nothing is selected.
    /// ShopItemReset, OnItemBuyResult and OnExit set it back to null.
    /// </summary>
    public BuyItemData SelectItemData;
    //--------------------------------------------------------------------------
    public void Start()
    {
        // Exit is optional; without it no close handler is registered here.
        if ( ShopUIGroup.CashShopData.Exit != null )
        {
            UIHelper.RegisterUIButtonHandler( ShopUIGroup.CashShopData.Exit, gameObject, OnExit, UIButtonMessage.Trigger.OnClick );
            UIHelper.SetLabelText( ShopUIGroup.CashShopData.ExitLabel, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Back") );
        }

        // Both buy labels start in the disabled colour until an affordable item is selected.
        BuyButtonEnable( ShopUIGroup.ShopData.BuyBtn,       ShopUIGroup.ShopData.BuyName,       false );
        BuyButtonEnable( ShopUIGroup.CashShopData.BuyBtn,   ShopUIGroup.CashShopData.BuyName,   false );

        UIHelper.RegisterUIButtonHandler( ShopUIGroup.GoodsButton, gameObject, OnSelectTab, UIButtonMessage.Trigger.OnRelease );
        UIHelper.RegisterUIButtonHandler( ShopUIGroup.CashButton, gameObject, OnSelectTab, UIButtonMessage.Trigger.OnRelease );
        
        UIHelper.SetLabelText( ShopUIGroup.GoodsShopString, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GoldShop") );
        UIHelper.SetLabelText( ShopUIGroup.CashShopString, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("PointShop") );
    }

    private void OnGoodsButtonEvent(GameObject obj)
    {
        ShopUIGroup.GM_ShopUI.SetActive(true);

        if (OnCenterViewTitleEventHandler != null)
        {
            OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("PointShop"));
        }
    }

    private void OnCashButtonEvent(GameObject obj)
    {
        ShopUIGroup.GM_ShopUI.SetActive(false);

        if (OnCenterViewTitleEventHandler != null)
        {
            OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GoldShop"));
        }
    }

    /// <summary>
    /// Entry point for opening the shop. It reactivates the panel, which OnExit deactivates.
    /// </summary>
    public void SelectShopTab()
    {
        gameObject.SetActive(true);

        // When GameManager.SelectGoodState is eGoodsState, the tab chooser is skipped and
        // InitShopUIGroup opens the cash tab directly.
        if (Singleton<GameManager>.Instance.SelectGoodState == GoodsState.eGoodsState)
        {
            InitShopUIGroup();

            ShopUIGroup.SelectTabObj.SetActive(false);
        }
        else
        {
            if (OnCenterViewTitleEventHandler != null)
            {
                OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Shop"));
            }

            ShopUIGroup.GM_ShopUI.SetActive(false);
            ShopUIGroup.CashShopUI.SetActive(false);

            if (ShopUIGroup.SelectTabObj.activeSelf == false)
            {
                ShopUIGroup.SelectTabObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Picks the tab from GameManager.SelectGoodState: the goods state builds and shows the cash
    /// tab and hides GM_ShopUI, and any other state titles, builds and shows the game-money tab.
    /// </summary>
    public void InitShopUIGroup()
    {
        if ( Singleton<GameManager>.Instance.SelectGoodState == GoodsState.eGoodsState )
        {
            ShopUIGroup.CashShopUI.SetActive(true);

            InitCashShopTabGroup();

            ShopUIGroup.GM_ShopUI.SetActive(false);

            if (OnCenterViewTitleEventHandler != null)
            {
                OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GoldShop"));
            }

            if (ShopUIGroup.CashShopData.ShopCenterUI != null)
            {
                ShopUIGroup.CashShopData.ShopCenterUI.SetActive(true);
            }

            // 상점 아이템 들어온 버튼 확인 
            if ( Singleton<GameManager>.Instance.SelectGoodsItemType != INVEN_ITEM_TYPE.NoneItem )
            {
                // Matches on BtnIndex, which CreateItemData sets to the item type, so blanks (-1
                // and -2) never match. A requested item that got no slot leaves the strip where
                // InitCashShopTabGroup centred it.
                QuickButtonInfo info = ShopUIGroup.CashShopData.CashShopItemList.Find(
                    (data) => {
                    return (data.BtnIndex == (int)Singleton<GameManager>.Instance.SelectGoodsItemType);
                });
                if ( info != null )
                {
                    // 해당 버튼으로 
                    ShopUIGroup.CashShopData.Center.CenterOn( info.gameObject.transform, false );
                }
            }

            // Clearing both request fields makes the direct entry one-shot: the next
            // InitShopUIGroup call without a new request opens the game-money tab.
            Singleton<GameManager>.Instance.SelectGoodsItemType = INVEN_ITEM_TYPE.NoneItem;
            Singleton<GameManager>.Instance.SelectGoodState     = GoodsState.eNoneGoodsState;
        }
        else
        {
            if (OnCenterViewTitleEventHandler != null)
            {
                OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("PointShop"));
            }

            ShopUIGroup.CashShopUI.SetActive(false);

            InitShopTabGroup();

            ShopUIGroup.GM_ShopUI.SetActive(true);
        }

        // Runs after either branch, so whichever tab opens, any earlier selection is dropped and
        // the buy labels are greyed.
        ShopItemReset();

        GoogleServiceManager.GetInstance().AdmobBannerHide();
    }

    /// <summary>
    /// Clears the detail labels of both tabs and the current selection, and greys both buy labels.
    /// </summary>
    private void ShopItemReset()
    {
        BuyButtonEnable(ShopUIGroup.ShopData.BuyBtn, ShopUIGroup.ShopData.BuyName, false);
        BuyButtonEnable(ShopUIGroup.CashShopData.BuyBtn, ShopUIGroup.CashShopData.BuyName, false);

        UIHelper.SetLabelText(ShopUIGroup.CashShopData.ItemName,    string.Empty);
        UIHelper.SetLabelText(ShopUIGroup.CashShopData.ItemInfo,    string.Empty);

        UIHelper.SetLabelText(ShopUIGroup.ShopData.ItemName,        string.Empty);
        UIHelper.SetLabelText(ShopUIGroup.ShopData.ItemCount,       string.Empty);
        UIHelper.SetLabelText(ShopUIGroup.ShopData.ItemInfo,        string.Empty);

        SelectItemData = null;
    }

    /// <summary>
    /// The collider preparation runs on every call, but the list is built only while GMShopItemList
    /// is empty. Later calls therefore reuse the existing slots and do not add the drag and spring
    /// handlers a second time.
    /// </summary>
    public void InitShopTabGroup()
    {
        // The DragView's BoxCollider is created if missing and left disabled here;
        // OnItemListDragFinish turns it back on.
        BoxCollider collider = ShopUIGroup.ShopData.DragView.GetComponent<BoxCollider>();
        if (collider == null)
        {
            collider = ShopUIGroup.ShopData.DragView.gameObject.AddComponent<BoxCollider>();
        }
        collider.enabled = false;

        // Saves the drag collider's size and centre so that OnItemListDragFinish can restore them
        // after OnItemListDragStart stretches the collider to the screen.
        ShopUIGroup.ShopData.ColliderOrgSize = ShopUIGroup.ShopData.Collider.size;
        ShopUIGroup.ShopData.ColliderOrgCenter = ShopUIGroup.ShopData.Collider.center;

        if ( ShopUIGroup.ShopData.GMShopItemList.Count != 0 )  return;

        // The slot description supplies the item types offered in this tab, in display order.
        GameShopSlotDesc shopdesc = Singleton<GameManager>.Instance.GameShopSlotManager.GetItemDesc(ShopUIGroup.ShopData.CurrentInvenSlot(0));
        // Item 이름, 가격, 아이콘
        GameObject resource = Resources.Load("Prefab/UI/UIComponent/ShopFirstInfo") as GameObject;
            
        // Detaches whatever the grid held before the new nodes are parented to it; the detached
        // objects are not destroyed here.
        ShopUIGroup.ShopData.GMShopTabGrid.transform.DetachChildren();
        {
            GameObject Blank = Resources.Load("Prefab/UI/UIComponent/BlankSmallCommontInfo") as GameObject;
            // The two leading blanks let the first real item reach the centre of the strip, and
            // the matching trailing blanks are added after the loop.
            BlankSlotAdd(Blank, ShopUIGroup.ShopData.GMShopTabGrid.transform, 2, ShopUIGroup.ShopData.GMShopItemList);
            foreach ( INVEN_ITEM_TYPE itemtype in shopdesc.ItemList )
            {
                // The iron ball is skipped, so it never takes a slot.
                if (itemtype == INVEN_ITEM_TYPE.IronBall) continue;

                // Types with no description, types in the skill group and SkillRechargeItem get no
                // node, so the list can hold fewer real items than shopdesc.ItemList.
                CreateItemData( resource, (int)itemtype, OnBuyItem, 
                                ShopUIGroup.ShopData.GMShopTabGrid.transform, 
                                ShopUIGroup.ShopData.GMShopItemList );
            }
            BlankSlotAdd(Blank, ShopUIGroup.ShopData.GMShopTabGrid.transform, 2, ShopUIGroup.ShopData.GMShopItemList, true);
        }
        
        // CreateItemData leaves each button disabled; this pass enables every entry's button and
        // collider once the list is complete.
        ItemSlotRefresh();

        // Reposition lays out the new children in grid order once all of them are parented.
        ShopUIGroup.ShopData.GMShopTabGrid.Reposition();

        // Count includes the four blanks, so the spring handlers are attached only when at least
        // one real item exists.
        if ( ShopUIGroup.ShopData.GMShopItemList.Count > 4 )
        {
            ShopUIGroup.ShopData.Center.onRightSpringEvent += OnShopRightEvent;
            ShopUIGroup.ShopData.Center.onLeftSpringEvent  += OnShopLeftEvent;
            ShopUIGroup.ShopData.Center.onAllSpringEvent   += OnShopSideAllEvent;
        }

        ShopUIGroup.ShopData.ScrollView.onDragStart    += OnItemListDragStart;
        ShopUIGroup.ShopData.ScrollView.onDragFinished += OnItemListDragFinish;
        ShopUIGroup.ShopData.ScrollView.onPress        += OnItemListPress;

        // Index 2 is the first real item; with no real items it is the first trailing blank. For
        // three items the list holds 7 entries, and the real items sit at indices 2, 3 and 4.
        QuickButtonInfo firstitem = ShopUIGroup.ShopData.GMShopItemList[2];
        ShopUIGroup.ShopData.Center.CenterOn( firstitem.gameObject.transform, false );
    }

    /// <summary>
    /// Adds Count blank nodes under parent and to list. With last set, the trailing group gets a Z_
    /// name prefix and BtnIndex -2; otherwise the leading group gets BtnIndex -1.
    /// </summary>
    private void BlankSlotAdd(GameObject prefab, Transform parent, int Count, List<QuickButtonInfo> list, bool last = false)
    {
        for (int i = 0; i < Count; i++)
        {
            GameObject node = Instantiate(prefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
            if(last == true)
                node.name = "Z_" + node.name;
            node.transform.parent = parent;
            node.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            QuickButtonInfo info = node.GetComponent<QuickButtonInfo>();
            if (last == true)
            {
                info.BtnIndex = -2;
            }
            else
            {
                info.BtnIndex = -1;
            }
            
            // Only one blank in each group keeps its SaleSpr visible: the first of the trailing
            // group (i == 0) and the second of the leading group (i == 1). For Count 2 these are
            // the blanks next to the real items, and the other blanks get alpha 0.
            if (last == true)
            {
                if (last == true && i == 0) { }
                else info.SaleSpr.alpha = 0;
            }
            else if (i != 1)
                info.SaleSpr.alpha = 0;   

            list.Add(info);
        }
    }

    /// <summary>
    /// The spring callbacks only record which end the strip bounced from. OnItemListDragFinish acts
    /// on that flag when nothing is centred and then clears it.
    /// </summary>
    private void OnShopLeftEvent()
    {        
        if ( ShopUIGroup.ShopData.GMShopItemList.Count <= 4 ) return;
        ShopUIGroup.ShopData.LeftButton = true;
    }

    private void OnShopRightEvent()
    {
        if ( ShopUIGroup.ShopData.GMShopItemList.Count <= 4 ) return;
        ShopUIGroup.ShopData.RightButton = true;
    }

    private void OnShopSideAllEvent()
    {
        if (ShopUIGroup.ShopData.GMShopItemList.Count <= 4) return;

    }

    /// <summary>
    /// A press without a drag is handled like a finished drag, so colliders and centring are
    /// restored either way.
    /// </summary>
    private void OnItemListPress()
    {
        OnItemListDragFinish();        
    }

    /// <summary>
    /// Cash-tab twin of InitShopTabGroup, with the same collider setup, the same one-time build
    /// guarded by an empty list, blanks at both ends and centring on index 2. It reads
    /// GameCashShopSlotManager and attaches the cash drag and spring handlers instead.
    /// </summary>
    public void InitCashShopTabGroup()
    {
        BoxCollider collider = ShopUIGroup.CashShopData.DragView.GetComponent<BoxCollider>();
        if (collider == null)
        {
            collider = ShopUIGroup.CashShopData.DragView.gameObject.AddComponent<BoxCollider>();
        }
        collider.enabled = false;

        ShopUIGroup.CashShopData.ColliderOrgSize = ShopUIGroup.CashShopData.Collider.size;
        ShopUIGroup.CashShopData.ColliderOrgCenter = ShopUIGroup.CashShopData.Collider.center;
        if ( ShopUIGroup.CashShopData.CashShopItemList.Count != 0 ) return;

        GameCashShopSlotDesc shopdesc = Singleton<GameManager>.Instance.GameCashShopSlotManager.GetItemDesc( ShopUIGroup.CashShopData.CurrentInvenSlot( 0 ) );

        // Item 이름, 가격, 아이콘
        GameObject resource = Resources.Load("Prefab/UI/UIComponent/ShopFirstInfo") as GameObject;

        ShopUIGroup.CashShopData.CashShopTabGrid.transform.DetachChildren();
        {
            GameObject Blank = Resources.Load("Prefab/UI/UIComponent/BlankSmallCommontInfo") as GameObject;
            BlankSlotAdd(Blank, ShopUIGroup.CashShopData.CashShopTabGrid.transform, 2, ShopUIGroup.CashShopData.CashShopItemList);
            foreach ( INVEN_ITEM_TYPE itemtype in shopdesc.ItemList )
            {
                if (itemtype == INVEN_ITEM_TYPE.IronBall) continue;

                CreateItemData( resource, (int)itemtype, OnBuyItem, 
                                ShopUIGroup.CashShopData.CashShopTabGrid.transform, 
                                ShopUIGroup.CashShopData.CashShopItemList, true );
            }
            BlankSlotAdd(Blank, ShopUIGroup.CashShopData.CashShopTabGrid.transform, 2, ShopUIGroup.CashShopData.CashShopItemList, true);
        }
        
        CashItemSlotRefresh();

        ShopUIGroup.CashShopData.CashShopTabGrid.Reposition();

        if ( ShopUIGroup.CashShopData.CashShopItemList.Count > 4 )
        {
            ShopUIGroup.CashShopData.Center.onRightSpringEvent += OnCashShopRightEvent;
            ShopUIGroup.CashShopData.Center.onLeftSpringEvent += OnCashShopLeftEvent;
            ShopUIGroup.CashShopData.Center.onAllSpringEvent += OnCashShopSideAllEvent;
        }

        ShopUIGroup.CashShopData.ScrollView.onDragStart += OnCashItemListDragStart;
        ShopUIGroup.CashShopData.ScrollView.onDragFinished += OnCashItemListDragFinish;
        ShopUIGroup.CashShopData.ScrollView.onPress += OnCashItemListPress;

        // Same index rule as the game-money strip: index 2 is the first real item.
        QuickButtonInfo firstitem = ShopUIGroup.CashShopData.CashShopItemList[2];
        ShopUIGroup.CashShopData.Center.CenterOn( firstitem.gameObject.transform, false );
    }

    private void OnCashItemListPress()
    {
        OnCashItemListDragFinish();
    }

    //--------------------------------------------------------------------------
    public void CreateItemData( GameObject resource, int slot, UiButtonHandlerWithSender OnEvent, Transform parent, List<QuickButtonInfo> list, bool cash = false )
    {
        // An item type with no description gets no slot, like the skill items.
        GameItemDesc desc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(slot);

        // The description is looked up by the integer item type passed as slot.
        if ( desc != null )
        {
            if (desc.InvenGroupType == INVEN_GROUP.SKILLITEMGROUP)            
                return;

            if (desc.ItemType == INVEN_ITEM_TYPE.SkillRechargeItem)
                return;
        }
        else
            return;

        // Nodes are created at the origin and placed later by the grid's Reposition; localScale is
        // reset after parenting.
        GameObject node = Instantiate(resource, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;

        node.transform.parent = parent;
        node.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        QuickButtonInfo info = node.GetComponent<QuickButtonInfo>();
        // BtnIndex carries the item type, so OnBuyItem, OnSelectItem and InitShopUIGroup can map
        // the button back to its description.
        info.BtnIndex = slot;

        // 스프라이트들이 들어있다..
        info.Btn.pressedSprite  = desc.IConName;
        info.Btn.disabledSprite = desc.IConName;
        info.Btn.hoverSprite    = desc.IConName;
        info.Btn.normalSprite   = desc.IConName;

        InvenData data;

        string itemName = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc( desc.ItemName );
        UIHelper.SetLabelText(info.Label, itemName);
        
        // DisSpr is shown and Etc3 hidden by default; Etc3 and SaleSpr are turned on below only
        // when a bonus percentage exists.
        info.DisSpr.gameObject.SetActive(true);
        info.Etc3.gameObject.SetActive(false);

        // The button stays disabled until ItemSlotRefresh or CashItemSlotRefresh runs over the
        // finished list.
        info.Btn.enabled = false;
        // The entry is added before the price labels are filled, so every described item that
        // passed the filters takes a list slot whatever its cost type.
        list.Add(info);
        
        // The first cost entry decides the branch and the currency sprite, so ItemCostDataList
        // must hold at least one entry. A first entry of any other type leaves the price labels as
        // the prefab set them.
        if ( desc.ItemCostDataList[0].costtype == GAME_COSTTYPE.GAME_GOLD )
        {
            // Finds the entry of the branch's type, which is the first one here, and shows its
            // cost, or 0 if none is found.
            ItemCostData itemcost = desc.ItemCostDataList.Find( (temp)=> { return temp.costtype == GAME_COSTTYPE.GAME_GOLD; } );

            if ( itemcost != null )
                UIHelper.SetLabelText( info.Etc2, itemcost.cost.ToString() );
            else
                UIHelper.SetLabelText( info.Etc2, "0" );

            // The bonus badge appears only for GAME_GOLD items that also have a default count.
            // With SaleCount 20 and BuyDefaultCount 10, Etc3 reads 20% with the BUY_BONUS text on
            // the next line, and Etc1 reads x10.
            if ( desc.BuyDefaultCount != 0 )
            {
                if (desc.SaleCount != 0)
                {
                    string saleString = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("BUY_BONUS");
                    UIHelper.SetLabelText(info.Etc3, desc.SaleCount + "% \n" + saleString);

                    info.Etc3.gameObject.SetActive(true);
                    info.SaleSpr.gameObject.SetActive(true);
                }

                info.Etc1.gameObject.SetActive(true);
                string num = "x" + desc.BuyDefaultCount;
                UIHelper.SetLabelText(info.Etc1, num);
            }

            info.EtcSpr.spriteName = "Gold";
        }
        else if ( desc.ItemCostDataList[0].costtype == GAME_COSTTYPE.GAME_POINT )
        {
            ItemCostData itemcost = desc.ItemCostDataList.Find((temp) => { return temp.costtype == GAME_COSTTYPE.GAME_POINT; });

            if (itemcost != null)
                UIHelper.SetLabelText(info.Etc2, itemcost.cost.ToString());
            else
                UIHelper.SetLabelText(info.Etc2, "0");

            // Point-priced items show their default count but never a bonus badge.
            if (desc.BuyDefaultCount != 0)
            {
                info.Etc1.gameObject.SetActive(true);
                UIHelper.SetLabelText(info.Etc1, "x" + desc.BuyDefaultCount);
            }

            info.EtcSpr.spriteName = "Point";
        }
        else if ( desc.ItemCostDataList[0].costtype == GAME_COSTTYPE.GAME_INAPP )
        {
            // In-app items hide the currency sprite and show the localized CostStr as the price.
            // Etc1 shows the count even when BuyDefaultCount is 0, so it reads x0.
            info.EtcSpr.gameObject.SetActive(false);

            if (desc.SaleCount != 0)
            {
                string saleString = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("BUY_BONUS");
                UIHelper.SetLabelText(info.Etc3, desc.SaleCount + "% \n" + saleString);

                info.Etc3.gameObject.SetActive(true);
                info.SaleSpr.gameObject.SetActive(true);
            }

            UIHelper.SetLabelText( info.Etc2, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc( desc.CostStr ) );
            info.Etc1.gameObject.SetActive(true);
            UIHelper.SetLabelText(info.Etc1, "x" + desc.BuyDefaultCount);
        }

        // Both Init methods pass OnBuyItem here, and it fires when the button is released.
        UIHelper.RegisterUIButtonHandler( info.Btn, gameObject, OnEvent, UIButtonMessage.Trigger.OnRelease );
    }

    /// <summary>
    /// Runs over every entry, blanks included, so each blank prefab's Btn must carry a BoxCollider.
    /// </summary>
    public void ItemSlotRefresh()
    {
        foreach ( QuickButtonInfo data in ShopUIGroup.ShopData.GMShopItemList )
        {
            BoxCollider collider = data.Btn.GetComponent<BoxCollider>();
            collider.enabled = true;
            data.Btn.enabled = true;
        }
    }
    private void OnCashShopLeftEvent()
    {
        if ( ShopUIGroup.CashShopData.CashShopItemList.Count <= 4)  return;

        ShopUIGroup.CashShopData.LeftButton = true;
    }

    private void OnCashShopRightEvent()
    {
        if ( ShopUIGroup.CashShopData.CashShopItemList.Count <= 4)  return;

        ShopUIGroup.CashShopData.RightButton = true;
    }

    private void OnCashShopSideAllEvent()
    {
        if ( ShopUIGroup.CashShopData.CashShopItemList.Count <= 4 ) return;
    }
    //--------------------------------------------------------------------------
    public void CashItemSlotRefresh()
    {
        foreach (QuickButtonInfo data in ShopUIGroup.CashShopData.CashShopItemList)
        {
            BoxCollider collider = data.Btn.GetComponent<BoxCollider>();
            collider.enabled = true;
            data.Btn.enabled = true;
        }
    }

    /// <summary>
    /// Handles a tap on an item by storing its description, currency and price in SelectItemData
    /// and passing them to BuyItemEventHandler.
    /// </summary>
    public void OnBuyItem(GameObject obj)
    {        
        // A release that ends a scroll drag on the visible strip is ignored, so dragging across an
        // item does not start a purchase.
        if ( ShopUIGroup.GM_ShopUI.gameObject.activeSelf == true && ShopUIGroup.ShopData.ScrollView.mDragStarted == true)
        {
            return;
        }
        else if (ShopUIGroup.GM_ShopUI.gameObject.activeSelf == false && ShopUIGroup.CashShopData.ScrollView.mDragStarted == true)
        {
            return;
        }

        // The handler sits on the button, and the button's parent holds the QuickButtonInfo with
        // BtnIndex.
        QuickButtonInfo info = obj.transform.parent.gameObject.GetComponent<QuickButtonInfo>();

        GameItemDesc desc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(info.BtnIndex); 
        if (SelectItemData == null)
        {
            SelectItemData = new BuyItemData();
        }
        SelectItemData.Desc = desc;

        // The cash tab takes the first cost entry as it is. The game-money tab looks for a
        // GAME_POINT entry and leaves type and Cost unchanged if there is none.
        if ( ShopUIGroup.GM_ShopUI.gameObject.activeSelf == false )     // 구매창
        {
            ShopUIGroup.CashShopData.Center.CenterOn( info.gameObject.transform, true );
            SelectItemData.type = desc.ItemCostDataList[0].costtype;
            SelectItemData.Cost = desc.ItemCostDataList[0].cost;
        }
        else
        {
            ShopUIGroup.ShopData.Center.CenterOn( info.gameObject.transform, true );
            ItemCostData itemcost = desc.ItemCostDataList.Find( (data)=> {  return data.costtype == GAME_COSTTYPE.GAME_POINT; } );
            if ( itemcost != null )
            {
                SelectItemData.type = GAME_COSTTYPE.GAME_POINT;
                SelectItemData.Cost = itemcost.cost;
            }
        }

        if (BuyItemEventHandler != null)
        {
           BuyItemEventHandler((int)SelectItemData.Desc.ItemType, SelectItemData );
        }
    }

    /// <summary>
    /// Applies a finished purchase: Count is added to the item or currency, and Cost is taken from
    /// the matching balance. desc is used only when no selection is held, so callers without an
    /// earlier OnBuyItem must pass it.
    /// </summary>
    public void OnItemBuyResult(int Count, int Cost, GameItemDesc desc = null )
    {
        if ( SelectItemData == null && desc == null ) return;

        GameItemDesc tempDesc = (SelectItemData == null) ? desc : SelectItemData.Desc;

        InvenData data;
        // Items the inventory already tracks get Count added, saved under a Config key equal to
        // the item type's name.
        Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(tempDesc.InvenGroupType, tempDesc.ItemType, out data );

        if ( data != null )
        {
            data.itemcount += Count;
            Singleton<GameManager>.Instance.Config.SetValue(tempDesc.ItemType.ToString(), data.itemcount, true);
        }
        else
        {
            // Untracked items outside the goods group end the method here, before the deduction,
            // the events and the clearing of SelectItemData.
            if ( tempDesc.InvenGroupType != INVEN_GROUP.GOODSITEMGROUP ) return;

            // 골프트릭스 코인은 따로다! 들어온 건 현금
            if ( tempDesc.ItemType == INVEN_ITEM_TYPE.golftrix_10coins ) 
            {   
                // PastCoin and PastPoint hold the balance from before each change.
                Singleton<GameManager>.Instance.PastCoin = Singleton<GameManager>.Instance.UserPlayerData.Cristal;
                
                Singleton<GameManager>.Instance.UserPlayerData.Cristal += Count;
                Singleton<GameManager>.Instance.Config.SetValue("Cristal", Singleton<GameManager>.Instance.UserPlayerData.Cristal, true);                
            }
            else if (tempDesc.ItemType == INVEN_ITEM_TYPE.PointItem ||
                     tempDesc.ItemType == INVEN_ITEM_TYPE.PointItem02 ||
                     tempDesc.ItemType == INVEN_ITEM_TYPE.PointItem03 ||
                     tempDesc.ItemType == INVEN_ITEM_TYPE.PointItem04)
            {
                Singleton<GameManager>.Instance.PastPoint = Singleton<GameManager>.Instance.UserPlayerData.Gold;

                Singleton<GameManager>.Instance.UserPlayerData.Gold += Count;
                Singleton<GameManager>.Instance.Config.SetValue("GameMoney", Singleton<GameManager>.Instance.UserPlayerData.Gold, true);
            }
            else if (tempDesc.ItemType == INVEN_ITEM_TYPE.TeeItem ||
                     tempDesc.ItemType == INVEN_ITEM_TYPE.TeeItem02 ||
                     tempDesc.ItemType == INVEN_ITEM_TYPE.TeeItem03 ||
                     tempDesc.ItemType == INVEN_ITEM_TYPE.TeeItem04 )
            {            
                Singleton<GameManager>.Instance.AddTeeCount( Count );

            }
        }

        // The deduction follows the first cost entry: GAME_POINT prices come off Gold, GAME_GOLD
        // prices come off Cristal, and other types such as GAME_INAPP deduct nothing. If the
        // balance is below Cost, the deduction is skipped: Gold 500 with Cost 300 leaves 200, and
        // Gold 200 with Cost 300 also leaves 200.
        if ( tempDesc.ItemCostDataList[0].costtype == GAME_COSTTYPE.GAME_POINT )
        {
            // 차감도 한다는 소리지..
            if ( (int)Singleton<GameManager>.Instance.UserPlayerData.Gold >= Cost )
            {
                Singleton<GameManager>.Instance.PastPoint =  Singleton<GameManager>.Instance.UserPlayerData.Gold;

                Singleton<GameManager>.Instance.UserPlayerData.Gold -= Cost;
                Singleton<GameManager>.Instance.Config.SetValue("GameMoney", Singleton<GameManager>.Instance.UserPlayerData.Gold, true);
            }
        }
        else if ( tempDesc.ItemCostDataList[0].costtype == GAME_COSTTYPE.GAME_GOLD )
        {
            if ((int)Singleton<GameManager>.Instance.UserPlayerData.Cristal >= Cost)
            {
                Singleton<GameManager>.Instance.PastCoin = Singleton<GameManager>.Instance.UserPlayerData.Cristal;

                Singleton<GameManager>.Instance.UserPlayerData.Cristal -= Cost;
                Singleton<GameManager>.Instance.Config.SetValue("Cristal", Singleton<GameManager>.Instance.UserPlayerData.Cristal, true);
            }
        }

        if (UpdateGameFactorEventHandler != null)
        {
            UpdateGameFactorEventHandler();
        }

        // Logs the purchase as an analytics screen named BuyItem followed by the item type's name.
        GoogleServiceManager.GetInstance().GoogleAnalyticsScreen("BuyItem" + tempDesc.ItemType);

        // With the selection cleared, a second result call without desc returns at the first
        // check.
        SelectItemData = null;
    }

    /// <summary>
    /// Closes the panel; SelectShopTab is what reactivates it.
    /// </summary>
    public void OnExit(GameObject obj)
    {
        if (CloseEventHandler != null)
        {
            CloseEventHandler();
        }

        if (ShopUIGroup.CashShopData.ShopCenterUI != null)
        {
            ShopUIGroup.CashShopData.ShopCenterUI.SetActive(false);
        }

        SelectItemData = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills in the detail state for the tapped item and sets the buy label to the enabled colour
    /// when the matching balance covers the price. The cash tab checks Cristal against the
    /// GAME_GOLD cost, and the game-money tab checks Gold against the GAME_POINT cost.
    /// </summary>
    public void OnSelectItem(GameObject obj)
    {
        QuickButtonInfo info  = obj.transform.parent.gameObject.GetComponent<QuickButtonInfo>();
       
        GameItemDesc desc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(info.BtnIndex);
        
        if (desc == null ) return;

        string name = string.Empty;
        string description = string.Empty;

        bool moneyBuy = false;

        string detail = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Item_Description");
        string cost = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Item_Cost");

        if ( SelectItemData == null )
        {
            SelectItemData = new BuyItemData();
        }

        SelectItemData.Desc = desc;

        if (ShopUIGroup.GM_ShopUI.gameObject.activeSelf == false ) // 구매창
        {
            ItemCostData data =  desc.ItemCostDataList.Find( (temp) => { return temp.costtype == GAME_COSTTYPE.GAME_GOLD; });

            if (data  != null )
            {
                name        = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc( desc.ItemName );
                description = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc( desc.Description );                

                // The label is only ever switched to enabled here. An unaffordable item leaves it
                // as it was, which after ShopItemReset is the disabled colour.
                if ( Singleton<GameManager>.Instance.UserPlayerData.Cristal >= data.cost )
                {
                    BuyButtonEnable(ShopUIGroup.CashShopData.BuyBtn, ShopUIGroup.CashShopData.BuyName, true);
                }

                SelectItemData.type = GAME_COSTTYPE.GAME_GOLD;
                SelectItemData.Cost = data.cost;
            }
        }
        else // 상점 
        {
            ItemCostData data = desc.ItemCostDataList.Find( (temp) => {  return temp.costtype == GAME_COSTTYPE.GAME_POINT; });
            if ( data != null )
            {
                name        = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc( desc.ItemName );
                description = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc( desc.Description );

                InvenData invendata;
                // The owned count is shown with the ItemUserCount caption, or as a bare 0 when the
                // inventory has no entry for the item.
                Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData( SelectItemData.Desc.InvenGroupType, SelectItemData.Desc.ItemType, out invendata );
                if (invendata != null)
                {
                    string userCount = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc( "ItemUserCount" );
                    UIHelper.SetLabelText(ShopUIGroup.ShopData.ItemCount, userCount + " : " + invendata.itemcount.ToString());
                }
                else
                {
                    UIHelper.SetLabelText(ShopUIGroup.ShopData.ItemCount, "0" );
                }

                if ( Singleton<GameManager>.Instance.UserPlayerData.Gold >= data.cost )
                {
                    BuyButtonEnable(ShopUIGroup.ShopData.BuyBtn, ShopUIGroup.ShopData.BuyName, true);
                }

                SelectItemData.type = GAME_COSTTYPE.GAME_POINT;
                SelectItemData.Cost = data.cost;
            }            
        }
    }
    //--------------------------------------------------------------------------
    // UI부분이니 클래스에서 분리 ㅇㅇ
    private void BuyButtonEnable(UIImageButton btn, UILabel label, bool enable = false)
    {
        // Returns without touching the label when no text manager exists.
        if (Singleton<GameManager>.Instance.GameLocalTextManager == null) return;

        string sampleText = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Item_BUY");

        // Only the NGUI colour tag in front of the label text changes; this method does not enable
        // or disable the button itself.
        sampleText = ( enable == true ) ? "[e4ff00]" + sampleText : "[878787]" + sampleText;

        UIHelper.SetLabelText( label, sampleText );
    }

    /// <summary>
    /// Stretches the strip's drag collider to the whole screen in a space 720 units high and turns
    /// off every item button's collider, so taps do not reach the buttons during the drag. On a
    /// 1920 by 1080 screen the ratio is 720 / 1080 = 0.667, which gives a 1280 by 720 collider.
    /// </summary>
    private void OnItemListDragStart()
    {
        float ratio = 720f / Screen.height;
        ShopUIGroup.ShopData.Collider.size      = new Vector3( Screen.width * ratio, Screen.height * ratio, 1.0f );
        ShopUIGroup.ShopData.Collider.center    = Vector3.zero;

        foreach ( QuickButtonInfo data in ShopUIGroup.ShopData.GMShopItemList )
        {
            BoxCollider collider = data.Btn.GetComponent<BoxCollider>();
            collider.enabled = false;
        }
    }

    /// <summary>
    /// Reverses OnItemListDragStart by re-enabling the button colliders and restoring the saved
    /// drag collider size and centre. It then keeps the centred slot on a real item.
    /// </summary>
    private void OnItemListDragFinish()
    {
        BoxCollider collider = ShopUIGroup.ShopData.DragView.GetComponent<BoxCollider>();
        collider.enabled = false;

        foreach ( QuickButtonInfo data in ShopUIGroup.ShopData.GMShopItemList )
        {
            BoxCollider btncollider = data.Btn.GetComponent<BoxCollider>();
            btncollider.enabled = true;
        }
        collider.enabled = true;

        ShopUIGroup.ShopData.Collider.size      = ShopUIGroup.ShopData.ColliderOrgSize;
        ShopUIGroup.ShopData.Collider.center    = ShopUIGroup.ShopData.ColliderOrgCenter;

        // With nothing centred, a left-end spring returns the strip to index 2 and a right-end
        // spring to Count - 3, the last real item, and both flags are then cleared. With 3 items
        // in a 7-entry list these are indices 2 and 4.
        if ( ShopUIGroup.ShopData.Center.centeredObject == null )
        {
            if ( ShopUIGroup.ShopData.LeftButton == true )
            {
                QuickButtonInfo info = ShopUIGroup.ShopData.GMShopItemList[2];
                ShopUIGroup.ShopData.Center.CenterOn( info.gameObject.transform, false );
            }

            if ( ShopUIGroup.ShopData.RightButton == true )
            {
                QuickButtonInfo info = ShopUIGroup.ShopData.GMShopItemList[ ShopUIGroup.ShopData.GMShopItemList.Count - 3 ];
                ShopUIGroup.ShopData.Center.CenterOn( info.gameObject.transform, false );
            }

            ShopUIGroup.ShopData.LeftButton = false;
            ShopUIGroup.ShopData.RightButton = false;
        }
        else
        {
            // A centred blank is moved to the nearest real item: a leading blank (-1) goes to
            // index 2 and a trailing blank (-2) to index Count - 3.
            QuickButtonInfo info = ShopUIGroup.ShopData.Center.centeredObject.gameObject.GetComponent<QuickButtonInfo>();
            if (info.BtnIndex == -1)
            {
                QuickButtonInfo firstitem = ShopUIGroup.ShopData.GMShopItemList[2];
                ShopUIGroup.ShopData.Center.CenterOn(firstitem.gameObject.transform, false);
            }
            if (info.BtnIndex == -2)
            {
                QuickButtonInfo lastitem = ShopUIGroup.ShopData.GMShopItemList[ShopUIGroup.ShopData.GMShopItemList.Count - 3];
                ShopUIGroup.ShopData.Center.CenterOn(lastitem.gameObject.transform, false);
            }
        }
    }
    //--------------------------------------------------------------------------
    private void OnCashItemListDragStart()
    {
        // Same full-screen stretch as OnItemListDragStart, applied to the cash strip.
        float ratio = 720f / Screen.height;
        ShopUIGroup.CashShopData.Collider.size      = new Vector3( Screen.width * ratio, Screen.height * ratio, 1.0f );
        ShopUIGroup.CashShopData.Collider.center    = Vector3.zero;

        foreach (QuickButtonInfo data in ShopUIGroup.CashShopData.CashShopItemList)
        {
            BoxCollider collider = data.Btn.GetComponent<BoxCollider>();
            collider.enabled = false;
        }
    }

    /// <summary>
    /// Cash-strip twin of OnItemListDragFinish, with the same index rules for springs and centred
    /// blanks.
    /// </summary>
    private void OnCashItemListDragFinish()
    {
        BoxCollider collider = ShopUIGroup.CashShopData.DragView.GetComponent<BoxCollider>();
        collider.enabled = false;

        foreach (QuickButtonInfo data in ShopUIGroup.CashShopData.CashShopItemList)
        {
            BoxCollider btncollider = data.Btn.GetComponent<BoxCollider>();
            btncollider.enabled = true;
        }
        collider.enabled = true;

        ShopUIGroup.CashShopData.Collider.size      = ShopUIGroup.CashShopData.ColliderOrgSize;
        ShopUIGroup.CashShopData.Collider.center    = ShopUIGroup.CashShopData.ColliderOrgCenter;
        if ( ShopUIGroup.CashShopData.Center.centeredObject == null )
        {
            if ( ShopUIGroup.CashShopData.LeftButton == true )
            {
                QuickButtonInfo info = ShopUIGroup.CashShopData.CashShopItemList[2];
                ShopUIGroup.CashShopData.Center.CenterOn( info.gameObject.transform, false );
            }

            if (ShopUIGroup.CashShopData.RightButton == true)
            {
                QuickButtonInfo info = ShopUIGroup.CashShopData.CashShopItemList[ShopUIGroup.CashShopData.CashShopItemList.Count - 3];
                ShopUIGroup.CashShopData.Center.CenterOn( info.gameObject.transform, false );
            }

            ShopUIGroup.CashShopData.LeftButton = false;
            ShopUIGroup.CashShopData.RightButton = false;
        }
        else
        {
            QuickButtonInfo info = ShopUIGroup.CashShopData.Center.centeredObject.gameObject.GetComponent<QuickButtonInfo>();
            if (info.BtnIndex == -1)
            {
                QuickButtonInfo firstitem = ShopUIGroup.CashShopData.CashShopItemList[2];
                ShopUIGroup.CashShopData.Center.CenterOn(firstitem.gameObject.transform, false);
            }
            if (info.BtnIndex == -2)
            {
                QuickButtonInfo lastitem = ShopUIGroup.CashShopData.CashShopItemList[ShopUIGroup.CashShopData.CashShopItemList.Count - 3];
                ShopUIGroup.CashShopData.Center.CenterOn(lastitem.gameObject.transform, false);
            }
        }
    }

    //--------------------------------------------------------------------------
    public void OnSelectTab(GameObject obj)
    {
        // A name containing Cash opens the cash tab. Any other name shows the game-money tab, but
        // that tab is built, reset and titled only when the name contains GM.
        ShopUIGroup.GM_ShopUI.SetActive( !obj.name.Contains("Cash") );
        // CashShopUI is always set opposite to GM_ShopUI, so exactly one tab is visible after the
        // tap.
        ShopUIGroup.CashShopUI.SetActive( !ShopUIGroup.GM_ShopUI.active );

        if ( obj.name.Contains("Cash") == true )
        {
            InitCashShopTabGroup();
            ShopItemReset();
            
            if (OnCenterViewTitleEventHandler != null)
            {
                OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GoldShop"));
            }

        }
        else if ( obj.name.Contains("GM") == true )
        {
            InitShopTabGroup();
            ShopItemReset();

            if (OnCenterViewTitleEventHandler != null)
            {
                OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("PointShop"));
            }
        }

        // Changing tabs clears SelectInvenSlot and hides the tab chooser.
        SelectInvenSlot = -1;
        ShopUIGroup.SelectTabObj.SetActive( false );
    }
    //--------------------------------------------------------------------------
}
