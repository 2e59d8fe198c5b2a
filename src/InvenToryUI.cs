/*
 * Builds and drives the in-game inventory bar, in which ball items, one-shot active items and
 * skill items are shown as NGUI toggles. InitializeUI must run first. It wires the buttons and
 * builds the bar from a prefab. It fills the pre-placed skill buttons and stores the map
 * description. Each created button is recorded in InvenItemList, and its toggle is routed to
 * OnSelectBall, OnSelectItem or OnSelectSkill. All three funnel into SelectGroupItemCheck, which
 * checks stock with the shared GameManager inventory, updates counts and raises events for other
 * components. SelectItem, SelectSkill and InputEvent are the selection and input state that every
 * handler reads and resets.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedData;
using System.Linq;


/// <summary>
/// Holds the inventory widgets and selection state. Other components subscribe to its events to
/// learn which ball, item or skill was chosen and to apply mulligan rewinds.
/// </summary>
public class InvenToryUI : MonoBehaviour
{
    [System.Serializable]
    public class InVentoryGroup
    {
        [System.Serializable]
        public class InvenItem
        {
            public INVEN_GROUP group;
            public UIToggle Itembtn = null;
            public UILabel Itemcount = null;
            public UISprite NormalSpr = null;
            public UISprite DisSpr = null;
            public UISprite BgSpr = null;
            public INVEN_ITEM_TYPE ItemIndex;
            public INVEN_SLOT SlotNumber;
        }

        /// <summary>
        /// Pre-placed skill buttons that CreateItemList fills in order, so there must be at least
        /// as many entries as non-empty skill inventory entries.
        /// </summary>
        public List<QuickButtonInfo> SkillItemList;

        /// <summary>
        /// Appended to by every SetItemData call, for bar buttons and skill buttons alike.
        /// SelectGroupItemCheck uses an entry's position here as the invenindex passed to
        /// FindInventoryData.
        /// </summary>
        public List<InvenItem> InvenItemList = new List<InvenItem>();
        public GameObject InVenToryPlane = null;
        public GameObject OpenButton = null;
        public GameObject CloseButton = null;
        public UIImageButton SkillButton = null;
        public GameObject SkillGroups = null;
        public UIImageButton OpenImgButton = null;
        public UIImageButton CloseImgButton = null;
        public GameObject SkillGroupList = null;
        public UIGrid ItemList = null;
        public UIGrid SkillList = null;
        public UILabel SkillName = null;
        public GameObject SkillUseCountUI = null;
        public UILabel SkillUseCount = null;
        public GameObject Plus = null;
        public UITexture BackGround = null;
    }


    //인벤토리 정보
    public InVentoryGroup InVentoryGroups;


    /// <summary>
    /// Set by InitializeUI. UpdateItemCount sends its analytics screen only while this is non-null.
    /// </summary>
    protected GameMapDesc CurMapDesc = null;


    public float InVenBGTextureWidth;


    /// <summary>
    /// Reused for two events: the mulligan penalty, which is raised with -1, and the shop opening,
    /// which passes an item index or -1.
    /// </summary>
    public delegate void OnInvenPenaltyEvent(int value);
    public delegate void OnInvenSelectEvent(INVEN_ITEM_TYPE type);
    public delegate void OnNormalVoidEvent();
    public delegate void OnReturnPlayGroupPos(GameHistory.HistoryData player, GameHistory.GameBallHistoryData ball);
    public delegate void OnItemRewindEvent(GameItemObject.ItemType type, int value);
    public delegate void OnMulliganMapProEvent(GameHistory.GameMapPropertyHistroyData data);

    /// <summary>
    /// Raised with the ball type after a ball toggle passes every check in SelectGroupItemCheck.
    /// </summary>
    public event OnInvenSelectEvent OnSelectBallEventHandle;
    /// <summary>
    /// Raised for active and skill items once the history and type checks pass, before any count is
    /// consumed.
    /// </summary>
    public event OnInvenSelectEvent OnSelectActiveItemEventHandle;
    /// <summary>
    /// Raised with -1 by the mulligan rewind when the undone shot had a penalty point.
    /// </summary>
    public event OnInvenPenaltyEvent OnPenaltyEventHandle;
    public event OnMulliganMapProEvent OnMulliganProEventHandle;
    /// <summary>
    /// Receives the player and ball history records so listeners can put them back at their earlier
    /// positions.
    /// </summary>
    public event OnReturnPlayGroupPos OnPlayGroupPosEventHandler;
    /// <summary>
    /// Raised once for each item restored by the mulligan rewind, with the item's type and stored
    /// value.
    /// </summary>
    public event OnItemRewindEvent OnItemRewindEventHandler;
    /// <summary>
    /// Passes the item index when a ball or active item is out of stock, or -1 when the skill
    /// counter is empty.
    /// </summary>
    public event OnInvenPenaltyEvent OnShopOpenEventHandler;
    /// <summary>
    /// Raised by UpdateItemCount after an item's stock has been decremented and saved.
    /// </summary>
    public event OnInvenSelectEvent OnUseItemEventHandler;


    /// <summary>
    /// The armed skill; NoneItem means none. ResetBallTypeItem for the skill group puts it back to
    /// NoneItem.
    /// </summary>
    public INVEN_ITEM_TYPE SelectSkill = INVEN_ITEM_TYPE.NoneItem;
    /// <summary>
    /// The chosen ball or active item. IronBall is the default and is never counted down;
    /// UpdateItemCount reads an IronBall argument as "whatever SelectItem holds".
    /// </summary>
    public INVEN_ITEM_TYPE SelectItem;

    /// <summary>
    /// While this is eDONT_ENABLE_EVENT, the skill panel will not open, IronBall is not re-pressed,
    /// and InputEventState disables every toggle.
    /// </summary>
    public SharedData.eINPUT_UIEVENT InputEvent;
    public int SelectActiveItem;

    #region 인벤토리 정보네트웍 정보
    /// <summary>
    /// Registers the open, close and skill button handlers, builds the bar and skill buttons, then
    /// stores the map for analytics and localizes the skill title.
    /// </summary>
    public void InitializeUI(GameMapDesc Desc)
    {
        UIHelper.RegisterUIButtonHandler(InVentoryGroups.OpenImgButton, this.gameObject, OnShowButton, UIButtonMessage.Trigger.OnClick);
        UIHelper.RegisterUIButtonHandler(InVentoryGroups.CloseImgButton, this.gameObject, OnShowButton, UIButtonMessage.Trigger.OnClick);
        UIHelper.RegisterUIButtonHandler(InVentoryGroups.SkillButton, this.gameObject, OnSkillShowButton, UIButtonMessage.Trigger.OnRelease);




        CreateItemList();
        ShowButton(true);
        CurMapDesc = Desc;
        UIHelper.SetLabelText(InVentoryGroups.SkillName, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Skill"));
    }

    /// <summary>
    /// Lays out the quick bar from one prefab. With init set, it unparents the old buttons and puts
    /// IronBall first. It then adds one button per QuickItemList entry, skipping NoneItem, and
    /// Reposition lays out the grid. Example: QuickItemList {PowerBall, NoneItem, ClockItem} yields
    /// IronBall, PowerBall, ClockItem.
    /// </summary>
    public void InvenItemList(bool init = true)
    {
        GameInvenSlotDesc SlotDesc = Singleton<GameManager>.Instance.GameInvenSlotManager.GetItemDesc(1);
        GameObject resource = Resources.Load("Prefab/UI/UIComponent/InGameInvenItem") as GameObject;

        if (init)
        {
            // DetachChildren only unparents the existing buttons; it does not destroy them, and
            // their InvenItemList records stay.
            InVentoryGroups.ItemList.transform.DetachChildren();
            CreateItemData(resource, (int)INVEN_ITEM_TYPE.IronBall, InVentoryGroups.ItemList.transform);
        }

        foreach (INVEN_ITEM_TYPE index in Singleton<GameManager>.Instance.QuickItemList)
        {
            if(index == INVEN_ITEM_TYPE.NoneItem)
            {
                continue;
            }
            CreateItemData(resource, (int)index, InVentoryGroups.ItemList.transform);
        }

        // UIGrid places children only when Reposition runs, so it comes after every button is
        // added.
        InVentoryGroups.ItemList.Reposition();
    }

    /// <summary>
    /// Builds the bar, then maps each non-empty skill inventory entry onto the next pre-placed
    /// skill button.
    /// </summary>
    public void CreateItemList()
    {
        InvenItemList(true);
        List<InvenData> list = null;


        Singleton<GameManager>.Instance.GameInvenManager.FindInventoryList(INVEN_GROUP.SKILLITEMGROUP, out list);
        
        // Advances only on non-empty entries, so the skill buttons fill contiguously. Example:
        // [NoneItem, TrackingItem, BlowingItem] puts Tracking on button 0 and Blowing on button 1.
        int slot = 0;
        foreach (InvenData data in list)
        {
            if (data.itemindex == INVEN_ITEM_TYPE.NoneItem)
            {
                continue;
            }
            // Group 0 leaves skill toggles out of any NGUI radio group, so they are switched on
            // and off independently.
            SetItemData(InVentoryGroups.SkillItemList[slot], (int)data.itemindex, 0);
            ++slot;
        }
        // The skill panel stays hidden until OnSkillShowButton toggles it.
        InVentoryGroups.SkillGroupList.SetActive(false);


        foreach (InVentoryGroup.InvenItem item in InVentoryGroups.InvenItemList)
        {
            // Keeps each button's world x and y but sets its world z to 0.
            item.Itembtn.transform.position = new Vector3(item.Itembtn.transform.position.x, item.Itembtn.transform.position.y, 0);
        }
    }

    /// <summary>
    /// Setting transform.parent keeps the world transform, so localScale is reset to 1 afterwards.
    /// The default group 10 puts all bar toggles in one NGUI radio group, so only one stays
    /// pressed.
    /// </summary>
    public void CreateItemData(GameObject resource, int slot, Transform parent, int Groups = 10)
    {
        GameObject InVenItemObject = Instantiate(resource);
        InVenItemObject.transform.parent = parent;
        InVenItemObject.transform.localScale = new Vector3(1, 1, 1);

        QuickButtonInfo info = InVenItemObject.GetComponent<QuickButtonInfo>();
        SetItemData(info, slot, Groups);
    }
    /// <summary>
    /// Here slot is the item type id. It selects the item description, the icon, the InvenItem's
    /// ItemIndex and the handler. The toggle is disabled while its group and handlers are set, then
    /// enabled again at the end.
    /// </summary>
    public void SetItemData(QuickButtonInfo info, int slot, int Groups)
    {
        InVentoryGroup.InvenItem InItem = new InVentoryGroup.InvenItem();
        InvenData data = null;
        GameItemDesc SlotDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(slot);

        info.BtnIndex = slot;
        info.BgSpr.spriteName = SlotDesc.IConName;
        info.Toggle.group = Groups;
        info.Toggle.enabled = false;

        InItem.ItemIndex = (INVEN_ITEM_TYPE)(slot);
        InItem.group = SlotDesc.InvenGroupType;
        InItem.Itembtn = info.Toggle;
        InItem.Itemcount = info.Label;
        InItem.NormalSpr = info.BgSpr;


        // Buttons without a disabled sprite are never greyed out by SetInVentoryItem or
        // UpdateItemCount, because both check DisSpr first.
        if (info.DisSpr != null)
        {
            InItem.DisSpr = info.DisSpr;
            InItem.DisSpr.gameObject.SetActive(false);
        }

        // The localized item name goes into the button's Etc1 label.
        string desc = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(SlotDesc.ItemName);
        UIHelper.SetLabelText(info.Etc1, desc);
        InVentoryGroups.InvenItemList.Add(InItem);


        // The description's group chooses the handler. A group outside these three gets a record
        // but no toggle handler.
        if (SlotDesc.InvenGroupType == INVEN_GROUP.BALLITEMGROUP)
        {
            UIHelper.RegisterUIToggleHandler(InItem.Itembtn, this.gameObject, OnSelectBall);
        }
        else if (SlotDesc.InvenGroupType == INVEN_GROUP.ACTIVEITEMGROUP)
        {
            UIHelper.RegisterUIToggleHandler(InItem.Itembtn, this.gameObject, OnSelectItem);
        }
        else if (SlotDesc.InvenGroupType == INVEN_GROUP.SKILLITEMGROUP)
        {
            UIHelper.RegisterUIToggleHandler(InItem.Itembtn, this.gameObject, OnSelectSkill);
            // Only TrackingItem gets the extra onChange callback, which keeps its button pressed
            // while it is armed.
            if(slot == (int)INVEN_ITEM_TYPE.TrackingItem)
            {
                InItem.Itembtn.onChange.Add(new EventDelegate(OnTrackingChange));
            }
        }
        info.Toggle.enabled = true;
    }

    /// <summary>
    /// When Tracking is the armed skill, any change on its toggle forces the matching skill button
    /// back on, so it cannot be released by the radio behaviour or a stray click.
    /// </summary>
    void OnTrackingChange()
    {
        if(SelectSkill == INVEN_ITEM_TYPE.TrackingItem)
        {
            QuickButtonInfo qbtn = InVentoryGroups.SkillItemList.Find((data) => { return data.BtnIndex == (int)SelectSkill; });
            if (qbtn)
                qbtn.Toggle.value = true;        
        }
    }

    /// <summary>
    /// Always reverts SelectItem to IronBall. For the ball group it refreshes counts and re-presses
    /// IronBall through UpdateInVenData(true). For any other group it walks the skill records: the
    /// default item releases every skill toggle, while a named item releases only its own.
    /// SelectSkill is cleared whenever any skill record exists. Example: (SKILLITEMGROUP,
    /// BlowingItem) releases only Blowing but still clears SelectSkill.
    /// </summary>
    public void ResetBallTypeItem(INVEN_GROUP group = INVEN_GROUP.BALLITEMGROUP, INVEN_ITEM_TYPE item = INVEN_ITEM_TYPE.IronBall)
    {
        SelectItem = INVEN_ITEM_TYPE.IronBall;
        if (group == INVEN_GROUP.BALLITEMGROUP)
        {
            UpdateInVenData(true);
            return;
        }
        foreach (InVentoryGroup.InvenItem InItem in InVentoryGroups.InvenItemList)
        {
            if (InItem.group == INVEN_GROUP.SKILLITEMGROUP)
            {
                if (item != INVEN_ITEM_TYPE.IronBall)
                {
                    if (InItem.ItemIndex == item)
                        InItem.Itembtn.value = false;
                }
                else
                    InItem.Itembtn.value = false;
                SelectSkill = INVEN_ITEM_TYPE.NoneItem;
            }
        }
        
    }
    #endregion

    #region 인벤토리 정보네트웍 정보
    /// <summary>
    /// Blanks the count label and clears startsActive on every non-skill button. It then rewrites
    /// counts from the ball and active inventory lists. If the inventory manager is null, the
    /// labels stay blank. With flag set, IronBall is pressed again unless input is disabled.
    /// </summary>
    public void UpdateInVenData(bool flag = false)
    {
        foreach (InVentoryGroup.InvenItem InItem in InVentoryGroups.InvenItemList)
        {
            if (InItem.group != INVEN_GROUP.SKILLITEMGROUP)
                ResetInVentoryItem(InItem.Itembtn, InItem.Itemcount);
        }

        List<InvenData> BallList = null;
        List<InvenData> ItemList = null;

        if (Singleton<GameManager>.Instance.GameInvenManager == null)
            return;

        Singleton<GameManager>.Instance.GameInvenManager.FindInventoryList(INVEN_GROUP.BALLITEMGROUP, out BallList);
        Singleton<GameManager>.Instance.GameInvenManager.FindInventoryList(INVEN_GROUP.ACTIVEITEMGROUP, out ItemList);

        SetInVentoryItem(BallList);
        SetInVentoryItem(ItemList);

        if (flag)
        {
            if (InputEvent == SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT)
                return;

            // Pressing the IronBall toggle goes through its registered handler, so this can
            // re-enter OnSelectBall.
            InVentoryGroup.InvenItem invenItem = InVentoryGroups.InvenItemList.Find((data) => { return data.ItemIndex == INVEN_ITEM_TYPE.IronBall; });

            if (invenItem != null)
                invenItem.Itembtn.value = true;
        }
    }

    /// <summary>
    /// Only on Android, each of PowerBall, GlueBall and GravityBall unlocks its own achievement
    /// with a value of 100; any other type does nothing.
    /// </summary>
    public void GoogleAchievement(INVEN_ITEM_TYPE type)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;


        switch(type)
        {
            case INVEN_ITEM_TYPE.PowerBall:
                GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_USE_SPECIAL_ITEM_0", 100.0F);
                break;
            case INVEN_ITEM_TYPE.GlueBall:
                GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_USE_SPECIAL_ITEM_1", 100.0F);
                break;
            case INVEN_ITEM_TYPE.GravityBall:
                GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_USE_SPECIAL_ITEM_2", 100.0F);
                break;
        }



    }

    /// <summary>
    /// Consumes one unit of an item. Passing IronBall means "the selected item", and nothing
    /// happens when that is IronBall as well. For ball and active groups the count argument is
    /// ignored and recomputed. Example: SelectItem PowerBall with itemcount 3 saves 2, raises
    /// OnUseItemEventHandler and shows "x2". At 1 it saves 0, greys the button and returns early.
    /// </summary>
    public void UpdateItemCount(INVEN_GROUP group, INVEN_ITEM_TYPE slot, int count)
    {
        List<InvenData> list = null;
        InvenData data = null;


        if (SelectItem == INVEN_ITEM_TYPE.IronBall && slot == INVEN_ITEM_TYPE.IronBall)
            return;

        if (slot == INVEN_ITEM_TYPE.IronBall)
            slot = SelectItem;

        if (slot != INVEN_ITEM_TYPE.IronBall && CurMapDesc != null)
        {
            GoogleAchievement(slot);
            // The analytics screen name is built as course_stage_item, for example
            // "2_5_PowerBall".
            GoogleServiceManager.GetInstance().GoogleAnalyticsScreen(CurMapDesc.CourseNumber + "_" + CurMapDesc.StageNumber + "_" + slot.ToString());
        }

        if (group != INVEN_GROUP.SKILLITEMGROUP)
        {
            Singleton<GameManager>.Instance.GameInvenManager.FindInventoryList(group, out list);
            if (list == null)
                return;
            data = list.Find((InvenData temp) => { return temp.itemindex == slot; });

            if (data == null)
                return;

            // Clamped so a stored count of 0 stays 0 rather than going negative.
            count = data.itemcount != 0 ? (data.itemcount - 1) : 0;

            // Persists the new count under the item type's name so it survives the session.
            Singleton<GameManager>.Instance.Config.SetValue(data.itemindex.ToString(), count, true);

            InVentoryGroup.InvenItem invenItem = InVentoryGroups.InvenItemList.Find((item) => { return item.ItemIndex == slot; });
            data.itemcount = count;

            if(OnUseItemEventHandler != null)
            {
                OnUseItemEventHandler(slot);
            }
            
            if (count == 0)
            {
                if (invenItem.DisSpr != null)
                {
                    invenItem.DisSpr.gameObject.SetActive(true);
                    invenItem.NormalSpr.color = Color.gray;
                    SetInVentoryItem(invenItem.Itemcount, count);
                }
                return;
            }
            else
            {
                if (invenItem.DisSpr != null)
                    invenItem.DisSpr.gameObject.SetActive(false);
            }
        }


        // The label is found by SelectItem, not by slot. On the skill path the caller's count is
        // written as given.
        InVentoryGroup.InvenItem SkillItem = InVentoryGroups.InvenItemList.Find((item) => { return item.ItemIndex == SelectItem; });
        if (SkillItem != null)
        {
            SetInVentoryItem(SkillItem.Itemcount, count);
        }
    }

    /// <summary>
    /// Stores the state and enables or disables every recorded toggle, so disabled input also
    /// blocks the bar and skill buttons themselves.
    /// </summary>
    public void InputEventState(eINPUT_UIEVENT state)
    {
        InputEvent = state;

        foreach(InVentoryGroup.InvenItem item in InVentoryGroups.InvenItemList)
        {
            item.Itembtn.enabled = state != eINPUT_UIEVENT.eDONT_ENABLE_EVENT;
        }
    }

    /// <summary>
    /// Entries with count -1 are skipped; FindInventoryData also treats them as unavailable. A
    /// count of 0 greys the button, but a positive count does not un-grey it here; UpdateItemCount
    /// and BuyItem do that.
    /// </summary>
    public void SetInVentoryItem(List<InvenData> list)
    {
        if (list == null)
            return;

        foreach (InvenData data in list)
        {
            if (data.itemcount == -1)
                continue;

            InVentoryGroup.InvenItem invenItem = InVentoryGroups.InvenItemList.Find((temp) => { return temp.ItemIndex == data.itemindex; });
            if (invenItem != null)
            {
                UIHelper.SetLabelText(invenItem.Itemcount, "x"+data.itemcount);
                if (data.itemcount == 0)
                {
                    if (invenItem.DisSpr != null)
                    {
                        invenItem.DisSpr.gameObject.SetActive(true);
                        invenItem.NormalSpr.color = Color.gray;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Counts are shown with an "x" prefix, for example "x3".
    /// </summary>
    public void SetInVentoryItem(UILabel itemcount, int count)
    {
        UIHelper.SetLabelText(itemcount, "x"+(count));
    }

    /// <summary>
    /// Clears startsActive so the toggle is no longer marked as the pressed one. A null label is
    /// allowed and left alone.
    /// </summary>
    public void ResetInVentoryItem(UIToggle btn, UILabel count)
    {
        btn.startsActive = false;
        if (count != null )
            UIHelper.SetLabelText(count, string.Empty);
    }

    /// <summary>
    /// The skill counter label is the only source of the remaining skill uses. SetSkillCount always
    /// writes an integer there, which Convert.ToInt32 needs. At zero or below, it marks
    /// SkillRechargeItem for the shop and raises the shop event with -1. Otherwise it flips the
    /// panel and re-applies the input state to every toggle.
    /// </summary>
    public void OnSkillShowButton(GameObject obj)
    {
        if (InputEvent == SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT)
            return;

        int skillcount = System.Convert.ToInt32(InVentoryGroups.SkillUseCount.text);
        if (skillcount <= 0)
        {
            Singleton<GameManager>.Instance.SelectGoodsItemType = INVEN_ITEM_TYPE.SkillRechargeItem;
            if (OnShopOpenEventHandler != null)
                OnShopOpenEventHandler(-1);
        }
        else
        {
            InVentoryGroups.SkillGroupList.SetActive(!InVentoryGroups.SkillGroupList.activeSelf);
            InputEventState(InputEvent);
        }
    }
    public void OnSkillButtonClose()
    {
        InVentoryGroups.SkillGroupList.SetActive(false);
    }
    public void OnShowButton(GameObject obj)
    {
        if (obj == InVentoryGroups.OpenButton)
        {
            if (InputEvent == SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT)
                return;
        }
    }

    /// <summary>
    /// Finds the skill button by item index. Enabling stores true in EtcBool and hides the button;
    /// disabling stores false and shows it.
    /// </summary>
    public void SkillEnable(int index, bool enable)
    {
        QuickButtonInfo skillbtn = InVentoryGroups.SkillItemList.Find((info) => { return info.BtnIndex == index; });
        if (skillbtn)
        {
            if (enable)
                skillbtn.EtcBool = true;
            else
                skillbtn.EtcBool = false;

            skillbtn.gameObject.SetActive(!enable);
        }
    }

    public void OpenButtonTweenFinish()
    {
        ShowButton(false);
    }

    public void CloseButtonTweenFinish()
    {
        ShowButton(true);
    }

    /// <summary>
    /// Writes the remaining skill uses into the label that OnSkillShowButton and OnSelectSkill
    /// parse. At zero it hides the counter and panel, shows the plus sign, greys the skill button
    /// and releases every skill toggle.
    /// </summary>
    public void SetSkillCount(int count)
    {
        UIHelper.SetLabelText(InVentoryGroups.SkillUseCount, count.ToString());

        if (count == 0)
        {
            InVentoryGroups.SkillUseCountUI.SetActive(false);
            InVentoryGroups.SkillGroupList.SetActive(false);
            InVentoryGroups.Plus.SetActive(true);
            InVentoryGroups.SkillButton.target.color = Color.gray;
            ResetBallTypeItem(INVEN_GROUP.SKILLITEMGROUP);
        }
        else
        {
            InVentoryGroups.Plus.SetActive(false);
            InVentoryGroups.SkillButton.target.color = Color.white;
            InVentoryGroups.SkillUseCountUI.SetActive(true);
        }
    }

    /// <summary>
    /// Runs the selection check. When the check refuses, for example when stock is empty or a
    /// direction is playing, the previously selected ball is marked pressed again. It also gets a
    /// one-shot 0.5 second pulse from scale 1 to 1.2 on its EtcSpr, replacing any tween already
    /// there.
    /// </summary>
    public void OnSelectBall(GameObject ballobject)
    {
        if (!SelectGroupItemCheck(ballobject, INVEN_GROUP.BALLITEMGROUP))    //일반볼로 바꾸기
        {
            UIToggle SelectBtn = (InVentoryGroups.InvenItemList.Find((data) => { return data.ItemIndex == SelectItem; })).Itembtn;
            if (SelectBtn == null)
                return;
            
            SelectBtn.startsActive = true;
            QuickButtonInfo qbtn = SelectBtn.transform.parent.gameObject.GetComponent<QuickButtonInfo>();

            if (qbtn == null)
                return;


            if (qbtn.EtcSpr == null)
                return;

            TweenScale tScale = qbtn.EtcSpr.gameObject.GetComponent<TweenScale>();

            if (tScale != null)
                Destroy(tScale);

            tScale = qbtn.EtcSpr.gameObject.AddComponent<TweenScale>();
            tScale.from = Vector3.one;
            tScale.to = new Vector3(1.2f, 1.2f, 1.2f);
            tScale.duration = 0.5f;
            tScale.ignoreTimeScale = false;
        }

    }

    /// <summary>
    /// True when the manager holds an entry for the type. Skill entries are always available. An
    /// entry with count -1 counts as available only at InvenItemList position 0, which
    /// InvenItemList(true) fills with IronBall on the first build.
    /// </summary>
    public bool FindInventoryData(INVEN_GROUP group, INVEN_ITEM_TYPE index, int invenindex)
    {
        InvenData data = null;
        Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(group, index, out data);

        if (data == null)
            return false;

        if (group == INVEN_GROUP.SKILLITEMGROUP)
            return true;

        if (data.itemcount == -1 && invenindex != 0)
            return false;

        return true;
    }

    /// <summary>
    /// Same as the overload above, without the position-0 exemption, so any non-skill entry with
    /// count -1 is reported unavailable.
    /// </summary>
    public bool FindInventoryData(INVEN_GROUP group, INVEN_ITEM_TYPE index)
    {
        InvenData data = null;
        
        Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(group, index, out data);

        if (data == null)
            return false;

        if (group == INVEN_GROUP.SKILLITEMGROUP)
            return true;

        if (data.itemcount == -1)
            return false;

        return true;
    }

    /// <summary>
    /// True only when an entry exists for the slot and that slot is SELECT_SLOT.
    /// </summary>
    public bool FindInventoryData(INVEN_GROUP type, INVEN_SLOT slot)
    {
        InvenData data = null;
        Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(type, slot, out data);

        if (data == null)
            return false;

        if (slot != INVEN_SLOT.SELECT_SLOT)
            return false;

        return true;
    }


    /// <summary>
    /// Runs the selection check for active items, then passes the close button to OnShowButton.
    /// </summary>
    public void OnSelectItem(GameObject itemobject)
    {
        SelectGroupItemCheck(itemobject, INVEN_GROUP.ACTIVEITEMGROUP);

        OnShowButton(InVentoryGroups.CloseButton);
    }

    /// <summary>
    /// Selection goes ahead only while the skill counter is non-zero; otherwise every skill toggle
    /// is released. The panel closes either way.
    /// </summary>
    public void OnSelectSkill(GameObject skill)
    {
        int skillcount = System.Convert.ToInt32(InVentoryGroups.SkillUseCount.text);
        if (skillcount != 0)
            SelectGroupItemCheck(skill, INVEN_GROUP.SKILLITEMGROUP);
        else
            ResetBallTypeItem(INVEN_GROUP.SKILLITEMGROUP);

        OnSkillButtonClose();
    }

    /// <summary>
    /// Central selection path for every group. It refuses when there is no inventory manager or a
    /// direction state is playing. It then refreshes counts and walks InvenItemList, stopping scale
    /// tweens on same-group buttons. The first record whose toggle is the pressed one is validated
    /// and applied, and true is returned. False means nothing was selected, stock was missing or
    /// the shop was opened.
    /// </summary>
    public bool SelectGroupItemCheck(GameObject obj, INVEN_GROUP type)
    {
        if (Singleton<GameManager>.Instance.GameInvenManager == null)
            return false;

        if (Singleton<GameManager>.Instance.CurGameSate == InGameState.DirectionState)
            return false;

        InVentoryGroup.InvenItem invenItem = null;
        UIToggle SelectBtn = obj.GetComponent<UIToggle>();
        UpdateInVenData();
        for (int i = 0; i < InVentoryGroups.InvenItemList.Count; ++i)
        {
            invenItem = InVentoryGroups.InvenItemList[i];
            // startsActive is cleared on every record, including other groups, before the group
            // filter below.
            invenItem.Itembtn.startsActive = false;
            UIToggle itembtn = invenItem.Itembtn;
            TweenScale tScale = null;


            if (invenItem.group != type)
                continue;


            QuickButtonInfo qbtn = itembtn.transform.parent.gameObject.GetComponent<QuickButtonInfo>();
            if (qbtn != null && qbtn.EtcSpr != null)
            {
                tScale = qbtn.EtcSpr.gameObject.GetComponent<TweenScale>();
                if (tScale != null)
                {
                    qbtn.EtcSpr.transform.localScale = Vector3.one;
                    Destroy(tScale);
                }
            }
            
            if (SelectBtn == itembtn)
            {
                // The loop index i is the record's position in InvenItemList, which
                // FindInventoryData needs for its position-0 exemption.
                if (!FindInventoryData(type, invenItem.ItemIndex, i))
                {
                    ResetBallTypeItem();
                    continue;
                }

                if (type != INVEN_GROUP.SKILLITEMGROUP)
                    SelectItem = invenItem.ItemIndex;

                InvenData data = null;
                Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(type, invenItem.ItemIndex, out data);

                if (data == null)
                    return false;


                if (invenItem.ItemIndex != INVEN_ITEM_TYPE.IronBall)
                {
                    // Skill items skip this stock check; their uses are limited by the skill
                    // counter instead. An empty ball or active item opens the shop and reverts to
                    // IronBall.
                    if (data.itemcount <= 0 && type != INVEN_GROUP.SKILLITEMGROUP)
                    {
                        if (OnShopOpenEventHandler != null)
                            OnShopOpenEventHandler((int)invenItem.ItemIndex);

                        ResetBallTypeItem();
                        return false;
                    }
                }


                if (type == INVEN_GROUP.ACTIVEITEMGROUP || type == INVEN_GROUP.SKILLITEMGROUP)
                {
                    // Pressing Blowing while it is already armed cancels it instead of using it
                    // again.
                    if (invenItem.ItemIndex == INVEN_ITEM_TYPE.BlowingItem && SelectSkill == INVEN_ITEM_TYPE.BlowingItem)
                    {
                        //취소
                        ResetBallTypeItem(INVEN_GROUP.SKILLITEMGROUP, INVEN_ITEM_TYPE.BlowingItem);
                        continue;
                    }

                    // Active item toggles are released at once because they are one-shot. A skill
                    // toggle that is pressed again stays on; otherwise it becomes the armed skill.
                    if(type != INVEN_GROUP.SKILLITEMGROUP)
                        invenItem.Itembtn.value = false;
                    else
                    {
                        if (SelectSkill == invenItem.ItemIndex)
                            invenItem.Itembtn.value = true;
                        else
                            SelectSkill = invenItem.ItemIndex;
                    }

                    // Fails only for Mulligan when there is no history to rewind, in which case
                    // the Mulligan toggle is released.
                    if (!ActiveItemHistory(invenItem.ItemIndex))
                    {
                        ResetBallTypeItem(INVEN_GROUP.SKILLITEMGROUP, INVEN_ITEM_TYPE.MulliganItem);
                        continue;
                    }

                    if (!ActiveItemTypeCheck(invenItem.ItemIndex))
                        continue;
                 
                    if (OnSelectActiveItemEventHandle != null)
                    {
                        OnSelectActiveItemEventHandle(invenItem.ItemIndex);
                    }
                    
                    // The listed types are not counted down here. Every other active or skill item
                    // consumes one unit of SelectItem through UpdateItemCount.
                    if (invenItem.ItemIndex != INVEN_ITEM_TYPE.ClockItem
                        && invenItem.ItemIndex != INVEN_ITEM_TYPE.BlowingItem
                        && invenItem.ItemIndex != INVEN_ITEM_TYPE.TrackingItem
                        && invenItem.ItemIndex != INVEN_ITEM_TYPE.LightningRodItem
                        && invenItem.ItemIndex != INVEN_ITEM_TYPE.UmbrellaItem
                        && invenItem.ItemIndex != INVEN_ITEM_TYPE.MulliganItem
                        && invenItem.ItemIndex != INVEN_ITEM_TYPE.WeatherItem
                        && invenItem.ItemIndex != INVEN_ITEM_TYPE.BrushItem)                    
                    {
                        UpdateItemCount(INVEN_GROUP.ACTIVEITEMGROUP, INVEN_ITEM_TYPE.IronBall, 0);
                    }

                    // After an active item is used, selection returns to IronBall.
                    if (type != INVEN_GROUP.SKILLITEMGROUP)
                        ResetBallTypeItem();
                }
                else if (type == INVEN_GROUP.BALLITEMGROUP)
                {
                    if(tScale != null)
                    {
                        tScale = qbtn.EtcSpr.gameObject.GetComponent<TweenScale>();
                        if (tScale != null)
                        {
                            qbtn.EtcSpr.transform.localScale = Vector3.one;
                            Destroy(tScale);
                        }
                    }
                    // A selected ball gets a continuous 0.3 second ping-pong pulse from scale 1 to
                    // 1.2 on its EtcSpr. OnSelectGroupItemCheck removes it when another button in
                    // the group is pressed.
                    tScale = qbtn.EtcSpr.gameObject.AddComponent<TweenScale>();
                    tScale.style = UITweener.Style.PingPong;
                    tScale.from = Vector3.one;
                    tScale.to = new Vector3(1.2f, 1.2f, 1.2f);
                    tScale.duration = 0.3f;
                    tScale.ignoreTimeScale = false;

                    if (OnSelectBallEventHandle != null)
                    {
                        OnSelectBallEventHandle(invenItem.ItemIndex);
                    }
                }
                // Stops at the first matching toggle, so later records are left untouched.
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Called after the history step; a false result would skip the select event and the count
    /// update for that item. The weather cases read the GameManager's current weather and fog
    /// state.
    /// </summary>
    public bool ActiveItemTypeCheck(INVEN_ITEM_TYPE type)
    {
        switch (type)
        {
            case INVEN_ITEM_TYPE.ClockItem:
                return true;
            case INVEN_ITEM_TYPE.BrushItem:
                if (Singleton<GameManager>.Instance.IsWeatherFog())
                    return true;                
                return true;
            case INVEN_ITEM_TYPE.LightningRodItem:
                if (Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherThunder)
                    return true;
                return true;
            case INVEN_ITEM_TYPE.UmbrellaItem:
                if (Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherRain || Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherSnow)
                    return true;
                return true;
            case INVEN_ITEM_TYPE.WeatherItem:
                if (Singleton<GameManager>.Instance.IsWeatherFog())
                    return true;
                if (Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherThunder)
                    return true;
                if (Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherRain || Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherSnow)
                    return true;                
                break;
            case INVEN_ITEM_TYPE.TrackingItem:
            default:
                return true;
        }

        return true;
    }

    /// <summary>
    /// Only Mulligan does any work; every other type returns true at once. Mulligan detaches the
    /// latest history snapshot and returns false when there is none. It then replays each kind of
    /// record it finds and finally releases the Mulligan skill toggle.
    /// </summary>
    public bool ActiveItemHistory(INVEN_ITEM_TYPE type)
    {
        switch (type)
        {
            case INVEN_ITEM_TYPE.MulliganItem:
                {
                    List<GameHistory.HistoryData> list = null;
                    GameHistory.GameMapPropertyHistroyData mapdata = null;
                    GameHistory.GameTriggerHistoryData triggerdata = null;
                    GameHistory.GameBallHistoryData balldata = null;
                    GameHistory.HistoryData playerdata = null;
                    GameHistory.GameItemHistoryData itemdata = null;
                    GameHistory.GameBlockPropertyHistoryData blockdata = null;
                    GameHistory.GameElectronicHistoryData electronicdata = null;
                    GameHistory.GameStoolTriggerHistoryData scriptdata = null;
                    if (Singleton<GameManager>.Instance.GameHistoryList.DetachHistoryData(out list))
                    {
                        // Find returns the first record of each type, or null; casting a null
                        // reference still yields null, so each later block is skipped when its
                        // record is absent.
                        mapdata = (GameHistory.GameMapPropertyHistroyData)list.Find((GameHistory.HistoryData data) => { return data.type == GameHistory.HistoryDataType.GameMapPropertyType; });
                        triggerdata = (GameHistory.GameTriggerHistoryData)list.Find((GameHistory.HistoryData data) => { return data.type == GameHistory.HistoryDataType.GameTriggerType; });
                        balldata = (GameHistory.GameBallHistoryData)list.Find((GameHistory.HistoryData data) => { return data.type == GameHistory.HistoryDataType.GameBallType; });
                        itemdata = (GameHistory.GameItemHistoryData)list.Find((GameHistory.HistoryData data) => { return data.type == GameHistory.HistoryDataType.GameItemType; });
                        blockdata = (GameHistory.GameBlockPropertyHistoryData)list.Find((GameHistory.HistoryData data) => { return data.type == GameHistory.HistoryDataType.GameBrokenType; });
                        electronicdata = (GameHistory.GameElectronicHistoryData)list.Find((GameHistory.HistoryData data) => { return data.type == GameHistory.HistoryDataType.GameElectroicType; });
                        scriptdata = (GameHistory.GameStoolTriggerHistoryData)list.Find((GameHistory.HistoryData data) => { return data.type == GameHistory.HistoryDataType.GameStoolTriggerType; });

                        playerdata = list.Find((GameHistory.HistoryData data) => { return data.type == GameHistory.HistoryDataType.GamePlayerType; });
                    }
                    else
                        return false;

                    // The penalty event is raised only if the undone shot had a penalty point, and
                    // both events depend on a ball record being present.
                    if (balldata != null)
                    {
                        if (balldata.penaltypoint && OnPenaltyEventHandle != null)
                            OnPenaltyEventHandle(-1);


                        if (OnPlayGroupPosEventHandler != null)
                            OnPlayGroupPosEventHandler(playerdata, balldata);
                    }


                    if (mapdata != null)
                    {
                        if(OnMulliganProEventHandle != null)
                        {
                            OnMulliganProEventHandle(mapdata);
                        }
                    }

                    if(electronicdata != null)
                    {
                        electronicdata.moveObject.ResetMoveObject();
                    }

                    // A block record with an empty DataList rewinds its own BlockObject. Otherwise
                    // only the objects inside DataList are rewound.
                    if(blockdata != null)
                    {
                        if (blockdata.DataList.Count == 0)
                        {
                            blockdata.BlockObject.RewindBrokenObject();
                        }
                        foreach (GameHistory.GameBlockPropertyHistoryData data in blockdata.DataList)
                        {
                            data.BlockObject.RewindBrokenObject();
                        }
                    }

                    if (scriptdata != null)
                    {
                        scriptdata.thisobject.ResetTrigger(scriptdata.TargetObject);
                    }

                    if (itemdata != null)
                    {

                        // The item records follow the same rule as the blocks, and each restored
                        // item also raises OnItemRewindEventHandler with its type and value.
                        if (itemdata.DataList.Count == 0)
                        {
                            itemdata.ItemObject.RewindHistoryItem();
                            if (OnItemRewindEventHandler != null)
                            {
                                OnItemRewindEventHandler(itemdata.ItemObject.itemtype, itemdata.ItemValue);
                            }
                        }

                        foreach (GameHistory.GameItemHistoryData data in itemdata.DataList)
                        {
                            data.ItemObject.RewindHistoryItem();
                            if (OnItemRewindEventHandler != null)
                            {
                                OnItemRewindEventHandler(data.ItemObject.itemtype, data.ItemValue);
                            }
                        }
                    }


                    if (triggerdata != null)
                    {
                        triggerdata.TriggerScript.RewindTriggerList(triggerdata);                     
                    }

                    // Releases the Mulligan toggle and clears SelectSkill once the rewind is done.
                    ResetBallTypeItem(INVEN_GROUP.SKILLITEMGROUP, INVEN_ITEM_TYPE.MulliganItem );

                }
                return true;
            default:
                break;
            
        }

        return true;
    }

    /// <summary>
    /// Refreshes the UI after a purchase. The count saved to Config is the one the inventory
    /// manager already holds for the type, and the bought item's button is un-greyed. It then
    /// releases every skill toggle, reverts the ball to IronBall and sends an analytics screen such
    /// as "BuyItemPowerBall".
    /// </summary>
    public void BuyItem(INVEN_ITEM_TYPE type, int Count, int Cost, SharedData.GAME_COSTTYPE costtype)
    {
        InvenData data = null;

        GameItemDesc desc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)type);
        // An unknown type leaves the inventory and UI untouched.
        if (desc == null)
            return;

        Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(desc.InvenGroupType, desc.ItemType, out data);

        if (data != null)
        {
            Singleton<GameManager>.Instance.Config.SetValue(desc.ItemType.ToString(), data.itemcount, true);

            InVentoryGroup.InvenItem invenItem = InVentoryGroups.InvenItemList.Find((temp) => { return temp.ItemIndex == type; });

            if(invenItem != null)
            {
                if (invenItem.DisSpr != null)
                    invenItem.DisSpr.gameObject.SetActive(false);
                invenItem.NormalSpr.color = Color.white;
            }
        }

        // Releases every skill toggle and clears SelectSkill before the ball is reset below.
        ResetBallTypeItem(INVEN_GROUP.SKILLITEMGROUP);

        //볼은 다시 원위치
        ResetBallTypeItem();

        GoogleServiceManager.GetInstance().GoogleAnalyticsScreen("BuyItem" + desc.ItemType);

    }

    #endregion









    public void ShowButton(bool show = true)
    {
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
