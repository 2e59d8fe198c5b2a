/*
 * Runs the stretch of a hole from the moment the ball comes to rest, through the optional
 * microphone blow toward a nearby hole point, to the save of the hole's results. OnAttachBallEvent
 * turns a ball collision into a local contact angle. While the ball is stopped it hands off to
 * PlayerGroupsStopEvent, which redraws the stroke and mission UI, updates achievements and fails
 * the mission once the shot limit is reached. MicHandlerCheck adds a MicHandle component whose
 * callback, OnBlowSuccEvent, removes it again and restores the Android music volume.
 * OnHolePointEvent stamps EndTime, which SaveData then uses to score, grade, unlock stages and
 * courses, and persist everything to Config.
 */
using UnityEngine;
using System;


public partial class GameScene : MonoBehaviour {

    /// <summary>
    /// Entry point for a ball collision. Only a stopped ball, or a triggered ball whose
    /// AfterTrigger has AttachValue set, leads on to PlayerGroupsStopEvent; any other ball state
    /// does nothing after the angle is worked out.
    /// </summary>
    public void OnAttachBallEvent(Collision collision) {

        Vector3 WorldPos = Vector3.zero;

        // Once the hole has ended, the collision only hides the pause UI and the blow camera, so
        // no stop handling, UI refresh or achievement update runs for it.
        if(CurGameSceneState == GameSceneState.GamePlayEnd) {
            InGamePlayUI.PauseUIShow(false, true);
            BlowCamera.gameObject.SetActive(false);
            return;
        }

        // Picks the contact whose otherCollider is the collider that was hit. If several match,
        // the last one wins; if none match, WorldPos stays at Vector3.zero.
        for(int i = 0; i < collision.contacts.Length; i++) {
            if(collision.collider == collision.contacts[i].otherCollider) {
                WorldPos = collision.contacts[i].normal;
            }
        }

        // The contact normal is passed in as if it were a point. The result is only used as a
        // direction (for the angle) and, negated, as the raycast offset in PlayerGroupsStopEvent.
        Vector3 localPos = transform.InverseTransformPoint(WorldPos);

        // Angle measured from local +Y and turning toward -X. For example, localPos (0, 1) gives
        // Atan2(0, 1) = 0°, and localPos (-1, 0) gives Atan2(1, 0) = 90°.
        float LocalDegree = Mathf.Atan2(-localPos.x, localPos.y) * Mathf.Rad2Deg;

        if(InGamePlayGroups.InGameBall.CurBallState == GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP) {

            // Passes the penalty table's NearPinValue as the radius. A value of 0 falls back to
            // the default 20 inside CheckHolePointLength. The flag is only ever set to true here
            // and is read by SaveData's bonus.
            if(CheckHolePointLength(Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().NearPinValue)) {
                NearPinValue = true;
            }

            // The blowing control is offered only once per hole, because BlowingUIShow is cleared
            // in OnHolePointEvent. It also needs a hole point within 20 units, which sets
            // TargetHolePoint, and a BlowingItem in the skill inventory. Otherwise any leftover
            // MicHandle is torn down so the microphone does not stay open.
            if(CheckHolePointLength() && !BlowingUIShow && InVenToryGameUI.FindInventoryData(SharedData.INVEN_GROUP.SKILLITEMGROUP, SharedData.INVEN_ITEM_TYPE.BlowingItem)) {
                InGamePlayUI.BlowingControllerShow(true);
                InVenToryGameUI.SkillEnable((int)SharedData.INVEN_ITEM_TYPE.BlowingItem, true);
                BlowingUIShow = true;
            } else if(this.gameObject.GetComponent<MicHandle>() != null) {
                this.gameObject.GetComponent<MicHandle>().DestroyAudio();
                Destroy(this.gameObject.GetComponent<MicHandle>());
            }

            InGamePlayUI.PauseUIShow(false, true);
            BlowCamera.gameObject.SetActive(false);

            // The gauge is reset before PlayerGroupsStopEvent runs, so the next shot starts from
            // an empty bar.
            InGamePlayUI.ResetGuageBar();
            PlayerGroupsStopEvent(localPos, LocalDegree, collision.gameObject);
            return;
        }

        if(InGamePlayGroups.InGameBall.CurBallState == GameBall.eGAMEBALL_STATE.eGAMEBALL_TRIGGER) {

            if(InGamePlayGroups.InGameBall.AfterTrigger != null && InGamePlayGroups.InGameBall.AfterTrigger.AttachValue) {
                PlayerGroupsStopEvent(localPos, LocalDegree, collision.gameObject);
            }
        }
    }

