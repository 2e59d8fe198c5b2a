/*
 * Fills a quest list panel from completed-quest data and shows or hides it with a scale pop-in.
 * QuestDataPush builds one row per quest from a prefab, fills each row through QuestInfo, then
 * lays out the grid and sets the panel's title and close text. The close button, wired in Start,
 * hides the panel through ShowQuestUI and then raises OnQuestCloseEventHandler.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedData;
using static GameScene;

public class QuestUI : MonoBehaviour
{
    [System.Serializable]
    public class QuestUIGroups : SharedData.DragViewData
    {
        public UIGrid QuestGrid;
        public List<GridMemberInfo> QuestList;
        public UILabel QuestTitle;
        public UIImageButton CloseBtn;
        public UILabel CloseName;
    };

    public delegate void OnNormalVoidEvent();

    public QuestUIGroups QuestGroups;

    public event OnNormalVoidEvent OnQuestCloseEventHandler;

    void Start()
    {
        UIHelper.RegisterUIButtonHandler(QuestGroups.CloseBtn, this.gameObject, OnQuestClose, UIButtonMessage.Trigger.OnClick);
    }

    public void QuestDataPush(List<QuestCompleteData> list)
    {
        Object item_prefab = Resources.Load("Prefab/UI/UIComponent/InGameQuestInfo");
        int count = 0;

        // Rows accumulate: each call appends new rows to the grid and to QuestList, and nothing in
        // this class removes earlier ones.
        foreach (QuestCompleteData cd in list)
        {
            GameObject info = Instantiate(item_prefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
            // Assigning a parent keeps the world scale, so the local scale is reset to one to
            // match the grid.
            info.transform.parent = QuestGroups.QuestGrid.transform;
            info.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            GridMemberInfo member_info = info.GetComponent<GridMemberInfo>();
            // Every second row (count 1, 3, 5 and so on) gets a different grade sprite color,
            // which stripes the list.
            if (count % 2 == 1 && member_info != null)
            {
                member_info.GradeSpr.color = new Color(0.9372549f, 0.9372549f, 0.9372549f);
            }
            QuestInfo(member_info, cd.CompleteQuestDesc, cd.RewardItemDesc);
            
            QuestGroups.QuestList.Add(member_info);
            count++;
        }
        // Reposition runs once, after all rows are added, so the grid lays them out together.
        QuestGroups.QuestGrid.Reposition();


        string close_text = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Close");
        UIHelper.SetLabelText(QuestGroups.CloseName, close_text);
        string title_text = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Quest_MainTile");
        UIHelper.SetLabelText(QuestGroups.QuestTitle, title_text);

    }

    /// <summary>
    /// The localized description is used as a format string filled with QuestValue, so a {0} in it
    /// shows 3 when the value is 3. The count shown comes from the first reward entry only, so
    /// RewardItemList must have at least one entry.
    /// </summary>
    public void QuestInfo(GridMemberInfo info, QuestTableDesc quest, GameItemDesc item)
    {
        string quest_comment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(quest.Description);
        quest_comment = string.Format(quest_comment, quest.QuestValue);
        UIHelper.SetLabelText(info.InfoComment, quest_comment);

        info.InfoButtonSpr.spriteName = item.IConName;

        UIHelper.SetLabelText(info.Etc1, "x"+ quest.RewardItemList[0].Count.ToString());
    }

    public void ShowQuestUI( bool show = false )
    {
        if( show )
        {
	        // Any old tween is destroyed and a new one added, so the 0.3-second pop-in from zero
	        // to full scale restarts each time the panel opens; hiding uses no tween.
	        TweenScale scale = this.gameObject.GetComponent<TweenScale>();
	        if( scale != null ) 
	        {
	            Destroy( scale );	
	        }
	        scale = this.gameObject.AddComponent<TweenScale>();
	        scale.from = Vector3.zero;
	        scale.to = Vector3.one;
	        scale.duration = 0.3f;		
        }
        
        this.gameObject.SetActive(show);
    }

    public void OnQuestClose(GameObject obj)
    {
        ShowQuestUI(false);
        // The panel is hidden before listeners run, so a handler that reopens it is not undone.
        if(OnQuestCloseEventHandler != null)
        {
            OnQuestCloseEventHandler();
        }
    }
}
