/*
 * Runs the in-game heads-up display: InitializeUI wires the scene buttons to handlers, and most
 * handlers only raise public events for other code to act on. A two-press shot cycle swings a
 * power gauge in Update and turns its final rotation into ShotPower. Touches on objects tagged
 * Player become a ball-direction angle. Alarm texts wait in AlarmList and are shown one at a time,
 * with the head dropped in AlarmMessageFinish. The rest fills quest, loading, pause, mission,
 * stage and tutorial widgets from GameManager data and toggles screen recording.
 * GameManager.Instance.ShotController and CurGameSate are shared state that this class both reads
 * and writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Unity calls Update once per frame and FixedUpdate once per physics step on this MonoBehaviour;
/// through ITouchListener, touches arrive in OnTouchEvent.
/// </summary>
public class InGameUI : MonoBehaviour, ITouchListener
{
	#region GlobalData
	/// <summary>
	/// Serializable, so Unity shows these scene references in the inspector where they are
	/// assigned; the class code dereferences most of them without null checks.
	/// </summary>
	[Serializable]public class InGameUIGroup
	{
		public UILabel Stroke;
		public UILabel Mission;
		
		public UIImageButton ShotButton;
		public UIImageButton PuttingButton;
		public UIImageButton MenuOpenButton;

		public GameObject PauseUI;

		public UIProgressBar GuageBarProgress;
		public UISprite GuageBar;
		public UISprite BackGuageBar;

		public GameObject GuageObject;
		public UIImageButton LeftAngle;
		public UIImageButton RightAngle;

		public UITexture RainEffect;
		public UITexture SnowEffect;

		public UILabel AlarmMessageLabel;
		public UISprite AlarmMessage;
		public GameObject AlarmObject;

		public GameObject FallController;
		public UIImageButton FallballButton;

		public GameObject BlowingController;
		public UIImageButton BlowingButton;

		public GameObject UseItem;
		public UISprite UseItemSpr;

		public GameObject TutorialUI;
		public UIImageButton TutorialUIBtn;

		public GameObject BoardMissionUI;
		public UILabel BoardMissionString;

		public GameObject LoadingUI;
		public UIProgressBar LoadingProgress;
		public UILabel LoadingLabel;
		public GameObject LoadingBg;
		public UILabel LoadingTooltip;

		/// <summary>
		/// Set when a shot is fired and cleared by ResetGuageBar; while it is true, OnShotButton
		/// ignores presses, so one gauge cycle fires at most one shot.
		/// </summary>
		public bool ShotValue = false;

		public UILabel CourseNumber;
		public UILabel StageNumber;
		
		public GameObject QuestUIObj;
		public UILabel QuestComment;
		public UISprite RewardItemSpr;
		public UISprite QuestUseItemSpr;
		public UILabel SelectItemName;
		public UILabel SelectCount;

		public GameObject StageFinishUI;
		public UIImageButton StageFinishButton;
		public UIImageButton ReplayButton;

		public UIImageButton RecBtn;
		public UISprite RecordingSpr;

		public GameObject BallDirectionObj;
		public GameObject TopMenu;

		public UILabel PointFactor;
		public UILabel GoldFactor;

		public GameObject MessageBoxPopupWindow;
		public GameObject SubMessageBoxPopupWindow;
		public GameObject TimeWeatherPlane;

		/// <summary>
		/// Alarm texts waiting to be shown, oldest first; index 0 is the one on screen.
		/// AlarmMessageLabelChange skips a text already in the list, so duplicates are not queued.
		/// </summary>
		public List<string> AlarmList = new List<string>();

	}
	/// <summary>
	/// Must be assigned before InitializeUI or any handler runs, since almost every method reads
	/// widgets from it.
	/// </summary>
	public InGameUIGroup InGameUIGroups = null;
	public ResultUI ResultUIGroups = null;
	/// <summary>
	/// The tutorial flow is handed to this helper: tutorial types are queued in it, and its
	/// next-step event resumes play through OnNextStepEvent.
	/// </summary>
	public HelpUI HelperUI = null;
	public QuestUI QuestCompleteUI = null;
	#endregion

	/// <summary>
	/// For the direction events the float is an angle or a rotation step; for the impact event it
	/// is ShotPower.
	/// </summary>
	public delegate void OnGameShotEvent(float value);
	public event OnGameShotEvent OnBallDirectionEventHandle;
	public event OnGameShotEvent OnBallAngleDragEventHandler;
	public event OnGameShotEvent OnShotImpactEventHandle;

	/// <summary>
	/// Returns IEnumerator so AlarmMessageFinish can start the handler as a coroutine; with several
	/// subscribers, C# hands back only the last handler's enumerator, so only that one runs.
	/// </summary>
	public delegate IEnumerator OnNormalEvent();
	public event OnNormalEvent OnAlarmMessageFinishHandler;

	public delegate void OnUpdatPointEvent(int powervalue);
	/// <summary>
	/// Raised once per frame from Update with MaxShotPower cut down to an int, unless Update
	/// returned early.
	/// </summary>
	public event OnUpdatPointEvent OnGuageBarAngleUpdateEventHandler;

	public delegate void OnNormalBoolEvent(bool show = true);
	public event OnNormalBoolEvent OnMenuOpenEventHandler;

	public delegate void OnNormalVoidEvent();
	public event OnNormalVoidEvent OnWeatherNpcEventHandler;
	public event OnNormalVoidEvent OnWeatherNotApplyEventHandler;
	public event OnNormalVoidEvent OnFallBallEventHandler;
	public event OnNormalVoidEvent OnBlowingEventHandler;
	public event OnNormalVoidEvent OnNextStageEventHandler;
	public event OnNormalVoidEvent OnStageFinishEventHandler;
	public event OnNormalVoidEvent OnRecordingEventHandler;
	
	/// <summary>
	/// Angular span of the gauge's rotation tween, read in InitializeUI; a tween from 180 to 60
	/// degrees, for example, gives 120.
	/// </summary>
	public float MaxShotPower = 0;
	public float BallDirection = 0;
	/// <summary>
	/// Degrees the gauge has swung away from InitGuageAngle when the shot is fired.
	/// </summary>
	public int ShotPower = 0;

	/// <summary>
	/// Flipped by each accepted OnShotButton press; while it is true and ShotController is false,
	/// Update swings the gauge.
	/// </summary>
	protected bool IsShotGuageEnable = false;
	protected bool ShotValue = false;
	protected Vector3 ShotAngle = Vector3.zero;
	/// <summary>
	/// Swing direction, +1 or -1. It starts at 0, but the gauge rests at 180, so the first swinging
	/// frame sets it to -1.
	/// </summary>
	protected int AngleValue = 0;
	/// <summary>
	/// Gauge swing speeds in degrees per second; GreenValue applies while the putting button is
	/// shown. At 80, a 120-degree sweep takes 1.5 seconds one way.
	/// </summary>
	public float GreenValue = 80.0f;
	public float NormalValue = 80.0f;
	/// <summary>
	/// Resting z rotation of the gauge and the zero point that ShotPower is measured from.
	/// </summary>
	protected float InitGuageAngle = 180.0f;
	/// <summary>
	/// Counts press-stay callbacks from the angle buttons so that holding a button starts repeating
	/// only after 18 of them; the release handler resets it.
	/// </summary>
	protected int TickCount = 0;

	/// <summary>
	/// Tutorial sprite names waiting to be shown, without duplicates, taken from the front by
	/// OnTutorialButton.
	/// </summary>
	protected List<String> CurMapTutorialList = new List<String>();
	

	/// <summary>
	/// Atlases searched by name in ButtonChangeImage; six tutorial images share each atlas.
	/// </summary>
	public List<UIAtlas> TutorialAtlas; 
	public int MapTutorialCount()
	{
		return HelperUI.InGameHelperListCount();
	}

	/// <summary>
	/// When set to eDONT_ENABLE_EVENT, the shot, touch and angle handlers return at once.
	/// </summary>
	public SharedData.eINPUT_UIEVENT InputEvent = SharedData.eINPUT_UIEVENT.eENABLE_EVENT;
	/// <summary>
	/// Must run before play: it sets MaxShotPower, registers the handlers, and leaves the shot
	/// button showing with the gauge reset.
	/// </summary>
	public void InitializeUI()
	{
		TweenRotation tween = InGameUIGroups.GuageBar.GetComponent<TweenRotation>();
		MaxShotPower = Mathf.Abs(tween.from.z - tween.to.z);

		// Removing the tween after reading its range leaves Update as the only code that rotates
		// the gauge.
		Destroy(tween);

		// The shot and putting buttons share OnShotButton, so both use the same two-press gauge
		// cycle.
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.ShotButton, gameObject, OnShotButton, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.PuttingButton, gameObject, OnShotButton, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.MenuOpenButton, gameObject, OnMenuOpen, UIButtonMessage.Trigger.OnRelease);
		// Each angle button gets two handlers: press-stay for the held, auto-repeating step, and
		// release for a single step that also resets TickCount.
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.RightAngle, gameObject, OnAngleControllPressBtn, UIButtonMessage.Trigger.OnPressStay);
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.LeftAngle, gameObject, OnAngleControllPressBtn, UIButtonMessage.Trigger.OnPressStay);
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.RightAngle, gameObject, OnAngleControllBtn, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.LeftAngle, gameObject, OnAngleControllBtn, UIButtonMessage.Trigger.OnRelease);
		
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.FallballButton, gameObject, OnFallBallButton, UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.BlowingButton, gameObject, OnBlowingButton, UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.RecBtn, gameObject, OnEveryPlayRecordEvent, UIButtonMessage.Trigger.OnClick);

		UIHelper.RegisterUIButtonHandler(InGameUIGroups.ReplayButton, gameObject, OnReplayEvent);
		UIHelper.RegisterUIButtonHandler(InGameUIGroups.StageFinishButton, gameObject, OnStageFinish, UIButtonMessage.Trigger.OnClick);

		// The helper UI's next-step event unpauses the game; see OnNextStepEvent.
		HelperUI.OnNextStepEventHandler += new HelpUI.OnNormalVoidEvent(OnNextStepEvent);

		// Shows the shot button, hides the putting and fall controls, and resets the gauge.
		// Because FallController is already inactive by the next call,
		// FallBallControllerShow(false) does not re-enable anything.
		ShowShotButton();
		InGameUIGroups.UseItem.SetActive(false);
		InGameUIGroups.AlarmObject.SetActive(false);
		FallBallControllerShow(false);

		InGameUIGroups.TutorialUI.SetActive(false);
		WeatherPlaneActive(false);
	}

	/// <summary>
	/// Toggles recording. When recording is unsupported, it only resets the button visuals. A
	/// running recording is stopped and OnRecordingEventHandler is raised. A paused recording is
	/// resumed, and if none is running one is started; both of those then blink the recording
	/// sprite red. The event is raised on both start and stop, so listeners must query Everyplay to
	/// tell which happened.
	/// </summary>
	public void OnEveryPlayRecordEvent(GameObject obj)
	{
        if (!Everyplay.IsRecordingSupported())
        {
            DefaultRec();
            return;
        }
        if (Everyplay.IsRecording())
        {
			Everyplay.StopRecording();
            DefaultRec();

			if (OnRecordingEventHandler != null)
				OnRecordingEventHandler();
            return;

        }
        else if (Everyplay.IsPaused())
        {
			Everyplay.ResumeRecording();
        }
		else if(!Everyplay.IsRecording())
		{
			Everyplay.StartRecording();
		}
		else
		{
			DefaultRec();
			return;
		}

        // Any earlier blink tween is removed before a new one is added, so only one tween drives
        // the sprite's alpha.
        TweenAlpha tweenAlpha = InGameUIGroups.RecordingSpr.gameObject.GetComponent<TweenAlpha>();

        if (tweenAlpha != null)
        {
            Destroy(tweenAlpha);
        }
        tweenAlpha = InGameUIGroups.RecordingSpr.gameObject.AddComponent<TweenAlpha>();
        // PingPong between alpha 0 and 1 in 0.4 s steps makes the sprite blink until DefaultRec
        // removes the tween.
        tweenAlpha.style = UITweener.Style.PingPong;
        tweenAlpha.from = 0;
        tweenAlpha.to = 1;
        tweenAlpha.duration = 0.4f;

		InGameUIGroups.RecBtn.target.color = Color.red;
		InGameUIGroups.RecordingSpr.color = Color.red;
        
		if (OnRecordingEventHandler != null)
			OnRecordingEventHandler();
	}	

	/// <summary>
	/// Ends the recording visuals by removing the blink tween and turning the button and sprite
	/// white.
	/// </summary>
	public void DefaultRec()
	{
		TweenAlpha tweenAlpha = InGameUIGroups.RecordingSpr.gameObject.GetComponent<TweenAlpha>();

		if (tweenAlpha != null)
		{
            Destroy(tweenAlpha);
		}


        InGameUIGroups.RecBtn.target.color = Color.white;
        InGameUIGroups.RecordingSpr.color = Color.white;

    }
    #region BackGroundPlane
    /// <summary>
    /// Without a UISprite on the plane, it returns without changing the plane's active state.
    /// Hiding snaps alpha to 0; showing starts a 3-second fade from 0 to 0.4.
    /// </summary>
    public void WeatherPlaneActive(bool show = true)
    {
        UISprite uisprite = InGameUIGroups.TimeWeatherPlane.gameObject.GetComponent<UISprite>();
        if (uisprite == null)
            return;

        if (!show)
        {

            uisprite.alpha = 0.0f;

        }
        else
            WeatherPlaneAlphaShow();

        InGameUIGroups.TimeWeatherPlane.gameObject.SetActive(show);
    }

    /// <summary>
    /// Replaces any running tween; the new fade starts from 0 whatever the current alpha is.
    /// </summary>
    public void WeatherPlaneAlphaShow()
    {
        TweenAlpha tweenAlpha = InGameUIGroups.TimeWeatherPlane.GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
        {
            Destroy(tweenAlpha);
        }
        tweenAlpha = InGameUIGroups.TimeWeatherPlane.gameObject.AddComponent<TweenAlpha>();
        
        tweenAlpha.from = 0.0f;
        tweenAlpha.to = 0.4f;
        tweenAlpha.duration = 3.0f;
    }

    /// <summary>
    /// The fade starts from the sprite's current alpha, so hiding halfway through a fade-in
    /// continues smoothly. The plane stays active at alpha 0.
    /// </summary>
    public void WeatherPlaneAlphaHide()
    {
        UISprite uisprite = InGameUIGroups.TimeWeatherPlane.gameObject.GetComponent<UISprite>();
        if (uisprite == null)
            return;

        TweenAlpha tweenAlpha = InGameUIGroups.TimeWeatherPlane.GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
        {
            Destroy(tweenAlpha);
        }
        tweenAlpha = InGameUIGroups.TimeWeatherPlane.gameObject.AddComponent<TweenAlpha>();

        tweenAlpha.from = uisprite.alpha;
        tweenAlpha.to = 0.0f;
        tweenAlpha.duration = 3.0f;

    }
    #endregion

    #region QuestUIControll

    public void QuestUIShow(bool show = true)
    {
        InGameUIGroups.QuestUIObj.SetActive(show);
    }

    /// <summary>
    /// Returns early on a null table, but needs RewardItemList to hold at least one entry. The
    /// reward sprite comes from that entry, and the quest's item icon and name come from
    /// ItemDescFromQuestTable.
    /// </summary>
    public void InitQuestData(QuestTableDesc table)
    {
        if(table == null)
        {
            return;
        }

        GameItemDesc itemDesc = null;
        GameItemDesc SelectItemdesc = null;
        itemDesc = GameManager.Instance.GameItemDescManager.GetItemDesc((int)table.RewardItemList[0].RewardItemType);
        SelectItemdesc = ItemDescFromQuestTable(table.QuestType);
        
        InGameUIGroups.QuestUseItemSpr.spriteName = SelectItemdesc.IConName;
        

        string itemname = GameManager.Instance.GameLocalTextManager.GetTextDesc(SelectItemdesc.ItemName);

        UIHelper.SetLabelText(InGameUIGroups.SelectItemName, itemname);

        InGameUIGroups.RewardItemSpr.spriteName = itemDesc.IConName;

        string text = string.Empty;

        if (table.QuestValue != 0)
        {
            string baseQuestComment = GameManager.Instance.GameLocalTextManager.GetTextDesc(table.Description);
            // "[000000]" is a black colour tag. Progress starts at zero, so a QuestValue of 5
            // shows the description followed by 0/5.
            text = "[000000]" + baseQuestComment + "0/" + table.QuestValue;
        }
        else if(table.QuestValue == 0)
        {
            // Quests with no target value show fixed localized text chosen by quest type.
            text = ZeroValueReturnInfo(table);
        }

        QuestComment(text);
    }

    /// <summary>
    /// Picks a localized text key for quests whose QuestValue is 0. Only the nine listed quest
    /// types set a key; for any other type the key stays empty.
    /// </summary>
    private string ZeroValueReturnInfo(QuestTableDesc table)
    {

        string name = string.Empty;

        switch (table.QuestType)
        {
            case SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_COUNT:
                name = "QUEST_TYPE_ITEM_NOCOUNT";
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_GET:
                name = "QUEST_TYPE_NO_ITEM_GET";
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_SKILL_COUNT:
                name = "QUEST_TYPE_SKILL_NOCOUNT";
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_MAGNETISM:
                name = "QUEST_TYPE_NO_MAGNETISM";
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_TRIGGER:
                name = "QUEST_TYPE_NO_TRIGGER";
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_WATERHAZARD:
                name = "QUEST_TYPE_NO_WATERHAZARD";
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_OUTOFBOUND:
                name = "QUEST_TYPE_NO_OUTOFBOUND";
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_THUNDERBOLT:
                name = "QUEST_TYPE_NO_THUNDERBOLT";
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_BUNKER:
                name = "QUEST_TYPE_NO_BUNKER";
                break;
        }
        return GameManager.Instance.GameLocalTextManager.GetTextDesc(name);
    }

    /// <summary>
    /// Shows the completed state and needs a non-null table with at least one reward. Unlike
    /// InitQuestData, QuestUseItemSpr and the name label get the reward item here, and
    /// RewardItemSpr gets the quest's item. The count label is revealed as "x" plus the reward
    /// count, for example "x3".
    /// </summary>
    public void QuestClearState(QuestTableDesc table)
    {
        GameItemDesc itemdesc = null;
        GameItemDesc selectitemdesc = null;
        itemdesc = GameManager.Instance.GameItemDescManager.GetItemDesc((int)table.RewardItemList[0].RewardItemType);
        selectitemdesc = ItemDescFromQuestTable(table.QuestType);

        InGameUIGroups.QuestUseItemSpr.spriteName = itemdesc.IConName;

        string itemname = GameManager.Instance.GameLocalTextManager.GetTextDesc(itemdesc.ItemName);
    
        UIHelper.SetLabelText(InGameUIGroups.SelectItemName, itemname);

        string clearcomment = GameManager.Instance.GameLocalTextManager.GetTextDesc("QUEST_COMPLETE");

        InGameUIGroups.RewardItemSpr.spriteName = selectitemdesc.IConName;

        InGameUIGroups.SelectCount.gameObject.SetActive(true);
        UIHelper.SetLabelText(InGameUIGroups.SelectCount, "x" + table.RewardItemList[0].Count);

        QuestComment(clearcomment);
    }

    public void QuestComment(string questinfo)
    {
        UIHelper.SetLabelText(InGameUIGroups.QuestComment, questinfo);
    }

    /// <summary>
    /// Maps a quest type to the inventory item it concerns. QUEST_TYPE_ITEM_COUNT and any type not
    /// listed fall to IronBall, so an item lookup is always made.
    /// </summary>
    public GameItemDesc ItemDescFromQuestTable(SharedData.QUEST_TYPE type)
    {
        SharedData.INVEN_ITEM_TYPE itemtype = SharedData.INVEN_ITEM_TYPE.NoneItem;
        GameItemDesc itemdesc = null;
        switch (type)
        {
            case SharedData.QUEST_TYPE.QUEST_TYPE_POWERBALL_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.PowerBall;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_BRUSHITEM_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.BrushItem;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_BLOWINGITEM_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.BlowingItem;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_CLOCKITEM_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.ClockItem;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_EMPBALL_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.EMPBall;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_GLUEBALL_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.GlueBall;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_GRAVITYBALL_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.GravityBall;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_LIGHTNINGRODITEM_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.LightningRodItem;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_WEATHERITEM_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.WeatherItem;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_ICEBALL_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.IceBall;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_MULLIGANITEM_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.MulliganItem;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_TRACKINGITEM_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.TrackingItem;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_UMBRELLAITEM_USE:
                itemtype = SharedData.INVEN_ITEM_TYPE.UmbrellaItem;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_SKILL_COUNT:
                itemtype = SharedData.INVEN_ITEM_TYPE.SkillRechargeItem;
                break;
            case SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_COUNT:
                itemtype = SharedData.INVEN_ITEM_TYPE.IronBall;
                break;
            default:
                itemtype = SharedData.INVEN_ITEM_TYPE.IronBall;
                break;
        }

        if (itemtype != SharedData.INVEN_ITEM_TYPE.NoneItem)
        {
            itemdesc = GameManager.Instance.GameItemDescManager.GetItemDesc((int)itemtype);
            return itemdesc;
        }
        return null;
    }
    #endregion
    #region LoadingUIControll
    /// <summary>
    /// The background and the loading panel are switched together; FixedUpdate keys the tooltip off
    /// LoadingBg.
    /// </summary>
    public void LoadingUIShow(bool show = true)
    {
        InGameUIGroups.LoadingBg.SetActive(show);
        InGameUIGroups.LoadingUI.SetActive(show);
    }

    /// <summary>
    /// progressvalue is on a 0–100 scale, and the bar gets it divided by 100. With comment "45" and
    /// value 45, the label reads "( 45/ 100% )" and the bar gets 0.45. From 100 upward the label is
    /// fixed text, but the bar value is not clamped here.
    /// </summary>
    public void ProgressbarEvent(string comment, float progressvalue)
    {
        float progressValue = progressvalue / 100;

        string progressText = "( " + comment + "/ 100% )";

        if(progressvalue >= 100.0f)
        {
            progressText = "( 100 / 100% )";
        }

        if(progressText != null)
            UIHelper.SetLabelText(InGameUIGroups.LoadingLabel, progressText);

        InGameUIGroups.LoadingProgress.value = progressValue;

    }

    #endregion
    /// <summary>
    /// Stage 9 is labelled with the LastHole text; any other number, for example 4, shows the Hole
    /// text followed by 4.
    /// </summary>
    public void StageInfo(int coursenumber,int stagenumber)
    {
        UIHelper.SetLabelText(InGameUIGroups.CourseNumber, GameManager.Instance.GameLocalTextManager.GetTextDesc("Course") + " " + coursenumber);
        if (stagenumber != 9)
        {
           UIHelper.SetLabelText(InGameUIGroups.StageNumber, GameManager.Instance.GameLocalTextManager.GetTextDesc("Hole") + " " + stagenumber);
        }
        else
        {
			UIHelper.SetLabelText(InGameUIGroups.StageNumber, GameManager.Instance.GameLocalTextManager.GetTextDesc("LastHole"));
        }
    }

    /// <summary>
    /// Adds the tip only if an equal string is not already queued; List.Find returns null for a
    /// miss on a string list.
    /// </summary>
    public void TutorialMapList(String tip)
    {
        string Finddata = CurMapTutorialList.Find(delegate (string tipname)
        {
            return tipname.Equals(tip);
        });

        if(Finddata == null)
        {
            CurMapTutorialList.Add(tip);
        }
    }

    public void OnMenuOpen(GameObject obj)
    {
        // Invoked with no argument, so subscribers get the delegate's default show = true.
        if(OnMenuOpenEventHandler != null)
            OnMenuOpenEventHandler();
    }

    #region OnStageFinish
    public void OnStageFinishShow()
    {
        InGameUIGroups.StageFinishUI.SetActive(true);
    }

    public void OnStageFinish(GameObject btn)
    {
        if (OnStageFinishEventHandler != null)
            OnStageFinishEventHandler();
	}
    #endregion

    #region everyPlay

    public void OnReplayEvent(GameObject obj)
    {
        Everyplay.SharedInstance.PlayLastRecording();
    }
    #endregion

    #region FallBall && BlowingBall
    /// <summary>
    /// After raising the event it hides the fall controller; because that controller was active,
    /// the shot button's parent is shown again.
    /// </summary>
    public void OnFallBallButton(GameObject btn)
    {
        if (OnFallBallEventHandler != null)
        {
            OnFallBallEventHandler();
        }
        FallBallControllerShow(false);
    }

    public void OnBlowingButton(GameObject btn)
    {
        if (OnBlowingEventHandler != null)
        {
            OnBlowingEventHandler();
        }
    }

    public void OnNextStageButton(GameObject btn)
    {
        if (OnNextStageEventHandler != null)
            OnNextStageEventHandler();
    }

    /// <summary>
    /// Showing hides the shot and putting button parents. Hiding restores only the shot button's
    /// parent, and only if the controller was active, so a second hide changes nothing and the
    /// putting button stays hidden.
    /// </summary>
    public void FallBallControllerShow(bool show = false)
    {
        if(show)
        {
            InGameUIGroups.ShotButton.transform.parent.gameObject.SetActive(false);
            InGameUIGroups.PuttingButton.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if(InGameUIGroups.FallController.gameObject.activeSelf)
            {
                InGameUIGroups.ShotButton.transform.parent.gameObject.SetActive(true);
            }
        }

        InGameUIGroups.FallController.SetActive(show);
    }

    public void BlowingControllerShow(bool show = false)
    {
        InGameUIGroups.BlowingController.SetActive(show);
    }
    #endregion

    #region PAUSE && SHOTButton
    /// <summary>
    /// TopMenu follows gamefactor regardless of show. Opening refreshes the currency labels:
    /// PointFactor gets Gold and GoldFactor gets Cristal, formatted with group separators in the
    /// current culture, for example 12345 as 12,345.
    /// </summary>
    public void PauseUIShow(bool show = false,bool gamefactor = true)
    {
        InGameUIGroups.TopMenu.SetActive(gamefactor);

        if (show)
        {
            string goldfactor = string.Format("{0:n0}", GameManager.Instance.UserPlayerData.Gold);
            string cristal = string.Format("{0:n0}", GameManager.Instance.UserPlayerData.Cristal);
            UIHelper.SetLabelText(InGameUIGroups.PointFactor, goldfactor);
            UIHelper.SetLabelText(InGameUIGroups.GoldFactor, cristal);
        }

        InGameUIGroups.PauseUI.SetActive(show);
    }

    /// <summary>
    /// Same label refresh as opening the pause UI, without changing any visibility.
    /// </summary>
    public void RefreshGameFactor()
    {
        string goldfactor = string.Format("{0:n0}", GameManager.Instance.UserPlayerData.Gold);
        string cristal = string.Format("{0:n0}", GameManager.Instance.UserPlayerData.Cristal);
        UIHelper.SetLabelText(InGameUIGroups.PointFactor, goldfactor);
        UIHelper.SetLabelText(InGameUIGroups.GoldFactor, cristal);
    }

    /// <summary>
    /// Activates the alarm object directly without queuing anything; while it is visible, Update
    /// will not bring up queued texts.
    /// </summary>
    public void AlarmMessageSpriteChange(string sprname)
    {
        InGameUIGroups.AlarmObject.SetActive(true);
        InGameUIGroups.AlarmMessage.spriteName = sprname;
    }

    /// <summary>
    /// Queues msg unless an equal string is already queued. If an alarm is already visible, it
    /// returns and the text waits in the queue; otherwise msg is shown right away.
    /// </summary>
    public void AlarmMessageLabelChange(string msg, float duration = 1.5f)
    {
        string Find = InGameUIGroups.AlarmList.Find(delegate (string data)
        {
            return data.Equals(msg);
        });

        if(Find == null)
            InGameUIGroups.AlarmList.Add(msg);


        if (InGameUIGroups.AlarmObject.activeSelf)
            return;

        InGameUIGroups.AlarmObject.SetActive(true);
        // The label must carry a TweenAlpha; its duration is set here, before the text is shown,
        // and the component is read without a null check.
        InGameUIGroups.AlarmMessageLabel.GetComponent<TweenAlpha>().duration = duration;

        UIHelper.SetLabelText(InGameUIGroups.AlarmMessageLabel, msg);
        // Resizes the label to fit the new text.
        InGameUIGroups.AlarmMessageLabel.AssumeNaturalSize();
    }
    
    /// <summary>
    /// Only swaps the label text for the StartComment text; the queue and visibility are left as
    /// they are.
    /// </summary>
    public void AlarmClearChange()
    {
        string Text = GameManager.Instance.GameLocalTextManager.GetTextDesc("StartComment");
        UIHelper.SetLabelText(InGameUIGroups.AlarmMessageLabel, Text);
        InGameUIGroups.AlarmMessageLabel.AssumeNaturalSize();
    }

    //터치 이벤트 유무 체크
    public void InputEventState(SharedData.eINPUT_UIEVENT state)
    {
        InputEvent = state;
    }

    /// <summary>
    /// The shot and putting button parents are shown one at a time, and the fall controller is
    /// hidden. The gauge is reset only when the shot button is the one shown.
    /// </summary>
    public void ShowShotButton(bool show = true)
    {
        InGameUIGroups.ShotButton.transform.parent.gameObject.SetActive(show);
        InGameUIGroups.PuttingButton.transform.parent.gameObject.SetActive(!show);
        InGameUIGroups.FallController.SetActive(false);
        if (show)
        {
            ResetGuageBar();
        }
    }

    public void UseItem(string sprname)
    {
    }

    /// <summary>
    /// Returns the gauge to rest: the bar is hidden and set back to InitGuageAngle, and both fire
    /// flags and GameManager's ShotController are cleared, so the next press starts a new swing.
    /// </summary>
    public void ResetGuageBar()
    {
        InGameUIGroups.GuageBarProgress.gameObject.SetActive(false);
        InGameUIGroups.GuageBar.transform.localEulerAngles = new Vector3(0, 0, InitGuageAngle);
        InGameUIGroups.ShotValue = false;
        GameManager.Instance.ShotController = false;
        IsShotGuageEnable = false;
    }

    /// <summary>
    /// Works as a two-press cycle and is ignored while input is disabled, during DirectionState, or
    /// after a shot until ResetGuageBar. The first press shows the gauge and starts Update swinging
    /// it. The second press computes ShotPower, raises the impact event and sets ShotController,
    /// which freezes the gauge.
    /// </summary>
    public void OnShotButton(GameObject Object)
    {
        if (InputEvent == SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT)
        {
            return;
        }
        if (GameManager.Instance.CurGameSate == SharedData.InGameState.DirectionState)
        {
            return;
        }
        if (InGameUIGroups.ShotValue == true)
        {
            return;
        }

        if (IsShotGuageEnable)
        {
            InGameUIGroups.ShotValue = true;
            // Update keeps the gauge near 60–180 degrees, so power is about 0–120. A gauge stopped
            // at 95 gives |180 - 95| = 85.
            ShotPower = (int)Mathf.Abs(InitGuageAngle - InGameUIGroups.GuageBar.transform.localEulerAngles.z);

            if (OnShotImpactEventHandle != null)
            {
                OnShotImpactEventHandle(ShotPower);
            }

            GameManager.Instance.ShotController = true;
        }
        else
        {
            GameManager.Instance.ShotController = false;
            InGameUIGroups.GuageBarProgress.gameObject.SetActive(true);
        }

        IsShotGuageEnable = !IsShotGuageEnable;
    }

    /// <summary>
    /// Swings the gauge back and forth between 60 and 180 degrees, raises the gauge update event,
    /// then shows the oldest queued alarm if none is visible.
    /// </summary>
    void Update()
    {

        if (IsShotGuageEnable)
        {
            Vector3 angles = InGameUIGroups.GuageBar.transform.localEulerAngles;
            // This return leaves Update entirely, so while the gauge is swinging with
            // ShotController set, the gauge event and alarm queue are skipped for that frame.
            if (GameManager.Instance.ShotController)
            {
                return;
            }

            // Direction flips only at the bounds and keeps its value in between. The step is
            // applied after the test, so the angle can pass a bound by one frame's step, about 1.3
            // degrees at 80 deg/s and 60 fps.
            if (angles.z >= 180)
            {
                AngleValue = -1;
            }
            else if (angles.z < 60)
            {
                AngleValue = 1;
            }


            float Speed = NormalValue;

            // Putting mode is detected by whether the putting button's parent is active.
            if (InGameUIGroups.PuttingButton.transform.parent.gameObject.activeSelf)
            {
                Speed = GreenValue;
            }

            angles.z += Speed * Time.deltaTime * AngleValue;
            InGameUIGroups.GuageBar.transform.localEulerAngles = angles;

            ShotAngle = Vector3.zero;

        }

        if (OnGuageBarAngleUpdateEventHandler != null)
        {
            OnGuageBarAngleUpdateEventHandler((int)MaxShotPower);
        }

        // Shows the queue head only when nothing is on screen; AlarmMessageFinish hides the alarm
        // and drops the head, so the next text appears on a later frame.
        if(InGameUIGroups.AlarmList.Count == 0)
            return;

        if (InGameUIGroups.AlarmObject.activeSelf)
            return;

        AlarmMessageLabelChange(InGameUIGroups.AlarmList[0]);
    }

    /// <summary>
    /// While the loading background is active, the tooltip is shown on the first step and its text
    /// is rewritten from GameManager's LoadingTipComment on every physics step, so changes to the
    /// tip appear during loading.
    /// </summary>
    public void FixedUpdate()
    {
        if(InGameUIGroups.LoadingBg.gameObject.activeSelf)
        {
            if(!InGameUIGroups.LoadingTooltip.gameObject.activeSelf)
            {
                InGameUIGroups.LoadingTooltip.gameObject.SetActive(true);
                UIHelper.SetLabelText(InGameUIGroups.LoadingTooltip, GameManager.Instance.LoadingTipComment);
            }

            else
            {
                UIHelper.SetLabelText(InGameUIGroups.LoadingTooltip, GameManager.Instance.LoadingTipComment);
            }
            

        }
    }
    /// <summary>
    /// Ignores touches while input is disabled or when there is no game camera. A hit from the UI
    /// camera's ray consumes the touch, so taps on UI colliders do not steer the ball. On a world
    /// hit, WeatherFogErase gets the first chance to consume the touch, and only then do objects
    /// whose tag contains "Player" set the direction.
    /// </summary>
    public void OnTouchEvent(TouchEvent touchEvent, TouchInput touchInput)
	{
		if(InputEvent == SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT)
		{
			return;
		}

		if(GameManager.Instance.GameCamera == null)
		{
			return;
		}

			if(GameManager.Instance.UICamera != null)
			{
				Ray Uiray = GameManager.Instance.UICamera.ScreenPointToRay(touchInput.TouchPosition);
				RaycastHit UiHit;
				if(Physics.Raycast(Uiray, out UiHit))
				{
					return;
				}
			}

			Ray ray = GameManager.Instance.GameCamera.ScreenPointToRay(touchInput.TouchPosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit))
			{
				if(GameManager.Instance.WeatherFogErase(touchInput))
				{
					return;
				}

				if(hit.collider.gameObject.tag.Contains("Player"))
				{
					Vector3 ballPos = InGameUIGroups.BallDirectionObj.transform.position;

					Vector3 impactdirection = hit.point;
					// Moving the touch point to the ball's z keeps the direction vector in the XY
					// plane.
					impactdirection.z = ballPos.z;

					Vector3 origin = (ballPos - impactdirection).normalized;
					// Atan2(-x, y) measures the angle from +Y. A touch straight below the ball
					// gives origin (0,1) and Angle 0, so the arrow is set to z = -90; origin
					// (-1,0) gives 90.
					float Angle = Mathf.Atan2(-origin.x, origin.y) * Mathf.Rad2Deg;

                    if (InGameUIGroups.BallDirectionObj.transform.localEulerAngles.z == Angle)
						return;

					InGameUIGroups.BallDirectionObj.transform.localEulerAngles = new Vector3(0, 0, Angle  - 90);

					if(OnBallAngleDragEventHandler != null)
					{
						// Listeners get the same rotation value that was applied to the direction
						// object.
						OnBallAngleDragEventHandler(Angle - 90);

					}

					return;
				}

				
			}
	}
	/// <summary>
	/// The release handler does a single step: LeftAngle sends a positive value, and any other
	/// button a negative one. In the Windows editor the step is 100 * deltaTime (about 1.67 at 60
	/// fps); elsewhere it is a fixed 0.8. It then resets TickCount so the next hold waits again.
	/// </summary>
	public void OnAngleControllBtn(GameObject Object)
	{
		if(InputEvent == SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT)
		{
			return;
		}

		if(OnBallDirectionEventHandle != null)
		{
			if(Object.GetComponent<UIImageButton>() == InGameUIGroups.LeftAngle)
			{
				if(Application.platform == RuntimePlatform.WindowsEditor)
				{
					OnBallDirectionEventHandle(100.0f * Time.deltaTime);		
				}
				else
				{
					OnBallDirectionEventHandle(0.8f);		
				}
			}
			else
			{
                if (Application.platform == RuntimePlatform.WindowsEditor)
				{
					OnBallDirectionEventHandle(-100.0f * Time.deltaTime);		
				}
				else
				{
					OnBallDirectionEventHandle(-0.8f);		
				}
			}
		}
		TickCount = 0;
	}

	/// <summary>
	/// Each press-stay callback adds one to TickCount. Callbacks 1–17 do nothing, and from the 18th
	/// on each callback steps by 1.0 (scaled by deltaTime in the editor) until release resets the
	/// count. Calls made while input is disabled are not counted.
	/// </summary>
	public void OnAngleControllPressBtn(GameObject Object)
	{
		if(InputEvent == SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT)
		{
			return;
		}

		TickCount ++;
		if(TickCount < 18)
		{
			return;
		}

		if(OnBallDirectionEventHandle != null)
		{

		    if (Object.GetComponent<UIImageButton>() == InGameUIGroups.LeftAngle)
		    {
                if (Application.platform == RuntimePlatform.WindowsEditor)
                    OnBallDirectionEventHandle(100.0f * Time.deltaTime);
			    else
                    OnBallDirectionEventHandle(1.0f);
		    }
		    else
		    {
                if (Application.platform == RuntimePlatform.WindowsEditor)
                    OnBallDirectionEventHandle(-100.0f * Time.deltaTime);
                else
				    OnBallDirectionEventHandle(-1.0f);
		    }
		}
	}
	/// <summary>
	/// Only the block whose type matches state runs, and only if the mission has data of that type.
	/// The normal block shows value against the par target and turns red (ff412c) once CurShotCount
	/// exceeds it; for example, MissionValue 4 with 5 shots shows red.
	/// </summary>
	public void MissionTypeValue(GameMission mission, GameMissionDesc.eMISSION_TYPE state,float value,bool min = false)
	{
		GameMission.MissionData Data = mission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);

		if(Data != null && state == GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION)
		{
			bool MissionApply = false;

			if(Data.Desc.MissionValue < GameManager.Instance.CurShotCount)
			{
				MissionApply = true;
			}
			UIHelper.SetLabelText(InGameUIGroups.Mission,GameManager.Instance.GameLocalTextManager.GetTextDesc("Par")+" "+ (MissionApply ? "[ff412c]":"[ffffff]") +"" + (int)value + "[ffffff]" + " / " + Data.Desc.MissionValue );
		}

		GameMission.MissionData Data2 = mission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eTIME_MISSION);
		if(Data2 != null && state == GameMissionDesc.eMISSION_TYPE.eTIME_MISSION)
		{
			// Minutes and seconds are worked out, but the label uses realsec, the total whole
			// seconds, truncated toward zero.
			int min1 = (int)value / 60;
			int sec = (int)value % 60;

			int realsec = (int)value;

			bool MissionApply = false;

			// Overtime needs both a negative remaining time in the mission data and a negative
			// value; value -7.4 gives realsec -7.
			if(Data2.Desc.MissionValue - Data2.Time < 0.0f && realsec < 0)
			{
				MissionApply = true;
			}

			if(min1 < 0 || sec < 0 || realsec < 0)
			{
				min1 = Mathf.Abs(min1);
				sec = Mathf.Abs(sec);
				realsec = Mathf.Abs(realsec);
			}

			// The negative sign is carried by the " -" text and the number is shown as an absolute
			// value padded to two digits, so -7 reads as the Time text, then -07, then s, in red;
			// 125 stays 125.
			string ss = String.Format(GameManager.Instance.GameLocalTextManager.GetTextDesc("Time") + (MissionApply ? " -" : " ") + "{0:00}", realsec);
			UIHelper.SetLabelText(InGameUIGroups.Mission,(MissionApply ? "[ff412c]" + ss :  "[ffffff]" + ss) + "s");
		}
	}
	public void BoardMissionShow(bool show = false)
	{
		InGameUIGroups.BoardMissionUI.SetActive(show);
	}
	/// <summary>
	/// Shows the board panel, sets its text and resizes the label to fit.
	/// </summary>
	public void BoardMissionString(string Missionname)
	{
		BoardMissionShow(true);
		UIHelper.SetLabelText(InGameUIGroups.BoardMissionString, Missionname);
		InGameUIGroups.BoardMissionString.AssumeNaturalSize();
	}
	public void StrokeValue(int value, bool over = false)
	{
	}

	/// <summary>
	/// Resets the label's alpha tween and hides the alarm, then drops the queue head so Update can
	/// show the next text, and finally starts the finish handler as a coroutine.
	/// </summary>
	public void AlarmMessageFinish()
	{
		InGameUIGroups.AlarmMessageLabel.GetComponent<TweenAlpha>().Reset(0f);
		InGameUIGroups.AlarmObject.SetActive(false);
		
		
		if(InGameUIGroups.AlarmList.Count != 0)
			InGameUIGroups.AlarmList.RemoveAt(0);

		if(OnAlarmMessageFinishHandler != null)
		{
			StartCoroutine(OnAlarmMessageFinishHandler());
		}
	}

	/// <summary>
	/// Does nothing for a null desc, a map whose TutorialValue is already true, an empty list, or a
	/// list whose first entry is eTutorial_NONE. Otherwise it queues each type in HelperUI, pauses
	/// the game with the pause UI and starts the helper; OnNextStepEvent later undoes the pause.
	/// </summary>
	public void CurTutorialTipList(GameMapDesc desc)
	{
		if(desc == null)
		{
			return;
		}

		if (desc.TutorialValue == true)
		{
			return;
		}

		if(desc.TutorialList.Count == 0)
		{
			return;
		}

		if(desc.TutorialList[0] == SharedData.TutorialType.eTutorial_NONE)
		{
			return;
		}

		foreach(SharedData.TutorialType type in desc.TutorialList)
		{
			HelperUI.AddStartHelperFromType(type);
		}
		GameManager.Instance.CurGameSate = SharedData.InGameState.PauseState;
		PauseUIShow(true);
		HelperUI.InGameHelperStart();
	}

	/// <summary>
	/// Subscribed in InitializeUI to HelperUI's next-step event.
	/// </summary>
	public void OnNextStepEvent()
	{
		PauseUIShow(false);
		GameManager.Instance.CurGameSate = SharedData.InGameState.PlayState;
	}

	/// <summary>
	/// Steps through queued tutorial images. With none left, it hides the tutorial UI, closes the
	/// pause UI and resumes play. Otherwise it stays paused, shows the oldest image and removes it.
	/// ButtonChangeImage leaves the button disabled, so it is enabled again afterwards.
	/// </summary>
	public void OnTutorialButton(GameObject tutorial)
    {
		if(CurMapTutorialList.Count == 0)
		{
			InGameUIGroups.TutorialUI.SetActive(false);
			PauseUIShow(false);
			GameManager.Instance.CurGameSate = SharedData.InGameState.PlayState;

			return;
		}

		GameManager.Instance.CurGameSate = SharedData.InGameState.PauseState;

		ButtonChangeImage(InGameUIGroups.TutorialUIBtn,CurMapTutorialList[0]);
		
		if(CurMapTutorialList.Count != 0)
			CurMapTutorialList.RemoveAt(0);
		InGameUIGroups.TutorialUIBtn.enabled = true;
	}

	/// <summary>
	/// Takes the number after the first three characters of the sprite name; the name must be at
	/// least three characters with a numeric rest, or Substring or Convert throws. "05" drops its
	/// first character to give 5, while "10", "20" and "12" are kept as they are.
	/// </summary>
	private void ButtonChangeImage(UIImageButton button,string sprname)
	{
		if(button == null)
		{
			return;
		}
		string numbertext = sprname.Substring(3);

		string text;
		if(!numbertext.Equals("10") && !numbertext.Equals("20") && numbertext.Contains("0"))
		{
			text = numbertext.Substring(1);
		}
		else
		{
			text = numbertext;
		}
		int number = Convert.ToInt32(text);

		// Six images per atlas: 5 gives (5 - 1) / 6 = 0 and atlas TutorialUI01, and 12 gives 1 and
		// TutorialUI02. If no atlas has that name, the button keeps its current atlas.
		int atlasnumber = (number - 1) / 6;

		UIAtlas atlas = TutorialAtlas.Find((delegate (UIAtlas index) {
			return index.name.Equals("TutorialUI0" + (atlasnumber + 1));
		}));

		if (atlas)
		{
			button.target.atlas = atlas;
		}

		// The same sprite is set for all four button states so the image does not change on hover
		// or press.
		button.pressedSprite = sprname;
		button.disabledSprite = sprname;
		button.hoverSprite = sprname;
		button.normalSprite = sprname;
		button.enabled = false;
	}


#endregion
}
