/*
 * Drives the end-of-hole results panel: it fills labels, runs an animated score count-up, grants
 * rewards and reveals the exit buttons. The caller works in order: ClearFactor stores score, max
 * score, map and missions; RewardItemData picks grade art and the reward entry; PlayTimeData
 * writes the time; ClearFactor2 stores bonus points and flags. ResultShowEndEvent starts the
 * count-up that FixedUpdate advances each physics step, PlugShowEndEvent adds bonus points and
 * restarts it, and OnProgressFinish grants items, opens the buttons and raises
 * ResultFinishUIEventHandler. A score of zero means a failed hole, which shows zero experience and
 * skips bonuses.
 */
using UnityEngine;
using System;
using SharedData;
using static GameScene;

public class ResultUI : MonoBehaviour
{

    [Serializable]
    public class ResultUIGroup
    {
        public GameObject OwnObject;
        
        public GameObject AdsRewardItemObj;
        public UISprite IConImg;
        public UISprite IConImg2;
        public UISprite AdsRewardItem;
        public UILabel RewardItemCount;
        public UILabel RewardItem2Count;
        public UILabel AdsRewardItemCount;

        public UIProgressBar ClearProgress;

        public UILabel ResultTitle;
        public UILabel ProgressLebel;

        public UIImageButton ReplayButton;
        public UIImageButton UnityAdsButton;

        public UIImageButton NextHole;
        public UILabel NextHoleTitle;
        public UIImageButton MainMenu;
        public UILabel MainMenuTitle;
        public UILabel ClearComment;

        public UIImageButton NewNextHoleButton;
        public UILabel NewNextHoleName;

        public UILabel ShareTitle;

        public UILabel MissionTypeTitle;
        public UILabel MissionTypeValue;
        public UILabel MissionValueTitle;
        public UILabel MissionValue;
        public UILabel PlayTimeTitle;
        public UILabel PlayTimeValue;
        public UILabel ExpTitle;
        public UILabel ExpValue;
        public UILabel ScoreTitle;
        public UILabel ResultValueTitle;
        public UILabel ResultValue;

        public GameObject ComboObj;
        public GameObject PlugObj;
        public GameObject ParGradeObj;

        public UILabel ParGrade;

        public GameObject LevelUpObj;
        public UILabel LevelLabel;

        public UILabel ComboLabel;
        public UILabel PlugLabel;

        public UISprite GradeSpr;
        public UISprite Bonus;
    
    };

    public delegate void OnNormalVoidEvent();

    public enum ResultState
    {
        eStartResultState,
        eStartPlugState,
        eStartPlugProgressState,
        eItemShowState,
    }

    public event OnNormalVoidEvent OnNextHoleEventHandler;
    public event OnNormalVoidEvent OnMainMenuEventHandler;
    public event OnNormalVoidEvent OnNewNextEventHandler;

    public event OnNormalVoidEvent ResultFinishUIEventHandler;

    public event OnNormalVoidEvent UnityAdsCheckEventHandler;

    public ResultUIGroup ResultUIGroups;

    /// <summary>
    /// Denominator for the bar fill in ProgressValue, copied from the map by ClearFactor.
    /// </summary>
    protected long MaxScore = 0L;
    /// <summary>
    /// Target of the count-up. Zero marks a failed hole, and PlugShowEndEvent adds the bonus points
    /// to it.
    /// </summary>
    protected long CurPoint = 0L;
    /// <summary>
    /// Reward for the achieved grade, set by RewardItemData; when it is null, OnProgressFinish
    /// grants no grade item.
    /// </summary>
    protected RewardItemData RewardItem = null;

    /// <summary>
    /// While true, FixedUpdate advances the count-up, and the exit-button handlers and
    /// PlugShowEndEvent return at once.
    /// </summary>
    protected bool StartProgress = false;
    /// <summary>
    /// Score shown so far. It climbs toward CurPoint and keeps its value into a bonus count-up.
    /// </summary>
    protected float Progressvalue = 0.0f;

