/*
 * Drives a pop-up message box whose buttons lead to different follow-up events depending on why it
 * was opened. ShowSubMessageBox stores the reason in CurSubMessageState, picks a one- or
 * two-button layout, fills the title and text, replays a scale-in tween and activates the object.
 * Start wires the buttons and their localized labels. Each button handler hides the box, reports
 * OnSubMessageBoxShow(false) and raises the event that matches the stored state, so that state is
 * what links a showing to the later click.
 */
using UnityEngine;
using System;
using Tapjoy;

public class SubMessageBoxUI : MonoBehaviour
{
    /// <summary>
    /// Holds numbers passed into ShowSubMessageBox so listeners of the argument-less events can
    /// read them after the click.
    /// </summary>
    [Serializable]
    public class SubShopStateGroup
    {
        public int ItemCount;
        public int ItemCost;
        public int Etc1;
    }

    [Serializable]
    public class GameExitStateGroup
    {

    }

    [Serializable]
    public class SubMessageBoxUIGraoup
    {
        public UIImageButton OkButton;
        public UIImageButton CancelButton;
        public UIImageButton OneOkButton;

        public UILabel OkName;
        public UILabel CancelName;
        public UILabel OneOkName;

        // 이건 메세지 박스UI별 Comment 사용
        public UILabel SubMessageTitle;
        /// <summary>
        /// Receives the caller's Comment text unchanged in every listed state.
        /// </summary>
        public UILabel MessageComment;

        /// <summary>
        /// Exactly one of these two groups is active after each ShowSubMessageBox.
        /// </summary>
        public GameObject TwoButtonGroup;
        public GameObject OneButtonGroup;

        public SubShopStateGroup ShopStateGroups;
        public SubShopStateGroup CourseStateGroups;
    }

    public SubMessageBoxUIGraoup SubBoxUIGroups;

    /// <summary>
    /// Written by each ShowSubMessageBox and read by the button handlers; a second show before any
    /// click overwrites it, so the click answers the latest message.
    /// </summary>
    public SharedData.SubMessageBoxState CurSubMessageState;

    public delegate void OnNormalVoidEvent();
    public delegate void OnNormalTwoEvent(int count, int cost);
    public delegate void OnNoramlBoolEvent(bool show);

    /// <summary>
    /// Each event is null until something subscribes, which is why every raise below is guarded by
    /// a null check.
    /// </summary>
    public event OnNormalVoidEvent ShopItemBuySucc;
    public event OnNormalVoidEvent CourseBuyEvent;
    public event OnNormalVoidEvent CashItemTabMove;

    public event OnNormalVoidEvent OnGameExitCancel;
    public event OnNormalVoidEvent OnCharSaveSucc;
    /// <summary>
    /// Receives true on each showing and false on each close from either button.
    /// </summary>
    public event OnNoramlBoolEvent OnSubMessageBoxShow;

    public event OnNormalVoidEvent OnDownloadFailEvent;

    public event OnNormalVoidEvent OnGoogleLogOut;

    public event OnNormalVoidEvent OnCashItemTabMoveCancel;

    public event OnNormalVoidEvent OnNewPatchEvent;

