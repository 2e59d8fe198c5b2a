/*
 * Drives a lobby selection screen made of three horizontally dragged grids: modes (episodes), the
 * courses of the chosen episode, and the holes of the chosen course. Picking a mode sets
 * SelectEpisodeNumber and builds the course grid. Picking a course sets CourseNumber and rebuilds
 * the hole grid through StageCenterMove and StageListFactor. Picking a hole sets StageNumber and
 * raises OnQuickSlotEventHandler, after which StageStart or DownHoleStart loads the game scene
 * after a short delay. Every grid list holds two blank slots at each end, so real entries start at
 * list position 2, and the drag-finish handlers recenter onto a real entry when a blank ends up
 * centered. The mode and course grids are built once and then refreshed in place; the hole grid is
 * destroyed and rebuilt on every call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedData;
using System;

/// <summary>
/// Outward actions are not done here but raised as events: the screen title, reward claims, the
/// course-buy prompt, the out-of-tees prompt and the game start. Each raise first checks that the
/// handler is not null.
/// </summary>
public class LobbyCourseUI : MonoBehaviour
{
    [System.Serializable]
    public class CoruseUIGroups
    {
        public CoruseUIFactor CourseFactor;
        public StageUIFactor StageFactor;
        public ModeUIFactor ModeFactor;

        public GridMemberInfo SingleMode = null;
        public GridMemberInfo MatchMode = null;
        public GridMemberInfo ChampionMode = null;

        public List<GridMemberInfo> ModeList = new List<GridMemberInfo>();
        /// <summary>
        /// With the default false the hole panel is shown and the course panel hidden; true does
        /// the reverse. The mode panel is never touched here.
        /// </summary>
        public void CourseUIShow(bool show = false)
        {
            CourseFactor.OwnObject.SetActive(show);
            StageFactor.OwnObject.SetActive(!show);
        }
    }

    public CoruseUIGroups CourseUIGroup;

    public UIProgressBar CourseProgress = null;
    public UIImageButton CourseRewardBtn = null;

    public UILabel RewardBtnName = null;

    public UILabel CourseBtnName = null;

    public UIImageButton BackButton = null;
    public AudioClip BackBtnSound = null;

    [System.Serializable]
    public class StageUIFactor : DragViewData
    {
        public GameObject OwnObject = null;
        //클리어 보상 버튼
        public UIImageButton CompensationButton = null;
        public UILabel CompensationLabel = null;
        //코스안에 있는 스테이지들
        public UIGrid StageGrid = null;
        /// <summary>
        /// Set by OnStageLeftEvent and read by OnStageDragFinish when nothing is centered, which
        /// makes the grid snap back to the first real hole.
        /// </summary>
        public bool LeftButton = false;
        public bool RightButton = false;

        public UISprite BackGround = null;    

        /// <summary>
        /// Laid out as two leading blanks (BtnIndex -1), one entry per hole in stage-data order,
        /// then two trailing blanks (BtnIndex -2). For example, a course with 3 holes gives 7
        /// entries with the holes at positions 2 to 4.
        /// </summary>
        public List<GridMemberInfo> StageInfoList = new List<GridMemberInfo>();
    }

    [System.Serializable]
    public class CoruseUIFactor : DragViewData
    {
        public GameObject OwnObject = null;

        public UIGrid CourseGrid = null;
        public bool LeftButton = false;
        public bool RightButton = false;

        /// <summary>
        /// Same blank-padded layout as the hole list, but the entries are created only on the first
        /// CourseListFactor call and reused afterwards.
        /// </summary>
        public List<GridMemberInfo> CourseInfoList = new List<GridMemberInfo>();
    }
    [System.Serializable]
    public class ModeUIFactor : DragViewData
    {
        public GameObject OwnObject = null;
        public UIGrid ModeGrid = null;
        public bool LeftButton = false;
        public bool RightButton = false;
        /// <summary>
        /// Same blank-padded layout; the entry for Courselist key k sits at position k + 1 (key 1
        /// at position 2).
        /// </summary>
        public List<GridMemberInfo> ModeInfoList = new List<GridMemberInfo>();
    }


    public List<UISprite> StageQuickList = null;

    public delegate void OnNormalStringEvent(string name);
    /// <summary>
    /// Receives already localized text: the mode-select label, the name of the episode's first
    /// course, or "Course" plus a course number.
    /// </summary>
    public event OnNormalStringEvent OnCenterViewTitleEventHandler = null;

    
    /// <summary>
    /// Raised from the reward button with the current CourseNumber.
    /// </summary>
    public event OnNormalIntEvent OnRewardEventHandler = null;

    /// <summary>
    /// Raised with (course id, true) when a hole list is built from StageCenterMove, and with (-1,
    /// false) when the back button returns to the course list.
    /// </summary>
    public event OnNormalTwoEvent OnCourseSelectEventHandler = null;

    public event OnNormalVoidEvent OnQuickSlotEventHandler = null;

    /// <summary>
    /// 0 means no course chosen in this episode; CourseListFactor then centers on the first real
    /// entry. OnSelectMode resets it to 0 when the episode changes.
    /// </summary>
    public int CourseNumber = 0;
    /// <summary>
    /// Hole number counted from 1. Entries are found by the name (StageNumber - 1) + ".StageInfo",
    /// so hole 1 is "0.StageInfo".
    /// </summary>
    public int StageNumber = 1;
    /// <summary>
    /// Key into GameMapDescManager.Courselist and the BtnIndex of a mode entry. Blank slots read
    /// the sprite and text of this episode's first course.
    /// </summary>
    public int SelectEpisodeNumber = 1;

    public event OnNormalVoidEvent OnStartGameSceneEventHandler = null;
    public event OnNormalVoidEvent OnTeeWantEventHandler = null;
    public delegate void OnNormalIntEvent(int temp);
    public delegate void OnNormalTwoEvent(int temp, bool flag);
    public delegate void OnNormalVoidEvent();

    public delegate void OnNormalTwoIntEvent(int course, int gold,int buycourse);
    /// <summary>
    /// When raised from OnSelectCourse, the arguments are, in order, the unlock gold-grade count,
    /// the unlock level and the course number, whatever the parameter names say.
    /// </summary>
    public event OnNormalTwoIntEvent CourseBuyMessageBoxOpenEventHandler = null;
    /// <summary>
    /// Release handler for mode entries; the button's parent object carries the GridMemberInfo. The
    /// title is raised after LobbyCourseUIShow, so the episode's course name replaces the title
    /// that LobbyCourseUIShow itself raised.
    /// </summary>
    void OnSelectMode(GameObject obj)
    {
        // A release that ends a drag must not count as a selection.
        if (CourseUIGroup.ModeFactor.ScrollView.mDragStarted)
            return;

        GridMemberInfo gminfo = obj.transform.parent.gameObject.GetComponent<GridMemberInfo>();

        // Blank slots carry -1 or -2 and are ignored, so only real entries, whose BtnIndex is a
        // Courselist key, get through.
        if (0 >= gminfo.BtnIndex)
            return;

        // Choosing a different episode clears CourseNumber, so the course grid centers on that
        // episode's first course instead of a course from another episode.
        if (SelectEpisodeNumber != gminfo.BtnIndex)
            CourseNumber = 0;

        SelectEpisodeNumber = gminfo.BtnIndex;
        CourseUIGroup.ModeFactor.OwnObject.SetActive(false);
        // The mode panel is hidden first, so the course list and its blanks are built with the
        // course lock sprite rather than "EP_Lock".
        LobbyCourseUIShow();

        // The episode's course list must not be empty, because element 0 is read directly.
        List<int> episodelist = Singleton<GameManager>.Instance.GameMapDescManager.GetEpisodeCourseList(SelectEpisodeNumber);
        GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(episodelist[0]);
        if (null != OnCenterViewTitleEventHandler)
        {
            OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Name));
        }
    }
    /// <summary>
    /// Hides the course and hole panels first. The mode list is rebuilt only when the mode panel's
    /// visibility actually changes, so calling this with show true while the panel is already
    /// visible just disables the drag-view collider.
    /// </summary>
    public void ModeSelectUIShow(bool show = false)
    {
        if(show)
            gameObject.SetActive(true);

        if (null != OnCenterViewTitleEventHandler)
        {
            OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("MODE_SELECT"));
        }

        CourseUIGroup.CourseFactor.OwnObject.SetActive(false);
        CourseUIGroup.StageFactor.OwnObject.SetActive(false);


        // The panel is activated before ModeFactorList runs, so BlankSlotAdd and BlankRefresh see
        // it active and use the "EP_Lock" sprite with hidden titles.
        if (CourseUIGroup.ModeFactor.OwnObject.activeSelf != show)
        {
            CourseUIGroup.ModeFactor.OwnObject.SetActive(show);
            ModeFactorList();
        }
        else
        {
            // The drag view may lack a BoxCollider. One is added so that the drag handlers, which
            // call GetComponent<BoxCollider>() without a null check, always find it.
            BoxCollider dragview = CourseUIGroup.ModeFactor.DragView.GetComponent<BoxCollider>();
            if (null == dragview)
            {
                dragview = CourseUIGroup.ModeFactor.DragView.gameObject.AddComponent<BoxCollider>();
            }
            dragview.enabled = false;
        }        
    }
    /// <summary>
    /// Builds or refreshes the mode grid, and only in NormalMode. The first build loads the
    /// prefabs, detaches existing grid children, adds two leading blanks, instantiates one entry
    /// per Courselist key, adds two trailing blanks and subscribes the handlers. Later calls reuse
    /// the same entries and only rewrite their contents.
    /// </summary>
    public void ModeFactorList()
    {
        BoxCollider dragview = CourseUIGroup.ModeFactor.DragView.GetComponent<BoxCollider>();
        if (null == dragview)
        {
            dragview = CourseUIGroup.ModeFactor.DragView.gameObject.AddComponent<BoxCollider>();
        }
        dragview.enabled = false;

        // Stores the collider's resting size and center. OnModeDragStart enlarges the collider to
        // the full screen, and OnModeDragFinish restores these values.
        CourseUIGroup.ModeFactor.ColliderOrgSize = CourseUIGroup.ModeFactor.Collider.size;
        CourseUIGroup.ModeFactor.ColliderOrgCenter = CourseUIGroup.ModeFactor.Collider.center;

        if(GameMode.NormalMode == Singleton<GameManager>.Instance.CurGameMode)
        {
            bool First = false;
            GameObject blank = null;
            UnityEngine.Object prefab = null;
            // A non-empty list means the entries already exist. BlankRefresh with start true
            // rewrites the visible leading blank at list[1].
            if (CourseUIGroup.ModeFactor.ModeInfoList.Count != 0)
            {
                BlankRefresh(CourseUIGroup.ModeFactor.ModeInfoList, true);
                First = true;
            }
            else
            {
                prefab = Resources.Load("Prefab/UI/UIComponent/ModeInfo");
                // Unparents whatever children the grid already has, so only the entries created
                // below take part in Reposition.
                CourseUIGroup.ModeFactor.ModeGrid.transform.DetachChildren();
                blank = Resources.Load("Prefab/UI/UIComponent/BlankCourseInfo") as GameObject;
                BlankSlotAdd(blank, CourseUIGroup.ModeFactor.ModeGrid.transform, 2, CourseUIGroup.ModeFactor.ModeInfoList);
            }
            Dictionary<int, List<int>> list = Singleton<GameManager>.Instance.GameMapDescManager.Courselist;
            foreach (KeyValuePair<int, List<int>> kve in list)
            {
                GameObject group = null;
                // The key starts at 1, so key k becomes index k - 1: it is used in the object name
                // and read back from list position k + 1. For example, key 1 gives "0.ModeInfo" at
                // list[2]. Reuse relies on the keys matching those of the first build.
                int index = kve.Key - 1;
                //처음 했을때
                if (!First)
                {
                    group = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    group.transform.parent = CourseUIGroup.ModeFactor.ModeGrid.transform;
                    group.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
                else //한번이라도 했을때
                {
                    group = CourseUIGroup.ModeFactor.ModeInfoList[index + 2].gameObject;
                }
                group.SetActive(true);
                group.name = index + ".ModeInfo";
                GridMemberInfo info = group.GetComponent<GridMemberInfo>();
                GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(kve.Value[0]);
                UIHelper.SetLabelText(info.InfoTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Name));
                UIHelper.SetLabelText(info.InfoComment, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Description));
                info.MainSpr.spriteName = desc.Sprite;
                info.InfoButton.enabled = true;
                // OnSelectMode reads this as the episode number.
                info.BtnIndex = kve.Key;

                // The handler is registered and the entry added to the list only on the first
                // build; repeating this on later calls would duplicate both.
                if (!First)
                {
                    UIHelper.RegisterUIButtonHandler(info.InfoButton, gameObject, OnSelectMode, UIButtonMessage.Trigger.OnRelease);
                    CourseUIGroup.ModeFactor.ModeInfoList.Add(info);
                }
            }
            // Trailing blanks get BtnIndex -2 and a "Z_" name prefix. On later calls only the
            // visible trailing blank at Count - 2 is rewritten.
            if (!First)
            {
                BlankSlotAdd(blank, CourseUIGroup.ModeFactor.ModeGrid.transform, 2, CourseUIGroup.ModeFactor.ModeInfoList, true);
            }
            else
            {
                BlankRefresh(CourseUIGroup.ModeFactor.ModeInfoList, false);
            }


            CourseUIGroup.ModeFactor.ModeGrid.Reposition();

            // The scroll and spring handlers are subscribed once, together with the first build,
            // so they never stack up.
            if (!First)
            {
                CourseUIGroup.ModeFactor.Center.onLeftSpringEvent += OnModeLeftEvent;
                CourseUIGroup.ModeFactor.Center.onRightSpringEvent += OnModeRightEvent;
                CourseUIGroup.ModeFactor.Center.onAllSpringEvent += OnModeSideAllEvent;
                CourseUIGroup.ModeFactor.ScrollView.onDragStart += OnModeDragStart;
                CourseUIGroup.ModeFactor.ScrollView.onDragFinished += OnModeDragFinish;
                CourseUIGroup.ModeFactor.ScrollView.onPress += OnModePress;
            }



            GridMemberInfo blankfirst = null;
            // Episode 1 centers on list[2]; any other episode n centers on list[n + 1]. For
            // example, episode 3 gives list[4]. Both branches follow the same k + 1 rule.
            if (1 == SelectEpisodeNumber)
            {
                blankfirst = CourseUIGroup.ModeFactor.ModeInfoList[2];
            }
            else
            {
                blankfirst = CourseUIGroup.ModeFactor.ModeInfoList[SelectEpisodeNumber+1];

            }
            CourseUIGroup.ModeFactor.Center.CenterOn(blankfirst.gameObject.transform);

        }
    }
    /// <summary>
    /// Activates the object only when courses are to be shown, toggles the course and hole panels,
    /// and always runs CourseListFactor, so the course entries are refreshed even when the hole
    /// panel is shown.
    /// </summary>
    public void LobbyCourseUIShow(bool courseshow = true)
    {
        if (false == gameObject.activeSelf && courseshow)
        {
            gameObject.SetActive(true);
        }

        CourseUIGroup.CourseUIShow(courseshow);

        // Runs even when courseshow is false, so course unlock states and scores are refreshed
        // before the hole view appears.
        CourseListFactor();

        if (courseshow)
        {
            List<int> episodelist = Singleton<GameManager>.Instance.GameMapDescManager.GetEpisodeCourseList(SelectEpisodeNumber);
            GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(episodelist[0]);
            if (null != OnCenterViewTitleEventHandler)
            {
                OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Name));
            }
        }
    }
    /// <summary>
    /// Back-button handler, registered in Start. Tells the listener that no course is selected,
    /// shows the course panel, and centers it on the course of the remembered stage.
    /// </summary>
    public void OnCourseReturnEvent(GameObject obj)
    {
        if (null != OnCourseSelectEventHandler)
        {
            OnCourseSelectEventHandler(-1, false);
        }
        // StageNumber 0 is treated as hole 1, so GetStageDesc gets a valid hole number.
        if (0 == StageNumber)
            StageNumber = 1;
        CourseUIGroup.CourseUIShow(true);
        
        // If no stage matches, CourseCenterMove returns without moving, and the title below is
        // still raised.
        GameMapDesc stagedesc = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(CourseNumber, StageNumber);
        CourseCenterMove(stagedesc);

        List<int> episodelist = Singleton<GameManager>.Instance.GameMapDescManager.GetEpisodeCourseList(SelectEpisodeNumber);
        GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(episodelist[0]);
        if (null != OnCenterViewTitleEventHandler)
        {
            OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Name));
        }
    }

    /// <summary>
    /// Zeroes the stored score of CourseNumber and of each of its holes, both in player data and in
    /// Config. It then resets the labels and grade sprites, hides the reward button and progress
    /// bar, saves Config, and removes the progress pulse tween. It expects the hole list to be
    /// built for the same course.
    /// </summary>
    public void CourseReset()
    {
        GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(CourseNumber);
        List<int> episodelist = Singleton<GameManager>.Instance.GameMapDescManager.GetEpisodeCourseList(SelectEpisodeNumber);
        int val = episodelist.IndexOf(CourseNumber);
        // IndexOf gives the course's place within the episode, and + 2 skips the two leading
        // blanks.
        GridMemberInfo info = CourseUIGroup.CourseFactor.CourseInfoList[val + 2];
        float targetvalue = 0 / desc.MaxScore;

        UIHelper.SetLabelText(info.PointLabel, 0 + "/" + desc.MaxScore);
        PlayerData.CourseData course = null;
        course = Singleton<GameManager>.Instance.GamePlayerManager.GetCourseData(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), CourseNumber);
        GameMapCourseDesc desc1 = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(CourseNumber);
        // The progress bar takes the course's point before it is set to zero on the next line.
        CourseProgress.value = course.CurPoint / desc1.MaxScore;

        course.CurPoint = 0;
        UIHelper.SetLabelText(RewardBtnName, "0%");
        // Values are written with the flag false and persisted together by the Config.Save call
        // further down.
        Singleton<GameManager>.Instance.Config.SetValue("Course = " + CourseNumber + "_Point", "0", false);
      
        List<GameMapDescManager.StageData> stagedata = Singleton<GameManager>.Instance.GameMapDescManager.GetCourseStageData(CourseNumber);
        int stagecount = stagedata.Count;
        int index = 0;
        //스테이지 가져오기
        for (int i = 0; i < stagecount + 4; i++)
        {
            // The loop walks the whole padded list, holes plus four blanks. Blanks (BtnIndex below
            // 0) are skipped and index counts only real entries, so stagedata[index] lines up with
            // each hole. For example, with 3 holes, i runs from 0 to 6, positions 0, 1, 5 and 6
            // are skipped, and positions 2 to 4 take stagedata 0 to 2.
            GridMemberInfo info1 = CourseUIGroup.StageFactor.StageInfoList[i];
            if (info1.BtnIndex < 0)
                continue;
            GameMapDesc desc2 = Singleton<GameManager>.Instance.GameMapDescManager.GetMapDesc(stagedata[index].mapdescID);
            PlayerData.CourseData.StageData stage = null;
            stage = Singleton<GameManager>.Instance.GamePlayerManager.GetStageData(Singleton<GameManager>.Instance.GamePlayerChar.UserID, desc2.CourseNumber, desc2.StageNumber, Singleton<GameManager>.Instance.CurGameMode.ToString());
            // Passing the hole desc means a closed hole also gets its button disabled.
            FactorDataState(stage.State, info1,desc2);
            targetvalue = stage.CurPoint / desc2.MaxScore;
            stage.CurPoint = 0;
            UIHelper.SetLabelText(info1.PointLabel, stage.CurPoint + "/" + desc2.MaxScore);
            // The per-hole key is course_stage_mapid followed by "_Point"; StageListFactor reads
            // the same pattern with "_MaxPoint" and "_Grade".
            Singleton<GameManager>.Instance.Config.SetValue(desc2.CourseNumber + "_" + desc2.StageNumber + "_" + desc2.MapID + "_Point", "0", false);
            // MapGrade.None shows the "Ball D Small" sprite directly, and the other grades go
            // through GetQuickStateSpriteName.
            switch (stage.Grade)
            {
                case MapGrade.None:
                    {
                        info1.GradeSpr.gameObject.SetActive(true);
                        info1.GradeSpr.spriteName = "Ball D Small";
                    }
                    break;
                case MapGrade.Silver:
                case MapGrade.Gold:
                    {
                        info1.GradeSpr.gameObject.SetActive(true);
                        info1.GradeSpr.spriteName = GetQuickStateSpriteName(stage.Grade);
                    }
                    break;
                case MapGrade.Bronze:
                    {
                        info1.GradeSpr.gameObject.SetActive(true);
                        info1.GradeSpr.spriteName = GetQuickStateSpriteName(stage.Grade);
                    }
                    break;
            }
            ++index;
        }
        CourseRewardBtn.gameObject.SetActive(false);
        CourseProgress.gameObject.SetActive(false);


        Singleton<GameManager>.Instance.Config.Save();

        // Removes the pulse tween that StageListFactor adds when a reward is available.
        TweenScale scale = CourseProgress.GetComponent<TweenScale>();
        if (scale)
        {
            Destroy(scale);
        }
    }

    /// <summary>
    /// Hides only entries whose BtnIndex is 0 or more. Blank slots carry negative values and stay
    /// visible. CourseListFactor then reactivates just the entries of the current episode.
    /// </summary>
    public void CourseListAllHide()
    {
        int count = CourseUIGroup.CourseFactor.CourseInfoList.Count;
        for (int i = 0; i < count; ++i)
        {
            if ( 0 <= CourseUIGroup.CourseFactor.CourseInfoList[i].BtnIndex)
            {
                CourseUIGroup.CourseFactor.CourseInfoList[i].gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Builds or refreshes the course grid for SelectEpisodeNumber and centers it on CourseNumber,
    /// or on the first course when CourseNumber is 0. On the way it may unlock the next course in
    /// player data and Config. It always returns true.
    /// </summary>
    public bool CourseListFactor()
    {
        
        BoxCollider dragview = CourseUIGroup.CourseFactor.DragView.GetComponent<BoxCollider>();
        if (null == dragview)
        {
            dragview = CourseUIGroup.CourseFactor.DragView.gameObject.AddComponent<BoxCollider>();
        }
        dragview.enabled = false;

        // Entries from an earlier, longer episode would otherwise stay visible. The loop below
        // reactivates only the ones it fills.
        CourseListAllHide();

        // Resting collider sizes for both the course and hole views are captured here; their drag
        // handlers enlarge the colliders and later restore these values.
        CourseUIGroup.CourseFactor.ColliderOrgSize = CourseUIGroup.CourseFactor.Collider.size;
        CourseUIGroup.CourseFactor.ColliderOrgCenter = CourseUIGroup.CourseFactor.Collider.center;

        CourseUIGroup.StageFactor.ColliderOrgSize = CourseUIGroup.StageFactor.Collider.size;
        CourseUIGroup.StageFactor.ColliderOrgCenter = CourseUIGroup.StageFactor.Collider.center;

        bool First = false;
        GameObject blank = null;
        UnityEngine.Object prefab = null;
        // Entries are built once. A non-empty list switches to the reuse path, and BlankRefresh
        // with start true updates the visible leading blank.
        if (CourseUIGroup.CourseFactor.CourseInfoList.Count != 0)
        {
            BlankRefresh(CourseUIGroup.CourseFactor.CourseInfoList, true);
            First = true;
        }
        else
        {
            prefab = Resources.Load("Prefab/UI/UIComponent/CourseInfo");
            CourseUIGroup.CourseFactor.CourseGrid.transform.DetachChildren();
            blank = Resources.Load("Prefab/UI/UIComponent/BlankCourseInfo") as GameObject;
            BlankSlotAdd(blank, CourseUIGroup.CourseFactor.CourseGrid.transform, 2, CourseUIGroup.CourseFactor.CourseInfoList);
        }

        // The list is copied so the padding below does not change the manager's list. Padding
        // brings it to five values by repeatedly adding the current last value plus j; for example
        // [4, 5, 6] becomes [4, 5, 6, 6, 7]. Only IndexOf further down reads the padded values.
        List<int> episodelist = new List<int>(Singleton<GameManager>.Instance.GameMapDescManager.GetEpisodeCourseList(SelectEpisodeNumber));
        int courselistcount = episodelist.Count;
        if(episodelist.Count < 5)
        {
            int endcoursepoint = (5 - episodelist.Count);
            for(int j = 0; j < endcoursepoint; ++j)
            {
                episodelist.Add(episodelist[episodelist.Count -1] + j);
            }
        }

        // Iterates over the episode's real course count, not the padded length.
        for (int i = 0; i < courselistcount; i++)
        {
            GameObject group = null;
            //처음 했을때
            if (!First)
            {
                group = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                group.transform.parent = CourseUIGroup.CourseFactor.CourseGrid.transform;
                group.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            else //한번이라도 했을때
            {
                // Reuse reads position i + 2. No entries are added on this path, so the list must
                // already hold enough entries for this episode's courses.
                group = CourseUIGroup.CourseFactor.CourseInfoList[i + 2].gameObject;
            }

            group.SetActive(true);

            GridMemberInfo info = group.GetComponent<GridMemberInfo>();
            GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(episodelist[i]);

            // A missing course description keeps the entry visible in its closed look, with the
            // comment label shown.
            if(null == desc)
            {
                info.CloseObject.SetActive(true);
                info.OpenObject.SetActive(false);
                info.InfoComment.gameObject.SetActive(true);

            }
            else
            {
                info.InfoComment.gameObject.SetActive(false);
                // OnSelectCourse, CourseCenterMove and OnSelectCourse's Find all rely on this
                // name. For example, course 4 is named "3.CourseInfo" and parses back to 3 + 1 =
                // 4.
                group.name = (desc.CourseNumber - 1) + ".CourseInfo";
                GameMapCourseDesc cdesc = desc;
                UIHelper.SetLabelText(info.InfoTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Course") + desc.CourseNumber);
                int newcourse = 0;
                //코스를 모두 클리어했을경우
                if (Singleton<GameManager>.Instance.GamePlayerManager.IsAllStageListPlay(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), desc.CourseNumber))
                {
                    // When every hole of this course has been played and NextCourseUnLockCheck
                    // passes, the next course is switched from Close to Open in player data and in
                    // Config. newcourse becomes 1 whenever all holes are played, whether or not an
                    // unlock happened.
                    if (NextCourseUnLockCheck(desc.CourseNumber))
                    {
                        int nextcourse = desc.CourseNumber + 1;
                        PlayerData.CourseData nextcoursedata = null;
                        nextcoursedata = Singleton<GameManager>.Instance.GamePlayerManager.GetCourseData(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), nextcourse);

                        if (null != nextcoursedata && CourseState.Close == nextcoursedata.CourseState)
                        {
                            nextcoursedata.CourseState = CourseState.Open;
                            Singleton<GameManager>.Instance.Config.SetValue("Course = " + nextcourse, CourseState.Open, false);
                        }
                    }
                    newcourse = 1;
                }
                //신규 코스가 있을경우
                if(1== cdesc.NewCourseValue)
                {
                    // ClearSpr is shown only for a course whose NewCourseValue is 1 and whose
                    // holes are not all played.
                    if(0 == newcourse)
                        info.ClearSpr.gameObject.SetActive(true);
                    else
                        info.ClearSpr.gameObject.SetActive(false);
                }
                else
                {
                    info.ClearSpr.gameObject.SetActive(false);
                }

                // FactorDataState sets enabled back to true before checking the state, so for
                // courses the button ends up enabled as long as OpenObject is set.
                info.InfoButton.enabled = false;

                if (!First)
                {
                    UIHelper.RegisterUIButtonHandler(info.InfoButton, gameObject, OnSelectCourse, UIButtonMessage.Trigger.OnRelease);
                    CourseUIGroup.CourseFactor.CourseInfoList.Add(info);
                }

                PlayerData.CourseData course = null;
                course = Singleton<GameManager>.Instance.GamePlayerManager.GetCourseData(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), desc.CourseNumber);
                // A null map desc with a course desc makes the Close branch write the course's
                // unlock gold count and level into Etc1 and Etc2.
                FactorDataState(course.CourseState, info, null,cdesc);

                float targetvalue = course.CurPoint / desc.MaxScore;
                // The "n0" format groups thousands and shows no decimals, using the current
                // culture; for example, 12345 becomes "12,345" under a comma-grouping culture.
                string CurScore = string.Format("{0:n0}", course.CurPoint);
                string MaxScore = string.Format("{0:n0}", desc.MaxScore);
                    UIHelper.SetLabelText(info.PointLabel, CurScore + "/" + MaxScore);

                // The best score is read from the Config key "Course = N_MaxPoint" and shown in
                // MaxPointLabel.
                int CourseMaxScore = Singleton<GameManager>.Instance.Config.GetValueInt("Course = " + desc.CourseNumber + "_MaxPoint");
                targetvalue = (float)CourseMaxScore / desc.MaxScore;
                CurScore = string.Format("{0:n0}", CourseMaxScore);
                UIHelper.SetLabelText(info.MaxPointLabel, CurScore);
            }

        }

        if(!First)
        {
            // Trailing blanks are added only on the first build. Later calls rewrite the visible
            // trailing blank at list[Count - 2] through BlankRefresh's default path.
            BlankSlotAdd(blank, CourseUIGroup.CourseFactor.CourseGrid.transform, 2, CourseUIGroup.CourseFactor.CourseInfoList,true);
        }
        else
        {
            BlankRefresh(CourseUIGroup.CourseFactor.CourseInfoList);
        }


        CourseUIGroup.CourseFactor.CourseGrid.Reposition();
        if(!First)
        {
            // The spring handlers are attached only when the list holds more than four entries,
            // that is, at least one course besides the four blanks, and only on the first build.
            if (4 < CourseUIGroup.CourseFactor.CourseInfoList.Count)
            {
                CourseUIGroup.CourseFactor.Center.onLeftSpringEvent += OnCourseLeftEvent;
                CourseUIGroup.CourseFactor.Center.onRightSpringEvent += OnCourseRightEvent;
                CourseUIGroup.CourseFactor.Center.onAllSpringEvent += OnCourseSideAllEvent;
            }

            CourseUIGroup.CourseFactor.ScrollView.onDragStart += OnCourseDragStart;
            CourseUIGroup.CourseFactor.ScrollView.onDragFinished += OnCourseDragFinish;
            CourseUIGroup.CourseFactor.ScrollView.onPress += OnCoursePress;

            string property = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Course");
            string server = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Course");
        }


        GridMemberInfo centerinfo = null;
        // CourseNumber 0 centers on list[2], the first course. Otherwise the course's position in
        // the padded episode list plus 2 is used; a course not in the list gives IndexOf -1 and so
        // list[1], a leading blank.
        if (0 == CourseNumber)
        {
            centerinfo = CourseUIGroup.CourseFactor.CourseInfoList[2];
        }
        else
        {
            int val = episodelist.IndexOf(CourseNumber);
            centerinfo = CourseUIGroup.CourseFactor.CourseInfoList[val + 2];
        }
        CourseUIGroup.CourseFactor.Center.CenterOn(centerinfo.gameObject.transform);

        return true;
    }
    /// <summary>
    /// True when the course after courseNumber exists and the player's gold-grade count on
    /// courseNumber meets that course's GoldGradeCount. Outside NormalMode, the count is looked up
    /// under the championship name instead of the mode name.
    /// </summary>
    public bool NextCourseUnLockCheck(int courseNumber)
    {
        GameMode Current = Singleton<GameManager>.Instance.CurGameMode;
        MapGrade ClearGrade = MapGrade.None;
        string ChampionShipName = Singleton<GameManager>.Instance.SelectChampionShipName;
        int gradecount = Singleton<GameManager>.Instance.GamePlayerManager.GetCurCourseGoldGradeCount(Singleton<GameManager>.Instance.GamePlayerChar.UserID,
                                                                                    Current == GameMode.NormalMode ? 
                                                                                    Current.ToString() : ChampionShipName, courseNumber);

        // A null result for the next course means there is nothing to unlock, so the last course
        // of the data always returns false.
        GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(courseNumber + 1);
        if(null == desc)
        {
            return false;
        }

        if (desc.CourseUnLockCondition.GoldGradeCount <= gradecount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets a flag that OnCourseDragFinish reads only when nothing ends up centered. With four or
    /// fewer entries only blanks exist, so the flag stays unset.
    /// </summary>
    void OnCourseLeftEvent()
    {
        if (CourseUIGroup.CourseFactor.CourseInfoList.Count <= 4)
        {
            return;
        }
        CourseUIGroup.CourseFactor.LeftButton = true;
    }
    void OnCourseRightEvent()
    {
        if (CourseUIGroup.CourseFactor.CourseInfoList.Count <= 4)
        {
            return;
        }
        CourseUIGroup.CourseFactor.RightButton = true;
    }
    void OnCourseSideAllEvent()
    {
        if (CourseUIGroup.CourseFactor.CourseInfoList.Count <= 4)
        {
            return;
        }
    }
    void OnCoursePress()
    {

    }
    //Mode
    void OnModeLeftEvent()
    {
        // Unlike the course and hole versions, the mode flags are set without checking the list
        // count.
        CourseUIGroup.ModeFactor.LeftButton = true;
    }
    void OnModeRightEvent()
    {
        CourseUIGroup.ModeFactor.RightButton = true;
    }
    void OnModeSideAllEvent()
    {

    }
    void OnModePress()
    {

    }

    /// <summary>
    /// A press without a drag runs the same cleanup as a finished drag, so the button colliders and
    /// the view collider are restored and the centering is checked.
    /// </summary>
    void OnStagePress()
    {
        OnStageDragFinish();
    }

    /// <summary>
    /// Sets an entry's open or closed look. A null info or a missing OpenObject returns before
    /// anything changes. For a hole (desc given), a closed state disables the button; for a course
    /// (only coursedesc given), a closed state shows the unlock requirements instead.
    /// </summary>
    void FactorDataState(CourseState State, GridMemberInfo info, GameMapDesc desc = null, GameMapCourseDesc coursedesc = null)
    {
        if (null == info)
            return;
        if (null == info.OpenObject)
            return;
        // Enabled first, so any state not listed below leaves the objects as they were with the
        // button enabled.
        info.InfoButton.enabled = true;
        switch (State)
        {
            case CourseState.Open:
            case CourseState.Perfect:
            case CourseState.Ing:
                {
                    info.OpenObject.SetActive(true);
                    info.CloseObject.SetActive(false);
                    if (null != desc)
                    {
                        GameMissionDesc missiondesc = Singleton<GameManager>.Instance.GameMissionDescManager.GetMissionDesc(desc.MissionID);

                        // Shows the hole's tee cost; for example, UseTeeCount 3 shows "x3".
                        UIHelper.SetLabelText(info.Etc1, "x" + desc.UseTeeCount);
                    }
                }
                break;
            case CourseState.Close:
                {
                    info.CloseObject.SetActive(true);
                    info.OpenObject.SetActive(false);
                    // A closed hole cannot be tapped. The return skips the course unlock labels,
                    // which do not apply to holes.
                    if (null != desc)
                    {
                        info.InfoButton.enabled = false;
                        return;
                    }
                    if (null == coursedesc)
                        return;
                    // Etc1 gets the gold-grade count and Etc2 the level required by the course's
                    // unlock condition.
                    UIHelper.SetLabelText(info.Etc1, coursedesc.CourseUnLockCondition.GoldGradeCount.ToString());
                    UIHelper.SetLabelText(info.Etc2, coursedesc.CourseUnLockCondition.Level.ToString());
                }
                break;
        }
    }
    /// <summary>
    /// Rebuilds the hole grid for courseid from scratch. It raises OnCourseSelectEventHandler
    /// first, then creates blanks and one entry per hole, sets the progress bar and reward button,
    /// attaches the scroll handlers, and finally runs OnStageDragFinish so the colliders start in
    /// their idle state.
    /// </summary>
    public void StageListFactor(int courseid, bool returnvalue = false)
    {
        if (null != OnCourseSelectEventHandler)
        {
            OnCourseSelectEventHandler(courseid, returnvalue);
        }

        BoxCollider dragview = CourseUIGroup.StageFactor.DragView.GetComponent<BoxCollider>();
        if (null == dragview)
        {
            dragview = CourseUIGroup.StageFactor.DragView.gameObject.AddComponent<BoxCollider>();
        }
        dragview.enabled = false;


        // Old entries are destroyed and the drag and press handlers detached before rebuilding, so the
        // handlers added below are not stacked onto the old ones.
        StageListClear();

        // Unlike the mode and course grids, the hole prefabs are loaded and fresh entries
        // instantiated on every call.
        UnityEngine.Object prefab = Resources.Load("Prefab/UI/UIComponent/StageInfo");
        CourseUIGroup.StageFactor.StageGrid.transform.DetachChildren();
        GameObject blank = Resources.Load("Prefab/UI/UIComponent/BlankCourseInfo") as GameObject;
        BlankSlotAdd(blank, CourseUIGroup.StageFactor.StageGrid.transform, 2, CourseUIGroup.StageFactor.StageInfoList);


        List<GameMapDescManager.StageData> stagedata = Singleton<GameManager>.Instance.GameMapDescManager.GetCourseStageData(courseid);
        int count = stagedata.Count;


        PlayerData.CourseData course = null;
        course = Singleton<GameManager>.Instance.GamePlayerManager.GetCourseData(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), courseid);
        GameMapCourseDesc desc1 = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(courseid);
        // The cast makes this a float division. For example, 450 of 1000 gives 0.45 and the label
        // "45%"; the int cast truncates, so 0.456 also shows 45.
        CourseProgress.value = (float)course.CurPoint / desc1.MaxScore;
        int percentprogress = (int)(CourseProgress.value * 100);
        
        (CourseProgress.foregroundWidget as UISprite).fillDirection = UISprite.FillDirection.Radial360;
        UIHelper.SetLabelText(RewardBtnName, percentprogress.ToString() + "%");


        for (int i = 0; i < count; i++)
        {
            // New entries are parented to the grid and scaled to 1, since instantiation happens at
            // world origin with the prefab's own scale.
            GameObject group = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            group.transform.parent = CourseUIGroup.StageFactor.StageGrid.transform;
            group.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            GridMemberInfo info = group.GetComponent<GridMemberInfo>();
            GameMapDesc desc = Singleton<GameManager>.Instance.GameMapDescManager.GetMapDesc(stagedata[i].mapdescID);
            // The name uses the position in the stage data, while the lookups search for
            // (StageNumber - 1) + ".StageInfo". The stage data must therefore be in hole order
            // starting from hole 1.
            group.name = i + ".StageInfo";
            UIHelper.SetLabelText(info.InfoTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Hole") + desc.StageNumber);
            // FactorDataState enables the button again unless the hole is closed.
            info.InfoButton.enabled = false;
            UIHelper.RegisterUIButtonHandler(info.InfoButton, gameObject, OnSelectStage, UIButtonMessage.Trigger.OnRelease);
            CourseUIGroup.StageFactor.StageInfoList.Add(info);
            
            PlayerData.CourseData.StageData stage = null;
            stage = Singleton<GameManager>.Instance.GamePlayerManager.GetStageData(Singleton<GameManager>.Instance.GamePlayerChar.UserID, desc.CourseNumber, desc.StageNumber, Singleton<GameManager>.Instance.CurGameMode.ToString());
            FactorDataState(stage.State, info, desc,desc1);

            float targetvalue = stage.CurPoint / desc.MaxScore;
            string CurScore = string.Format("{0:n0}", stage.CurPoint);
            string MaxScore = string.Format("{0:n0}", desc.MaxScore);
            UIHelper.SetLabelText(info.PointLabel, CurScore + "/" + MaxScore);

            //최고기록 가져오기
            int MaxScorePoint = Singleton<GameManager>.Instance.Config.GetValueInt(desc.CourseNumber + "_" + desc.StageNumber + "_" + desc.MapID + "_MaxPoint");
            targetvalue = (float)MaxScorePoint / desc.MaxScore;
            CurScore = string.Format("{0:n0}", MaxScorePoint);
            // The best score is read from the Config key course_stage_mapid followed by
            // "_MaxPoint" and shown with group separators.
            UIHelper.SetLabelText(info.MaxPointLabel, CurScore);

            // An empty grade string counts as MapGrade.None. Any other text goes to Enum.Parse,
            // which throws if it is not a MapGrade name.
            string grade1 = Singleton<GameManager>.Instance.Config.GetValueString(desc.CourseNumber + "_" + desc.StageNumber + "_" + desc.MapID + "_Grade");
            MapGrade grade = MapGrade.None;
            if(!grade1.Equals(string.Empty))
                grade = (MapGrade)Enum.Parse(typeof(MapGrade), grade1);
            switch (grade)
            {
                case MapGrade.None:
                    {
                        info.GradeSpr.gameObject.SetActive(true);
                        info.GradeSpr.spriteName = "Ball D Small";
                    }
                    break;
                case MapGrade.Silver:
                case MapGrade.Gold:
                    {
                        info.GradeSpr.gameObject.SetActive(true);
                        info.GradeSpr.spriteName = GetQuickStateSpriteName(grade);
                    }
                    break;
                case MapGrade.Bronze:
                    {
                        info.GradeSpr.gameObject.SetActive(true);
                        info.GradeSpr.spriteName = GetQuickStateSpriteName(grade);
                    }
                    break;
            }
        }
        // Trailing blanks are added after the holes, so the hole entries occupy positions 2 to
        // count + 1.
        BlankSlotAdd(blank, CourseUIGroup.StageFactor.StageGrid.transform, 2, CourseUIGroup.StageFactor.StageInfoList, true);

        CourseUIGroup.StageFactor.StageGrid.Reposition();

        //보상 받을 수 있는지
        if (Singleton<GameManager>.Instance.GamePlayerManager.IsCourseReward(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), courseid))
        {
            // When the course reward can be claimed, the button is made fully opaque and shown
            // together with the progress bar, and a new pulse tween is started.
            CourseRewardBtn.target.alpha = 1;
            (CourseProgress.foregroundWidget as UISprite).fillDirection = UISprite.FillDirection.Radial360;
            RewardCheckColor();
            CourseRewardBtn.gameObject.SetActive(true);
            CourseProgress.gameObject.SetActive(true);


            // Any existing tween is removed before a new one is added, so at most one pulse runs.
            TweenScale tween = CourseProgress.GetComponent<TweenScale>();
            if (tween)
            {
                GameObject.Destroy(tween);
            }

            tween = CourseProgress.gameObject.AddComponent<TweenScale>();
            tween.from = new Vector3(1.0f, 1.0f, 1.0f);
            tween.to = new Vector3(1.08f, 1.08f, 1.08f);
            tween.duration = 0.2f;
            tween.style = UITweener.Style.PingPong;
        }
        else
        {
            // With no reward, the tween is removed and the scale set back to 1, so the bar is not
            // left at an intermediate pulse size the next time it appears.
            CourseRewardBtn.gameObject.SetActive(false);
            CourseProgress.gameObject.SetActive(false);

            TweenScale tween = CourseProgress.GetComponent<TweenScale>();

            if (tween)
            {
                GameObject.Destroy(tween);
            }
            CourseProgress.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }


        // These spring handlers are added only while the event has no subscriber. StageListClear
        // does not remove them, so rebuilds do not stack them.
        if (4 < CourseUIGroup.StageFactor.StageInfoList.Count)
        {
            if (null == CourseUIGroup.StageFactor.Center.onLeftSpringEvent)
                CourseUIGroup.StageFactor.Center.onLeftSpringEvent += OnStageLeftEvent;
            if (null == CourseUIGroup.StageFactor.Center.onRightSpringEvent)
                CourseUIGroup.StageFactor.Center.onRightSpringEvent += OnStageRightEvent;
            if (null == CourseUIGroup.StageFactor.Center.onAllSpringEvent)
                CourseUIGroup.StageFactor.Center.onAllSpringEvent += OnStageSideAllEvent;
        }
        
        // StageListClear removed these three handlers at the start of this call, so each rebuild
        // leaves exactly one subscription of each.
        CourseUIGroup.StageFactor.ScrollView.onDragStart += OnStageDragStart;
        CourseUIGroup.StageFactor.ScrollView.onDragFinished += OnStageDragFinish;
        CourseUIGroup.StageFactor.ScrollView.onPress += OnStagePress;

        OnStageDragFinish();
    }

    /// <summary>
    /// Appends Count blank slots to list. Leading blanks (last false) get BtnIndex -1; trailing
    /// blanks get -2 and a "Z_" name prefix. Only the blank next to the real entries stays visible:
    /// the second leading one or the first trailing one. The others have alpha 0.
    /// </summary>
    void BlankSlotAdd(GameObject prefab,Transform parent,int Count,List<GridMemberInfo> list,bool last = false)
    {
        for (int i = 0; i < Count; ++i)
        {
            var blank = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            if(last)
            {
                blank.name = "Z_" + blank.name;
            }
            blank.transform.parent = parent;
            blank.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            GridMemberInfo info = blank.GetComponent<GridMemberInfo>();
            if (last)
                info.BtnIndex = -2;
            else
                info.BtnIndex = -1;
            info.OpenObject.SetActive(false);
            info.InfoButtonSpr.alpha = 1.0f;
            // The lock sprite and the text come from the first course of SelectEpisodeNumber, even
            // while the mode grid is being built.
            List<int> Courselist = Singleton<GameManager>.Instance.GameMapDescManager.GetEpisodeCourseList(SelectEpisodeNumber);
            GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(Courselist[0]);
            if (last)
            {
                if (last && 0 == i)
                {
                    // The mode panel's active state chooses the sprite: "EP_Lock" for the mode
                    // grid, otherwise the episode course sprite name plus "_Lock".
                    if (CourseUIGroup.ModeFactor.OwnObject.activeSelf)
                        info.MainSpr.spriteName = "EP_Lock";
                    else
                        info.MainSpr.spriteName = desc.Sprite + "_Lock";
                    info.OpenObject.SetActive(true);
                }
                else
                {
                    info.InfoButtonSpr.alpha = 0;
                }
            }
            else
            {
                if (!last && 1 == i)
                {
                    if (CourseUIGroup.ModeFactor.OwnObject.activeSelf)
                        info.MainSpr.spriteName = "EP_Lock";
                    else
                        info.MainSpr.spriteName = desc.Sprite + "_Lock";

                    info.OpenObject.SetActive(true);
                }
                else
                {
                    info.InfoButtonSpr.alpha = 0;
                }
            }

            // Only the visible blank gets text. In the mode grid its title and comment are hidden,
            // otherwise they show the episode's localized name and description.
            if (info.OpenObject.activeSelf)
            {
                if (CourseUIGroup.ModeFactor.OwnObject.activeSelf)
                {
                    info.InfoTitle.gameObject.SetActive(false);
                    info.InfoComment.gameObject.SetActive(false);
                }
                else
                {
                    UIHelper.SetLabelText(info.InfoTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Name));
                    UIHelper.SetLabelText(info.InfoComment, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Description));
                }
            }
            // Each blank is appended in creation order, which sets the fixed list positions that
            // the drag handlers rely on.
            list.Add(info);
        }
    }
    /// <summary>
    /// Rewrites the visible blank of an already built list with the current episode's lock sprite
    /// and text. With start true that is list[1], otherwise list[Count - 2]; for example, a list of
    /// 9 entries rewrites list[7], the first trailing blank.
    /// </summary>
    void BlankRefresh(List<GridMemberInfo> list,bool start = false)
    {
        List<int> episodelist = Singleton<GameManager>.Instance.GameMapDescManager.GetEpisodeCourseList(SelectEpisodeNumber);
        GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(episodelist[0]);
        if (start)
        {
            if (CourseUIGroup.ModeFactor.OwnObject.activeSelf)
                list[1].MainSpr.spriteName = "EP_Lock";
            else
                list[1].MainSpr.spriteName = desc.Sprite + "_Lock";


            if (CourseUIGroup.ModeFactor.OwnObject.activeSelf)
            {
                list[1].InfoTitle.gameObject.SetActive(false);
                list[1].InfoComment.gameObject.SetActive(false);
            }
            else
            {
                // The title is reactivated because an earlier refresh made while the mode panel
                // was active may have hidden it.
                list[1].InfoTitle.gameObject.SetActive(true);
                UIHelper.SetLabelText(list[1].InfoTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Name));
                UIHelper.SetLabelText(list[1].InfoComment, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Description));
            }
        }
        else
        {
            if (CourseUIGroup.ModeFactor.OwnObject.activeSelf)
                list[list.Count - 2].MainSpr.spriteName = "EP_Lock";
            else
                list[list.Count - 2].MainSpr.spriteName = desc.Sprite + "_Lock";

            if (CourseUIGroup.ModeFactor.OwnObject.activeSelf)
            {
                list[list.Count - 2].InfoTitle.gameObject.SetActive(false);
                list[list.Count - 2].InfoComment.gameObject.SetActive(false);
            }
            else
            {
                list[list.Count - 2].InfoTitle.gameObject.SetActive(true);
                UIHelper.SetLabelText(list[list.Count - 2].InfoTitle, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Name));
                UIHelper.SetLabelText(list[list.Count - 2].InfoComment, Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc(desc.Description));
            }
        }
    }
    void OnStageLeftEvent()
    {
        if (CourseUIGroup.StageFactor.StageInfoList.Count <= 4)
        {
            return;
        }
        CourseUIGroup.StageFactor.LeftButton = true;

    }
    void OnStageRightEvent()
    {
        if (CourseUIGroup.StageFactor.StageInfoList.Count <= 4)
        {
            return;
        }
        CourseUIGroup.StageFactor.RightButton = true;
    }
    void OnStageSideAllEvent()
    {
        if (CourseUIGroup.StageFactor.StageInfoList.Count <= 4)
        {
            return;
        }
    }

    /// <summary>
    /// Returns early when either the player's course data or the course description for
    /// CourseNumber is missing.
    /// </summary>
    public void RewardCheckColor()
    {
        PlayerData.CourseData course = null;
        course = Singleton<GameManager>.Instance.GamePlayerManager.GetCourseData(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), CourseNumber);

        if (null == course)
            return;

        GameMapCourseDesc desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(CourseNumber);
        if (null == desc)
            return;
        float targetvalue = course.CurPoint / desc.MaxScore;
        int grade = desc.GetGradeFromPercent(targetvalue * 100);
    }
    /// <summary>
    /// Any grade other than Bronze, Silver or Gold, including None, falls back to "Ball D Small".
    /// </summary>
    string GetQuickStateSpriteName(MapGrade State)
    {
        switch (State)
        {
            case MapGrade.Bronze:
                return "Ball B Small";
            case MapGrade.Silver:
                return "Ball S Small";
            case MapGrade.Gold:
                return "Ball G Small";
        }
        return "Ball D Small";
    }
    /// <summary>
    /// Destroys every hole entry and detaches the stage drag and press handlers, leaving an empty list for
    /// StageListFactor to refill.
    /// </summary>
    void StageListClear()
    {
        // Unity's Destroy removes the objects at the end of the frame, and the list is cleared
        // below, so no stale entries remain in it for StageListFactor.
        foreach (GridMemberInfo info in CourseUIGroup.StageFactor.StageInfoList)
        {
            Destroy(info.gameObject);
        }
        if (null != CourseUIGroup.StageFactor.ScrollView.onDragStart)
        {
            CourseUIGroup.StageFactor.ScrollView.onDragStart -= OnStageDragStart;
        }
        if (null != CourseUIGroup.StageFactor.ScrollView.onDragFinished)
        {
            CourseUIGroup.StageFactor.ScrollView.onDragFinished -= OnStageDragFinish;
        }
        if (null != CourseUIGroup.StageFactor.ScrollView.onPress)
        {
            CourseUIGroup.StageFactor.ScrollView.onPress -= OnStagePress;
        }


        CourseUIGroup.StageFactor.StageInfoList.Clear();
    }
    //Course
    void OnCourseDragStart()
    {
        // During a drag, the view collider is stretched over the whole screen, measured in a UI
        // space 720 units tall. For example, a 1280 by 1080 screen gives a factor of 0.667 and a
        // size of about 853 by 720. The item button colliders are switched off so that releasing
        // the drag does not select an entry.
        float pixelSizeAdjustment = 720f / Screen.height;
        CourseUIGroup.CourseFactor.Collider.size = new UnityEngine.Vector3(Screen.width * pixelSizeAdjustment, Screen.height * pixelSizeAdjustment, 1f);
        CourseUIGroup.CourseFactor.Collider.center = Vector3.zero;
        foreach (GridMemberInfo info in CourseUIGroup.CourseFactor.CourseInfoList)
        {
            info.InfoButton.GetComponent<BoxCollider>().enabled = false;
        }
    }
    /// <summary>
    /// Restores the button colliders of enabled entries and the collider's resting size, but unlike
    /// OnCourseDragFinish leaves the drag-view collider disabled.
    /// </summary>
    void OnCenterMoveFinish()
    {
        CourseUIGroup.CourseFactor.DragView.GetComponent<BoxCollider>().enabled = false;
        foreach (GridMemberInfo info in CourseUIGroup.CourseFactor.CourseInfoList)
        {
            if (info.InfoButton.enabled)
            {
                info.InfoButton.GetComponent<BoxCollider>().enabled = true;
            }
        }
        CourseUIGroup.CourseFactor.Collider.size = CourseUIGroup.CourseFactor.ColliderOrgSize;
        CourseUIGroup.CourseFactor.Collider.center = CourseUIGroup.CourseFactor.ColliderOrgCenter;
    }
    /// <summary>
    /// Re-enables only the colliders of enabled buttons, so closed entries stay untappable. It then
    /// turns the drag-view collider back on and restores its resting size, and finally makes sure a
    /// real course, not a blank, ends up centered.
    /// </summary>
    void OnCourseDragFinish()
    {
        CourseUIGroup.CourseFactor.DragView.GetComponent<BoxCollider>().enabled = false;
        foreach (GridMemberInfo info in CourseUIGroup.CourseFactor.CourseInfoList)
        {
            if (info.InfoButton.enabled)
            {
                info.InfoButton.GetComponent<BoxCollider>().enabled = true;
            }
        }
        CourseUIGroup.CourseFactor.DragView.GetComponent<BoxCollider>().enabled = true;
        CourseUIGroup.CourseFactor.Collider.size = CourseUIGroup.CourseFactor.ColliderOrgSize;
        CourseUIGroup.CourseFactor.Collider.center = CourseUIGroup.CourseFactor.ColliderOrgCenter;

        // With nothing centered, the spring flags choose the edge to snap to, and both flags are
        // cleared afterwards.
        if (null == CourseUIGroup.CourseFactor.Center.centeredObject)
        {
            if (CourseUIGroup.CourseFactor.LeftButton)
            {
                GridMemberInfo target = CourseUIGroup.CourseFactor.CourseInfoList[2];
                CourseUIGroup.CourseFactor.Center.CenterOn(target.gameObject.transform);
            }
            if (CourseUIGroup.CourseFactor.RightButton)
            {
                int Count = ActiveCourseListCount();
                // Count - 3 steps back over the two trailing blanks. For example, 2 + 5 + 2 = 9
                // active entries gives list[6], the last of the five courses.
                GridMemberInfo target = CourseUIGroup.CourseFactor.CourseInfoList[Count - 3];
                CourseUIGroup.CourseFactor.Center.CenterOn(target.gameObject.transform);
            }

            CourseUIGroup.CourseFactor.LeftButton = false;
            CourseUIGroup.CourseFactor.RightButton = false;
        }
        else
        {
            GridMemberInfo centered = CourseUIGroup.CourseFactor.Center.centeredObject.gameObject.GetComponent<GridMemberInfo>();
            // A leading blank (-1) centered snaps to the first course at list[2]; a trailing blank
            // (-2) snaps to the last active course.
            if (-1 == centered.BtnIndex)
            {
                GridMemberInfo centerobj = CourseUIGroup.CourseFactor.CourseInfoList[2];
                CourseUIGroup.CourseFactor.Center.CenterOn(centerobj.gameObject.transform);
            }
            if (-2 == centered.BtnIndex)
            {
                int Count = ActiveCourseListCount();
                GridMemberInfo centerobj = CourseUIGroup.CourseFactor.CourseInfoList[Count - 3];
                CourseUIGroup.CourseFactor.Center.CenterOn(centerobj.gameObject.transform);
            }
        }
    }
    //Mode --
    void OnModeDragStart()
    {
        // The same full-screen enlargement as the course drag, applied to the mode view.
        float pixelSizeAdjustment = 720f / Screen.height;
        CourseUIGroup.ModeFactor.Collider.size = new UnityEngine.Vector3(Screen.width * pixelSizeAdjustment, Screen.height * pixelSizeAdjustment, 1f);
        CourseUIGroup.ModeFactor.Collider.center = Vector3.zero;
        foreach (GridMemberInfo info in CourseUIGroup.ModeFactor.ModeInfoList)
        {
            info.InfoButton.GetComponent<BoxCollider>().enabled = false;
        }
    }
    /// <summary>
    /// Flips the drag-view collider off and on and restores the resting size, without touching the
    /// entry button colliders.
    /// </summary>
    void OnModeCenterMoveFinish()
    {
        CourseUIGroup.ModeFactor.DragView.GetComponent<BoxCollider>().enabled = false;
        CourseUIGroup.ModeFactor.DragView.GetComponent<BoxCollider>().enabled = true;
        CourseUIGroup.ModeFactor.Collider.size = CourseUIGroup.ModeFactor.ColliderOrgSize;
        CourseUIGroup.ModeFactor.Collider.center = CourseUIGroup.ModeFactor.ColliderOrgCenter;
    }
    /// <summary>
    /// Mode counterpart of OnCourseDragFinish, snapping away from blanks onto the first or the last
    /// active mode entry.
    /// </summary>
    void OnModeDragFinish()
    {
        CourseUIGroup.ModeFactor.DragView.GetComponent<BoxCollider>().enabled = false;
        foreach (GridMemberInfo info in CourseUIGroup.ModeFactor.ModeInfoList)
        {
            if (info.InfoButton.enabled)
            {
                info.InfoButton.GetComponent<BoxCollider>().enabled = true;
            }
        }
        CourseUIGroup.ModeFactor.DragView.GetComponent<BoxCollider>().enabled = true;
        CourseUIGroup.ModeFactor.Collider.size = CourseUIGroup.ModeFactor.ColliderOrgSize;
        CourseUIGroup.ModeFactor.Collider.center = CourseUIGroup.ModeFactor.ColliderOrgCenter;

        if (null == CourseUIGroup.ModeFactor.Center.centeredObject)
        {
            if (CourseUIGroup.ModeFactor.LeftButton)
            {
                GridMemberInfo target = CourseUIGroup.ModeFactor.ModeInfoList[2];
                CourseUIGroup.ModeFactor.Center.CenterOn(target.gameObject.transform);
            }
            if (CourseUIGroup.ModeFactor.RightButton)
            {
                int Count = ActiveModeListCount();
                GridMemberInfo target = CourseUIGroup.ModeFactor.ModeInfoList[Count - 3];
                CourseUIGroup.ModeFactor.Center.CenterOn(target.gameObject.transform);
            }

            CourseUIGroup.ModeFactor.LeftButton = false;
            CourseUIGroup.ModeFactor.RightButton = false;
        }
        else
        {
            GridMemberInfo centered = CourseUIGroup.ModeFactor.Center.centeredObject.gameObject.GetComponent<GridMemberInfo>();
            if (-1 == centered.BtnIndex)
            {
                GridMemberInfo centerobj = CourseUIGroup.ModeFactor.ModeInfoList[2];
                CourseUIGroup.ModeFactor.Center.CenterOn(centerobj.gameObject.transform);
            }
            if (-2 == centered.BtnIndex)
            {
                int Count = ActiveModeListCount();
                GridMemberInfo centerobj = CourseUIGroup.ModeFactor.ModeInfoList[Count - 3];
                CourseUIGroup.ModeFactor.Center.CenterOn(centerobj.gameObject.transform);
            }
        }
    }
    //--
    int ActiveCourseListCount()
    {
        // Counts active entries, blanks included. CourseListAllHide can deactivate entries, so
        // this can be lower than the list count.
        int CourseListCount = CourseUIGroup.CourseFactor.CourseInfoList.Count;
        int Count = 0;
        for (int i = 0; i < CourseListCount; ++i)
        {
            if (CourseUIGroup.CourseFactor.CourseInfoList[i].gameObject.activeSelf)
            {
                Count++;
            }
        }
        return Count;
    }
    //--
    int ActiveModeListCount()
    {
        // Counts active mode entries, blanks included, for the right-edge snap in
        // OnModeDragFinish.
        int ModeListCount = CourseUIGroup.ModeFactor.ModeInfoList.Count;
        int Count = 0;
        for (int i = 0; i < ModeListCount; ++i)
        {
            if (CourseUIGroup.ModeFactor.ModeInfoList[i].gameObject.activeSelf)
            {
                Count++;
            }
        }
        return Count;
    }

    //Start---------------------------------------------------------------
    public void OnSelectCourse(GameObject obj)
    {
        // Releases that end a drag are ignored, as in OnSelectMode.
        if (CourseUIGroup.CourseFactor.ScrollView.mDragStarted)
            return;

        // The course number is recovered from the entry name. For example, "3.CourseInfo" splits
        // into "3" and becomes course 4.
        string Name = obj.transform.parent.name;
        string[] arrData = Name.Split('.');
        int course = Convert.ToInt32(arrData[0]) + 1;
        PlayerData.CourseData coursedata = null;
        coursedata = Singleton<GameManager>.Instance.GamePlayerManager.GetCourseData(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), course);
        if (null != coursedata)
        {
            // Missing course data stops here. A closed course raises the buy prompt with its
            // unlock requirements and goes no further.
            if(CourseState.Close == coursedata.CourseState)
            {
                GameMapCourseDesc desc1 = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(course);
                if(null != CourseBuyMessageBoxOpenEventHandler)
                {
                    CourseBuyMessageBoxOpenEventHandler(desc1.CourseUnLockCondition.GoldGradeCount,
                                                        desc1.CourseUnLockCondition.Level,
                                                        course);
                }
                return;
            }
        }
        else
            return;


        // Switching to another course starts at hole 1; reselecting the same course keeps the
        // remembered hole.
        if (CourseNumber != course)
        {
            StageNumber = 1;
        }
        CourseNumber = course;
        GameMapDesc mapdesc = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(CourseNumber, StageNumber);
        // Entries are matched by name, the same naming that CourseListFactor gives them.
        GridMemberInfo entry = CourseUIGroup.CourseFactor.CourseInfoList.Find(delegate (GridMemberInfo data)
                                                                            {
                                                                                return data.name.Equals(CourseNumber - 1 + ".CourseInfo");
                                                                            });

        if(null != entry)
        {
            CourseUIGroup.CourseFactor.Center.CenterOn(entry.transform, true);
        }

        // Switches to the hole panel and rebuilds it. GetStageDesc must return a stage here,
        // because StageCenterMove dereferences it.
        StageCenterMove(mapdesc);
        return;
    }

    public void CenterMoveCheck()
    {
    }

    /// <summary>
    /// A null desc leaves everything unchanged. Otherwise CourseNumber follows the stage's course
    /// and the course grid centers on it if its entry is found.
    /// </summary>
    public void CourseCenterMove(GameMapDesc desc)
    {
        if (null == desc)
            return;
        CourseNumber = desc.CourseNumber;

        GridMemberInfo entry = CourseUIGroup.CourseFactor.CourseInfoList.Find(delegate (GridMemberInfo data)
                                                                                {
                                                                                    return data.name.Equals(CourseNumber - 1 + ".CourseInfo");
                                                                                });

        if (null != entry)
        {
            CourseUIGroup.CourseFactor.Center.CenterOn(entry.transform);
        }
    }
    /// <summary>
    /// desc must not be null. The hole list is rebuilt before the Find below, since StageListFactor
    /// destroys and replaces every entry. lobby only sets ResetDragSpring on the scroll view.
    /// </summary>
    public void StageCenterMove(GameMapDesc desc, bool lobby = false)
    {
        if (null != OnCenterViewTitleEventHandler)
        {
            OnCenterViewTitleEventHandler(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Course") + " " + desc.CourseNumber);
        }

        CourseUIGroup.CourseUIShow(false);
        CourseNumber = desc.CourseNumber;
        StageNumber = desc.StageNumber;
        StageListFactor(desc.CourseNumber, true);
        CourseUIGroup.StageFactor.ScrollView.RestrictWithinBounds(true);
        // Set after RestrictWithinBounds, so the bounds correction runs with the previous value.
        CourseUIGroup.StageFactor.ScrollView.ResetDragSpring = lobby;

        int stagenumber = desc.StageNumber;

        // Centers on hole desc.StageNumber by its entry name; for example, hole 2 is
        // "1.StageInfo".
        GridMemberInfo entry = CourseUIGroup.StageFactor.StageInfoList.Find(delegate (GridMemberInfo data)
                                                                                {
                                                                                    return data.name.Equals(stagenumber - 1 + ".StageInfo" );
                                                                                });

        if(null != entry)
        {
            CourseUIGroup.StageFactor.Center.CenterOn(entry.transform, true);
        }
    }
    void OnStageDragStart()
    {
        // The same full-screen collider enlargement as for courses, applied to the hole view.
        float pixelSizeAdjustment = 720f / Screen.height;
        CourseUIGroup.StageFactor.Collider.size = new UnityEngine.Vector3(Screen.width * pixelSizeAdjustment, Screen.height * pixelSizeAdjustment, 1f);
        CourseUIGroup.StageFactor.Collider.center = Vector3.zero;
        foreach (GridMemberInfo info in CourseUIGroup.StageFactor.StageInfoList)
        {
            info.InfoButton.GetComponent<BoxCollider>().enabled = false;
        }
    }
    void OnStageDragFinish()
    {
        CourseUIGroup.StageFactor.DragView.GetComponent<BoxCollider>().enabled = false;
        foreach (GridMemberInfo info in CourseUIGroup.StageFactor.StageInfoList)
        {
            if (info.InfoButton.enabled)
            {
                info.InfoButton.GetComponent<BoxCollider>().enabled = true;
            }
        }
        CourseUIGroup.StageFactor.DragView.GetComponent<BoxCollider>().enabled = true;
        CourseUIGroup.StageFactor.Collider.size = CourseUIGroup.StageFactor.ColliderOrgSize;
        CourseUIGroup.StageFactor.Collider.center = CourseUIGroup.StageFactor.ColliderOrgCenter;
        // Holes are never hidden, so the right-edge target is simply Count - 3. For example, 3
        // holes give 7 entries and list[4], the last hole.
        if (null == CourseUIGroup.StageFactor.Center.centeredObject)
        {
            if (CourseUIGroup.StageFactor.LeftButton)
            {
                GridMemberInfo target = CourseUIGroup.StageFactor.StageInfoList[2];
                CourseUIGroup.StageFactor.Center.CenterOn(target.gameObject.transform);
            }
            if (CourseUIGroup.StageFactor.RightButton)
            {
                GridMemberInfo target = CourseUIGroup.StageFactor.StageInfoList[CourseUIGroup.StageFactor.StageInfoList.Count - 3];
                CourseUIGroup.StageFactor.Center.CenterOn(target.gameObject.transform);
            }

            CourseUIGroup.StageFactor.LeftButton = false;
            CourseUIGroup.StageFactor.RightButton = false;
        }
        else
        {
            GridMemberInfo centered = CourseUIGroup.StageFactor.Center.centeredObject.gameObject.GetComponent<GridMemberInfo>();
            if (-1 == centered.BtnIndex)
            {
                GridMemberInfo centerobj = CourseUIGroup.StageFactor.StageInfoList[2];
                CourseUIGroup.StageFactor.Center.CenterOn(centerobj.gameObject.transform);
            }
            if (-2 == centered.BtnIndex)
            {
                GridMemberInfo centerobj = CourseUIGroup.StageFactor.StageInfoList[CourseUIGroup.StageFactor.StageInfoList.Count - 3];
                CourseUIGroup.StageFactor.Center.CenterOn(centerobj.gameObject.transform);
            }
        }
    }


    void OnSelectStage(GameObject obj)
    {
        // Releases that end a drag are ignored.
        if (CourseUIGroup.StageFactor.ScrollView.mDragStarted)
            return;

        // "2.StageInfo" becomes hole 3. StageNumber is set before the closed check below, so a
        // closed hole still changes it but raises no event.
        string Name = obj.transform.parent.name;
        string[] arrData = Name.Split('.');
        int stage = Convert.ToInt32(arrData[0]) + 1;
        StageNumber = stage;
        GridMemberInfo entry = CourseUIGroup.StageFactor.StageInfoList.Find(delegate (GridMemberInfo data)
                                                                            {
                                                                                return data.name.Equals(StageNumber - 1 + ".StageInfo");
                                                                            });
        if(null != entry)
        {
            // A closed hole stops here: no centering and no quick-slot event.
            if (entry.CloseObject.gameObject.activeSelf)
            {
                return;
            }
            CourseUIGroup.StageFactor.Center.CenterOn(entry.transform, true);
        }

        if (null != OnQuickSlotEventHandler)
        {
            OnQuickSlotEventHandler();
        }
    }
    /// <summary>
    /// Starts the current hole without checking or spending tees: it raises the start event, hides
    /// the hole panel and loads the scene after the delay. A missing stage does nothing.
    /// </summary>
    public void DownHoleStart()
    {
        GameMapDesc mapdesc = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(CourseNumber, StageNumber);

        if (null == mapdesc)
        {

            return;
        }
        if (null != OnStartGameSceneEventHandler)
        {
            OnStartGameSceneEventHandler();
        }
        CourseUIGroup.StageFactor.OwnObject.SetActive(false);

        StartCoroutine(LoadingDelay(mapdesc.MapID));
    }
    /// <summary>
    /// Starts the current hole after these checks: the stage exists, it has a prefab name, and
    /// Hearts covers UseTeeCount (otherwise OnTeeWantEventHandler is raised). The map prefab must
    /// also be loaded; otherwise the lobby state is switched for a download and nothing is spent.
    /// </summary>
    public void StageStart()
    {
        GameMapDesc mapdesc = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(CourseNumber, StageNumber);

        if (null == mapdesc)
        {

            return;
        }
        // A stage with an empty prefab name is not started.
        if (mapdesc.PrefabName.Equals(string.Empty))
        {
            return;
        }
        if (Singleton<GameManager>.Instance.UserPlayerData.Hearts < mapdesc.UseTeeCount)
        {
            if (null != OnTeeWantEventHandler)
            {
                OnTeeWantEventHandler();
            }
            return;
        }

        GoogleServiceManager.GetInstance().AdmobBannerHide();

        GameObject Load = null;



        // The map prefab must already be in MapList. When it is not, no hearts are spent and the
        // scene does not load.
        bool IsCheck = Singleton<GameManager>.Instance.GameMapManager.MapList.TryGetValue(mapdesc.PrefabName, out Load);
        if (false == IsCheck)
        {
            AndroidManager.GetInstance().IsNetworkState();

            // The state set here is how the lobby knows, after the network check, that a hole
            // download was requested.
            Singleton<GameManager>.Instance.CurLobbyState = LobbyState.eLobbyScene_DownHole_State;
            AndroidManager.GetInstance().ReturnCallNetWorkState("Connect");
            return;
        }

        if (null != OnStartGameSceneEventHandler)
        {
            OnStartGameSceneEventHandler();
        }

        CourseUIGroup.StageFactor.OwnObject.SetActive(false);



        // Returning here leaves the hole panel hidden and the start event already raised, with no
        // hearts spent and no scene load.
        GameItemDesc itemdesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)INVEN_ITEM_TYPE.TeeItem);
        if (null == itemdesc)
            return;
        

        Singleton<GameManager>.Instance.UserPlayerData.Hearts -= mapdesc.UseTeeCount;
        // At or above the maximum no recharge is pending, so the stored deadline and both timers
        // are cleared.
        if (Singleton<GameManager>.Instance.UserPlayerData.Hearts >= Singleton<GameManager>.Instance.UserPlayerData.MaxTeeCount)
        {

            Singleton<GameManager>.Instance.Config.SetValue("LastTeeUseTime", 0, true);
            Singleton<GameManager>.Instance.TeeReMainTime = 0;
            Singleton<GameManager>.Instance.OneTeeTime = 0;
        }
        else
        {
            // Below the maximum, the recharge deadline in ticks is extended by UseTeeCount times
            // RechargeTime seconds, at 10,000,000 ticks per second. A stored 0 counts from now,
            // while a stored deadline extends that deadline. For example, a deadline 300 s ahead
            // plus 1 tee at 600 s becomes 900 s ahead.
            long lasttime = Singleton<GameManager>.Instance.Config.GetValueLong("LastTeeUseTime");
            long targetTime = 0;
            if (0 == lasttime)
            {
                targetTime = System.DateTime.Now.Ticks - lasttime;
            }
            else
            {
                targetTime = lasttime - System.DateTime.Now.Ticks;
            }

            // The long cast keeps the tick product in 64-bit arithmetic.
            targetTime = targetTime + (long)mapdesc.UseTeeCount * itemdesc.RechargeTime * 10000000L;

            if (0 == lasttime)
            {
                lasttime += targetTime;
            }
            else
            {
                lasttime = System.DateTime.Now.Ticks + targetTime;
            }

            System.DateTime tempTime = new System.DateTime(lasttime);
            Singleton<GameManager>.Instance.TeeReMainTime = lasttime;
            // OneTeeTime is the time left until the next single tee. For example, 900 s left with
            // a 600 s recharge gives 300 s.
            double leftovers = tempTime.Subtract(System.DateTime.Now).TotalSeconds;

            Singleton<GameManager>.Instance.OneTeeTime = (float)(leftovers % itemdesc.RechargeTime);

            Singleton<GameManager>.Instance.Config.SetValue("LastTeeUseTime", lasttime, true);
        }

        Singleton<GameManager>.Instance.Config.SetValue("Hearts", Singleton<GameManager>.Instance.UserPlayerData.Hearts, true);

        StartCoroutine(LoadingDelay(mapdesc.MapID));
    }
    IEnumerator LoadingDelay(int mapid)
    {
        // WaitForSeconds uses scaled game time, so the delay is 0.5 s at a normal time scale.
        yield return new WaitForSeconds(0.5f);
        Singleton<GameManager>.Instance.CurGameMode = GameMode.NormalMode;
        int CharID = Singleton<GameManager>.Instance.GamePlayerChar.UserID;
        string TitleName = Singleton<GameManager>.Instance.SelectChampionShipName;
        GameMode Mode = Singleton<GameManager>.Instance.CurGameMode;
        Singleton<GameManager>.Instance.CurLobbyState = LobbyState.eLobbyScene_Course_State; //게임에서 메인 버튼시
        Singleton<GameManager>.Instance.SelectMapID = mapid;
        // Loads the scene by name, after SelectMapID has been stored for the game scene to read.
        Application.LoadLevel("InGameScene");
    }
    /// <summary>
    /// Reward button handler; the listener receives the course currently selected.
    /// </summary>
    void OnCourseReward(GameObject obj)
    {
        if (null != OnRewardEventHandler)
        {
            OnRewardEventHandler(CourseNumber);
        }
    }

    /// <summary>
    /// Only the reward and back buttons are wired here; the grid entries get their handlers when
    /// their lists are built.
    /// </summary>
    void Start()
    {
        UIHelper.RegisterUIButtonHandler(CourseRewardBtn, gameObject, OnCourseReward, UIButtonMessage.Trigger.OnRelease);
        UIHelper.RegisterUIButtonHandler(BackButton, gameObject, OnCourseReturnEvent, UIButtonMessage.Trigger.OnRelease);
    }
    void FixedUpdate()
    {

    }
    void Update()
    {
    }
}