    /// <summary>
    /// Seconds the level-up badge has been visible; at five the badge is hidden and this resets.
    /// </summary>
    protected float LevelUpEnableTime = 0.0f;
    /// <summary>
    /// Seconds counted by FixedUpdate for the ten-second button timeout; nothing in this class
    /// resets it.
    /// </summary>
    protected float ButtonEnableTime = 0.0f;

    protected GameMapDesc CurMapDesc = null;
    protected ResultState CurResultState = ResultState.eStartResultState;

    protected MapGrade ResultGrade = MapGrade.None;

    protected ParPlayTimeDesc PlayTimeDesc = null;
    /// <summary>
    /// Bonus points that PlugShowEndEvent adds to CurPoint.
    /// </summary>
    protected int PlugPoint = 0;

    protected bool bNearPin = false;
    /// <summary>
    /// False triggers the no-putting bonus; true is the no-bonus default that PlugShowEndEvent
    /// restores.
    /// </summary>
    protected bool bNogreen = true;
    protected bool bLevelUp = false;
    protected bool bRecording = false;

    protected int ShotComboCount = 0;

    /// <summary>
    /// Time mission found by ClearFactor; PlayTimeData reads it to show the time goal.
    /// </summary>
    protected GameMission.MissionData TimeMission = null;
    
    /// <summary>
    /// Gives the title a default, which stays when ClearFactor gets no title for a cleared hole.
    /// </summary>
    void Awake()
    {
        string result_title = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Result");
        UIHelper.SetLabelText(ResultUIGroups.ResultTitle, result_title);
    }

    void Start()
    {

        UIHelper.RegisterUIButtonHandler(ResultUIGroups.ReplayButton, this.gameObject, OnReplayEvent, UIButtonMessage.Trigger.OnRelease);

        UIHelper.RegisterUIButtonHandler(ResultUIGroups.UnityAdsButton, this.gameObject, OnUnityEvent, UIButtonMessage.Trigger.OnRelease);

        UIHelper.RegisterUIButtonHandler(ResultUIGroups.NextHole, this.gameObject, OnNextHoleEvent, UIButtonMessage.Trigger.OnRelease);

        UIHelper.RegisterUIButtonHandler(ResultUIGroups.MainMenu, this.gameObject, OnMainMenuEvent, UIButtonMessage.Trigger.OnRelease);

        UIHelper.RegisterUIButtonHandler(ResultUIGroups.NewNextHoleButton, this.gameObject, OnNewNextHoleEvent, UIButtonMessage.Trigger.OnRelease);
        
        // Finishing a drag on the progress bar also runs OnProgressFinish, in addition to the call
        // made from FixedUpdate.
        ResultUIGroups.ClearProgress.onDragFinished += OnProgressFinish;

        string main_menu = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("MainManue");
        UIHelper.SetLabelText(ResultUIGroups.MainMenuTitle, main_menu);
        
        string next_hole = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ReTry");
        UIHelper.SetLabelText(ResultUIGroups.NextHoleTitle, next_hole);

        string share_title = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_SHARE_VIDEO");
        UIHelper.SetLabelText(ResultUIGroups.ShareTitle, share_title);

        string new_next_hole = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NextHole");
        UIHelper.SetLabelText(ResultUIGroups.NewNextHoleName, new_next_hole);
    }