    /// <summary>
    /// etc1 to etc3 default to -1 and only the course purchase state stores them.
    /// </summary>
    public void ShowSubMessageBox(SharedData.SubMessageBoxState state, string Comment, int etc1 = -1, int etc2 = -1, int etc3 = -1)
    {
        // TweenScale용 스크립트 초기화 하고.
        TweenScale TmpScale = gameObject.GetComponent<TweenScale>();
        if (TmpScale != null)
            Destroy(TmpScale);

        // A fresh tween component replays the pop from zero to full size over 0.3 seconds on every
        // showing.
        TmpScale = gameObject.AddComponent<TweenScale>();
        TmpScale.from = Vector3.zero;
        TmpScale.to = Vector3.one;
        
        TmpScale.duration = 0.3f;
        TmpScale.ignoreTimeScale = false;

        // The tween runs on scaled time, so timeScale is forced to 1; at 0 the box would stay at
        // zero scale.
        Time.timeScale = 1.0f;

        CurSubMessageState = state;

        // The layout is reset to two buttons on each call because an earlier one-button showing
        // leaves OneButtonGroup active.
        if (!SubBoxUIGroups.TwoButtonGroup.activeSelf)
            SubBoxUIGroups.TwoButtonGroup.SetActive(true);

        if (SubBoxUIGroups.OneButtonGroup.activeSelf)
            SubBoxUIGroups.OneButtonGroup.SetActive(false);


        // 들어가기전에 문구 설정한다.
        switch (state)
        {
            // 게임 종료
            case SharedData.SubMessageBoxState.eGameExitState:
                // Every case uses the same NOTICE_SubTitle title; a state not listed here keeps
                // whatever title and text the previous showing set.
                string textNotice3 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice3);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;

            case SharedData.SubMessageBoxState.eShopBuyState:
                string textNotice4 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice4);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;

