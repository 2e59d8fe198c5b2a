/*
 * Handles the in-play events of one golf hole: ball and angle selection, the shot itself,
 * map-trigger and item-collision reactions, quest counting, the pause and menu buttons, and
 * leaving the scene. A shot runs through OnPlayerShotEvent, which turns the gauge power into ball
 * force. The map then reports where the ball landed through OnGamePlayStopEvent or
 * OnWaterTriggerEvent. UIAlarmMessageFinished runs after the queued alarm messages and either
 * re-enables input for the next stroke or, for an out ball, restores the previous position and
 * adds a stroke. CurGameSceneState is shared by most handlers; once it is GamePlayEnd, most of
 * them return early and SceneChange becomes the exit.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class GameScene : MonoBehaviour {
	#region Quest Area
	/// <summary>
	/// Counts item use toward the hole quest. Nothing is counted when there is no quest or the
	/// quest has already succeeded. An item-count quest counts every call whatever the type. Other
	/// quests count only an IceBall use under an ice-ball quest or an EMPBall use under an EMP-ball
	/// quest.
	/// </summary>
	private void ItemUseAfterQuestCheck(SharedData.INVEN_ITEM_TYPE type){
		if(QuestTableDesc == null){
			return;
		}
		
		if(HoleQuestSuccess){
			return;
		}
		
		if(QuestTableDesc.QuestType == SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_COUNT)	{//하드 퀘스트
			HoleQuestValue++;
			// The result of CheckInGameUseQuest is not used here beyond ending the method.
			if(!CheckInGameUseQuest(HoleQuestValue))
			{
				return;
			}
		}
		else{
			switch(type){			
			case SharedData.INVEN_ITEM_TYPE.IceBall:
				HoleQuestValue = (QuestTableDesc.QuestType == SharedData.QUEST_TYPE.QUEST_TYPE_ICEBALL_USE)? HoleQuestValue+1: HoleQuestValue;
				break;
			case SharedData.INVEN_ITEM_TYPE.EMPBall:
				HoleQuestValue = (QuestTableDesc.QuestType == SharedData.QUEST_TYPE.QUEST_TYPE_EMPBALL_USE)? HoleQuestValue+1: HoleQuestValue;
				break;
			}
			
			if(!CheckInGameUseQuest(HoleQuestValue))
			{
				return;
			}
		}
	}
	#endregion Quest Area

	#region EventReceiver Area
	/// <summary>
	/// Ice balls switch the map's water objects off, and other balls switch them back on. A gravity
	/// ball also turns on the fall-button UI, which OnPlayerShotEvent switches off again after the
	/// shot.
	/// </summary>
	public void OnSelectBallEvent(SharedData.INVEN_ITEM_TYPE type)
	{
		InGamePlayGroups.InGameBall.SelectBall((int)type);

		if(InGamePlayGroups.InGameBall.IsBallType(SharedData.INVEN_ITEM_TYPE.IceBall))//얼림공
		{
			InGameMap.WaterListActiveTrigger(false);
		}
		else
		{
			InGameMap.WaterListActiveTrigger(true);
		}

		if(InGamePlayGroups.InGameBall.IsBallType(SharedData.INVEN_ITEM_TYPE.GravityBall))//중력공
		{
			FallUIActive = true;
		}

		ResetTracking();
	}
	/// <summary>
	/// The value is added to the current direction angle. On the green, the result is forced to one
	/// of two putting directions instead: a value of 0 or more gives 180, and a negative value
	/// gives 0. OnGamePlayStopEvent uses this by passing -1 when the hole lies to the right of the
	/// ball (giving 0) and +1 when it does not (giving 180).
	/// </summary>
	public void OnBallAngleEvent(float value)
	{
		float ReValue = InGamePlayGroups.AddDirectionObjectAngle(value);
		if(InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Green) || InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_SubGreen))
		{
			ReValue = (value >= 0)? 180f : 0;
		}
		InGamePlayGroups.RotateDirectionObjectAngle(ReValue);
		InGamePlayGroups.GamePlayGroupRotate();
		
		// A non-zero TestAngle replaces the computed angle as the shot angle.
		InGamePlayGroups.InGameBall.SetShotAngle(TestAngle == 0 ? ReValue : TestAngle);
	}
	/// <summary>
	/// Unlike OnBallAngleEvent, this takes an absolute angle and uses the opposite sign rule on the
	/// green: a negative angle gives 180, and 0 or more gives 0.
	/// </summary>
	public void OnBallAngleDragEvent(float angle)
	{
		if(InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Green) || InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_SubGreen))
		{
			angle = (angle < 0)? 180f : 0;
		}
		InGamePlayGroups.RotateDirectionObjectAngle(angle);
		InGamePlayGroups.GamePlayGroupRotate();
	
		InGamePlayGroups.InGameBall.SetShotAngle(TestAngle == 0 ? angle : TestAngle);
	}
	
	public void OnTriggerStartEvent()
	{
		// The flag's billboard is pointed at the game camera, and the flag is hidden while its
		// billboard has DirectionEnable off; OnTriggerEndEvent shows it again.
		GameBillboard HoleBillboard = HoleFlag.GetComponent<GameBillboard>();
		if(HoleBillboard)
		{
			HoleBillboard.SetTargetCamera(Singleton<GameManager>.Instance.GameCamera);
			if(HoleBillboard.DirectionEnable == false)
			{
				HoleFlag.SetActive(false);
			}
		}
	}
	public void OnTriggerEndEvent()
	{
		HoleFlag.SetActive(true);
		OnQuestCheck(SharedData.QUEST_TYPE.QUEST_TYPE_TRIGGER);
	}

	public void OnMagnetismEvent()
	{
		OnQuestCheck(SharedData.QUEST_TYPE.QUEST_TYPE_MAGNETISM);
	}

	#region ShotEvent
	/// <summary>
	/// Putting is chosen on the green or sub-green, and a swing anywhere else. The follow camera
	/// then tracks the ball with smoothing 5 on both axes, and the blowing control is closed for
	/// the flight.
	/// </summary>
	public void OnShotImpactEvent(float value)
	{
		GamePlayer.ePLAYER_ACTION Direction = GamePlayer.ePLAYER_ACTION.swing;
		if(InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Green) || InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_SubGreen))
		{
			Direction = GamePlayer.ePLAYER_ACTION.putting;
		}
		InGamePlayGroups.InGamePlayer.ChangePlayerAction(Direction);

		Singleton<GameManager>.Instance.Follow.xSmooth = 5f;
		Singleton<GameManager>.Instance.Follow.ySmooth = 5f;
		Singleton<GameManager>.Instance.Follow.TargetPlayer(InGamePlayGroups.InGameBall.transform);

		BlowingUIShow = false;
		InGamePlayUI.BlowingControllerShow(false);
		InVenToryGameUI.SkillEnable((int)SharedData.INVEN_ITEM_TYPE.BlowingItem, false);
	}

	private void OnResultUIFinishEvent()
	{
		// Any active recording is stopped before the result flow, with IsEveryPlay marking that
		// one was running.
		if(Everyplay.IsRecording() || Everyplay.IsPaused())
		{
			IsEveryPlay = true;
			Everyplay.StopRecording();
		}
		
		InGamePlayUI.DefaultRec();
		
		MainQuestCheck();
		if(MainQuestCompleteList.Count != 0)
		{
			InGamePlayUI.QuestCompleteUI.QuestDataPush(MainQuestCompleteList);
			InGamePlayUI.QuestCompleteUI.ShowQuestUI(true);

			InGamePlayUI.InGameUIGroups.SubMessageBoxPopupWindow.SetActive(true);
			// The list is cleared after being pushed to the quest UI, so the same completions are
			// not shown again.
			MainQuestCompleteList.Clear();
		}
		CheckInGameUseQuest(HoleQuestValue);
	}

	/// <summary>
	/// Angle is the signed angle in degrees between the player's up vector and the direction
	/// object's right vector. Acos of the dot product gives its size, and the sign comes from the z
	/// component of their 2D cross product. Example: up (0,1) and right (1,0) give a dot of 0, so
	/// 90 degrees; the cross is 0*0 - 1*1 = -1, so the angle is -90 and the boolean passed to
	/// LoadMapEffect is false.
	/// </summary>
	public void ShotEffect(bool power = false)	//Shot Effect 출력과 Shot Effect 타입 결정.
	{
		float Angle = 0;
		Vector3 P_UpVector = InGamePlayGroups.InGamePlayer.transform.up; //Player Object Up 
		Vector3 P_RightVector = InGamePlayGroups.InDirection.transform.right; //Right //Direction Right
		
		float Dot = Vector3.Dot(P_UpVector.normalized, P_RightVector.normalized); 
		float rad = P_UpVector.x * P_RightVector.y - P_UpVector.y * P_RightVector.x >= 0 ? Mathf.Acos(Dot) : -Mathf.Acos(Dot);
		
		Angle = rad * (180 / Mathf.PI); 
		
		if(PowerShotEffect != null)
		{
			// The previous shot effect is switched off before its reference is replaced by the new
			// one.
			PowerShotEffect.SetActive(false);//다음 샷에 이펙트가 켜져 있으면 못사용하도록..이펙트값 꺼버리기..
		}
		string CurState = InGamePlayGroups.InGameBall.ShotEffectName(power);	//Shot Name 검색
		Vector2 debug = new Vector2(InGamePlayGroups.InGamePlayer.transform.position.x, InGamePlayGroups.InGamePlayer.transform.position.y);//Effect 표현. debug 전용값
		PowerShotEffect = InGameMap.LoadMapEffect(CurState, debug, Angle > 0 );
		
		//Show Ground Effect when shoting the ball..
		switch(InGamePlayGroups.InGameBall.CurMapCellType)
		{
		case GameBall.eMAP_CELL_TYPE.Cell_Field:
			InGameMap.LoadMapEffect("Shot_Divot", debug, Angle > 0 );
			break;
		case GameBall.eMAP_CELL_TYPE.Cell_Sand:
			InGameMap.LoadMapEffect("Shot_Sand", debug, Angle > 0 );
			break;
		case GameBall.eMAP_CELL_TYPE.Cell_Snow:
			InGameMap.LoadMapEffect("Shot_Snow", debug, Angle > 0 );
			break;
		}
	}

	public void OnPlayerShotEvent()
	{
		// Multi starts from ShotMulti but is immediately replaced by GetGamePenalty.
		float Multi = ShotMulti;
		bool ShotCheck = false;	//Shot Timer는 잘못된 데이터 타입을 가진다.. 이거는 막식으..

		Multi = GetGamePenalty();
		// A gauge power of 110 or more makes this a power shot unless the ball lies on the green
		// or sub-green.
		if(InGamePlayUI.ShotPower >= 110)
		{	//강타는 그린 빼고..
			ShotCheck = !(InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Green) || InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_SubGreen));
		}
		
		if(!InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Green) && !InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_SubGreen))
		{
			ShotEffect(ShotCheck);
		}

		// A power of 117 or more counts as a full shot. The count goes up by one per shot and is
		// capped at the penalty table's FullShotCount, with PastShotCount keeping the value from
		// before the increment. Any weaker shot resets the count to 0.
		if(InGamePlayUI.ShotPower >= 117)
		{
			PastShotCount = FullShotCount;
			FullShotCount++;
			
			int Count = Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().FullShotCount;
			if(FullShotCount >= Count)
			{
				FullShotCount = Count;
			}
		}
		else
		{
			FullShotCount = 0;
		}
		
		// A non-zero TestPower replaces the gauge value. Example: gauge 70 is revised to 80, and
		// with a penalty of 1 the ball gets 80.
		InGamePlayGroups.InGameBall.OnShotBallAction(PowerRevision(TestPower == 0 ? InGamePlayUI.ShotPower : TestPower) * Multi, ShotCheck);
		
		// Input and skill buttons stay locked until UIAlarmMessageFinished re-enables them once
		// the ball stops or goes out.
		UIInputState(SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT);
		InVenToryGameUI.OnSkillButtonClose();
		
		if(InGamePlayGroups.InGameBall.IsBallType(SharedData.INVEN_ITEM_TYPE.GravityBall))
		{
			FallUIActive = false;
		}
		
		// The ball and player history are saved before the ball is detached, so an out-of-bounds
		// result can restore this position later.
		InGamePlayGroups.InGameBall.SetBallHistory(GameBall.eMAP_CELL_TYPE.Cell_None, false);	//공이 떨어졌다.
		InGamePlayGroups.InGamePlayer.SetPlayerHistory(InGamePlayGroups.InDirection.transform.localEulerAngles.z);	//공이 떨어졌다.
		InGamePlayGroups.InGameBall.DetachGameBall(true);	//ball Relation Ship
		ResetTracking();

		ThunderActive = false;
	}

	public void GameSceneEffectDestroy()
	{
		if(MapEffect != null)
		{
			Destroy(MapEffect);
		}
		if(PowerShotEffect != null)
		{
			Destroy(PowerShotEffect);
		}
	}
	/// <summary>
	/// Weak shots are boosted in steps. Power 0 to 60 gets +15, over 60 to 80 gets +10, and over 80
	/// to 90 gets +5. Over 90 to 95 becomes 95. Anything higher, or negative, is returned
	/// unchanged. The steps are not continuous at the edges: 60 gives 75, while 61 gives 71.
	/// </summary>
	private float PowerRevision(float power)
	{
		if(power >= 0 && power <= 60.0f)
		{
			return power + 15.0f;
		}
		if(power > 60.0f && power <= 80.0f)
		{
			return power + 10.0f;
		}
		
		if(power > 80.0f && power <= 90.0f)
		{
			return power + 5.0f;
		}
		if(power > 90.0f && power <= 95.0f)
		{
			return 95.0f;//최고 파워보다 높아지면 공을 파워에 관련된 신호가 안들어 온다..;;
		}
		return power;
	}
	#endregion ShotEvent
	#region MapTrigger Event

	/// <summary>
	/// A bunker landing shows the bunker message followed by the penalty message, each for 1.5
	/// seconds, and reports the bunker achievement.
	/// </summary>
	public void OnSandEvent()
	{
		UIAlarmDirectionState("[f9df00]"+Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("BunkerComment"), 1.5f, false);
		UIAlarmDirectionState("[ffffff]"+Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Bunker_PenaltyComment"), 1.5f, true);
		GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_BUNKER", 100);
	}
	public void OnSnowEvent()
	{
	}

	public void OnGamePlayStopEvent()//공이 목표 지점에 들어갔다!!
	{//Map Collision Event
		// This returns once the hole has ended, so a second stop report does not run the landing
		// handling again.
		if(CurGameSceneState == GameSceneState.GamePlayEnd)
		{
			return;//그린에서 들어갔으면서 그 다음 공이 그린에 들어왓을때 그린을 2번 호출..
		}

		// In multi-ball missions, the current ball is detached, the player groups are
		// re-initialised, and the ball is attached again before the landing is handled.
		if( InGameMission.CurGameMissionType == GameMissionDesc.eGAME_MISSION_TYPE.eGAME_MISSION_MULTYBALL_PLAY )
		{// Card Skill Check
			CurBallDetachEvent(InGamePlayGroups.InGameBall);
			InitPlayerGroupsData(true);
			CurBallAttachEvent(InGamePlayGroups.InGameBall);
		}

		if(InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Snow))	
		{//눈 밭이면 스킬 카드 비활성화..
			UIAlarmDirectionState("[ffffff]"+Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Bunker_PenaltyComment"), 1.5f, true);
		}
		
		if(InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Green))	//그린 도착 했으면...
		{
			if(InGamePlayUI.InGameUIGroups.ShotButton.gameObject.activeSelf)
			{//그린에서 공이 굴러 들어 왔을 시,, 퍼팅의 방향에 따라 화살표 방향도 변경 해야댐.
				// The hole points are moved onto the ball's z depth so the nearest-hole check and
				// the putting direction use points on the same plane as the ball.
				foreach(GameObject value in HolePoint)
				{
					Vector3 pos = value.transform.position;
					pos.z = InGamePlayGroups.InGameBall.transform.position.z;
					value.transform.position = pos;
				}
				
				UIAlarmDirectionState("[00ff00]"+Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GreenComment"), 1.5f, false);
				//초록색이면 이제 방향을 강제로 정해주자.. 
			}
			GameObject CurObject = CheckPlayerNearHolePoint();
			if(CurObject != null)
			{
				OnBallAngleEvent(CurObject.transform.position.x > InGamePlayGroups.InGameBall.transform.position.x ? -1f : 1f);
			}
			
			
			// The shot button is hidden on the green and shown again on any other landing cell.
			InGamePlayUI.ShowShotButton(false);	//그린에서 강타 Off
			OnGreen = true;
		}
		else
		{
			InGamePlayUI.ShowShotButton(true);	//그린이 아니니까... 다시 켜주자..
		}
	}
	
	public void OnWaterTriggerEvent()
	{
		// The time-mission lookup decides which messages appear. With a time mission, only the
		// short water or out-of-bounds message shows. Without one, the 1.5-second penalty message
		// shows, including for cell types this switch does not handle.
		GameMission.MissionData TimeDesc = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eTIME_MISSION);

		switch(InGamePlayGroups.InGameBall.CurMapCellType)
		{
		case GameBall.eMAP_CELL_TYPE.Cell_Water:
			OnQuestCheck(SharedData.QUEST_TYPE.QUEST_TYPE_WATERHAZARD);
			// Water and out-of-bounds landings are counted in Config across sessions, one per
			// event.
			long WaterDropValue = Singleton<GameManager>.Instance.Config.GetValueLong("[WATERHAZARD_COUNT]");
			Singleton<GameManager>.Instance.Config.SetValue("[WATERHAZARD_COUNT]", WaterDropValue + 1L, true);
			InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.BALLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall, 0);

			GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_WATER_HAZARD", 100);//업적 : 물수제비!!

			if(TimeDesc != null)
			{
				UIAlarmDirectionState("[0091ff]"+Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("WaterComment"), 0.5f, false);
			}

			// Only one splash effect is kept: the previous MapEffect is destroyed before a new one
			// is loaded at the ball's position.
			if(MapEffect != null)
			{
				Destroy(MapEffect);	//Particle Delete
			}
			MapEffect = InGameMap.LoadMapEffect("CFXM_Splash+Text",new Vector2(InGamePlayGroups.InGameBall.transform.position.x, InGamePlayGroups.InGameBall.transform.position.y), false);
			break;
		case GameBall.eMAP_CELL_TYPE.Cell_OutLine:
			OnQuestCheck(SharedData.QUEST_TYPE.QUEST_TYPE_OUTOFBOUND);
			long OutLineValue = Singleton<GameManager>.Instance.Config.GetValueLong("[OUTOFBOUND_COUNT]");
			Singleton<GameManager>.Instance.Config.SetValue("[OUTOFBOUND_COUNT]", OutLineValue + 1L, true);
			InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.BALLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall, 0);
			
			GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_OUT_OF_BOUNDS", 100);
			
			if(TimeDesc != null)
			{
				UIAlarmDirectionState("[ff412c]"+ Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("OutOfBoundComment"), 0.5f, false);
			}
			break;
		}

		if(TimeDesc == null)
		{
			UIAlarmDirectionState("[ffffff]"+Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("PenaltyComment") , 1.5f, false);
		}
	}
	#endregion MapTrigger Event
	#region ItemCollision Event
	/// <summary>
	/// An ice-ball hit counts toward the quest, freezes the water object it struck, and records the
	/// frozen object in the map-property history.
	/// </summary>
	public void OnFreezeWaterEvent(Collision collision)
	{
		ItemUseAfterQuestCheck(SharedData.INVEN_ITEM_TYPE.IceBall);

		InGameMap.FreezeWater(collision.collider.gameObject);	//아이스볼과 충돌체크 시,
		SetMapPropertyHistory(SharedData.MapProperty.Map_PropertyICE, collision.collider.gameObject);
		
		GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_FREEZE_WATER", 100);//업적 : 뭐어냥!!!
	}
	public void OnElectEvent(Collision collision)
	{
		// An EMP hit counts only when the struck object has a GameMoveObject, which is then
		// stopped.
		GameMoveObject MoveObject = collision.gameObject.GetComponent<GameMoveObject>();
		if(MoveObject == null)
		{
			return;
		}
		MoveObject.StopMoveObject();
		ItemUseAfterQuestCheck(SharedData.INVEN_ITEM_TYPE.EMPBall);
		
		GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_EMP_BALL", 100);//업적 : 전격 해우!
	}
	#endregion ItemCollision Event

	/// <summary>
	/// This does nothing until the hole has reached GamePlayEnd.
	/// </summary>
	public void OnStageFinishEvent()
	{
		if(CurGameSceneState != GameSceneState.GamePlayEnd)
		{
			return;
		}

		SceneChange();
	}
	
	/// <summary>
	/// Tears the scene down before loading the next one. It stops recording, clears history,
	/// detaches both touch listeners, resets the shared shot and weather state, and unsubscribes
	/// this scene's handlers from the shared managers, so their events do not reach it after it is
	/// unloaded.
	/// </summary>
	public void SceneChange(bool lobby = false)
	{
		if(Everyplay.IsRecording() || Everyplay.IsPaused())
		{
			IsEveryPlay = true;
			Everyplay.StopRecording();
		}
		
		Singleton<GameManager>.Instance.GameHistoryList.HistoryListClear();
		Singleton<GameManager>.Instance.TouchInterface.DetachTouchListener(Controller);
		Singleton<GameManager>.Instance.TouchInterface.DetachTouchListener(InGamePlayUI);

		Singleton<GameManager>.Instance.CurShotCount = 0;
		Singleton<GameManager>.Instance.TotalShotCount = 0;
		Singleton<GameManager>.Instance.UseBrushing = false;
		Singleton<GameManager>.Instance.CurWeather = SharedData.eWeatherType.eWeatherNone;

		if(InGamePlayGroups.InGamePlayer != null)
		{
			InGamePlayGroups.InGamePlayer.DeleteShieldEffect();
			InGamePlayGroups.ResetPlayerGroups();
			Destroy();
		}
		
		AndroidManager.GetInstance().OnInAppItemEventHandler -= OnInAppItemBuyEvent;
		AndroidManager.GetInstance().OnNetWorkStateEventHandler -= OnNetWorkStateEvent;
		
		GoogleServiceManager.GetInstance().BannerRequestEvent -= ReLoadSmartBanner;
		MainQuestCompleteList.Clear();
		
		GoogleServiceManager.GetInstance().AdmobBannerHide();
		// An interstitial is shown when AdsPlayCount is a multiple of 3, including 0.
		if(Singleton<GameManager>.Instance.AdsPlayCount % 3 == 0)
		{
			GoogleServiceManager.GetInstance().ShowInterstitial();
		}
		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		// Going to the lobby resets the consecutive-stage count. Any other call loads the
		// sub-scene, increasing the count when NextStageEvent is set and resetting it otherwise.
		if(lobby)
		{
			Singleton<GameManager>.Instance.ConsecutivelyStageCount = 0;
			Application.LoadLevel("LobbyScene");
		}
		else if(Singleton<GameManager>.Instance.CurGameMode == SharedData.GameMode.ChampionShipMode || NextStageEvent == true || lobby == false )
		{
			if(NextStageEvent)
			{
				Singleton<GameManager>.Instance.ConsecutivelyStageCount++;
			}
			else if(lobby == false)
			{
				Singleton<GameManager>.Instance.ConsecutivelyStageCount = 0;
			}
			Application.LoadLevel("InGameSubScene");
		}
	}
	
	/// <summary>
	/// Spends hearts for a stage and updates the recharge timer. It returns false, without
	/// charging, for an unknown stage, an empty prefab name, or too few hearts. Hearts are reduced
	/// before the item lookup, so a missing tee item returns false after the in-memory reduction
	/// but before the save.
	/// </summary>
	private bool CheckUseTeeCount(int coursenumber, int holenumber)
	{
		GameManager.CalcTeeTime();
		GameMapDesc MapDesc = Singleton<GameManager>.Instance.GameMapDescManager.GetStageDesc(coursenumber, holenumber);	//현제 게임 코스 얻고
		if(MapDesc == null)
		{
			return false;
		}
		
		if(MapDesc.PrefabName.Equals(string.Empty))
		{
			return false;
		}
		if((int)Singleton<GameManager>.Instance.UserPlayerData.Hearts < MapDesc.UseTeeCount)
		{
			return false;
		}
		
		Singleton<GameManager>.Instance.UserPlayerData.Hearts -= MapDesc.UseTeeCount;
		
		//RePlay 구하기..
		GameItemDesc HeartDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)SharedData.INVEN_ITEM_TYPE.TeeItem);
		if(HeartDesc == null)
		{
			return false;
		}

		// With hearts back at or above the maximum, the saved recharge deadline and both timers
		// are cleared.
		if(Singleton<GameManager>.Instance.UserPlayerData.Hearts >= Singleton<GameManager>.Instance.UserPlayerData.MaxTeeCount)
		{
			Singleton<GameManager>.Instance.Config.SetValue("LastTeeUseTime", 0, true);//틱 저장..
			Singleton<GameManager>.Instance.TeeReMainTime = 0L;	//그 다음 알람창에 남은 시간 알려주자..
			Singleton<GameManager>.Instance.OneTeeTime = 0f;
		}
		else
		{
			// Times are DateTime ticks, at 10,000,000 ticks per second. With no saved deadline,
			// PastTime becomes now plus the cost. With a saved deadline, it becomes now + (old
			// deadline - now) + cost, which is the old deadline plus the cost. Example: cost 1
			// heart at RechargeTime 600 with nothing saved gives a deadline 600 seconds from now.
			long PastTime = Singleton<GameManager>.Instance.Config.GetValueLong("LastTeeUseTime");
			
			long AddSecond = 0;
			if(PastTime == 0L){
				AddSecond = DateTime.Now.Ticks - PastTime;
			}
			else{
				AddSecond = PastTime - DateTime.Now.Ticks;
			}

			AddSecond += (long)MapDesc.UseTeeCount * (long)HeartDesc.RechargeTime * 10000000L;
			
			if(PastTime == 0)
			{
				PastTime += AddSecond;
			}
			else
			{
				//현재 시간에 분단위로 하트 반개 씩 더해서 타입 다운..
				PastTime = DateTime.Now.Ticks + AddSecond;
			}
		
			DateTime ReTeeCount = new DateTime(PastTime);
			Singleton<GameManager>.Instance.TeeReMainTime = PastTime;//그 다음 알람창에 남은 시간 알려주자..
			double AddValue = ReTeeCount.Subtract(DateTime.Now).TotalSeconds;
			// OneTeeTime is the time left until the next single heart. Example: 900 seconds left
			// with a 600-second recharge gives 300.
			Singleton<GameManager>.Instance.OneTeeTime = (float)(AddValue % HeartDesc.RechargeTime);

			Singleton<GameManager>.Instance.Config.SetValue("LastTeeUseTime", PastTime, true);//틱 저장..
		}

		Singleton<GameManager>.Instance.Config.SetValue("Hearts",Singleton<GameManager>.Instance.UserPlayerData.Hearts, true);
		return true;
	}
	public void OnUIEnableEvent(bool show)
	{
		UIInputState(show == true ? SharedData.eINPUT_UIEVENT.eENABLE_EVENT : SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT);
	}
	public void OnMainMenuEvent()
	{
		RefundSkill(false);	//뒤로 이동했을 시 환불...
		SceneChange(true);
	}
	/// <summary>
	/// Both next-hole handlers open the quick-slot message box. This one clears NextStageEvent and
	/// sets Retry, while OnNewNextHoleEvent sets NextStageEvent, which SceneChange uses to count
	/// consecutive stages.
	/// </summary>
	public void OnNextHoleEvent()
	{	
		NextStageEvent = false;
		Retry = true;
		OnMessageBoxQuickSlot();	//Bottom Bar는 Message box에 방해 됨..
	}

	public void OnNewNextHoleEvent()
	{
		NextStageEvent = true;
		OnMessageBoxQuickSlot();
	}

	/// <summary>
	/// A restart is ignored once the hole has ended.
	/// </summary>
	public void OnRestartEvent()
	{
		if(CurGameSceneState == GameSceneState.GamePlayEnd)
		{
			return;
		}
		
		Retry = true;
		OnMessageBoxQuickSlot();
	}

	public void OnFallBtnEvent()
	{
		InGamePlayGroups.InGameBall.LoadBallEffectTail("Fall_trail");
		InGamePlayGroups.InGameBall.FallBallPhysics();

		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay("gravityball_down");
	}

	/// <summary>
	/// With no map skill uses left, the shop is opened instead of blowing.
	/// </summary>
	public void OnBlowingEvent()
	{
		if(MapUseSkillCount != 0)
		{
			BlowingActive();
		}
		else
		{
			OnShopOpenEvent(-1);
		}
	}
	
	/// <summary>
	/// A MicHandle is set up through MicHandlerCheck the first time, and a use is spent only while
	/// the count is non-zero.
	/// </summary>
	private void BlowingActive()
	{
		if(gameObject.GetComponent<MicHandle>() == null)
		{
			MicHandlerCheck();
		}
		
		InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.SKILLITEMGROUP, SharedData.INVEN_ITEM_TYPE.BlowingItem, 0);
		if(MapUseSkillCount != 0)
		{
		
			MapUseSkillCount--;
			OnItemSkillUse(SharedData.INVEN_ITEM_TYPE.BlowingItem);
			InVenToryGameUI.SetSkillCount(MapUseSkillCount);
		}
		InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.SKILLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall);
	}

	/// <summary>
	/// Without pending map tutorials, the pause UI is closed. Otherwise the game state is set to
	/// PauseState, keeping play paused.
	/// </summary>
	public void OnResumeEvent()
	{
		if(InGamePlayUI.MapTutorialCount() == 0)
		{
			InGamePlayUI.InGameUIGroups.PauseUI.SetActive(false);
		}
		else
		{
			Singleton<GameManager>.Instance.CurGameSate = SharedData.InGameState.PauseState;
		}
	}

	/// <summary>
	/// Same guards as OnMenuUIOpenEvent: nothing opens after the hole ends, before the game starts,
	/// or while either UI is missing. This variant also passes factor to PauseUIShow.
	/// </summary>
	public void OnPauseMenuUIOpenEvent(bool show = true, bool factor = false)
	{
		if(CurGameSceneState == GameSceneState.GamePlayEnd)
		{
			return;
		}
		
		if(bGameStart == false)
		{
			return;
		}

		if(InGameMenuUI == null || InGamePlayUI == null)
		{
			return;
		}

		InGameMenuUI.ShowMenu(show);
		InGamePlayUI.PauseUIShow(show, factor);
	}
	public void OnMenuUIOpenEvent(bool show = true)
	{
		if(CurGameSceneState == GameSceneState.GamePlayEnd)
		{
			return;
		}
		
		if(bGameStart == false)
		{
			return;
		}
		
		if(InGameMenuUI == null || InGamePlayUI == null)
		{
			return;
		}
		
		InGameMenuUI.ShowMenu(show);
		InGamePlayUI.PauseUIShow(show);
	}
	/// <summary>
	/// The menu's close button: the hole goes on as after Resume.
	/// </summary>
	public void OnMenuUIShow(bool show)
	{
		InGameMenuUI.ShowMenu(false);
		OnResumeEvent();
	}

	/// <summary>
	/// Runs as a coroutine after the alarm queue finishes. At the hole's end, it waits one second,
	/// closes the shop, message boxes and blowing view, shows the result and saves, then continues
	/// into the normal checks.
	/// </summary>
	public IEnumerator UIAlarmMessageFinished()//UIInGame.cs에서 실행 시켜줌..
	{
		bool historyresult = false;
		InGamePlayUI.AlarmClearChange();
		
		if(CurGameSceneState == GameSceneState.GamePlayEnd)
		{
			yield return new WaitForSeconds(1f);
			
			InGameMenuUI.InGameMenuUI.MenuBG.gameObject.SetActive(true);
			
			InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.BALLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall, 0);
			
			InGameUIShop.OnExit(null);
			InGameSubMessageBox.gameObject.SetActive(false);//서브 메시지 박스
			InGameMessageBox.gameObject.SetActive(false);
			InGamePlayUI.BlowingControllerShow(false);
			
			BlowCamera.gameObject.SetActive(false);
			BlowActive = false;
			
			InGamePlayUI.ResultUIGroups.ShowResult(true);
			
			InGamePlayUI.PauseUIShow(true, false);
			if(CurMapDesc != null)
			{
				SaveData();
				GoogleServiceManager.GetInstance().GoogleAnalyticsScreen(CurMapDesc.CourseNumber+"_"+CurMapDesc.StageNumber+"_SKILL_REMAIN_COUNT : "+ MapUseSkillCount);
				// Every mode records the hole's result; the handler then unsubscribes itself, so
				// later alarms no longer call back here.
				InGamePlayUI.OnAlarmMessageFinishHandler -= UIAlarmMessageFinished;
				MainQuestCheck();//UIShop에서 QS 게이지가 오를지도 모르니까,,
			}
			
			yield return null;
		}
		
		InGamePlayUI.InGameUIGroups.AlarmObject.SetActive(false);//이제 Alarm 창 보여주기.
		if(historyresult == false && InGamePlayUI.InGameUIGroups.AlarmList.Count <= 0)//알람창에 띄워줄거 다 보여줬으면 ;;국룰
		{//알람창에 띄워줄거 다 보여줬으면 ;;국룰
			// Once every alarm has shown and the ball has stopped or gone out, input and both item
			// rows are re-enabled for the next stroke.
			if(InGamePlayGroups.InGameBall.CurBallState == GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP || InGamePlayGroups.InGameBall.CurBallState == GameBall.eGAMEBALL_STATE.eGAMEBALL_OUT)
			{//왔는데 모 달라졌음
				UIInputState(SharedData.eINPUT_UIEVENT.eENABLE_EVENT);
				InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall);
				InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.SKILLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall);
			}
		}

		// For an out ball, the previous position is restored from history, the ball physics are
		// reset, and a penalty stroke is added.
		if(historyresult == false && InGamePlayUI.InGameUIGroups.AlarmList.Count <= 0 && InGamePlayGroups.InGameBall.CurBallState == GameBall.eGAMEBALL_STATE.eGAMEBALL_OUT)
		{	//아웃벤치에 공이 가면
			historyresult = CheckOutHistoryProperty();
			GetGameGroupHistoryDataSetBallState();
			InGamePlayGroups.InGameBall.ResetBallPhysic();		//공의 속성 초기화ㅋㅋㅋ;;; 
			ItemTrackingValue = false;
			BlowingUIShow = false;
			
			InGamePlayUI.BlowingControllerShow(false);
			InVenToryGameUI.SkillEnable((int)SharedData.INVEN_ITEM_TYPE.BlowingItem, false);
			
			bool over = false;
			GameMission.MissionData ParDesc = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);
			if(ParDesc != null)
			{//갱신 될려는 타수 +1
				// over marks the coming stroke count as past par. Example: par 4 with CurShotCount
				// 4 means the next stroke, 5, exceeds 4, so over is true.
				if(ParDesc.Desc.MissionValue < Singleton<GameManager>.Instance.CurShotCount + 1 )
				{
					over = true;
				}
			}
			
			InGamePlayUI.StrokeValue(++Singleton<GameManager>.Instance.CurShotCount, over);
			InGamePlayUI.MissionTypeValue(InGameMission, GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION, Singleton<GameManager>.Instance.CurShotCount);
			
			InGamePlayUI.FallBallControllerShow(false);

			//공이 아웃바운드 이후 업적 5회, 25회, 100회 달성 성공?
			long levelupcount = Singleton<GameManager>.Instance.Config.GetValueLong("[STROKE_COUNT]");//스트로크 카운트
			// The stroke counter is saved only while below 1000. Once it reaches 999, each later
			// out ball computes 1000 again and repeats the 1000-stroke unlock call.
			levelupcount++;
			if( levelupcount >= 100 && levelupcount <= 110)
			{
				GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_STROKES_100", 100);//업적100
			}else if( levelupcount >= 500 && levelupcount <= 510) 
			{
				GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_STROKES_500", 100);//업적500
			}else if(levelupcount >= 1000 && levelupcount <= 1010)
			{
				GoogleServiceManager.GetInstance().UnLockAchievement("YOUR_ACHIEVEMENT_ID_STROKES_1000", 100);//업적1000
			}
			
			if(levelupcount < 1000)
			{
				Singleton<GameManager>.Instance.Config.SetValue("[STROKE_COUNT]", levelupcount, true);
			}
			
			InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.BALLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall, 0);	//갱신..
			InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall);	//갱신..
			InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.SKILLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall);	//갱신..
			
			GameSceneEffectDestroy();
			InGamePlayUI.ResetGuageBar();
			InGamePlayGroups.InGamePlayer.ResetAni();
			
			InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP, SharedData.INVEN_ITEM_TYPE.IronBall);
			
			OnCameraResizeEvent();
			Singleton<GameManager>.Instance.CurGameSate = SharedData.InGameState.PlayState;	//이제 정지 화면까지 있으니 절대 게임 스테이트를 바꾸지 ㅁ많으
			
			InGamePlayGroups.GamePlayGroupPos(null, 0f, true);	//이제 다시 시작이다.
			InGamePlayGroups.InGameBall.CurBallState = GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP;
		
			GameMission.MissionData NormalMission = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);
			if(NormalMission != null)
			{//파도 실패는 타수 + 30... 일단 스크립트 : 0부터 센다는걸 인지 해야됨..
				// The mission fails when strokes reach par plus the penalty table's
				// ParFailedValue. Example: par 4 with ParFailedValue 30 fails at 34.
				if(CurGameSceneState != GameSceneState.GamePlayEnd && Singleton<GameManager>.Instance.CurShotCount >= (NormalMission.Desc.MissionValue + Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc().ParFailedValue))
				{//플래이 중이었는데 실패 했어
					OnMissionFailedEvent();
					CurGameSceneState = GameSceneState.GamePlayEnd;
				}
			}
		}
		
		// Any state other than GamePlayEnd is set back to GameStart for the next stroke.
		if(CurGameSceneState != GameSceneState.GamePlayEnd){
			CurGameSceneState = GameSceneState.GameStart;//무조건 GameStart로 시작... 
		}
	}
	#endregion UI Receiver..
}