    /// <summary>
    /// Must run before RewardItemData, which reads CurMapDesc; a curpoint of zero is treated as a
    /// failed hole throughout the screen.
    /// </summary>
    public void ClearFactor(GameMapDesc desc, long curpoint, GameMission mission, string TitleName, bool recording, bool levelup = false)
    {
        if (TitleName != null)
        {
            // A failed hole shows the fail text even with a title, but the achievement checks
            // below go by the title alone.
            string result_comment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(((curpoint == 0L) ? "FailComment" : TitleName));
            UIHelper.SetLabelText(ResultUIGroups.ResultTitle, result_comment);

            // Play Games achievementunlocked
            if (TitleName.Equals("HoleInOne") == true)
                GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_HOLE_IN_ONE", 100f);
            if (TitleName.Equals("Condor") == true)
                GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_CONDOR", 100f);
            if (TitleName.Equals("Albatross") == true)
                GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_ALBATROSS", 100f);
            if (TitleName.Equals("Eagle") == true)
                GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_EAGLE", 100f);
            if (TitleName.Equals("Birdie") == true)
                GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_BIRDIE", 100f);
        }
        else if (curpoint == 0L)
        {
            string result_comment2 = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("FailComment");
            UIHelper.SetLabelText(ResultUIGroups.ResultTitle, result_comment2);
        }

        // Either mission may be absent. Both present gives a combined label, goal only is handled
        // here, and time only is labelled later by PlayTimeData.
        GameMission.MissionData GoalMission = mission.FindMissionData( GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION );
        TimeMission = mission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eTIME_MISSION);