    /// <summary>
    /// Starts a blow attempt. The Android volume is changed first, then a MicHandle is added whose
    /// OnBlowSuccEventHandler calls OnBlowSuccEvent. BlowActive and BlowActiveTimer are reset for
    /// the per-frame logic that reads them.
    /// </summary>
    public bool MicHandlerCheck() {

        DeviceSystemVolume();

        MicHandle Handler = this.gameObject.AddComponent<MicHandle>();
        if(Handler)
            Handler.OnBlowSuccEventHandler += OnBlowSuccEvent;

        // The blow camera moves over TargetHolePoint on X and Y but keeps its own Z, so its
        // distance to the scene does not change.
        if(TargetHolePoint) {
            Vector3 CameraPos = TargetHolePoint.transform.position;
            CameraPos.z = BlowCamera.gameObject.transform.position.z;

            BlowCamera.gameObject.transform.position = CameraPos;
        }

        InGamePlayUI.PauseUIShow(true, false);
        BlowCamera.gameObject.SetActive(true);
        InVenToryGameUI.SkillEnable((int)SharedData.INVEN_ITEM_TYPE.BlowingItem, false);

        // The player and the direction indicator are hidden while the blow camera is active.
        InGamePlayGroups.InGamePlayer.gameObject.SetActive(false);
        InGamePlayGroups.InDirection.gameObject.SetActive(false);

        BlowActive = true;
        BlowActiveTimer = 0.0f;

        return true;
    }

    /// <summary>
    /// Asks the Android side for the current music volume, then sets the music volume to 2 for the
    /// blow. On other platforms it does nothing.
    /// </summary>
    public void DeviceSystemVolume() {

        if(Application.platform != RuntimePlatform.Android)
            return;

        AndroidManager.GetInstance().CallJavaFunc("CallAndroid_GetCurrentMusicVolume");
        AndroidManager.GetInstance().CallJavaFunc("CallAndroid_MusicVolume", 2);
    }

    /// <summary>
    /// Sets the Android music volume back to AndroidManager.volumIndex. Both the early-end path and
    /// the normal path of OnBlowSuccEvent call this after a blow.
    /// </summary>
    public void DeviceSystemVolumeReset() {

        if(Application.platform != RuntimePlatform.Android)
            return;

        int VolumIndex = AndroidManager.GetInstance().volumIndex;
        AndroidManager.GetInstance().CallJavaFunc("CallAndroid_SetMusicVolume", VolumIndex);
    }

    /// <summary>
    /// Shared handling for a ball that has come to rest. It places the player group, refreshes the
    /// stroke, mission and inventory UI, counts a lifetime stroke, rolls an item, checks map cells
    /// and ends the hole when too many shots were taken.
    /// </summary>
    public void PlayerGroupsStopEvent(Vector3 relative, float Angle, GameObject collisionobj) {

        InGamePlayGroups.InGamePlayer.DetachGamePlayer();

        // Keeps the contact angle only for a glue ball or a sticky cell; in every other case the
        // player is placed at 0°.
        Angle = IsPlayerRotate(Angle);

        bool IsCourse = false;

        // Only the one-ball mission snaps the player group onto the collided object. Every other
        // mission type is treated as a course, and the raycast placement below does the
        // positioning.
        if (InGameMission.CurGameMissionType == GameMissionDesc.eGAME_MISSION_TYPE.eGAME_MISSION_ONEBALL_PLAY) {
            InGamePlayGroups.GamePlayGroupPos(collisionobj, Angle, true);
        }
        else {
            IsCourse = true;
        }

        // The contact offset is negated in X and Y, so the raycast placement is offset opposite to
        // the contact normal.
        InGamePlayGroups.GroupsRayCastPos(new Vector3(-relative.x, -relative.y, 0.0f), IsCourse);

        ItemTrackingValue = false;

        if (IsCourse == false) {
            if (InGamePlayGroups.InGameBall.IsBallType(SharedData.INVEN_ITEM_TYPE.GlueBall) == true) {
                //Player Groups Sticky Effect
                Vector3 GamePlayerPos = InGamePlayGroups.InGamePlayer.transform.position;
                // The sticky effect is spawned at the player's new position, so it must come after
                // the placement calls above.
                GameObject StickyObject = InGameMap.LoadMapEffect("Impact_Sticky", new Vector2(GamePlayerPos.x, GamePlayerPos.y));
                if (StickyObject) {
                    StickyObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, Angle);
                }
            }
        }

        // Input stays disabled while the game manager is in DirectionState and is enabled
        // otherwise.
        UIInputState(Singleton<GameManager>.Instance.CurGameSate == SharedData.InGameState.DirectionState ? SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT : SharedData.eINPUT_UIEVENT.eENABLE_EVENT);

        bool FullShot = false;

