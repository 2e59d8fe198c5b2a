/*
 * Runs the lobby's main menu, made of three buttons and a quest list; the buttons raise
 * OnSceneChangeEventHandler with the course, character info or shop state. Start registers the
 * buttons, sets the quest title and calls GameQuestList, which adds one row for each quest ID in
 * the GameManager's quest list. QuestInfo fills a row and hands off to QuestValueFromType, which
 * compares the stored progress counter with the target. When a quest is met, the row is either
 * marked complete or refilled with the next quest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LobbySceneStateUI : MonoBehaviour 
{
    public delegate void OnNormalVoidEvent();
    public delegate void OnSceneStateChangeEvent(SharedData.LobbyState SceneState, bool ingame = false);
    /// <summary>
    /// Subscribers receive the requested lobby state; the buttons here never pass the ingame flag,
    /// so it stays false.
    /// </summary>
    public event OnSceneStateChangeEvent OnSceneChangeEventHandler;
    
	public GameObject 	OwnObject;
	public UIGrid       QuestGrid;
	public UILabel 		QuestTitle;
    public UIImageButton CourseButton;
    public UILabel		CourseLabel;
	public UIImageButton PlayerButton;
	public UILabel		PlayerLabel;
	public UIImageButton ShopButton;
    public UILabel		ShopLabel;
    
    /// <summary>
    /// Holds each quest row's component in display order.
    /// </summary>
    protected List<GridMemberInfo> QuestList  = new List<GridMemberInfo>();
    
	#region -- Main Message Event Receiver --
	private void Start()
	{
		string StartForText = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GameStart");
        string PlayerInfoText	= Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("CharInfo");
        string ShopInfoText 	= Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Shop");

        // All three buttons fire on release, not on click.
        UIHelper.RegisterUIButtonHandler( CourseButton, gameObject, 
                                        new UiButtonHandlerWithSender(StartButtonEvent),
                                        UIButtonMessage.Trigger.OnRelease );
        UIHelper.RegisterUIButtonHandler( PlayerButton, gameObject, 
        								new UiButtonHandlerWithSender(PlayerButtonEvent),
                                        UIButtonMessage.Trigger.OnRelease );
        UIHelper.RegisterUIButtonHandler( ShopButton, gameObject, 
                                        new UiButtonHandlerWithSender(ShopButtonEvent),
                                        UIButtonMessage.Trigger.OnRelease );
										
		// Quest Title
		string strQuestTitle = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Quest_MainTile");
		UIHelper.SetLabelText( QuestTitle, strQuestTitle );

		GameQuestList();
	}
	
	private void GameQuestList()
	{
		UnityEngine.Object resource = Resources.Load("Prefab/UI/UIComponent/QuestInfo");
		
		int i = 0;

        //Singleton<GameManager>.Instance.QuestList-0에 보존하고 있던 퀘스트 데이터를 넘겨준다.
        foreach( int value in Singleton<GameManager>.Instance.QuestList )
        {
            GameObject Gobj = Instantiate( resource, new Vector3(0f, 0f, 0f), Quaternion.identity ) as GameObject;
			Gobj.transform.parent = QuestGrid.transform;
			Gobj.transform.localScale = new Vector3(1f,1f,1f);
			GridMemberInfo comp = Gobj.GetComponent<GridMemberInfo>();
			// Rows at odd indexes, every second row, get their grade sprite tinted a light grey of
			// 239/255 per channel.
			if( (i%2) == 1 && comp != null ) 
                comp.GradeSpr.color = new Color(239/255f, 239/255f, 239/255f, 255/255f);
			
            // The row number passed on is 1-based, so the first row is 1.
            QuestInfo(value, i+1, comp );
			QuestList.Add(comp);
            ++i;
        }
		// Repositions the grid once, after all rows are added.
		QuestGrid.Reposition();
	}
	
	/// <summary>
	/// A quest ID with no description is shown as complete. Otherwise the description is formatted
	/// with the quest's target value, and the row number picks the Quest_NUM sprite. The first
	/// reward item's icon and count are shown before progress is evaluated.
	/// </summary>
	private void QuestInfo(int iQuestID, int count, GridMemberInfo info = null)
	{
        QuestTableDesc QuestTD = Singleton<GameManager>.Instance.GameQuestManager.GetQuestDesc(iQuestID);
		if( QuestTD == null )
		{
			InitQuestInfoComp(info, count);
			return ;
		}
		
		string strComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(QuestTD.Description);
		strComment = string.Format(strComment, QuestTD.QuestValue);
		
		info.MainSpr.spriteName = "Quest_NUM"+count;
        UIHelper.SetLabelText( info.InfoComment, strComment );
        
        if( info != null )
		{
			SharedData.INVEN_ITEM_TYPE ItemType = QuestTD.RewardItemList[0].RewardItemType;
            GameItemDesc itemTable = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc( (int)ItemType );
			// If the reward item has no description, the method returns here and the progress
			// label is left as it was.
			if( itemTable == null ) return   ;
							
			info.InfoButtonSpr.spriteName = itemTable.IConName;
            UIHelper.SetLabelText( info.Etc1, "x"+QuestTD.RewardItemList[0].Count );
        }
		QuestValueFromType( QuestTD.QuestType, QuestTD.QuestValue, info, count, QuestTD );
	}
	
	/// <summary>
	/// Shows the completed state: the completion text, both extra labels cleared, and the Check
	/// sprite in place of the reward icon.
	/// </summary>
	private void InitQuestInfoComp(GridMemberInfo info, int iCnt)
	{
		if( info == null ) return;
		
		string strComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("QUEST_COMPLETE");
		
		info.MainSpr.spriteName = "Quest_NUM"+iCnt;
        UIHelper.SetLabelText( info.InfoComment, strComment );
        UIHelper.SetLabelText( info.Etc1, string.Empty );
        UIHelper.SetLabelText( info.Etc2, string.Empty );
        
		info.InfoButtonSpr.spriteName  	= "Check";
	}
	
	/// <summary>
	/// Reads the progress counter for the quest type from Config; a type not listed leaves it at 0.
	/// </summary>
	private void QuestValueFromType(SharedData.QUEST_TYPE type, int Value, GridMemberInfo info, int count, QuestTableDesc quest)
	{
		string strQuestValue 	= string.Empty;	
		long   uniValue			= 0;

		switch( type )
		{
			case SharedData.QUEST_TYPE.QUEST_TYPE_LEVELUP:
                uniValue = Singleton<GameManager>.Instance.Config.GetValueLong("[LEVEL_UP_COUNT]");
                break;
			
			case SharedData.QUEST_TYPE.QUEST_TYPE_COURSE_CLEAR:
				//최고 성공 코스 - 개인DB 테이블
                uniValue = Singleton<GameManager>.Instance.Config.GetValueLong("[COURSE_CLEAR]");
				break;
			
			case SharedData.QUEST_TYPE.QUEST_TYPE_HOLE_CLEAR:
                uniValue = Singleton<GameManager>.Instance.Config.GetValueLong("[HOLE_CLEAR_COUNT]");
				break;
			
			case SharedData.QUEST_TYPE.QUEST_TYPE_GOLD_GRADE:
                uniValue= Singleton<GameManager>.Instance.Config.GetValueLong("[GOLD_GRADE_COUNT]");
				break;
			
			case SharedData.QUEST_TYPE.QUEST_TYPE_RETRY:
                uniValue = Singleton<GameManager>.Instance.Config.GetValueLong("[RETRY_COUNT]");
				break;
		}
		
		// Progress is cast to int for display, so 3 against a target of 5 shows 3/5.
		strQuestValue = ((int)uniValue).ToString() + "/" +Value;

		// A met quest never shows a progress label: the row either becomes complete or is refilled
		// with the next quest.
		if( uniValue >=  Value )
		{
			// 다음 퀘스트가 존재하지 않으면 완료로 처리하자
			if( quest.NextQuestID == 0 ) 
            {
				InitQuestInfoComp(info, count);
			}
			else
			{
				// 다음퀘스트로 넘어가기..다음퀘스트가 완료가 아니라면 플래그 설정하고...
				string clearFlag = Singleton<GameManager>.Instance.Config.GetValueString("[LOBBY_QUEST_" + count + "_CLEAR_FLAG]" );
				// A row whose flag was ALL_CLEAR is set back to ING as the row moves on to the
				// next quest.
				if( clearFlag.Equals("ALL_CLEAR") ) 
                    Singleton<GameManager>.Instance.Config.SetValue("[LOBBY_QUEST_" + count + "_CLEAR_FLAG]", "ING", true);
                
                //리스트에서 지금 완료된 퀘스트를 다음퀘스트로 교체해준다.
                Singleton<GameManager>.Instance.QuestList[count-1] = quest.NextQuestID;
				// count is the 1-based row number, hence the index count-1 above. QuestInfo runs
				// again for the next quest on the same row, so a chain of already-met quests is
				// passed over in one go. This stops at the first quest not yet met, or at the last
				// quest.
				QuestInfo(quest.NextQuestID, count, info);
			}
			return;
		}
		else
		{
		    // Level-up quests hide the progress label; other types show it as progress/target.
		    if( type != SharedData.QUEST_TYPE.QUEST_TYPE_LEVELUP )
		        UIHelper.SetLabelText( info.Etc2, strQuestValue );            
		    else
                info.Etc2.gameObject.SetActive( false );
		}
	}
    
    /// <summary>
    /// Each button handler raises the event with its own lobby state and does nothing when no one
    /// is subscribed.
    /// </summary>
    private void StartButtonEvent(GameObject obj)
    {
        if( OnSceneChangeEventHandler != null ) OnSceneChangeEventHandler( SharedData.LobbyState.eLobbyScene_Course_State );
    }
    private void PlayerButtonEvent(GameObject obj)
    {
        if( OnSceneChangeEventHandler != null ) OnSceneChangeEventHandler( SharedData.LobbyState.eLobbyScene_CharInfo_State );
    }
    private void ShopButtonEvent(GameObject obj)
    {
        if( OnSceneChangeEventHandler != null ) OnSceneChangeEventHandler( SharedData.LobbyState.eLobbyScene_Shop_State );
    }

	#endregion
}
