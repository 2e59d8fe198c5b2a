/*
 * Drives one pop-up box that switches among course-start item selection, course reward, item shop
 * and PVP content according to CurMessageBoxState. MessageBoxShow records the state, hides every
 * content panel, fills the one that matches and plays a scale-in tween. The OK and Cancel handlers
 * branch on that same state and raise events for outside listeners; on their normal path they then
 * hide the box and reset the state to eNormalState. The equipped quick items live in
 * GameManager.QuickItemList, which the selection methods edit and the slot buttons redraw from.
 * Reward and shop modes carry data from show time to OK time through fields on RewardUI and
 * ShopUIGroup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Callers open the box through MessageBoxShow and learn of the user's choices through the events
/// below rather than through return values.
/// </summary>
public class MessagBoxUI : MonoBehaviour
{
    /// <summary>
    /// Widget references assigned in the inspector. The normal and big windows each have their own
    /// OK, Cancel and Exit buttons, and Start wires both sets to the same handlers, so either
    /// layout reacts the same way.
    /// </summary>
    [System.Serializable]
    public class MessageBoxUIGraoup
    {
        public UILabel MessageBoxTitle;
        public UILabel BigMessageBoxTitle;

        /// <summary>
        /// QuickSlotShow shows this only when the selected stage is a no-item map.
        /// </summary>
        public UILabel QuestComment;
        public GameObject NormalWindowBG;
        public GameObject BigWindowBG;

		public UIImageButton OkButton;
		public UILabel OkButtonName;
		public UIImageButton CancelButton;
		public UILabel CancelName;

		public UIImageButton BigWndOkButton;
		public UILabel BigWndOkButtonName;
		public UIImageButton BigWndCancelButton;
		public UILabel BigWndCancelName;

		public UIImageButton JoinButton;
		public UILabel JoinName;

        public UnityEngine.GameObject QuickStateObj;
        public MessagBoxUI.QuickSlotUI QuickStateUI;

        public UnityEngine.GameObject RewardStateObj;
        public MessagBoxUI.RewardUI RewardStateUI;

        public UnityEngine.GameObject ShopStateObj;
        public MessagBoxUI.ShopUIGroup ShopStateUI;

		/// <summary>
		/// PVP mode has no data class. It only toggles this panel and relabels the shared OK,
		/// Cancel and Join buttons.
		/// </summary>
		public UnityEngine.GameObject PVPStateObj;

        /// <summary>
        /// Holds the reward text from RewardSlotShow. The reward branch of MessageBoxShow turns
        /// this label and its parent on, and the other mode branches turn both off.
        /// </summary>
        public UILabel MessageComment;

		public UIImageButton ExitButton;
		public UIImageButton BigWndExitButton;
    }

	/// <summary>
	/// Data for the quick-slot picker. It uses DragView, ScrollView, Collider and the saved
	/// original collider size and center from its base class. SelectCourse and SelectHole choose
	/// the stage whose no-item mode and recommended items shape the lists.
	/// </summary>
	[System.Serializable]
	public class QuickSlotUI : SharedData.DragViewData 
	{
		public UIGrid InvenGrid;
		public UIGrid QuickSlot;
        public int SelectCourse;
        public int SelectHole;

        /// <summary>
        /// InvenList holds one button per selectable inventory item and is built only once.
        /// QuickSlotList is built with one button per QuickItemList entry in the same order, so
        /// slot i is drawn from QuickItemList[i].
        /// </summary>
        public List<QuickButtonInfo> InvenList;
        public List<QuickButtonInfo> QuickSlotList;

        public UILabel QuickComment;
        public UnityEngine.GameObject NoItemPlane;
	}

	/// <summary>
	/// Data for the shop panel. ShopItemList is a fixed set of price-tier buttons from the
	/// inspector; the first tier sells one unit and later tiers sell in bulk. Etc1 and Etc2 hold
	/// the count and cost of the tier last chosen in OnSelectInfoButton until OnOkButton forwards
	/// them and sets both to zero.
	/// </summary>
	[System.Serializable]
	public class ShopUIGroup
	{
		public UIGrid ShopInfoGrid;
		public SharedData.INVEN_ITEM_TYPE type;
		public int Etc1;
		public int Etc2;
		public List<QuickButtonInfo> ShopItemList;
		public UISprite ICon;
		public UILabel ItemName;
		public UILabel ItemCount;
		public UILabel ItemDescription;

		public Color ShopBGColor;
	}

    /// <summary>
    /// Data for the reward panel. RewardSlotShow fills CourseDesc, CourseNumber and ReturnCondition
    /// and spawns icons into the four grids, keeping them in itemlist. OnOkButton reads the same
    /// fields to grant the reward, and OK, Cancel and a new reward show destroy the icons and empty
    /// the list.
    /// </summary>
    [System.Serializable]
    public class RewardUI
    {
        public UIGrid FirstSlot;
        public UIGrid SecoundSlot;
        public UIGrid ThirdSlot;
        public UIGrid FoursSlot;

        public UILabel Number1 = null;
        public UILabel Number2 = null;
        public UILabel Number3 = null;
        public UILabel Number4 = null;

        /// <summary>
        /// One sprite per reward grade. RewardSlotShow grays them all, and GetConditionGrid
        /// recolors the one matching the player's grade with RewardDefaultColor.
        /// </summary>
        public List<UISprite> RewardSprList = null;
        public Color RewardDefaultColor;

        public GameMapCourseDesc CourseDesc = null;
        public int CourseNumber = 0;
        public int ReturnCondition = 0;
        public List<QuickButtonInfo> itemlist = new List<QuickButtonInfo>();
    }

	/// <summary>
	/// Set here to eNormalState when the course picker opens and to eCourseState when a shop opens
	/// from the picker; this class does not read it.
	/// </summary>
	public SharedData.MessageBoxState PastMessageBoxState;
	public SharedData.MessageBoxState CurMessageBoxState;
 
    public UnityEngine.AudioClip BuyBtnSound;

	public MessageBoxUIGraoup BoxUIGroups; 
	/// <summary>
	/// Parameterless notifications: hole start on OK in course mode, cash tab when an unaffordable
	/// shop tier is picked, and course reset after a reward is granted.
	/// </summary>
	public delegate void OnNormalVoidEvent();
    public event OnNormalVoidEvent OnHoleStartEventHandler;
    public event OnNormalVoidEvent OnCashTabOpenEventHandler;
	public event OnNormalVoidEvent OnCourseResetEventHandler;

    /// <summary>
    /// Both carry a count and a cost. The buy event fires when an affordable tier is picked, and
    /// the result event fires on OK in shop mode with the values stored at pick time.
    /// </summary>
    public delegate void OnNormalTwoEvent(int Etc1, int Etc2);
    public event OnNormalTwoEvent OnItemBuyEventHandler;
	public event OnNormalTwoEvent OnItemBuyResultHandler;

	/// <summary>
	/// OnCancelButton raises these for the shop and course modes respectively.
	/// </summary>
	public event OnNormalVoidEvent OnShopCancelEventHandler;
    public event OnNormalVoidEvent OnQuickStateCancel;

    public delegate void OnNoramlBoolEvent(bool show);
    /// <summary>
    /// Raised with true near the start of MessageBoxShow, and with false when OK or Cancel closes
    /// the box.
    /// </summary>
    public event OnNoramlBoolEvent OnMessageBoxShow;

    protected UISprite MessageBoxSpr;

    public UIAtlas ShopAtlas;
    public UIAtlas EtcAtlas;
    /// <summary>
    /// Tinted to RewardUI.RewardDefaultColor on each show and then to ShopBGColor in shop mode, so
    /// a shop tint does not carry over into another mode.
    /// </summary>
    public UISprite MsgBoxBG;

	// Use this for initialization
	void Start () 
    {
        // Wires the buttons once. The normal and big-window OK buttons fire on click, and the
        // other buttons on release except the big-window cancel, which fires on click. Both Exit
        // buttons go to OnCancelButton, so closing with Exit behaves like cancelling. The shop
        // tier buttons are wired from ShopItemList as it stands at this point, so buttons added to
        // that list later get no handler.
        UIHelper.RegisterUIButtonHandler(BoxUIGroups.OkButton, gameObject, this.OnOkButton, UIButtonMessage.Trigger.OnClick);
        UIHelper.RegisterUIButtonHandler(BoxUIGroups.CancelButton, gameObject, this.OnCancelButton, UIButtonMessage.Trigger.OnRelease);
        UIHelper.RegisterUIButtonHandler(BoxUIGroups.ExitButton, gameObject, this.OnCancelButton, UIButtonMessage.Trigger.OnRelease);

		UIHelper.RegisterUIButtonHandler(BoxUIGroups.JoinButton, gameObject, this.OnJoinButton, UIButtonMessage.Trigger.OnRelease);

		UIHelper.RegisterUIButtonHandler(BoxUIGroups.BigWndExitButton, gameObject, this.OnCancelButton, UIButtonMessage.Trigger.OnRelease);

		UIHelper.RegisterUIButtonHandler(BoxUIGroups.BigWndOkButton, gameObject, this.OnOkButton, UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(BoxUIGroups.BigWndCancelButton, gameObject, this.OnCancelButton, UIButtonMessage.Trigger.OnClick);

        foreach (QuickButtonInfo ShopItem in BoxUIGroups.ShopStateUI.ShopItemList)
        {
            UIHelper.RegisterUIButtonHandler(ShopItem.Btn, gameObject, this.OnSelectInfoButton, UIButtonMessage.Trigger.OnRelease);
        }
    }

	/// <summary>
	/// Hides the banner, then acts on the current mode. Course mode raises the hole-start event,
	/// shop mode forwards the stored tier, reward mode grants the items and resets the course, and
	/// PVP mode asks for a random match. Afterwards it hides the box, resets the state and raises
	/// OnMessageBoxShow(false).
	/// </summary>
	public void OnOkButton(GameObject obj)
	{
		GoogleServiceManager.GetInstance().AdmobBannerHide();
		switch (CurMessageBoxState)
		{
		case SharedData.MessageBoxState.eCourseState:
		{
            if (OnHoleStartEventHandler!= null)
                OnHoleStartEventHandler();
			CurMessageBoxState = SharedData.MessageBoxState.eNormalState;
		}
			break;

		case SharedData.MessageBoxState.eShopState:

            if (OnItemBuyResultHandler != null)
                OnItemBuyResultHandler(BoxUIGroups.ShopStateUI.Etc1, BoxUIGroups.ShopStateUI.Etc2);

            // Because the stored tier is zeroed, a later OK in shop mode with no new pick forwards
            // 0 and 0.
            BoxUIGroups.ShopStateUI.Etc1 = 0;
            BoxUIGroups.ShopStateUI.Etc2 = 0;
			break;
        case SharedData.MessageBoxState.eRewardState:
            {
                SharedData.InvenData iData;
                GameMapCourseDesc.RewardData RewardData = null;

                int StarCondition = BoxUIGroups.RewardStateUI.ReturnCondition;
                // ReturnCondition is used as an index into RewardConditionList. It must come from
                // a prior RewardSlotShow on the same CourseDesc, or this lookup can go out of
                // range.
                int Condition = BoxUIGroups.RewardStateUI.CourseDesc.RewardConditionList[StarCondition];
                // Picks the reward whose Condition equals the value at the player's grade index.
                // With ReturnCondition 1 and a condition list {a, b, c}, the reward with Condition
                // b is granted.
                RewardData = BoxUIGroups.RewardStateUI.CourseDesc.RewardDataList.Find(item => item.Condition == Condition);

                // When nothing matches, the method returns here, so the box stays open and the
                // state keeps its current value.
                if (RewardData == null)
                    return;

                foreach(GameMapCourseDesc.RewardItemData ItemData in RewardData.RewardItemList)
                {
                    if (ItemData.Itemtype == SharedData.INVEN_ITEM_TYPE.PointItem)
                    {
						// Point rewards go to gold. The old balance is kept in PastPoint first,
						// then the new sum is written to Config under GameMoney. With Gold 500 and
						// ItemCount 100, PastPoint becomes 500 and Gold becomes 600.
						Singleton<GameManager>.Instance.PastPoint = Singleton<GameManager>.Instance.UserPlayerData.Gold;
                        Singleton<GameManager>.Instance.UserPlayerData.Gold = Singleton<GameManager>.Instance.UserPlayerData.Gold + ItemData.ItemCount;
                        Singleton<GameManager>.Instance.Config.SetValue("GameMoney", Singleton<GameManager>.Instance.UserPlayerData.Gold);
                    }
                    else if (ItemData.Itemtype == SharedData.INVEN_ITEM_TYPE.TeeItem)
                    {
                        Singleton<GameManager>.Instance.AddTeeCount(ItemData.ItemCount);
                    }
					else
					{
						
						// Any other type is treated as an inventory item. Its description gives
						// the group and type, the stock count is raised, and the new count is
						// written to Config under the item type's name.
						GameItemDesc ItemDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)ItemData.Itemtype);
                        Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(ItemDesc.InvenGroupType, ItemDesc.ItemType, out iData);
						iData.itemcount += ItemData.ItemCount;
                        Singleton<GameManager>.Instance.Config.SetValue(ItemDesc.ItemType.ToString(), iData.itemcount);
                    }
                }

                // Clears the player's stage progress for this course in the current game mode,
                // using the course number that RewardSlotShow stored.
                Singleton<GameManager>.Instance.GamePlayerManager.ResetStageList(Singleton<GameManager>.Instance.GamePlayerChar.UserID,
                    Singleton<GameManager>.Instance.CurGameMode.ToString(), BoxUIGroups.RewardStateUI.CourseNumber);

                // Destroying the icons here keeps the next reward display from stacking new icons
                // on old ones.
                foreach (QuickButtonInfo Temp in BoxUIGroups.RewardStateUI.itemlist)
                {
                    Destroy(Temp.gameObject);
                }
                BoxUIGroups.RewardStateUI.itemlist.Clear();

				if (OnCourseResetEventHandler != null)
				OnCourseResetEventHandler();
            }
            break;
		case SharedData.MessageBoxState.ePVPState:
		{
			GoogleServiceManager.GetInstance().RandomMatch();
		}
		break;
		}

		// The box is hidden and the state reset only after the switch, so the branches above still
		// see the mode that was open.
		gameObject.SetActive(false);

		CurMessageBoxState = SharedData.MessageBoxState.eNormalState;

        if (OnMessageBoxShow != null)
            OnMessageBoxShow(false);
	}

	/// <summary>
	/// Hides the banner and the box and raises OnMessageBoxShow(false) before any mode cleanup. It
	/// then closes the panel for the current mode and raises that mode's cancel event. Both Exit
	/// buttons and the big-window cancel also arrive here; only PVP mode looks at which object was
	/// pressed.
	/// </summary>
	public void OnCancelButton(GameObject obj)
	{
		GoogleServiceManager.GetInstance().AdmobBannerHide();
		gameObject.SetActive(false);

        if (OnMessageBoxShow != null)
            OnMessageBoxShow(false);

		switch(CurMessageBoxState)
		{
		case SharedData.MessageBoxState.eCourseState:
			BoxUIGroups.QuickStateObj.SetActive(false);
            if (OnQuickStateCancel != null)
                OnQuickStateCancel();

			break;
        case SharedData.MessageBoxState.eRewardState:
            {
                BoxUIGroups.RewardStateObj.SetActive(false);
                foreach (QuickButtonInfo QuickButton in BoxUIGroups.RewardStateUI.itemlist)
                {
                    Destroy(QuickButton.gameObject);
                }
                BoxUIGroups.RewardStateUI.itemlist.Clear();
                break;
            }
		case SharedData.MessageBoxState.eShopState:
			BoxUIGroups.ShopStateObj.SetActive(false);
            if (OnShopCancelEventHandler != null)
                OnShopCancelEventHandler();
			break;
		case SharedData.MessageBoxState.ePVPState:
		

			// In PVP mode the normal Cancel button carries the room-creation label, so only that
			// exact button creates a room. The Exit buttons and the big-window cancel just close
			// the box.
			if (obj.gameObject == BoxUIGroups.CancelButton.gameObject)
			{	
								GoogleServiceManager.GetInstance().NetGameCreateRoom();
			}

			break;
		}
	
		// The reset comes last so the switch above can read the mode that is being closed.
		CurMessageBoxState = SharedData.MessageBoxState.eNormalState;
	}

	public void OnJoinButton(GameObject obj)
	{
		// Join acts only in PVP mode; in any other mode the press is ignored.
		if (CurMessageBoxState == SharedData.MessageBoxState.ePVPState)
		{
			GoogleServiceManager.GetInstance().NetGameJoin();
		}
	}

	// Update is called once per frame
	void Update () 
    {
	
	}

	/// <summary>
	/// Called with no argument, it hides the big-window background.
	/// </summary>
	public void ShowBigWindowShow(bool show = false)
	{
		BoxUIGroups.BigWindowBG.SetActive(show);
	}

	public void MessageBoxTitle(string title)
	{
		UIHelper.SetLabelText(BoxUIGroups.MessageBoxTitle, title);
	}

    /// <summary>
    /// Etc1 and Etc2 mean different things in each mode: course and hole for the course picker
    /// (both become 1 when Etc1 is -1), the course id for rewards, the item index for the shop, and
    /// nothing for PVP. The box is activated and the tween restarted whether or not show is true.
    /// show only decides whether the normal background and the mode content are filled.
    /// </summary>
    public void MessageBoxShow(SharedData.MessageBoxState state, bool show = false, int Etc1 = -1, int Etc2 = -1)
    {
		GoogleServiceManager.GetInstance().AdmobBannerShow();
		BoxUIGroups.NormalWindowBG.SetActive(show);
        // Every content panel is turned off first, so only the one chosen below ends up visible.
        if (BoxUIGroups.QuickStateObj.activeSelf == true)
            BoxUIGroups.QuickStateObj.SetActive(false);

        if (BoxUIGroups.RewardStateObj.activeSelf == true)
            BoxUIGroups.RewardStateObj.SetActive(false);

        if (BoxUIGroups.ShopStateObj.activeSelf == true)
            BoxUIGroups.ShopStateObj.SetActive(false);

		if (BoxUIGroups.PVPStateObj.activeSelf == true)
			BoxUIGroups.PVPStateObj.SetActive(false);

		// The state is set before the switch and before the show event, so handlers and later
		// button presses see the new mode.
		CurMessageBoxState = state;

        BoxUIGroups.MessageBoxTitle.gameObject.SetActive(true);

        if (MsgBoxBG != null)
            MsgBoxBG.color = BoxUIGroups.RewardStateUI.RewardDefaultColor;

        if (OnMessageBoxShow != null)
            OnMessageBoxShow(true);

	    switch(state)
	    {
	        case SharedData.MessageBoxState.eCourseState:
				if (show)
				{
					BoxUIGroups.MessageComment.transform.parent.gameObject.SetActive(false);
					BoxUIGroups.MessageComment.gameObject.SetActive(false);

                    BoxUIGroups.QuickStateObj.SetActive(true);
                    //StartUI의 UI소멸 중복 방지
                    PastMessageBoxState = SharedData.MessageBoxState.eNormalState; 
                    string QuickComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ItemSelection_Description");
                    string QuickTitle = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ItemSelection");

                    GameMapDesc mapDesc = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(Etc1, Etc2);

                    if (mapDesc != null)
                    {
                        if(mapDesc.MapMode == SharedData.MAP_MODE.MAP_NORMAL_MODE)
                        {
                            // Appends the equipped count out of three. With two non-empty entries
                            // in QuickItemList, the label ends in (2/3).
                            QuickComment = QuickComment + "[ff0000]" + "(" + GetQuickListItemCount() +  "/3)";
                        }
                        else if (mapDesc.MapMode == SharedData.MAP_MODE.MAP_NOITEM_MODE)
                        {
                            // On a no-item map the selection hint is replaced entirely, because
                            // QuickSlotShow empties every quick slot there.
                            QuickComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_NOITEM_COMMENT");
                        }
                    }

                    UIHelper.SetLabelText(BoxUIGroups.QuickStateUI.QuickComment, QuickComment);
                    //안 넘어 올수도 있으니 디폴드 값 설정
                    if (Etc1 == -1)
					{
						Etc1 = 1;
						Etc2 = 1;
					}

					// The picker lists read these values, so they must be set before QuickSlotShow
					// runs.
					BoxUIGroups.QuickStateUI.SelectCourse = Etc1;
					BoxUIGroups.QuickStateUI.SelectHole = Etc2;


					QuickSlotShow();
					string GameStart = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GameStart");
					UIHelper.SetLabelText(BoxUIGroups.OkButtonName, GameStart);

					string Cancel = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Cancel");
					UIHelper.SetLabelText(BoxUIGroups.CancelName, Cancel);

					BoxUIGroups.OkButton.gameObject.SetActive(true);
					BoxUIGroups.CancelButton.gameObject.SetActive(true);

				}
	            break;
            case SharedData.MessageBoxState.eRewardState:
                if (show)
                {
                    BoxUIGroups.MessageComment.transform.parent.gameObject.SetActive(true);
                    BoxUIGroups.MessageComment.gameObject.SetActive(true);

                    BoxUIGroups.RewardStateObj.SetActive(true);
                    // Old reward icons are destroyed before RewardSlotShow spawns new ones, so
                    // repeated shows do not stack icons.
                    foreach (QuickButtonInfo QuickButton in BoxUIGroups.RewardStateUI.itemlist)
                    {
                        Destroy(QuickButton.gameObject);
                    }
                    BoxUIGroups.RewardStateUI.itemlist.Clear();
                    RewardSlotShow(Etc1);
                    string RewardLabel = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Reward");
                    UIHelper.SetLabelText(BoxUIGroups.OkButtonName, RewardLabel);

                    string Cancel = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Cancel");
                    UIHelper.SetLabelText(BoxUIGroups.CancelName, Cancel);

                    string Title = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("CourseReward");
                    UIHelper.SetLabelText(BoxUIGroups.MessageBoxTitle, Title);

                    BoxUIGroups.OkButton.gameObject.SetActive(true);
                    BoxUIGroups.CancelButton.gameObject.SetActive(true);
                }
                break;
            case SharedData.MessageBoxState.eShopState:
                if (show)
                {
                    //배경화면 색깔 변경
                    MsgBoxBG.color = BoxUIGroups.ShopStateUI.ShopBGColor;

                    BoxUIGroups.MessageComment.transform.parent.gameObject.SetActive(false);
                    BoxUIGroups.MessageComment.gameObject.SetActive(false);

                    BoxUIGroups.ShopStateObj.SetActive(true);
					ShopStateItemList(Etc1);
                    string Title = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ItemBuy");
                    UIHelper.SetLabelText(BoxUIGroups.MessageBoxTitle, Title);
                    // Shop purchases go through the tier buttons, so the shared OK and Cancel
                    // buttons are hidden; the shop closes through an Exit button.
                    BoxUIGroups.OkButton.gameObject.SetActive(false);
                    BoxUIGroups.CancelButton.gameObject.SetActive(false);
                }
                break;

			case SharedData.MessageBoxState.ePVPState:
				if (show)
				{
					
					BoxUIGroups.MessageComment.transform.parent.gameObject.SetActive(false);
					BoxUIGroups.MessageComment.gameObject.SetActive(false);
					
					BoxUIGroups.PVPStateObj.SetActive(true);
					
					// PVP labels are literal strings. They are not looked up in
					// GameLocalTextManager like the labels in the other modes.
					string Title = "PVPMode";
					UIHelper.SetLabelText(BoxUIGroups.MessageBoxTitle, Title);


					string Ok = "QuickPlay";
					UIHelper.SetLabelText(BoxUIGroups.OkButtonName, Ok);
					
					string Cancel = "CreatRoom";
					UIHelper.SetLabelText(BoxUIGroups.CancelName, Cancel);

					string Join = "Join";
					UIHelper.SetLabelText(BoxUIGroups.JoinName, Join);


					BoxUIGroups.OkButton.gameObject.SetActive(true);
					BoxUIGroups.CancelButton.gameObject.SetActive(true);
				}
				break;
	    }

        gameObject.SetActive(true);

		// The old TweenScale is destroyed and a new one added, so each show replays the scale from
		// zero to one over 0.3 seconds instead of resuming a finished tween.
		TweenScale ts = gameObject.GetComponent<TweenScale>();
		
		if ( ts != null ){
			Destroy(ts);
		}
		
		ts = gameObject.AddComponent<TweenScale>();
		ts.from = Vector3.zero;
		ts.to = Vector3.one;
		ts.duration = 0.3f;
    }

    public void ChangeAtlas(SharedData.MessageBoxState state)
    {
    }

	/// <summary>
	/// Counts the non-empty entries of the shared quick item list; an empty list gives 0.
	/// </summary>
	public int GetQuickListItemCount()
	{
		int Count = 0;

		for (int k = 0; k < Singleton<GameManager>.Instance.QuickItemList.Count; k++)
		{
			if (Singleton<GameManager>.Instance.QuickItemList[k] != SharedData.INVEN_ITEM_TYPE.NoneItem)
				Count++;
		}

		return Count;
	}

    /// <summary>
    /// Fills the reward panel for one course. It returns without touching the panel if the player
    /// has no data for the course or the course has no description. The grade comes from the
    /// player's score as a percentage of MaxScore. Each grade's reward items are spawned into the
    /// grid that GetConditionGrid picks for it.
    /// </summary>
    public void RewardSlotShow(int courseid)
    {
        SharedData.PlayerData.CourseData data = null;
        data = Singleton<GameManager>.Instance.GamePlayerManager.GetCourseData(
            Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), courseid);

        if (data == null)
            return;

        BoxUIGroups.RewardStateUI.CourseDesc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(courseid);

        if (BoxUIGroups.RewardStateUI.CourseDesc == null)
            return;

        // The float cast makes this a fractional division. With CurPoint 450 and MaxScore 600,
        // score is 0.75 and GetGradeFromPercent receives 75.
        float score = (float)data.CurPoint / BoxUIGroups.RewardStateUI.CourseDesc.MaxScore;
        BoxUIGroups.RewardStateUI.ReturnCondition = BoxUIGroups.RewardStateUI.CourseDesc.GetGradeFromPercent(score * 100);


        string commentstr = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Course_Reward_Description");
        // The placeholder gets the condition count minus the grade: with 4 conditions and grade 1
        // it receives 3.
        commentstr = string.Format(commentstr, BoxUIGroups.RewardStateUI.CourseDesc.RewardConditionList.Count - BoxUIGroups.RewardStateUI.ReturnCondition);

        GameObject RewardItemResource = Resources.Load("Prefab/UI/UIComponent/RewardItem") as GameObject;

        // All grade sprites start gray, and GetConditionGrid restores the color of the player's
        // grade only.
        foreach (UISprite t_Sprite in BoxUIGroups.RewardStateUI.RewardSprList)
        {
            t_Sprite.color = Color.gray;
        }

        // A condition with no matching reward data is skipped, so its grid is neither cleared nor
        // labelled.
        for (int i = 0; i < BoxUIGroups.RewardStateUI.CourseDesc.RewardConditionList.Count; i++)
        {
            GameMapCourseDesc.RewardData RewardData = null;
            int Condition = BoxUIGroups.RewardStateUI.CourseDesc.RewardConditionList[i];
            RewardData = BoxUIGroups.RewardStateUI.CourseDesc.RewardDataList.Find(item => item.Condition == Condition);

            if (RewardData == null)
                continue;


            UIGrid TargetGrid = GetConditionGrid(i, BoxUIGroups.RewardStateUI.CourseDesc.RewardConditionList.Count);
            // DetachChildren only unparents the old icons. Destroying them is left to the itemlist
            // cleanup that runs before this method.
            TargetGrid.transform.DetachChildren();

            foreach (GameMapCourseDesc.RewardItemData ItemData in RewardData.RewardItemList)
            {
                if (TargetGrid == null)
                {
                    continue;
                }
                CreateItemData(RewardItemResource, (int)ItemData.Itemtype, ItemData.ItemCount,
                    TargetGrid.transform, BoxUIGroups.RewardStateUI.itemlist);
            }

            TargetGrid.Reposition();
        }


        // Stored for OnOkButton, which resets this course's stage list when the reward is claimed.
        BoxUIGroups.RewardStateUI.CourseNumber = courseid;

        UIHelper.SetLabelText(BoxUIGroups.MessageComment, commentstr);
    }

    /// <summary>
    /// Maps a condition index to a grid and sets that grid's number label. With more than two
    /// conditions, indices 0 to 3 go to the fourth, third, second and first slot, in that reverse
    /// order. With two or fewer, indices 0 and 1 use the middle slots, third and second, with their
    /// labels. Any other index returns null. It also highlights the player's grade sprite, counted
    /// from the end: with maxcount 4 and condition 1, that is sprite 2.
    /// </summary>
    public UIGrid GetConditionGrid(int condition, int maxcount)
    {
        //player
        if (BoxUIGroups.RewardStateUI.ReturnCondition == condition)
            BoxUIGroups.RewardStateUI.RewardSprList[maxcount - 1 - condition].color = BoxUIGroups.RewardStateUI.RewardDefaultColor;

        if(maxcount > 2)
        { 
            if (condition == 0)
            {
                //1
                UIHelper.SetLabelText(BoxUIGroups.RewardStateUI.Number1, "1");
                return BoxUIGroups.RewardStateUI.FoursSlot;
            }
            else if (condition == 1)
            {
                //2
                UIHelper.SetLabelText(BoxUIGroups.RewardStateUI.Number2, "2");
                return BoxUIGroups.RewardStateUI.ThirdSlot;
            }
            else if (condition == 2)
            {
                //3
                UIHelper.SetLabelText(BoxUIGroups.RewardStateUI.Number3, "3");
                return BoxUIGroups.RewardStateUI.SecoundSlot;
            }
            else if (condition == 3)
            {
                //4
                UIHelper.SetLabelText(BoxUIGroups.RewardStateUI.Number4, "4");
                return BoxUIGroups.RewardStateUI.FirstSlot;
            }
        }
        else
        {
            if (condition == 0)
            {
                //1
                UIHelper.SetLabelText(BoxUIGroups.RewardStateUI.Number2, "1");
                return BoxUIGroups.RewardStateUI.ThirdSlot;
            }
            else if (condition == 1)
            {
                //2
                UIHelper.SetLabelText(BoxUIGroups.RewardStateUI.Number3, "2");
                return BoxUIGroups.RewardStateUI.SecoundSlot;
            }
        }

        return null;
    }

    /// <summary>
    /// Spawns one reward icon under parent and adds it to list when a list is given. Skill-group
    /// items are skipped entirely, with no icon and no list entry. Unknown items get the NoIcon
    /// sprite and no count label. Known items get a shared Point, Gold or Tee sprite when their
    /// icon name contains that word, checked in that order, and otherwise their own icon. Their
    /// label reads like x3 for a count of 3.
    /// </summary>
    public void CreateItemData(GameObject resource, int slot, int count, Transform parent, List<QuickButtonInfo> list)
    {
        GameItemDesc ItemDesc = null;
        ItemDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(slot);

        if ((ItemDesc != null) && (ItemDesc.InvenGroupType == SharedData.INVEN_GROUP.SKILLITEMGROUP))
            return;

        GameObject ItemObj = Instantiate(resource,
            new Vector3(0, 0, 0),
            Quaternion.identity);

        // Setting the parent after Instantiate and then resetting the local scale to one keeps the
        // icon at its prefab size under the grid.
        ItemObj.transform.parent = parent;
        ItemObj.transform.localScale = new Vector3(1f, 1f, 1f);

        QuickButtonInfo ItemInfo = ItemObj.GetComponent<QuickButtonInfo>();

        // The button stays disabled while its sprites are swapped and is enabled again afterwards.
        ItemInfo.Btn.enabled = false;

        string SpriteName = "NoIcon";

        ItemInfo.BtnIndex = slot;

        if (ItemDesc != null)
        {
            if (ItemDesc.IConName.Contains("POINT"))
                SpriteName = "Point";
            else if (ItemDesc.IConName.Contains("GOLD"))
                SpriteName = "Gold";
            else if (ItemDesc.IConName.Contains("TEE"))
                SpriteName = "Tee";
            else
                SpriteName = ItemDesc.IConName;
        }

        ItemInfo.Btn.pressedSprite = SpriteName;
        ItemInfo.Btn.disabledSprite = SpriteName;
        ItemInfo.Btn.hoverSprite = SpriteName;
        ItemInfo.Btn.normalSprite = SpriteName;

        if (ItemDesc != null)
        {
            ItemInfo.Etc1.gameObject.SetActive(false);
        	UIHelper.SetLabelText(ItemInfo.Label, "x" + count);
        }
        ItemInfo.Btn.enabled = true;

        if (list != null)
            list.Add(ItemInfo);
    }

    /// <summary>
    /// Prepares the quick-slot picker for the current SelectCourse and SelectHole. It saves the
    /// drag collider's size and center for OnInvenDragFinish to restore, then applies the stage's
    /// no-item mode. It builds the inventory and quick-slot buttons only on the first call; later
    /// calls only refresh them. If the stage has no description, it returns before any of the list
    /// work.
    /// </summary>
    public void QuickSlotShow()
    {
        // The drag view gets a BoxCollider if it lacks one, and that collider stays disabled until
        // OnInvenDragFinish turns it back on.
        BoxCollider CachedCollider = BoxUIGroups.QuickStateUI.DragView.GetComponent<BoxCollider>();
        if (CachedCollider == null)
        {
            CachedCollider = BoxUIGroups.QuickStateUI.DragView.gameObject.AddComponent<BoxCollider>();
        }
        CachedCollider.enabled = false;

        //Dragview의 점유율을 체크하기위해서
        BoxUIGroups.QuickStateUI.ColliderOrgSize = BoxUIGroups.QuickStateUI.Collider.size;
        BoxUIGroups.QuickStateUI.ColliderOrgCenter = BoxUIGroups.QuickStateUI.Collider.center;

        GameMapDesc gamemap = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(BoxUIGroups.QuickStateUI.SelectCourse, BoxUIGroups.QuickStateUI.SelectHole);

        if (gamemap == null)
            return;

        if(gamemap.MapMode == SharedData.MAP_MODE.MAP_NOITEM_MODE)
        {
            BoxUIGroups.QuickStateUI.NoItemPlane.SetActive(true);
            // On a no-item map, every entry of the shared GameManager.QuickItemList becomes
            // NoneItem, so the emptied selection persists after this box closes.
            for (int i = 0; i < Singleton<GameManager>.Instance.QuickItemList.Count; i++)
            {
                Singleton<GameManager>.Instance.QuickItemList[i] = SharedData.INVEN_ITEM_TYPE.NoneItem;
            }
            BoxUIGroups.QuestComment.gameObject.SetActive(true);
        }
        else
        {
            BoxUIGroups.QuickStateUI.NoItemPlane.SetActive(false);
            BoxUIGroups.QuestComment.gameObject.SetActive(false);
        }

		// A non-empty InvenList means the buttons and drag handlers already exist. Returning here
		// keeps the drag events from being subscribed twice.
		if (BoxUIGroups.QuickStateUI.InvenList.Count != 0)
		{
			QuickItemRefresh();
			return;
		}

        GameInvenSlotDesc ItemSlotDesc = Singleton<GameManager>.Instance.GameInvenSlotManager.GetItemDesc(1);

        GameObject QuickItemResource = Resources.Load("Prefab/UI/UIComponent/QucikItem") as GameObject;

		// The quick slots are built before the inventory buttons, and both must exist before
		// QuickItemRefresh runs, because it indexes QuickSlotList and searches InvenList.
		CreateQuickList(QuickItemResource, Singleton<GameManager>.Instance.QuickItemList);
        CreateInvenList(QuickItemResource, ItemSlotDesc.ItemList);

		QuickItemRefresh();

		BoxUIGroups.QuickStateUI.QuickSlot.Reposition();
		BoxUIGroups.QuickStateUI.InvenGrid.Reposition();

		BoxUIGroups.QuickStateUI.ScrollView.onDragStart += this.OnInvenDragStart;
		BoxUIGroups.QuickStateUI.ScrollView.onDragFinished += this.OnInvenDragFinish;
    }

    /// <summary>
    /// Builds one inventory button per item type in list, leaving out NoneItem and BlowingItem. A
    /// button is marked recommended when the selected stage's RecommendItem contains its type. Old
    /// children are detached from the grid first.
    /// </summary>
    private void CreateInvenList(GameObject obj, List<SharedData.INVEN_ITEM_TYPE> list)
    {
        BoxUIGroups.QuickStateUI.InvenGrid.transform.DetachChildren();
        GameMapDesc gamemap = null;
        gamemap = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(BoxUIGroups.QuickStateUI.SelectCourse, 
            BoxUIGroups.QuickStateUI.SelectHole);

        foreach (SharedData.INVEN_ITEM_TYPE slot in list)
        {
            if (slot == SharedData.INVEN_ITEM_TYPE.NoneItem || slot == SharedData.INVEN_ITEM_TYPE.BlowingItem)
                continue;

            bool recommended = false;
            if (gamemap != null)
            {
                recommended = gamemap.RecommendItem.Contains(slot);
            }

            CreateItemData(obj, (int)slot, this.OnSelectItem, BoxUIGroups.QuickStateUI.InvenGrid.transform, BoxUIGroups.QuickStateUI.InvenList, recommended);
        }
    }

	private void CreateQuickList(GameObject obj, List<SharedData.INVEN_ITEM_TYPE> list)
	{
		BoxUIGroups.QuickStateUI.QuickSlot.transform.DetachChildren();
		// One slot per quick item, empty ones too: QuickSlotReset and QuickSlotItem index by position.
		foreach (SharedData.INVEN_ITEM_TYPE slot in list)
		{
			CreateItemData(obj, (int)slot, this.OnQuickItem, BoxUIGroups.QuickStateUI.QuickSlot.transform, BoxUIGroups.QuickStateUI.QuickSlotList);
		}
	}

    /// <summary>
    /// Spawns one selectable item button under parent and wires OnEvent to its release. Skill-group
    /// items get no button. The icon is the item's own icon name, or empty when the item is
    /// unknown, and the Etc1 label shows the localized item name. The button and its highlight
    /// start off; QuickItemRefresh or InvenSlotReset turns them on later.
    /// </summary>
    public void CreateItemData(GameObject resource, int slot, UiButtonHandlerWithSender OnEvent, Transform parent, List<QuickButtonInfo> list, bool hint = false)
    {
        GameItemDesc ItemDesc = null;
        ItemDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(slot);

        if ((ItemDesc != null) && (ItemDesc.InvenGroupType == SharedData.INVEN_GROUP.SKILLITEMGROUP))
            return;

        GameObject ItemObj = Instantiate(resource,
            new Vector3(0, 0, 0),
            Quaternion.identity);

        ItemObj.transform.parent = parent;
        ItemObj.transform.localScale = new Vector3(1f, 1f, 1f);

        QuickButtonInfo ItemInfo = ItemObj.GetComponent<QuickButtonInfo>();

        string SpriteName = string.Empty;

        ItemInfo.BtnIndex = slot;

        if (ItemDesc != null)
        {
            SpriteName = ItemDesc.IConName;
        }


        ItemInfo.DisSpr.spriteName = SpriteName;

        if (ItemDesc != null)
        {
            string name = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(ItemDesc.ItemName);
            UIHelper.SetLabelText(ItemInfo.Etc1, name);
        }
            
        // hint turns on the recommendation marker; InvenSlotReset recomputes that marker from the
        // stage on each refresh.
        if (hint)
            ItemInfo.EtcSpr.gameObject.SetActive(true);

        ItemInfo.Btn.enabled = false;
        // light->HighLight
        ItemInfo.BgSpr.gameObject.SetActive(false);

        if (list != null)
            list.Add(ItemInfo);

        UIHelper.RegisterUIButtonHandler(ItemInfo.Btn, gameObject, OnEvent, UIButtonMessage.Trigger.OnRelease);
    }

    /// <summary>
    /// Toggles an inventory item in and out of the quick slots. A release that ends a scroll drag
    /// is ignored. EtcBool marks an item that is already equipped, and then every slot holding it
    /// is emptied. Otherwise an item with zero stock opens the shop for that item, and a stocked
    /// item goes into the first empty slot; when all slots are full, nothing changes. With
    /// QuickItemList {A, None, None}, picking B gives {A, B, None}.
    /// </summary>
    public void OnSelectItem(GameObject obj)
    {

        if (BoxUIGroups.QuickStateUI.ScrollView.mDragStarted == true)
            return;

        // The click arrives from the button's child object, so the QuickButtonInfo is read from
        // its parent.
        QuickButtonInfo ButtonInfo = obj.transform.parent.gameObject.GetComponent<QuickButtonInfo>();
        if (ButtonInfo == null)
            return;

        if (ButtonInfo.EtcBool)
        {

        	for (int iCnt = 0; iCnt < Singleton<GameManager>.Instance.QuickItemList.Count; iCnt++)
        	{
        		if (Singleton<GameManager>.Instance.QuickItemList[iCnt] == (SharedData.INVEN_ITEM_TYPE)ButtonInfo.BtnIndex)
        		{
        			Singleton<GameManager>.Instance.QuickItemList[iCnt] = SharedData.INVEN_ITEM_TYPE.NoneItem;
        			QuickItemClear((SharedData.INVEN_ITEM_TYPE)ButtonInfo.BtnIndex);
        		}
        	}
        }
        else
        {
            GameItemDesc ItemDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(ButtonInfo.BtnIndex);
            SharedData.InvenData iData;
            Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(ItemDesc.InvenGroupType, ItemDesc.ItemType, out iData);

            if(iData.itemcount == 0)
            {
                // The drag state is restored first, because the shop replaces the picker without
                // any drag-finish event.
                OnInvenDragFinish();
                MessageBoxShow(SharedData.MessageBoxState.eShopState, true, ButtonInfo.BtnIndex);
                PastMessageBoxState = SharedData.MessageBoxState.eCourseState;
                return;
            }

        	for (int iCnt = 0; iCnt < Singleton<GameManager>.Instance.QuickItemList.Count; iCnt++)
        	{
                if (Singleton<GameManager>.Instance.QuickItemList[iCnt] == SharedData.INVEN_ITEM_TYPE.NoneItem)
        		{
        			Singleton<GameManager>.Instance.QuickItemList[iCnt] = (SharedData.INVEN_ITEM_TYPE)ButtonInfo.BtnIndex;
        			QuickItemEquip((SharedData.INVEN_ITEM_TYPE)ButtonInfo.BtnIndex);
        			break;
        		} 
        	} 
        }
    }

    /// <summary>
    /// Empties the quick slot that holds type, unhighlights that item's inventory button, then
    /// refreshes the count label. Callers set the QuickItemList entry to NoneItem first, so the
    /// count already reflects the removal. If either button is not found, it returns before
    /// updating the label.
    /// </summary>
    public void QuickItemClear(SharedData.INVEN_ITEM_TYPE type)
    {
        QuickButtonInfo ButtonInfo = null;

        ButtonInfo = BoxUIGroups.QuickStateUI.QuickSlotList.Find(data => data.BtnIndex == (int)type);

        if (ButtonInfo == null)
            return;

        ButtonInfo.Btn.enabled = false;
        string SpriteName = "NoIcon";

        ButtonInfo.Btn.pressedSprite = SpriteName;
        ButtonInfo.Btn.disabledSprite = SpriteName;
        ButtonInfo.Btn.hoverSprite = SpriteName;
        ButtonInfo.Btn.normalSprite = SpriteName;

        ButtonInfo.EtcBool = false;
        ButtonInfo.Btn.enabled = true;
        UIHelper.SetLabelText(ButtonInfo.Etc1, string.Empty);

        ButtonInfo = BoxUIGroups.QuickStateUI.InvenList.Find(data => data.BtnIndex == (int)type);

        if (ButtonInfo == null)
            return;

        ButtonInfo.Btn.enabled = false;
        ButtonInfo.EtcBool = false;
        // light->HighLight
        ButtonInfo.BgSpr.gameObject.SetActive(false);
        ButtonInfo.Btn.enabled = true;

        string QuickComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ItemSelection_Description");
        string QuickTitle = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ItemSelection");
        QuickComment = QuickComment + "[ff0000]" + "(" + GetQuickListItemCount() + "/3)";

        UIHelper.SetLabelText(BoxUIGroups.QuickStateUI.QuickComment, QuickComment);
    }

    /// <summary>
    /// Redraws every quick slot from QuickItemList. Entries with no inventory button, NoneItem
    /// among them, are reset; the rest are drawn, and their inventory buttons are highlighted and
    /// marked equipped. It then highlights the newly added type and refreshes the count label.
    /// </summary>
    public void QuickItemEquip(SharedData.INVEN_ITEM_TYPE type)
    {
        for (int iCnt = 0; iCnt < Singleton<GameManager>.Instance.QuickItemList.Count; iCnt++)
        {
            QuickButtonInfo ButtonInfo = null;

            ButtonInfo = BoxUIGroups.QuickStateUI.InvenList.Find(data => data.BtnIndex == (int)Singleton<GameManager>.Instance.QuickItemList[iCnt]);

            if (ButtonInfo == null)
            {
                QuickSlotReset(iCnt);
                continue;
            }

            QuickSlotItem(iCnt);
            ButtonInfo.EtcBool = true;

            // light->HighLight
            ButtonInfo.BgSpr.gameObject.SetActive(true);

            ButtonInfo.Btn.enabled = true;
        }

        QuickButtonInfo QuickButtonInfo = null;
        QuickButtonInfo = BoxUIGroups.QuickStateUI.InvenList.Find(data => data.BtnIndex == (int)type);

        if (QuickButtonInfo == null)
            return;

        // light->HighLight
        QuickButtonInfo.BgSpr.gameObject.SetActive(true);

        string QuickComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ItemSelection_Description");
        string QuickTitle = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ItemSelection");
        QuickComment = QuickComment + "[ff0000]" + "(" + GetQuickListItemCount() + "/3)";

        UIHelper.SetLabelText(BoxUIGroups.QuickStateUI.QuickComment, QuickComment);
    }

    public void OnQuickItem(GameObject obj)
    {
        QuickButtonInfo ButtonInfo = obj.transform.parent.gameObject.GetComponent<QuickButtonInfo>();
        if (ButtonInfo == null)
            return;
    }

    /// <summary>
    /// Rebuilds all selection state. InvenSlotReset first clears every highlight and equipped flag,
    /// then each equipped item is marked again; running these in the other order would wipe the
    /// marks just set.
    /// </summary>
    public void QuickItemRefresh()
    {
        InvenSlotReset();

        for (int iCnt = 0; iCnt < Singleton<GameManager>.Instance.QuickItemList.Count; iCnt++)
        {
            QuickButtonInfo ButtonInfo = null;

            ButtonInfo = BoxUIGroups.QuickStateUI.InvenList.Find(data => data.BtnIndex == (int)Singleton<GameManager>.Instance.QuickItemList[iCnt]);

            if (ButtonInfo == null)
            {
                QuickSlotReset(iCnt);
                continue;
            }

            QuickSlotItem(iCnt);
            ButtonInfo.EtcBool = true;

            // light->HighLight
            ButtonInfo.BgSpr.gameObject.SetActive(true);

            ButtonInfo.Btn.enabled = true;
            ButtonInfo.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the slot's highlight, hint and flag, then redraws the slot from QuickItemList[index];
    /// index must lie within QuickSlotList.
    /// </summary>
    private void QuickSlotReset(int index)
    {
        QuickButtonInfo ButtonInfo = BoxUIGroups.QuickStateUI.QuickSlotList[index];

        // light->HighLight
        ButtonInfo.BgSpr.gameObject.SetActive(false);

        ButtonInfo.Btn.enabled = false;

        ButtonInfo.EtcBool = false;

        ButtonInfo.EtcSpr.gameObject.SetActive(false);

        QuickSlotItem(index);
    }

    /// <summary>
    /// Draws slot index from QuickItemList[index]. BtnIndex is set to the item type the slot holds,
    /// which is the value QuickItemClear searches for. Unknown items get the NoIcon sprite and an
    /// empty name label.
    /// </summary>
    private void QuickSlotItem(int index)
    {
        QuickButtonInfo ButtonInfo = BoxUIGroups.QuickStateUI.QuickSlotList[index];
        ButtonInfo.Btn.enabled = false;

        int ItemType = (int)Singleton<GameManager>.Instance.QuickItemList[index];
		GameItemDesc ItemDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(ItemType);
        string SpriteName = "NoIcon";

        ButtonInfo.BtnIndex = ItemType;

        if (ItemDesc != null)
        {
            SpriteName = ItemDesc.IConName;
        }

        ButtonInfo.Btn.pressedSprite = SpriteName;
        ButtonInfo.Btn.disabledSprite = SpriteName;
        ButtonInfo.Btn.hoverSprite = SpriteName;
        ButtonInfo.Btn.normalSprite = SpriteName;

        ButtonInfo.EtcBool = true;

        ButtonInfo.Btn.enabled = true;

        string name = string.Empty;


		if (ItemDesc != null)
		{
            name = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(ItemDesc.ItemName);
		}
        UIHelper.SetLabelText(ButtonInfo.Etc1, name);
    }

    /// <summary>
    /// Refreshes every inventory button from current stock. A count of 0 or -1 shows "-", and any
    /// other count shows as x plus the count, so 3 becomes x3. Only a count of exactly 0 dims the
    /// button to alpha 0.4. The recommendation marker is recomputed from the selected stage, and
    /// every button ends up enabled, active, unhighlighted and not equipped.
    /// </summary>
    private void InvenSlotReset()
    {
        GameMapDesc gamemap = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(BoxUIGroups.QuickStateUI.SelectCourse, BoxUIGroups.QuickStateUI.SelectHole);

        foreach (QuickButtonInfo info in BoxUIGroups.QuickStateUI.InvenList)
        {
            SharedData.InvenData iData;
            GameItemDesc ItemDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(info.BtnIndex);
            Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(ItemDesc.InvenGroupType, ItemDesc.ItemType, out iData);

            if (iData.itemcount == -1 || iData.itemcount == 0)
            {
                UIHelper.SetLabelText(info.Label, "-");
            }
            else
            {
                UIHelper.SetLabelText(info.Label, "x" + iData.itemcount);
            }
			info.EtcSpr.gameObject.SetActive(false);

            if (iData.itemcount == 0)
            {
                info.Btn.target.alpha = 0.4f;
            }
            else
            {
                info.Btn.target.alpha = 1f;
            }


            if (gamemap != null)
            {
                if (gamemap.RecommendItem.Contains((SharedData.INVEN_ITEM_TYPE)info.BtnIndex))
                    info.EtcSpr.gameObject.SetActive(true);
            }

            info.Btn.enabled = true;
            // light->HighLight
            info.BgSpr.gameObject.SetActive(false);
            info.EtcBool = false;
            info.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// At drag start, the drag collider is stretched to cover the screen and each inventory
	/// button's collider is turned off, so the release that ends the drag cannot land on a button.
	/// The collider size is the screen scaled so its height is 720: on a 2560 by 1440 screen the
	/// ratio is 0.5 and the collider becomes 1280 by 720.
	/// </summary>
	public void OnInvenDragStart()
	{
		float HeightRatio = 720.0f/Screen.height;
		BoxUIGroups.QuickStateUI.Collider.size = new Vector3(Screen.width*HeightRatio, Screen.height*HeightRatio, 1.0f);
		BoxUIGroups.QuickStateUI.Collider.center = Vector3.zero;

		foreach (QuickButtonInfo info in BoxUIGroups.QuickStateUI.InvenList)
		{
			info.Btn.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Undoes OnInvenDragStart. Button colliders come back only for enabled buttons, and the drag
	/// collider returns to the size and center saved in QuickSlotShow.
	/// </summary>
	private void OnInvenDragFinish()
	{
		BoxUIGroups.QuickStateUI.DragView.GetComponent<BoxCollider>().enabled = false;

        foreach (QuickButtonInfo info in BoxUIGroups.QuickStateUI.InvenList)
        {
            if (info.Btn.enabled)
            {
                info.Btn.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }

        BoxUIGroups.QuickStateUI.DragView.GetComponent<BoxCollider>().enabled = true;
		
		BoxUIGroups.QuickStateUI.Collider.size = BoxUIGroups.QuickStateUI.ColliderOrgSize;
		BoxUIGroups.QuickStateUI.Collider.center = BoxUIGroups.QuickStateUI.ColliderOrgCenter;
	}

	/// <summary>
	/// Fills the shop panel for one item and prices each tier button, returning early if the item
	/// has no description. Goods-group items take their price from the cost-type 1 entry and are
	/// paid from Cristal; all other items use cost type 0 and Gold. A tier the balance cannot cover
	/// is grayed and flagged through EtcBool, and so is every tier when no price exists. Picking a
	/// flagged tier opens the cash tab instead of buying.
	/// </summary>
	public void ShopStateItemList(int itemindex)
	{
		int Count = 0;

		GameItemDesc Desc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(itemindex);

		if (Desc == null)
			return;
		SharedData.ItemCostData CostData = null;
		CostData = Desc.ItemCostDataList.Find(data
						=> (int)data.costtype == (Desc.InvenGroupType == SharedData.INVEN_GROUP.GOODSITEMGROUP ? 1 : 0));
		// An item with no price of that type is not sold here: its slots show as unaffordable.
		int unitCost = (CostData != null) ? (int)CostData.cost : 0;

		string LocalTextName = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(Desc.ItemName);
		BoxUIGroups.ShopStateUI.ICon.spriteName = Desc.IConName;
		UIHelper.SetLabelText(BoxUIGroups.ShopStateUI.ItemName, LocalTextName);

		string LocalTextDesc = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(Desc.Description);
		UIHelper.SetLabelText(BoxUIGroups.ShopStateUI.ItemDescription, LocalTextDesc);

		if (Desc.BuyDefaultCount > 1)
		{
			BoxUIGroups.ShopStateUI.ItemCount.gameObject.SetActive(true);
			UIHelper.SetLabelText(BoxUIGroups.ShopStateUI.ItemCount, "x" + Desc.BuyDefaultCount.ToString());
		}
		else
		{
			BoxUIGroups.ShopStateUI.ItemCount.gameObject.SetActive(false);
		}
		
		foreach (QuickButtonInfo info in BoxUIGroups.ShopStateUI.ShopItemList)
		{
			info.BtnIndex = (int)Desc.ItemType;

			info.EtcBool = false;
			info.Btn.enabled = false;

			int cost = 0;
			int addCount = 0;

			// Tier 0 sells exactly one unit at the unit price, with no bonus or discount label.
			if (Count == 0)
			{
				info.BgSpr.gameObject.SetActive(false);
				info.Etc3.gameObject.SetActive(false);

                UIHelper.SetLabelText(info.Etc1, "x1");
				if (CostData != null)
                    UIHelper.SetLabelText(info.Etc2, CostData.cost.ToString());

                info.EtcInt1 = 1;

                if (CostData != null)
                    info.EtcInt2 = (int)CostData.cost;

				cost = unitCost;
			}
			else
			{
				info.BgSpr.gameObject.SetActive(true);
				int defaultCount = 5;
				// Tier k sells 5k units plus a bonus of 5k times k times SaleCount percent,
				// truncated. It costs 5k units at unitCost less SaleCost percent, truncated. With
				// k 2, unitCost 100, SaleCount 10 and SaleCost 20, that gives 10 units, a bonus of
				// 2, a cost of 1000 minus 200 = 800, a 20% label and EtcInt1 12.
				addCount = defaultCount + ((Count-1) * defaultCount);
				int bonus = (int)(addCount * Count * (Desc.SaleCount / 100.0f));
				UIHelper.SetLabelText(info.Etc1, "x" + addCount + "[ff0000] + " + bonus);
				
				int newCost = addCount * unitCost;
				int saleCost = (int)(addCount * unitCost * (Desc.SaleCost/ 100.0f));
				cost = newCost - saleCost;
				// The percent shown grows per slot (Count * SaleCount). The items actually added
				// come from the truncated bonus, so the label and the real bonus can differ.
				int per = Count*Desc.SaleCount;
				
				string packargestring = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("BUY_BONUS");
				
				UIHelper.SetLabelText(info.Etc3, per + "%" + " \n" + packargestring );
				UIHelper.SetLabelText(info.Etc2, cost.ToString());

				// The stored count includes the bonus, while the label above shows the bonus
				// separately.
				addCount = addCount + bonus;

                info.EtcInt1 = addCount;

                info.EtcInt2 = cost;
			}
            
			Count++;

			long GoldCristal = Singleton<GameManager>.Instance.UserPlayerData.Gold;

			if (Desc.InvenGroupType == SharedData.INVEN_GROUP.GOODSITEMGROUP)
			{
				GoldCristal = Singleton<GameManager>.Instance.UserPlayerData.Cristal;
			}


			// The balance is cast to int before it is compared with the tier cost.
			if (CostData == null || (int)GoldCristal < cost)
			{
				info.DisSpr.color = Color.gray;
				info.EtcBool = true;
			}
			else
			{
				info.DisSpr.color = BoxUIGroups.ShopStateUI.ShopBGColor;
				info.Btn.isEnabled = true;
			}

			// Goods items show the Gold sprite and other items the Point sprite. The sprite name
			// is reassigned only when it lacks that word.
			if (Desc.InvenGroupType == SharedData.INVEN_GROUP.GOODSITEMGROUP)
			{
				if (!info.EtcSpr.spriteName.Contains("Gold"))
                    info.EtcSpr.spriteName = "Gold";
			}
			else
			{
				if (!info.EtcSpr.spriteName.Contains("Point"))
                    info.EtcSpr.spriteName = "Point";
			}
		}

		BoxUIGroups.ShopStateUI.ShopInfoGrid.Reposition();
				
	}

	/// <summary>
	/// Handles a tier pick. A flagged tier stores the item type and raises the cash-tab event.
	/// Otherwise, and only when a buy listener is attached, the type, count and cost are stored for
	/// OnOkButton and the buy event fires with the count and cost.
	/// </summary>
	private void OnSelectInfoButton(GameObject obj)
	{
		QuickButtonInfo Info = obj.transform.parent.gameObject.GetComponent<QuickButtonInfo>();
		if (Info == null)
			return;

        if (Info.EtcBool == true)
        {
            //Goods,coin 코인샵으로 간다.
            BoxUIGroups.ShopStateUI.type = (SharedData.INVEN_ITEM_TYPE)Info.BtnIndex;
            if (OnCashTabOpenEventHandler != null)
            {
                OnCashTabOpenEventHandler();
            }
            return;
        }
        else
        {
            if (OnItemBuyEventHandler != null)
            {
                BoxUIGroups.ShopStateUI.type = (SharedData.INVEN_ITEM_TYPE)Info.BtnIndex;
                BoxUIGroups.ShopStateUI.Etc1 = Info.EtcInt1;
                BoxUIGroups.ShopStateUI.Etc2 = Info.EtcInt2;
                OnItemBuyEventHandler(Info.EtcInt1, Info.EtcInt2);
            }
        }
	}
}