        GameMission.MissionData MissionData = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);
        // FullShot marks a stroke count above the mission's shot value. For example, with
        // MissionValue 3, a fourth shot shows as full.
        if (MissionData != null && MissionData.Desc.MissionValue < Singleton<GameManager>.Instance.CurShotCount) {
            FullShot = true;
        }

        InGamePlayUI.StrokeValue(Singleton<GameManager>.Instance.CurShotCount, FullShot);

        // Lifetime stroke counter kept in Config. Each achievement band is eleven strokes wide,
        // for example 100 to 110, so a stroke that lands anywhere in a band unlocks it again.
        long cur_stroke_count = Singleton<GameManager>.Instance.Config.GetValueLong("[STROKE_COUNT]");
        cur_stroke_count++;

        if (cur_stroke_count >= 100 && cur_stroke_count <= 110) {
            GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_STROKE_1", 100.0f);
        }
        else if (cur_stroke_count >= 500 && cur_stroke_count <= 510) {
            GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_STROKE_2", 100.0f);
        }
        else if (cur_stroke_count >= 1000 && cur_stroke_count <= 1010) {
            GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_STROKE_3", 100.0f);
        }

        // The counter is only written back while it is below 1000. Once the stored value is 999,
        // every later stroke computes 1000 and is not saved, so the counter stays at 999.
        if (cur_stroke_count < 1000) {
            Singleton<GameManager>.Instance.Config.SetValue("[STROKE_COUNT]", cur_stroke_count, true);
        }

        InGamePlayUI.MissionTypeValue(InGameMission, GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION, Singleton<GameManager>.Instance.CurShotCount);

        // The iron ball count is set to zero and both inventory groups are reset, so an iron ball
        // only lasts one shot.
        InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.BALLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall, 0);
        InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall);
        InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.SKILLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall);

        // Water triggers are switched back on and the scene effects are cleared before the next
        // shot.
        InGameMap.WaterListActiveTrigger(true);

        GameSceneEffectDestroy();

        InGamePlayUI.FallBallControllerShow(false);
        FallUIActive = true;

        // A random item is created for the ball on every stop.
        InGamePlayGroups.InGameBall.TakeItemRandomCreate();

        GameMission.MissionData MissionData2 = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eCALC_MISSION);
        // For a calc mission, MissionCalcValue is given the mission's value cast to int. When it
        // reports true, the mission list is checked for a clear.
        if (MissionData2 != null && InGameMission.MissionCalcValue((int)MissionData2.Desc.MissionValue) == true)
        {
            InGameMission.CheckMissionListClearValue();
        }

        // Must run after the player has been placed, because a stool trigger detaches the ball and
        // starts from the player's object.
        MapPropertyCheck();

        // Fails the mission once shots reach the par plus ParFailedValue. For example, par 3 with
        // ParFailedValue 2 fails on the fifth shot. The same threshold zeroes the score in
        // SaveData.
        if (MissionData != null && CurGameSceneState != GameSceneState.GamePlayEnd && Singleton<GameManager>.Instance.CurShotCount >= MissionData.Desc.MissionValue + Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().ParFailedValue) {
            OnMissionFailedEvent();

            CurGameSceneState = GameSceneState.GamePlayEnd;
        }

        // After the mission has failed, the player's animation is not reset, so the scene stays as
        // it was when it ended.
        if (CurGameSceneState == GameSceneState.GamePlayEnd) {
            return;
        }

        InGamePlayGroups.InGamePlayer.ResetAni();
    }

    /// <summary>
    /// Callback from MicHandle with the blow result. A failed blow lets the ball stop in place. A
    /// successful blow sends it toward TargetHolePoint. Either way the volume is restored and the
    /// stroke UI is redrawn.
    /// </summary>
    public void OnBlowSuccEvent(bool result) {

        BlowActive = false;

        // A hole that has ended still gives the microphone and the device volume back.
        if(CurGameSceneState == GameSceneState.GamePlayEnd) {
            if(this.gameObject.GetComponent<MicHandle>() != null) {
                this.gameObject.GetComponent<MicHandle>().DestroyAudio();
                Destroy(this.gameObject.GetComponent<MicHandle>());
            }
            DeviceSystemVolumeReset();
            return;
        }

        // The ball is set to flying before either outcome, so the stop path in OnAttachBallEvent
        // runs again when it lands.
        InGamePlayGroups.InGameBall.CurBallState = GameBall.eGAMEBALL_STATE.eGAMEBALL_FLY;

        if(!result) {
            InGamePlayGroups.InGameBall.BallStopOption(true);
        }
        else {

            // On success the microphone component is removed before the ball starts tracking
            // toward TargetHolePoint. This relies on CheckHolePointLength having set TargetHolePoint
            // earlier.
            this.gameObject.GetComponent<MicHandle>().DestroyAudio();
            Destroy(this.gameObject.GetComponent<MicHandle>());

            // AutoTracking aims at TargetHolePoint's position at this moment, not at a point
            // looked up again.
            InGamePlayGroups.InGameBall.AutoTracking(TargetHolePoint.transform.position);
        }

        DeviceSystemVolumeReset();

        bool FullShot = false;
        GameMission.MissionData MissionData = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);
        // The check compares against the shot count minus one, unlike the stop handler. For
        // example, with MissionValue 3 and CurShotCount 4, the result is 3 < 3, which is false, so
        // this blow does not show as a full shot.
        if(MissionData != null && MissionData.Desc.MissionValue < Singleton<GameManager>.Instance.CurShotCount - 1) {
            FullShot = true;
        }

        InGamePlayUI.StrokeValue(Singleton<GameManager>.Instance.CurShotCount, FullShot);
        InGamePlayUI.MissionTypeValue(InGameMission, GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION, Singleton<GameManager>.Instance.CurShotCount);
    }

    /// <summary>
    /// A Check of exactly 0 means the default radius of 20. Any other value is used as the radius
    /// as it is. A null HolePoint array returns false and leaves TargetHolePoint unchanged.
    /// </summary>
    public bool CheckHolePointLength(float Check = 0.0f) {
        float CheckLength = Check == 0.0f ? 20.0f : Check;

        if(HolePoint == null)
            return false;

        // The first hole point within range wins, not the nearest one. TargetHolePoint is set as a
        // side effect, and the blow camera and AutoTracking use it later.
        for(int i = 0; i < HolePoint.Length; i++) {

            float Point = Vector3.Distance(InGamePlayGroups.InGameBall.transform.position, HolePoint[i].transform.position);
            // The comparison is inclusive, so a ball exactly 20 units away still counts as in
            // range.
            if(Point <= CheckLength) {
                TargetHolePoint = HolePoint[i];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the hole point nearest to the ball. A null array gives null, and an empty array also
    /// gives null because the loop never runs.
    /// </summary>
    public GameObject CheckPlayerNearHolePoint() {

        if(HolePoint == null)
            return null;

        GameObject result = null;
        float total = 0.0f;

        for(int i = 0; i < HolePoint.Length; i++) {
            
            float Point = Vector3.Distance(InGamePlayGroups.InGameBall.transform.position, HolePoint[i].transform.position);
            if(result == null) {
                result = HolePoint[i];
                total = Point;
            }
            else {
                // The strict comparison keeps the earlier hole point when two are the same
                // distance away.
                if(total > Point) {
                    result = HolePoint[i];
                    total = Point;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Only the stool-trigger cell type has handling. Every other cell type falls through the
    /// switch and nothing happens.
    /// </summary>
    public void MapPropertyCheck() {

        GameBall.eMAP_CELL_TYPE cellType = InGamePlayGroups.InGameBall.CurMapCellType;
        switch(cellType) {

            case GameBall.eMAP_CELL_TYPE.Cell_StoolTrigger:
                
                if(InGamePlayGroups.InGameBall.StoolTrigger != null) {

                    // A trigger that is already enabled is left alone, so the ball is not detached
                    // twice and the camera handler is not subscribed again.
                    if(InGamePlayGroups.InGameBall.StoolTrigger.EnableTrigger)
                        break;

                    // The parent is saved before the ball is detached, so that it can be restored
                    // later. The map bounds let the trigger limit its movement.
                    InGamePlayGroups.InGameBall.SaveParent();
                    InGamePlayGroups.InGameBall.DetachGameBall();
                    InGamePlayGroups.InGameBall.StoolTrigger.StartTrigger(InGameMap.gameObject, InGamePlayGroups.InGamePlayer.gameObject, InGameMap.GameMapBounds);
                    InGamePlayGroups.InGameBall.StoolTrigger.OnCameraResizeEventHandler += OnCameraResizeEvent;
                }

                break;
        }
    }

    /// <summary>
    /// Scores and persists a finished hole. The steps are: a base score from par or time, a first
    /// grade, experience and level-up, stage state and play time, par bonuses, best scores,
    /// unlocking the next stage and course, course-clear and gold-grade achievements, course totals
    /// and the leaderboard. It ends with a single Config.Save.
    /// </summary>
    public void SaveData() {

        SharedData.GameMode eGameMode = Singleton<GameManager>.Instance.CurGameMode;
        SharedData.MapGrade PrevGolfGrade = SharedData.MapGrade.None;
        // The course-list key: the championship's name, else the mode's own name, as the lobby reads it.
        string ChampionShipName = eGameMode == SharedData.GameMode.ChampionShipMode ? Singleton<GameManager>.Instance.SelectChampionShipName : eGameMode.ToString();

        if(CurMapDesc == null) {
            return;
        }

        // The number of the next stage in the same course. It is used further down to unlock that
        // stage.
        int TotalCurStageNumber = CurMapDesc.StageNumber + 1;

        SharedData.PlayerData.CourseData.StageData pStageData = null;
        pStageData = Singleton<GameManager>.Instance.GamePlayerManager.GetStageData(InGamePlayGroups.InGamePlayer.UserID, CurMapDesc.CourseNumber, CurMapDesc.StageNumber, eGameMode == SharedData.GameMode.Stage ? eGameMode.ToString() : ChampionShipName);

        // The stored grade before this play. It is compared at the end with the new grade to count
        // a first gold.
        SharedData.MapGrade CurGolfGrade = pStageData.Grade;

        //Update Grade
        long Score = CurMapDesc.MaxScore;

        string ParResultString = null;

        // Open and Perfect stages both stop the mission timer here. It is stopped again later in
        // every case.
        if(pStageData.State == SharedData.CourseState.Open || pStageData.State == SharedData.CourseState.Perfect) {
            InGameMission.GameStart = false;
        }

        GameMission.MissionData MissionData = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);
        if(MissionData != null) {
            // Gets the percentage for this shot count from the par balance table. It also fills
            // ParResultString, which the result UI shows.
            int ResultPercent = Singleton<GameManager>.Instance.DesignParTableManager.GetParBalanceDataScore((int)MissionData.Desc.MissionValue, Singleton<GameManager>.Instance.CurShotCount, out ParResultString);

            if(Singleton<GameManager>.Instance.CurShotCount >= MissionData.Desc.MissionValue + Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().ParFailedValue) {
                Score = 0;
                ResultPercent = 0;
            }

            pStageData.Grade = GameResultGrade(CurMapDesc, ResultPercent);
            PrevGolfGrade = GameResultGrade(CurMapDesc, ResultPercent, true);
             
            // Scales the map's MaxScore by the percentage. For example, MaxScore 1000 at 80% gives
            // 800. A failed par has already set both values to 0.
            Score = (long)((float)Score * (float)ResultPercent / 100.0f);
        }

        GameMission.MissionData TimeMissionData = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eTIME_MISSION);
        if(TimeMissionData != null) {

            // Fraction of the time limit that is left, rounded to the nearest tenth and used as a
            // percent key in the time table. For example, a limit of 60 with 30 used gives 0.5,
            // which rounds to 5 tenths, so the key is 50. Time is taken as an absolute value.
            double Ratio = (double)((TimeMissionData.Desc.MissionValue - Mathf.Abs(TimeMissionData.Time)) / TimeMissionData.Desc.MissionValue);
            Ratio = System.Math.Round(Ratio / 0.1) * 0.1;

            float CalcRatio = (float)Ratio;

            int ResultPercent = Singleton<GameManager>.Instance.DesignTimeTableManager.GetTableDesc((int)(CalcRatio * 100.0f)).Score;
            float CalcTime = Mathf.Abs(TimeMissionData.Time);
            // Going over the limit zeroes the score. It also sets the stored grade with the
            // true-flag variant and clears PrevGolfGrade to None.
            if(CalcTime > TimeMissionData.Desc.MissionValue) {
                ResultPercent = 0;
                Score = 0;
                pStageData.Grade = GameResultGrade(CurMapDesc, ResultPercent, true);
                PrevGolfGrade = SharedData.MapGrade.None;
            }
            else {
                pStageData.Grade = GameResultGrade(CurMapDesc, ResultPercent);
                PrevGolfGrade = GameResultGrade(CurMapDesc, ResultPercent, true);
            }
            Score = (long)((float)Score * (float)ResultPercent / 100.0f);
        }

        if(pStageData != null) {
            // The stored point is only raised, never lowered, so replaying badly keeps the earlier
            // best.
            pStageData.CurPoint = pStageData.CurPoint > Score ? pStageData.CurPoint : Score;
        }

        // PastExp holds the experience before this hole, for the result screen.
        Singleton<GameManager>.Instance.PastExp = (int)Singleton<GameManager>.Instance.UserPlayerData.Exp;
        Singleton<GameManager>.Instance.UserPlayerData.Exp += CurMapDesc.HoleExp;

        // Experience is capped at MaxExp. Reaching the cap also clears PastExp and records
        // MaxLevel as the level-up count.
        if(Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData().MaxExp < Singleton<GameManager>.Instance.UserPlayerData.Exp) {
            Singleton<GameManager>.Instance.UserPlayerData.Exp = Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData().MaxExp;
            Singleton<GameManager>.Instance.PastExp = 0;

            Singleton<GameManager>.Instance.Config.SetValue("[LEVEL_UP_COUNT]", Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData().MaxLevel);
        }

        bool IsLevelUp = false;
        UserExpTableDesc NextLevelExpDesc = Singleton<GameManager>.Instance.UserExpTableManager.GetUserExpDesc((int)Singleton<GameManager>.Instance.UserPlayerData.Level);
        // At most one level is gained per hole, and only when Score is not zero. For example, with
        // NextLevelExp 500 and Exp 520 after adding HoleExp, the level goes up by one.
        if(NextLevelExpDesc != null && Score != 0 && NextLevelExpDesc.NextLevelExp <= Singleton<GameManager>.Instance.UserPlayerData.Exp) {
            IsLevelUp = true;

            Singleton<GameManager>.Instance.PastLevel = Singleton<GameManager>.Instance.UserPlayerData.Level;

            Singleton<GameManager>.Instance.UserPlayerData.Level++;

            Singleton<GameManager>.Instance.Config.SetValue("[LEVEL_UP_COUNT]", Singleton<GameManager>.Instance.UserPlayerData.Level);

            if(Application.platform == RuntimePlatform.Android) {
                if(Singleton<GameManager>.Instance.UserPlayerData.Level == 10) {
                    GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_ROOKIE", 100.0f);
                }
            }

            // The desc for the new level gives the tee count. It becomes MaxTeeCount and MaxHearts
            // and is also added to Cristal, with the old Cristal kept in PastCoin.
            UserExpTableDesc UserInfo = Singleton<GameManager>.Instance.UserExpTableManager.GetUserExpDesc((int)Singleton<GameManager>.Instance.UserPlayerData.Level);

            Singleton<GameManager>.Instance.UserPlayerData.MaxTeeCount = UserInfo.TeeCount;

            Singleton<GameManager>.Instance.PastCoin = Singleton<GameManager>.Instance.UserPlayerData.Cristal;
            Singleton<GameManager>.Instance.UserPlayerData.Cristal += UserInfo.TeeCount;
            Singleton<GameManager>.Instance.Config.SetValue("Cristal", Singleton<GameManager>.Instance.UserPlayerData.Cristal, true);
            Singleton<GameManager>.Instance.Config.SetValue("MaxHearts", UserInfo.TeeCount, true);
        }

        Singleton<GameManager>.Instance.Config.SetValue("Level", Singleton<GameManager>.Instance.UserPlayerData.Level, true);
        Singleton<GameManager>.Instance.Config.SetValue("Exp", Singleton<GameManager>.Instance.UserPlayerData.Exp, true);

        // Flags the scene to move on to the next stage.
        NextStageEvent = true;

        bool LeaderBoardSendScore = false;

        if(CurMapDesc != null) {

            // The stage becomes Perfect only when its best point reaches MaxScore, otherwise Open.
            // This uses CurPoint as it stands before the bonus below is added.
            SharedData.CourseState CourseState = pStageData.CurPoint < CurMapDesc.MaxScore ? SharedData.CourseState.Open : SharedData.CourseState.Perfect;

            // CourseChange is passed by ref, so the player manager can set it. Later it decides
            // whether the next stage in this course is unlocked.
            Singleton<GameManager>.Instance.GamePlayerManager.UpdateUserCourseData(InGamePlayGroups.InGamePlayer.UserID, CurMapDesc.CourseNumber, CurMapDesc.StageNumber, CourseState,
                eGameMode == SharedData.GameMode.Stage ? eGameMode.ToString() : ChampionShipName,
                CurMapDesc == null ? -1 : CurMapDesc.MapID, ref Singleton<GameManager>.Instance.CourseChange);

            // Per-map Config keys have the form Course_Stage_MapID_Suffix, for example
            // 2_5_31_State.
            Singleton<GameManager>.Instance.Config.SetValue(CurMapDesc.CourseNumber + "_" + CurMapDesc.StageNumber + "_" + CurMapDesc.MapID + "_State", CourseState);

            // The play time runs from StartTime to the EndTime that OnHolePointEvent stamped. The
            // "#" format gives whole seconds with no decimals.
            double Time = EndTime.Subtract(StartTime).TotalSeconds;
            string ResultString = Time.ToString("#");
            InGameMission.GameStart = false;
            Singleton<GameManager>.Instance.Config.SetValue(CurMapDesc.CourseNumber + "_" + CurMapDesc.StageNumber + "_" + CurMapDesc.MapID + "_CurPlayTime", ResultString);

            // GemScore is added only for display. It is not part of the stored point.
            InGamePlayUI.ResultUIGroups.ClearFactor(CurMapDesc, Score + GemScore, InGameMission, ParResultString != null ? ParResultString : null, IsEveryPlay, IsLevelUp);

            if(MissionData != null) {
                // Bonus fractions come from the penalty table. Full shots count once each, the
                // near-pin share applies when the ball came close to a hole, and a further share
                // applies when OnGreen is false. Each is given in percent and divided by 100.
                float FullShotValue = FullShotCount * (Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().FullShotPenalty / 100.0f);
                float NearPinValueResult = NearPinValue ? Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().NearPinPenalty / 100.0f : 0.0f;
                float OnGreenValue = !OnGreen ? Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().NearPinPenalty / 100.0f : 0.0f;

                float TotalValue = FullShotValue + NearPinValueResult + OnGreenValue;
                // For example, Score 800 with TotalValue 0.1 gives a SebValue of 80.
                float SebValue = (float)Score * TotalValue;

                ParPlayTimeDesc ResultDesc = null;
                float TimeScore = Singleton<GameManager>.Instance.GameParPlayTimeManager.CalcScore(Score, (int)MissionData.Desc.MissionValue, EndTime.Subtract(StartTime).TotalSeconds, out ResultDesc);

                // A time mission gets no play-time score, because time has already been scored
                // above.
                if(TimeMissionData != null) {
                    TimeScore = 0.0f;
                }

                // The final point is the base score plus both bonuses. It is turned into a percent
                // of MaxScore for the reward grade, then merged into the stored best. The grade is
                // then worked out again from that best.
                int Result = (int)Score + (int)SebValue + (int)TimeScore;
                int ResultPercent = (int)((float)Result / (float)CurMapDesc.MaxScore * 100.0f);
                PrevGolfGrade = GameResultGrade(CurMapDesc, ResultPercent, true);

                InGamePlayUI.ResultUIGroups.RewardItemData(PrevGolfGrade);

                pStageData.CurPoint = pStageData.CurPoint > (long)Result ? pStageData.CurPoint : (long)Result;
                ResultPercent = (int)((float)pStageData.CurPoint / (float)CurMapDesc.MaxScore * 100.0f);
                pStageData.Grade = GameResultGrade(CurMapDesc, ResultPercent);
                PrevGolfGrade = GameResultGrade(CurMapDesc, ResultPercent, true);

                InGamePlayUI.ResultUIGroups.ClearFactor2(ResultDesc, (int)SebValue + (int)TimeScore, NearPinValue, OnGreen, FullShotCount);

            }
            else {
                InGamePlayUI.ResultUIGroups.RewardItemData(PrevGolfGrade);
            }

            InGamePlayUI.ResultUIGroups.PlayTimeData(ResultString);

            // Config keeps a separate best score for each map. Only a rise in that score sends a
            // leaderboard update.
            int CurScore = Singleton<GameManager>.Instance.Config.GetValueInt(CurMapDesc.CourseNumber + "_" + CurMapDesc.StageNumber + "_" + CurMapDesc.MapID + "_MaxPoint");
            if(CurScore < pStageData.CurPoint) {
                Singleton<GameManager>.Instance.Config.SetValue(CurMapDesc.CourseNumber + "_" + CurMapDesc.StageNumber + "_" + CurMapDesc.MapID + "_MaxPoint", (long)pStageData.CurPoint);
                LeaderBoardSendScore = true;
            }

            Singleton<GameManager>.Instance.Config.SetValue(CurMapDesc.CourseNumber + "_" + CurMapDesc.StageNumber + "_" + CurMapDesc.MapID + "_Point", (long)pStageData.CurPoint);

            if (!Singleton<GameManager>.Instance.CourseChange) {

                pStageData = Singleton<GameManager>.Instance.GamePlayerManager.GetStageData(InGamePlayGroups.InGamePlayer.UserID, CurMapDesc.CourseNumber, TotalCurStageNumber, eGameMode == SharedData.GameMode.Stage ? eGameMode.ToString() : ChampionShipName);

                // The next stage opens only when this play scored above zero and it was still
                // closed. Its Config key uses that stage's own MapID.
                if (pStageData.State == SharedData.CourseState.Close && Score != 0) {
                    pStageData.State = SharedData.CourseState.Open;
                    Singleton<GameManager>.Instance.Config.SetValue(CurMapDesc.CourseNumber + "_" + TotalCurStageNumber + "_" + pStageData.MapID + "_State", SharedData.CourseState.Open);
                }
            }

            // This check and the next-course lookup use CurGameMode.ToString() and
            // GamePlayerChar.UserID, not the championship name and player ID used above.
            if (Singleton<GameManager>.Instance.GamePlayerManager.IsAllStageListPlay(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), CurMapDesc.CourseNumber)) {

                if (NextCourseUnLockCheck()) {
                    int NextCourseNumber = (CurMapDesc.CourseNumber + 1);
                    SharedData.PlayerData.CourseData pCourseData = null;
                    pCourseData = Singleton<GameManager>.Instance.GamePlayerManager.GetCourseData(Singleton<GameManager>.Instance.GamePlayerChar.UserID, Singleton<GameManager>.Instance.CurGameMode.ToString(), NextCourseNumber);

                    if (pCourseData != null && pCourseData.CourseState == SharedData.CourseState.Close) {
                        pCourseData.CourseState = SharedData.CourseState.Open;
                        // Course states use keys of the form "Course = N".
                        Singleton<GameManager>.Instance.Config.SetValue("Course = " + NextCourseNumber, SharedData.CourseState.Open);
                    }
                }

                // The clear flag makes the course-clear counter go up only once per course. The
                // flag is set back to 0 while not every stage in the course has been played.
                int CoursePlayCount = Singleton<GameManager>.Instance.Config.GetValueInt("Course = " + CurMapDesc.CourseNumber + "_Clear");
                if (CoursePlayCount == 0) {
                    Singleton<GameManager>.Instance.Config.SetValue("Course = " + CurMapDesc.CourseNumber + "_Clear", 1);

                    long ClearCourseCount = Singleton<GameManager>.Instance.Config.GetValueLong("[COURSE_CLEAR]");
                    ClearCourseCount++;
                    Singleton<GameManager>.Instance.Config.SetValue("[COURSE_CLEAR]", ClearCourseCount, true);

                    if (Application.platform == RuntimePlatform.Android) {
                        // The bands are three courses wide. Five or more clears unlock COURSE_5 on
                        // every first clear after that.
                        if (ClearCourseCount >= 3 && ClearCourseCount < 6) {
                            GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_COURSE_1", 100.0f);
                        }
                        if (ClearCourseCount >= 6 && ClearCourseCount < 9) {
                            GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_COURSE_2", 100.0f);
                        }
                        if (ClearCourseCount >= 9 && ClearCourseCount < 12) {
                            GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_COURSE_3", 100.0f);
                        }
                        if (ClearCourseCount >= 12 && ClearCourseCount < 15) {
                            GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_COURSE_4", 100.0f);
                        }
                        if (ClearCourseCount >= 15) {
                            GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_COURSE_5", 100.0f);
                        }
                    }

                }
            }
            else {
                Singleton<GameManager>.Instance.Config.SetValue("Course = " + CurMapDesc.CourseNumber + "_Clear", 0);
            }
        }

        // Counts a gold only when the stored grade was not gold before and the final grade is
        // gold, so repeated golds on one map count once.
        if (CurGolfGrade != SharedData.MapGrade.Gold && PrevGolfGrade == SharedData.MapGrade.Gold) {
            long cur_gold_grade_count = Singleton<GameManager>.Instance.Config.GetValueLong("[GOLD_GRADE_COUNT]");
            cur_gold_grade_count++;
            Singleton<GameManager>.Instance.Config.SetValue("[GOLD_GRADE_COUNT]", cur_gold_grade_count, true);

            if (Application.platform == RuntimePlatform.Android) {
                if (cur_gold_grade_count == 1) {
                    GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_GOLD_GRADE_1", 100.0f);
                }
                if (cur_gold_grade_count == 30) {
                    GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_GOLD_GRADE_2", 100.0f);
                }
                if (cur_gold_grade_count == 81) {
                    GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_GOLD_GRADE_3", 100.0f);
                }
                if (cur_gold_grade_count >= 135) {
                    GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_GOLD_GRADE_4", 100.0f);
                }
            }
        }

        // The course total is written on every save. The course maximum is only raised, never
        // lowered.
        int CourseCurData = Singleton<GameManager>.Instance.GamePlayerManager.GetCoursePoint(InGamePlayGroups.InGamePlayer.UserID, eGameMode == SharedData.GameMode.Stage ? eGameMode.ToString() : ChampionShipName, CurMapDesc.CourseNumber);
        Singleton<GameManager>.Instance.Config.SetValue("Course = " + CurMapDesc.CourseNumber + "_Point", CourseCurData);

        int CourseCurMaxData = Singleton<GameManager>.Instance.Config.GetValueInt("Course = " + CurMapDesc.CourseNumber + "_MaxPoint");
        if (CourseCurMaxData < CourseCurData) {
            Singleton<GameManager>.Instance.Config.SetValue("Course = " + CurMapDesc.CourseNumber + "_MaxPoint", CourseCurData);
        }

        if(LeaderBoardSendScore) {
            long CalcScore = 0;

            // The leaderboard score is the sum of the best points of every course known to
            // GameCourseManager. A sum of zero is not sent.
            foreach(GameMapCourseDesc Desc in Singleton<GameManager>.Instance.GameCourseManager) {
                CalcScore += Singleton<GameManager>.Instance.GamePlayerManager.GetCourseMaxPoint(InGamePlayGroups.InGamePlayer.UserID, eGameMode == SharedData.GameMode.Stage ? eGameMode.ToString() : ChampionShipName, Desc.CourseNumber);
            }

            if(CalcScore != 0)
                GoogleServiceManager.GetInstance().LeaderBoardScore(CalcScore, Singleton<GameManager>.Instance.UserPlayerData.Country, Singleton<GameManager>.Instance.UserDefaultDataManager.GetUserDefaultData().LeaderBoardID);
        }

        // All the Config writes above are saved in one call here.
        Singleton<GameManager>.Instance.Config.Save();
    }

    /// <summary>
    /// True when the current course has at least as many gold-graded stages as the next course
    /// requires. With no next course, the current CourseDesc requirement is used instead.
    /// </summary>
    public bool NextCourseUnLockCheck() {

        SharedData.GameMode eGameMode = Singleton<GameManager>.Instance.CurGameMode;
        // The course-list key: the championship's name, else the mode's own name, as the lobby reads it.
        string ChampionShipName = eGameMode == SharedData.GameMode.ChampionShipMode ? Singleton<GameManager>.Instance.SelectChampionShipName : eGameMode.ToString();
        int CurCourseGoldGradeCount = Singleton<GameManager>.Instance.GamePlayerManager.GetCurCourseGoldGradeCount(InGamePlayGroups.InGamePlayer.UserID, eGameMode == SharedData.GameMode.Stage ? eGameMode.ToString() : ChampionShipName, CurMapDesc.CourseNumber);

        GameMapCourseDesc Desc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(CurMapDesc.CourseNumber + 1);

        if(Desc == null) {
            Desc = CourseDesc;
        }

        if(Desc.CourseUnLockCondition.GoldGradeCount <= CurCourseGoldGradeCount)
            return true;

        return false;
    }

    /// <summary>
    /// Returns the angle unchanged for a glue ball or a sticky cell; otherwise it returns 0.
    /// </summary>
    public float IsPlayerRotate(float angle) {

        if (InGamePlayGroups.InGameBall.IsBallType(SharedData.INVEN_ITEM_TYPE.GlueBall) == true) {
            return angle;
        }

        if (InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Sticky)) {
            return angle;
        }

        return 0;
    }

    /// <summary>
    /// Runs when the ball reaches the hole. It hides the blowing control, checks the normal mission
    /// with the final shot count, clears effects, hides the ball and stamps EndTime for SaveData.
    /// </summary>
    public void OnHolePointEvent() {

        // After the hole has already ended, nothing is updated and EndTime is not touched.
        if(CurGameSceneState == GameSceneState.GamePlayEnd) {
            return;
        }

        BlowingUIShow = false;

        InGamePlayUI.BlowingControllerShow(false);
        InVenToryGameUI.SkillEnable((int)SharedData.INVEN_ITEM_TYPE.BlowingItem, false);

        int ShotCount = Singleton<GameManager>.Instance.CurShotCount;

        // The mission check has to come before the list-clear check so that the final shot count
        // is counted.
        InGameMission.MissionTypeCheck(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION, null, ShotCount);
        InGameMission.CheckMissionListClearValue();

        InGamePlayGroups.InGameBall.DeleteBallEffect();

        InGamePlayGroups.InGamePlayer.DeleteShieldEffect();

        bool FullShot = false;

        GameMission.MissionData MissionData = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);
        if(MissionData != null) {
            // As in the stop handler, more shots than MissionValue shows as full.
            if(MissionData.Desc.MissionValue < Singleton<GameManager>.Instance.CurShotCount) {
                FullShot = true;
            }

            InGamePlayUI.MissionTypeValue(InGameMission, GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION, Singleton<GameManager>.Instance.CurShotCount);
        }

        InGamePlayUI.StrokeValue(Singleton<GameManager>.Instance.CurShotCount, FullShot);

        // The ball is hidden instead of destroyed.
        InGamePlayGroups.InGameBall.gameObject.SetActive(false);

        EndTime = System.DateTime.Now;
    }

    /// <summary>
    /// Forwards a mission value change to the play UI for the given mission type.
    /// </summary>
    public void OnMissionInitEvent(GameMissionDesc.eMISSION_TYPE type, float value) {

        InGamePlayUI.MissionTypeValue(InGameMission, type, value);
    }
}