            case SharedData.SubMessageBoxState.eCashShopInduceState:
                string textNotice2 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice2);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;

            case SharedData.SubMessageBoxState.eAdsRewardState:
                // 이넘은 보상용이니 만큼 버튼을 하나로 사용한다.
                SubBoxUIGroups.TwoButtonGroup.SetActive(false);
                SubBoxUIGroups.OneButtonGroup.SetActive(true);

                string textNotice9 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice9);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;

            // 코스 구매
            case SharedData.SubMessageBoxState.eCourseBuyState:
                string textNotice5 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice5);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                
                // The course price and count are parked for CourseBuyEvent listeners; with
                // ShowSubMessageBox(eCourseBuyState, text, 3, 500) ItemCount becomes 3, ItemCost
                // 500 and Etc1 keeps the default -1.
                SubBoxUIGroups.CourseStateGroups.ItemCost = etc2;
                SubBoxUIGroups.CourseStateGroups.ItemCount = etc1;
                SubBoxUIGroups.CourseStateGroups.Etc1 = etc3;
                
                
                break;

            // 퀘스트 성공!
            case SharedData.SubMessageBoxState.eQuestSuccState:
                string textNotice6 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice6);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;

            case SharedData.SubMessageBoxState.eNetWorkState:
                // Network, new-patch and download-failure messages switch to the single OK button
                // as the reward message does.
                SubBoxUIGroups.TwoButtonGroup.SetActive(false);
                SubBoxUIGroups.OneButtonGroup.SetActive(true);

                string textNotice8 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice8);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;

            case SharedData.SubMessageBoxState.eCharSaveState:
                string textNotice7 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice7);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;

            // 구글아뒤 로그아웃
            case SharedData.SubMessageBoxState.eGoogleLogOutState:
                string textNotice10 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice10);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;

            case SharedData.SubMessageBoxState.eNewPatchState:
                SubBoxUIGroups.TwoButtonGroup.SetActive(false);
                SubBoxUIGroups.OneButtonGroup.SetActive(true);

                string textNotice11 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice11);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;

            case SharedData.SubMessageBoxState.eDownFailedState:
                SubBoxUIGroups.TwoButtonGroup.SetActive(false);
                SubBoxUIGroups.OneButtonGroup.SetActive(true);

                string textNotice12 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NOTICE_SubTitle");

                UIHelper.SetLabelText(SubBoxUIGroups.SubMessageTitle, textNotice12);
                UIHelper.SetLabelText(SubBoxUIGroups.MessageComment, Comment);
                break;
        }
        

        // Listeners hear about the showing before the object is activated.
        if (OnSubMessageBoxShow != null)
            OnSubMessageBoxShow(true);

        // Unity runs Start on the first activation, so if the box starts inactive its button
        // handlers get registered the first time it appears.
        gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        // Field names run against the roles: CancelButton carries the YES label and runs
        // OnOkButton, while OkButton carries NO and runs OnCancelButton.
        UIHelper.RegisterUIButtonHandler(SubBoxUIGroups.CancelButton, gameObject, OnOkButton, UIButtonMessage.Trigger.OnRelease);
        UIHelper.RegisterUIButtonHandler(SubBoxUIGroups.OkButton, gameObject, OnCancelButton, UIButtonMessage.Trigger.OnRelease);
        // The single button of the one-button layout also confirms through OnOkButton.
        UIHelper.RegisterUIButtonHandler(SubBoxUIGroups.OneOkButton, gameObject, OnOkButton, UIButtonMessage.Trigger.OnRelease);

        // 다국어 적용

        string OkButtonName = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NO");
        UIHelper.SetLabelText(SubBoxUIGroups.OkName, OkButtonName);

        // The YES text goes on CancelName and NO on OkName, matching the swapped handlers above.
        string CancelButtonName = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("YES");
        UIHelper.SetLabelText(SubBoxUIGroups.CancelName, CancelButtonName);

        string OneButtonName = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("OK");
        UIHelper.SetLabelText(SubBoxUIGroups.OneOkName, OneButtonName);
    }

    #region SubMessageBoxButton
    // 긍정 버튼의 경우 이벤트가 필수적이다.
    void OnOkButton(GameObject obj) //Click obj
    {
        // The box hides before any event fires; states without a case below, such as network,
        // quest or reward, only close.
        gameObject.SetActive(false);

        if (OnSubMessageBoxShow != null)
            OnSubMessageBoxShow(false);

        switch (CurSubMessageState)
        {
            case SharedData.SubMessageBoxState.eGameExitState:
                // Kill ends the process at once, without Unity's normal quit sequence.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                break;
            
            case SharedData.SubMessageBoxState.eShopBuyState:
                if (ShopItemBuySucc != null)
                    ShopItemBuySucc();
                break;

            case SharedData.SubMessageBoxState.eCashShopInduceState:
                // Confirming the cash-shop prompt raises CashItemTabMove; cancelling it raises
                // OnCashItemTabMoveCancel instead.
                if (CashItemTabMove != null)
                    CashItemTabMove();
                break;

            // 구매 요청!
            case SharedData.SubMessageBoxState.eCourseBuyState:
                // Listeners read the price and count from CourseStateGroups, filled when the box
                // was shown.
                if (CourseBuyEvent != null)
                    CourseBuyEvent();
                break;

            case SharedData.SubMessageBoxState.eCharSaveState:
                if (OnCharSaveSucc != null)
                    OnCharSaveSucc();
                break;

            case SharedData.SubMessageBoxState.eGoogleLogOutState:
                if (OnGoogleLogOut != null)
                    OnGoogleLogOut();
                break;
                
            case SharedData.SubMessageBoxState.eNewPatchState:
                if (OnNewPatchEvent != null)
                    OnNewPatchEvent();
                break;

            case SharedData.SubMessageBoxState.eDownFailedState:
                if (OnDownloadFailEvent != null)
                    OnDownloadFailEvent();
                break;

        }
    }

    void OnCancelButton(GameObject obj)
    {
        // Unlike OnOkButton, the follow-up events here run while the box is still active and
        // before OnSubMessageBoxShow(false).
        if (CurSubMessageState == SharedData.SubMessageBoxState.eGameExitState
            && OnGameExitCancel != null)
            OnGameExitCancel();

        // New-patch and download-failure messages raise the same event from either button.
        if (CurSubMessageState == SharedData.SubMessageBoxState.eNewPatchState
            && OnNewPatchEvent != null)
            OnNewPatchEvent();

        if (CurSubMessageState == SharedData.SubMessageBoxState.eDownFailedState
            && OnDownloadFailEvent != null)
            OnDownloadFailEvent();

        if (CurSubMessageState == SharedData.SubMessageBoxState.eCashShopInduceState
            && OnCashItemTabMoveCancel != null)
            OnCashItemTabMoveCancel();

        gameObject.SetActive(false);

        if (OnSubMessageBoxShow != null)
            OnSubMessageBoxShow(false);
    }
    #endregion
}