        UIHelper.SetLabelText(ResultUIGroups.MissionTypeTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("MissionType"));
        UIHelper.SetLabelText(ResultUIGroups.MissionValueTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Purpose"));
        UIHelper.SetLabelText(ResultUIGroups.ResultValueTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("PlayTime"));

        UIHelper.SetLabelText(ResultUIGroups.ExpTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Exp"));
        UIHelper.SetLabelText(ResultUIGroups.ScoreTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Result_SCORE"));

        // With both missions, the result value line is left for PlayTimeData, which writes the
        // time goal into it.
        if (GoalMission != null && TimeMission != null)
        {
            UIHelper.SetLabelText(ResultUIGroups.MissionTypeValue, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ParMission") + " / " + Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("TimeMission"));
        }
        else if (GoalMission != null)
        {
            string shotTitle = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Par");
            // Example: 3 shots against a goal of 4 shows the par text, then "3 / 4". The goal is
            // cast to int, dropping any fraction.
            UIHelper.SetLabelText(ResultUIGroups.ResultValue, shotTitle + " " + Singleton<GameManager>.Instance.CurShotCount.ToString() + " / " + ((int)GoalMission.Desc.MissionValue).ToString());
            UIHelper.SetLabelText(ResultUIGroups.MissionTypeValue, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ParMission"));
        }

        // These are stored before any count-up starts, because FixedUpdate scales its speed by
        // CurPoint and ProgressValue divides by MaxScore.
        MaxScore = desc.MaxScore;
        CurPoint = curpoint;
        UIHelper.SetLabelText(ResultUIGroups.ExpValue, (CurPoint == 0L) ? "0" : desc.HoleExp.ToString());

        // Exit buttons stay disabled and hidden until OnProgressFinish or the ten-second timeout
        // in FixedUpdate turns them on.
        ResultUIGroups.NextHole.isEnabled = false;
        ResultUIGroups.MainMenu.isEnabled = false;
        ResultUIGroups.NewNextHoleButton.isEnabled = false;

        ResultUIGroups.NextHole.gameObject.SetActive(false);
        ResultUIGroups.MainMenu.gameObject.SetActive(false);
        ResultUIGroups.NewNextHoleButton.gameObject.SetActive(false);

        ResultUIGroups.LevelUpObj.SetActive(false);
        ResultUIGroups.AdsRewardItemObj.SetActive(false);

        UIHelper.SetLabelText(ResultUIGroups.LevelLabel, Singleton<GameManager>.Instance.UserPlayerData.Level.ToString());

        bRecording = recording;
        // Without a recording, the replay button is dimmed and disabled. Either way, it stays
        // hidden until OnProgressFinish shows it.
        if (!bRecording)
        {
            ResultUIGroups.ReplayButton.target.color = new Color(0.47058824f, 0.47058824f, 0.47058824f);
        }
        ResultUIGroups.ReplayButton.isEnabled = bRecording;
        bLevelUp = levelup;
        CurMapDesc = desc;

        ResultUIGroups.ReplayButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// RewardDataList is indexed by grade minus one, so Bronze must map to index 0 and the list
    /// must cover every passing grade; None (a failed hole) gives no reward.
    /// </summary>
    public void RewardItemData(MapGrade curgrade)
    {
        // Any grade other than the three passing ones, None included, gets the fail art.
        switch (curgrade)
        {
            case MapGrade.Bronze:
                ResultUIGroups.GradeSpr.spriteName = "Ball B Big";
                ResultUIGroups.Bonus.spriteName = "BRONZE";
                break;
            case MapGrade.Silver:
                ResultUIGroups.GradeSpr.spriteName = "Ball S Big";
                ResultUIGroups.Bonus.spriteName = "SILVER";
                break;
            case MapGrade.Gold:
                ResultUIGroups.GradeSpr.spriteName = "Ball G Big";
                ResultUIGroups.Bonus.spriteName = "GOLD";
                break;
            default:
                ResultUIGroups.GradeSpr.spriteName = "Ball D Big";
                ResultUIGroups.Bonus.spriteName = "FAIL";
                break;
        }

        ResultGrade = curgrade;
        RewardItem = ((curgrade == MapGrade.None) ? null : CurMapDesc.RewardDataList[(int)(curgrade - 1)]);
    }

    /// <summary>
    /// Reads CurPoint, TimeMission and CurMapDesc, so it must follow ClearFactor. The time label
    /// shows 0sec on a failed hole. With a time mission, the result line becomes time against goal:
    /// a play time of 42 and a goal of 60 give the time text, then "42sec / 60sec", replacing any
    /// par line.
    /// </summary>
    public void PlayTimeData(string playtime)
    {
        UIHelper.SetLabelText(ResultUIGroups.PlayTimeValue, (((CurPoint == 0L) ? "0" : playtime) + "sec"));
        if (TimeMission != null && TimeMission != null)
        {
            string playTimeStr = ((CurPoint == 0L) ? "0" : playtime);
            string shotTitle = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Time");
            UIHelper.SetLabelText(ResultUIGroups.ResultValue, shotTitle + " " + playTimeStr + "sec / " + ((int)TimeMission.Desc.MissionValue).ToString()+"sec");
            UIHelper.SetLabelText(ResultUIGroups.MissionTypeValue, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("TimeMission"));
        }

        // Only cleared holes are reported. The screen name joins course, stage and time, so course
        // 2, stage 5 and 42 give "2_5_42sec".
        if (CurPoint != 0L)
        {
            // Analytics: hole complete
            GoogleServiceManager.GetInstance().GoogleAnalyticsScreen( CurMapDesc.CourseNumber + "_" + CurMapDesc.StageNumber + "_" + playtime + "sec" );
        }
    }

    /// <summary>
    /// Stores the bonus data that ResultShowEndEvent displays and PlugShowEndEvent adds in. On a
    /// failed hole it returns first and leaves the defaults, so no bonus shows and the count-up
    /// ends without waiting.
    /// </summary>
    public void ClearFactor2(ParPlayTimeDesc desc, int PlusPoint, bool NearPin, bool Nogreen, int ComboCount)
    {
        if (CurPoint == 0L)
        {
            return;
        }

        PlayTimeDesc = desc;
        PlugPoint = PlusPoint;
        bNearPin = NearPin;
        bNogreen = Nogreen;
        ShotComboCount = ComboCount;	

	  	// The plug sprite changes only if it doesn't already hold the matching name. When both
	  	// bonuses apply, the no-putting sprite is set last and wins.
	  	UISprite plugimg = ResultUIGroups.PlugObj.GetComponent<UISprite>();
	    if (bNearPin && !plugimg.spriteName.Contains("NEAR PIN"))
		{
            plugimg.spriteName = "NEAR PIN!";
        }
        if (!bNogreen && !plugimg.spriteName.Contains("NO PUTTING!"))
		{
            plugimg.spriteName = "NO PUTTING!";
        }
    }

    /// <summary>
    /// Fills the bar as point over MaxScore: 3000 of 5000 gives 0.6. The label reads "3,000/5,000",
    /// with bracketed label markup before the max. The text is capped at CurPoint because the last
    /// FixedUpdate step can carry point past it; the bar uses the uncapped value.
    /// </summary>
    private void ProgressValue(float point)
    {
        float k = point / MaxScore;
        ResultUIGroups.ClearProgress.value = k;
        point = ((CurPoint < point) ? CurPoint : point);
        string scorestr = string.Format("{0:n0}", point);
        string Maxscorestr = string.Format("{0:n0}", MaxScore);
        UIHelper.SetLabelText(ResultUIGroups.ProgressLebel, scorestr + "/[f3a1a7]" + Maxscorestr);
    }

    /// <summary>
    /// Starts the count-up and reveals the bonuses that ClearFactor2 stored. Near-pin and
    /// no-putting share PlugLabel, so when both apply the no-putting text is the one left. The par
    /// grade message is set only if its object is not already active.
    /// </summary>
    public void ResultShowEndEvent()
    {
        StartProgress = true;

        if (bNearPin)
        {
            string nearPin = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NearPin");
            UIHelper.SetLabelText(ResultUIGroups.PlugLabel, nearPin);
            ResultUIGroups.PlugObj.SetActive(true);
        }

        if (!bNogreen)
        {
            string NoPutt = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("NoPutt");
            UIHelper.SetLabelText(ResultUIGroups.PlugLabel, NoPutt);
            ResultUIGroups.PlugObj.SetActive(true);
        }

        if (ShotComboCount != 0)
        {
            UIHelper.SetLabelText(ResultUIGroups.ComboLabel, ShotComboCount.ToString());
            ResultUIGroups.ComboObj.SetActive(true);
        }

        if (PlayTimeDesc != null && !ResultUIGroups.ParGradeObj.activeSelf)
        {
            string message = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(PlayTimeDesc.PlayTimeMsg);
            UIHelper.SetLabelText(ResultUIGroups.ParGrade, message);
            ResultUIGroups.ParGradeObj.SetActive(true);
        }

        // Plays the level-up sound; FixedUpdate hides the badge five seconds after it becomes
        // active.
        if (bLevelUp)
        {
            ResultUIGroups.LevelUpObj.SetActive(true);
            Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay("level_up");
        }
    }


    public void BonusEndEvent()
    {
        Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay("thud_3");
    }

    /// <summary>
    /// Ignored while the count-up runs; otherwise it adds the bonus points to the score and
    /// restarts the count-up when there are bonus points or it waits on the bonuses, then clears
    /// the bonus flags so they are not counted twice.
    /// </summary>
    public void PlugShowEndEvent()
    {
        if (StartProgress)
        {
            return;
        }

        Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay("thud_2");

        if (bLevelUp)
        {
             ResultUIGroups.LevelUpObj.SetActive(true);
        }

        ResultUIGroups.Bonus.gameObject.SetActive(true);

        // Clearing PlayTimeDesc stops ResultShowEndEvent from setting the par message again.
        PlayTimeDesc = null;
        // This is computed before the flags below are cleared. Example: with CurPoint 3000 and
        // PlugPoint 500, the count-up restarts from 3000, where Progressvalue stopped, and climbs
        // to 3500.
        StartProgress = PlugPoint != 0 || bNearPin || !bNogreen || ShotComboCount != 0;
        CurPoint += PlugPoint;

        bLevelUp = false;
        bNearPin = false;
        bNogreen = true;
        ShotComboCount = 0;
    }

    public void ShowResult(bool show = true)
    {
        ResultUIGroups.OwnObject.SetActive(show);
    }

    private void OnReplayEvent(GameObject obj)
    {
        Everyplay.PlayLastRecording();
    }

    /// <summary>
    /// Notifies listeners first, then shows the ad only if no finish is pending. FixedUpdate grants
    /// the ad reward once UnityAdsFinish turns true.
    /// </summary>
    private void OnUnityEvent(GameObject obj)
    {
        if(UnityAdsCheckEventHandler!=null)
            UnityAdsCheckEventHandler();

        if(Singleton<GameUnityAds>.Instance.UnityAdsFinish == false) Singleton<GameUnityAds>.Instance.UnityAdsShow("ads0001", false);
    }

    /// <summary>
    /// Ignored during the count-up. After raising the event, it clears the shared ad-finished flag
    /// that FixedUpdate polls.
    /// </summary>
    private void OnNextHoleEvent(GameObject obj)
    {
        if (StartProgress)
        {
            return;
        }

        if (OnNextHoleEventHandler != null)
        {
            OnNextHoleEventHandler();
        }

        Singleton<GameUnityAds>.Instance.UnityAdsFinish = false;
    }

    /// <summary>
    /// Same count-up guard and ad-flag reset as OnNextHoleEvent.
    /// </summary>
    private void OnMainMenuEvent(GameObject obj)
    {
        if (StartProgress)
        {
            return;
        }
        if (OnMainMenuEventHandler != null)
        {
            OnMainMenuEventHandler();
        }
        Singleton<GameUnityAds>.Instance.UnityAdsFinish = false;
    }

    /// <summary>
    /// Same count-up guard and ad-flag reset as OnNextHoleEvent.
    /// </summary>
    private void OnNewNextHoleEvent(GameObject obj)
    {
        if (StartProgress)
        {
            return;
        }
        if (OnNewNextEventHandler != null)
        {
            OnNewNextEventHandler();
        }

        Singleton<GameUnityAds>.Instance.UnityAdsFinish = false;
    }

    /// <summary>
    /// Grants the map's ad reward and shows its icon and count. An item id with no description
    /// returns before anything is granted or shown. Points and coins store the old balance in
    /// PastPoint or PastCoin, add the count and save through Config. Tees go through AddTeeCount.
    /// Any other type adds to its inventory entry and saves the new count under the item type's
    /// name.
    /// </summary>
    private void AdRewardItemActive() {
        
        GameItemDesc item_desc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)CurMapDesc.AdsRewardItem);
        if (item_desc == null)
        {
            return;
        }

        ResultUIGroups.AdsRewardItem.spriteName = item_desc.IConName;
        UIHelper.SetLabelText(ResultUIGroups.AdsRewardItemCount, "x" + CurMapDesc.AdsRewardItemCount.ToString());

        if (item_desc.ItemType == INVEN_ITEM_TYPE.PointItem || item_desc.ItemType == INVEN_ITEM_TYPE.TeeItem || item_desc.ItemType == INVEN_ITEM_TYPE.golftrix_10coins)
        {
            if (item_desc.ItemType == INVEN_ITEM_TYPE.PointItem)
            {
                Singleton<GameManager>.Instance.PastPoint = Singleton<GameManager>.Instance.UserPlayerData.Gold;
                Singleton<GameManager>.Instance.UserPlayerData.Gold += CurMapDesc.AdsRewardItemCount;
                Singleton<GameManager>.Instance.Config.SetValue("GameMoney", Singleton<GameManager>.Instance.UserPlayerData.Gold, true); 
            }
            else if (item_desc.ItemType == INVEN_ITEM_TYPE.golftrix_10coins)
            {
                Singleton<GameManager>.Instance.PastCoin = Singleton<GameManager>.Instance.UserPlayerData.Cristal;
                Singleton<GameManager>.Instance.UserPlayerData.Cristal += CurMapDesc.AdsRewardItemCount;
                Singleton<GameManager>.Instance.Config.SetValue("Cristal", Singleton<GameManager>.Instance.UserPlayerData.Cristal, true);
            }
            else if (item_desc.ItemType == INVEN_ITEM_TYPE.TeeItem)
            {
                Singleton<GameManager>.Instance.AddTeeCount(CurMapDesc.AdsRewardItemCount);
            }
        }
        else
        {
            InvenData src_info;
             
            Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(item_desc.InvenGroupType, item_desc.ItemType, out src_info);

            src_info.itemcount += CurMapDesc.AdsRewardItemCount;
        
            Singleton<GameManager>.Instance.Config.SetValue(item_desc.ItemType.ToString(), src_info.itemcount, true);
        }

        ResultUIGroups.AdsRewardItemObj.SetActive(true);
    }

    /// <summary>
    /// Ends the count-up, grants the grade reward, opens the exit buttons and then raises
    /// ResultFinishUIEventHandler. FixedUpdate calls it once no bonus is pending, and the bar's
    /// drag-finished callback calls it too. The reward icon and count show only for a cleared hole.
    /// </summary>
    private void OnProgressFinish()
    {
        if (CurPoint > 0L)
        {
            ResultUIGroups.IConImg.gameObject.SetActive(true);
            ResultUIGroups.RewardItemCount.gameObject.SetActive(true);
        }

        StartProgress = false;
        if (RewardItem != null)
        {
            GameItemDesc item_desc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)RewardItem.Rewarditem);
            ResultUIGroups.IConImg.spriteName = item_desc.IConName;
            UIHelper.SetLabelText(ResultUIGroups.RewardItemCount, "x" + RewardItem.Count.ToString());


            GameItemDesc item_desc2 = null;
            if (ResultGrade == MapGrade.Gold)
            {
                ResultUIGroups.IConImg2.gameObject.SetActive(true);
                ResultUIGroups.RewardItem2Count.gameObject.SetActive(true);

                // Range with int bounds excludes the upper one, so rand is 0 to 3 and the shift
                // gives item id 1, 2, 4 or 8 for the one extra Gold item.
                int rand = UnityEngine.Random.Range(0, 4);
                rand = 1 << rand;

                item_desc2 = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(rand);
                ResultUIGroups.IConImg2.spriteName = item_desc2.IConName;
                UIHelper.SetLabelText(ResultUIGroups.RewardItem2Count, "x" + 1);

                if (item_desc2 != null)
                {
                    InvenData src_info2;
                    Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(item_desc2.InvenGroupType, item_desc2.ItemType, out src_info2);
                    src_info2.itemcount += 1;

                    Singleton<GameManager>.Instance.Config.SetValue(item_desc2.ItemType.ToString(), src_info2.itemcount, true); 
                }
            }


            // Points store the old balance in PastPoint and are saved as GameMoney. Tees go
            // through AddTeeCount. Other types add to the inventory entry found by group and type
            // and are saved under the type's name.
            if (RewardItem.Rewarditem == INVEN_ITEM_TYPE.PointItem || RewardItem.Rewarditem == INVEN_ITEM_TYPE.TeeItem)
            {

                if(RewardItem.Rewarditem == INVEN_ITEM_TYPE.PointItem)
                {
                    Singleton<GameManager>.Instance.PastPoint = Singleton<GameManager>.Instance.UserPlayerData.Gold;
                    Singleton<GameManager>.Instance.UserPlayerData.Gold += RewardItem.Count;
                    Singleton<GameManager>.Instance.Config.SetValue("GameMoney", Singleton<GameManager>.Instance.UserPlayerData.Gold, true);
                }
                else
                {
                    Singleton<GameManager>.Instance.AddTeeCount(RewardItem.Count);
                }
            }
            else 
            {
                InvenData src_info;
            
                Singleton<GameManager>.Instance.GameInvenManager.FindInventoryData(item_desc.InvenGroupType, item_desc.ItemType, out src_info);

                src_info.itemcount += RewardItem.Count;
            
                Singleton<GameManager>.Instance.Config.SetValue(item_desc.ItemType.ToString(), src_info.itemcount, true);
            }
        }

        ResultUIGroups.NextHole.isEnabled = true;
        ResultUIGroups.MainMenu.isEnabled = true;
        ResultUIGroups.NewNextHoleButton.isEnabled = true;

        ResultUIGroups.NextHole.gameObject.SetActive(true);
        ResultUIGroups.MainMenu.gameObject.SetActive(true);

        // With a map present, next-hole stays hidden when the stage number is 9 or more or the
        // hole failed.
        if (CurMapDesc != null && CurMapDesc.StageNumber >= 9 || CurPoint == 0L)
        {
            ResultUIGroups.NewNextHoleButton.gameObject.SetActive(false);
        }
        else
        {
            ResultUIGroups.NewNextHoleButton.gameObject.SetActive(true);
        }

        ResultUIGroups.ReplayButton.gameObject.SetActive(true);

        if(ResultFinishUIEventHandler!=null)
            ResultFinishUIEventHandler();        
    }

    /// <summary>
    /// Runs each physics step, where Time.deltaTime is the fixed step. Each step handles, in order,
    /// the button timeout, a finished ad, the level-up badge and then the score count-up.
    /// </summary>
    void FixedUpdate()
    {
        ButtonEnableTime += Time.deltaTime;

        // Safety timeout: after ten seconds the retry and menu buttons show and the buttons enable
        // even if the animation events never arrive.
        if ((ButtonEnableTime >= 10.0f) && (!ResultUIGroups.NextHole.isEnabled))
        {
            ResultUIGroups.NextHole.isEnabled = true;
            ResultUIGroups.MainMenu.isEnabled = true;
            ResultUIGroups.NewNextHoleButton.isEnabled = true;

            ResultUIGroups.NextHole.gameObject.SetActive(true);
            ResultUIGroups.MainMenu.gameObject.SetActive(true);

            if (!ResultUIGroups.GradeSpr.gameObject.activeSelf) {
                ResultUIGroups.GradeSpr.gameObject.SetActive(true);
            }

            Debug.Log("Result Enable Check TimeOut");
        }

        // The flag is reset and the button hidden before granting, so one ad finish grants one
        // reward.
        if (Singleton<GameUnityAds>.Instance.UnityAdsFinish == true && ResultUIGroups.UnityAdsButton.gameObject.activeSelf == true) {
            ResultUIGroups.UnityAdsButton.gameObject.SetActive(false);
            Singleton<GameUnityAds>.Instance.UnityAdsFinish = false;
            AdRewardItemActive();
        }

        if (ResultUIGroups.LevelUpObj.activeSelf)
        {
            LevelUpEnableTime += Time.deltaTime;
            
            if (LevelUpEnableTime >= 5.0f)
            {
                ResultUIGroups.LevelUpObj.SetActive(false);
                LevelUpEnableTime = 0.0f;
            }
        }

        if (!StartProgress)
        {
            return;
        }

        // Speed is CurPoint per 1.5 seconds, so a count-up from zero takes about 1.5 seconds: 3000
        // points climb at 2000 a second. A CurPoint of zero reaches the end on the first step.
        float prog_speed = CurPoint / 1.5f;
        Progressvalue += Time.deltaTime * prog_speed;
        ProgressValue(Progressvalue);

        // If a bonus is still pending, StartProgress turns false and the screen waits for
        // PlugShowEndEvent. Otherwise OnProgressFinish runs, and Progressvalue returns to zero
        // only when there were no bonus points.
        if (Progressvalue >= CurPoint)
        {
            Progressvalue = CurPoint;

            if (bNearPin || !bNogreen || ShotComboCount != 0)
            {
            }
            else
            {
                OnProgressFinish();
                Progressvalue = ((PlugPoint == 0) ? 0.0f : Progressvalue);
            }
            ResultUIGroups.GradeSpr.gameObject.SetActive(true);
            StartProgress = false;
        }
    }

}
