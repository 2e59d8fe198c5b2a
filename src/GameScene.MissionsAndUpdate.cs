/*
 * Reacts to the end of a hole and to in-game events for the scene: mission clear and failure,
 * stroke, time and gem pickups, mission letters and numbers, inventory item use, history rewinds
 * and camera bounds changes. Setting CurGameSceneState to GamePlayEnd turns later clear, fail and
 * time-label updates into no-ops. Weather items share the EnviValue flag, so once one protection
 * is active the others are refused. Skill-consuming items decrement MapUseSkillCount only while it
 * is above zero. Update handles the Escape key, while FixedUpdate drives timers for blowing,
 * thunder, fog, the time mission and the gravity-ball controller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;





public partial class GameScene : MonoBehaviour
{
	/// <summary>
	/// Called when every mission is met: shows a clear message, bumps the persistent hole-clear
	/// counter, plays the success effect and sound, then pauses play. It returns at once if the
	/// hole already ended, so a clear after a failure, or a second clear, changes nothing.
	/// </summary>
	public void OnAllMissionClearEvent()
	{
		if(CurGameSceneState == GameSceneState.GamePlayEnd)
			return;
		
		// The ball position anchors the success effect; for string and calc missions it is lifted
		// 100 units before use.
		Vector3 pos = InGamePlayGroups.InGameBall.transform.position;
		
		if(InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eSTRING_MISSION) != null ||
		    InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eCALC_MISSION) != null)
		{
			UIAlarmDirectionState("[ffffff]"+
			                      Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("MissionComment"),
			                      4.0f, false);
			
			pos.y += 100.0f;

			// The end time is stamped only for string or calc missions.
			EndTime = System.DateTime.Now;
		}
		else
		{
			UIAlarmDirectionState("[ffffff]"+
			                      Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("HoleInComment"),
			                      4.0f, false);
		}
		
		CurGameSceneState = GameSceneState.GamePlayEnd;
		
		// The counter is read, incremented and written back with the third argument true, so the
		// total carries across holes.
		long holeclearcount = Singleton<GameManager>.Instance.Config.GetValueLong("[HOLE_CLEAR_COUNT]");
		
		++holeclearcount;
		
		Singleton<GameManager>.Instance.Config.SetValue("[HOLE_CLEAR_COUNT]", holeclearcount, true);

		if(Application.platform == RuntimePlatform.Android)
		{
			// Equality checks fire each achievement only when the count lands exactly on 50, 150
			// or 300, e.g. going from 49 to 50. On other platforms the count still grows but
			// unlocks nothing.
			if((holeclearcount == 50))
			{
				GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_HOLE_CLEAR_50", 100.0f);
			}
			if((holeclearcount == 150))
			{
				GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_HOLE_CLEAR_150", 100.0f);
			}
			if((holeclearcount == 300))
			{
				GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_HOLE_CLEAR_300", 100.0f);
			}
		}

		if(SuccessEffectPrefab != null)
		{
			// Keeps the effect's own z while x and y follow the ball position, lifted or not.
			SuccessEffectPrefab.transform.position = new Vector3(pos.x,pos.y,SuccessEffectPrefab.transform.position.z);
			SuccessEffectPrefab.SetActive(true);
		}
		
		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay("success");
		
		InGamePlayUI.PauseUIShow(false, true);

		BlowCamera.gameObject.SetActive(false);

		// The game manager state is set to pause after the pause UI has been shown.
		Singleton<GameManager>.Instance.CurGameSate = SharedData.InGameState.PauseState;
	}

	/// <summary>
	/// Maps a score to a grade from the penalty table and saves it under a key built from course,
	/// stage and map id when it beats the stored one. The ranges are 50..BronzeValue for Bronze,
	/// BronzeValue+1..SilverValue for Silver, and GoldValue and above for Gold; any other score
	/// stays None. With search true the grade is returned without saving.
	/// </summary>
	private SharedData.MapGrade GameResultGrade(GameMapDesc desc,int Score,bool search = false)
	{
		string valueString = Singleton<GameManager>.Instance.Config.GetValueString(desc.CourseNumber
		                                                                           +"_"+ desc.StageNumber + "_"+ desc.MapID +"_Grade");

		SharedData.MapGrade mapgrade = SharedData.MapGrade.None;

		SharedData.MapGrade curgrade = SharedData.MapGrade.None;

		// An empty stored string means no grade yet, which leaves curgrade None.
		if(!valueString.Equals(String.Empty))
		{
			curgrade = (SharedData.MapGrade)Enum.Parse(typeof(SharedData.MapGrade),valueString);
		}

		PenaltyDesc penaltyDesc = Singleton<GameManager>.Instance.GamePenaltyDescManager.GetPenaltyDesc();

		if(Score >= 50 && Score <= penaltyDesc.BronzeValue)
		{
			mapgrade = SharedData.MapGrade.Bronze;
		}
		else if(Score >= (penaltyDesc.BronzeValue + 1) && Score <= penaltyDesc.SilverValue)
		{
			mapgrade = SharedData.MapGrade.Silver;
		}
		else if(Score >= penaltyDesc.GoldValue)
		{
			mapgrade = SharedData.MapGrade.Gold;
		}

		if(search)
		{
			return mapgrade;
		}

		// Grades are compared in enum order; an equal or lower grade returns without overwriting
		// the saved one.
		if(mapgrade <= curgrade)
		{
			return mapgrade;
		}
		Singleton<GameManager>.Instance.Config.SetValue(desc.CourseNumber
		                                                +"_"+ desc.StageNumber + "_"+ desc.MapID +"_Grade",
		                                                mapgrade,false);

		return mapgrade;
	}
	
	/// <summary>
	/// Ends the hole as failed: resets the consecutive-stage counter, shows the fail message with
	/// input disabled, and opens the pause UI. If the hole already ended, only the blow camera is
	/// hidden.
	/// </summary>
	public void OnMissionFailedEvent()
	{
		if(CurGameSceneState == GameSceneState.GamePlayEnd)
		{
			BlowCamera.gameObject.SetActive(false);

			return;
		}
		
		Singleton<GameManager>.Instance.ConsecutivelyStageCount = 0;
		
		UIAlarmDirectionState(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("FailComment"), 4.0f, false);
		CurGameSceneState = GameSceneState.GamePlayEnd;
		InGamePlayUI.PauseUIShow(false, true);

		BlowCamera.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows a timed alarm label. Unless inputevent is true, UI input is first switched to the
	/// disabled state, so callers passing false block input while the message is up.
	/// </summary>
	public void UIAlarmDirectionState(string sprname, float duration = 1.5f, bool inputevent = false)
	{
		if(!inputevent)
			UIInputState(SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT);

		InGamePlayUI.AlarmMessageLabelChange(sprname, duration);
	}

	/// <summary>
	/// Applies the effect of an inventory item chosen during play. An item that cannot apply in the
	/// current weather or state resets the ball-type selection back to IronBall instead of being
	/// consumed.
	/// </summary>
	public void OnSelectItemEvent(SharedData.INVEN_ITEM_TYPE type)
	{
		switch(type)
		{
		case SharedData.INVEN_ITEM_TYPE.MulliganItem:
		{
			bool alarmvaluecheck = false;
			
			GameMission.MissionData data = InGameMission.FindMissionData
				(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);
			
			if(data != null)
			{
				// This is tested against the count after the coming decrement: a mission value of
				// 3 with CurShotCount 5 gives 3 < 4, so the stroke label is flagged.
				if(data.Desc.MissionValue < Singleton<GameManager>.Instance.CurShotCount-1)
				{
					alarmvaluecheck = true;
				}
			}
			
			// The pre-decrement takes one stroke back and passes the new count to the label.
			InGamePlayUI.StrokeValue(--Singleton<GameManager>.Instance.CurShotCount, alarmvaluecheck);
			
			InGamePlayUI.MissionTypeValue(InGameMission,
			                              GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION,
			                              Singleton<GameManager>.Instance.CurShotCount);
			
			// The steps from here re-aim the camera at the ball, stop play, hide the fall
			// controller and clear green, near-pin and tracking state, so the shot can be retaken.
			Singleton<GameManager>.Instance.Follow.TargetPlayer(InGamePlayGroups.InGameBall.transform);

			OnCameraResizeEvent();
			
			OnGamePlayStopEvent();
			
			InGamePlayUI.FallBallControllerShow(false);
			
			FallUIActive = true;
			
			OnPlayerShowEvent(true);
			
			InGamePlayGroups.GamePlayGroupPos(null);
			
			ResetTracking();
			
			OnGreen = false;
			
			NearPinValue = false;
			
			// Restores the full-shot count to the value saved before the last shot.
			FullShotCount = PastShotCount;
			
			// When the hole-point distance check fails, the blowing controller and the blowing
			// skill are disabled.
			if(!CheckHolePointLength())
			{
				InGamePlayUI.BlowingControllerShow(false);
				 
				InVenToryGameUI.SkillEnable((int)SharedData.INVEN_ITEM_TYPE.BlowingItem,false);
				
				BlowingUIShow = false;
			}

			InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.ACTIVEITEMGROUP,SharedData.INVEN_ITEM_TYPE.IronBall,0);
			
			// Skill use is charged and reported only while the per-map count is above zero; at
			// zero the mulligan still happens.
			if(MapUseSkillCount != 0)
			{
				--MapUseSkillCount;

				OnItemSkillUse(SharedData.INVEN_ITEM_TYPE.MulliganItem);
				
				InVenToryGameUI.SetSkillCount(MapUseSkillCount);
			}
			
			InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP,
			                                  SharedData.INVEN_ITEM_TYPE.IronBall);
		}
			break;
		// ClockItem has no effect here.
		case SharedData.INVEN_ITEM_TYPE.ClockItem:
			break;
		case SharedData.INVEN_ITEM_TYPE.BlowingItem:
		{
			InGamePlayUI.UseItem("blow");
			
			UseBlowing = true;
		}
			break;
		case SharedData.INVEN_ITEM_TYPE.LightningRodItem:
			// Works only in thunder with no weather protection active yet. It sets EnviValue, so
			// umbrella, brush and weather items are refused afterwards.
			if(Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherThunder &&
			   !EnviValue)
			{
				//thunder
				InGamePlayUI.UseItem("lightning_rod");
				
				EnviValue = true;
				
				InGamePlayGroups.InGamePlayer.AddShieldEffect();
				
				InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.ACTIVEITEMGROUP,SharedData.INVEN_ITEM_TYPE.IronBall,0);
			}
			else
			{
				InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP,
				                                  SharedData.INVEN_ITEM_TYPE.IronBall);
			}
			break;
		case SharedData.INVEN_ITEM_TYPE.UmbrellaItem:

			// Needs rain or snow and no active protection. Here the shield goes on the ball, not
			// on the player as with the lightning rod.
			if((Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherRain ||
				Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherSnow))
			{
				if(!EnviValue)
				{
					InGamePlayUI.UseItem("umbrella_icon2");

					EnviValue = true;

					InGamePlayGroups.InGameBall.AddShieldEffect();

					InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.ACTIVEITEMGROUP,SharedData.INVEN_ITEM_TYPE.IronBall,0);
				}
				else
				{
					InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP,
					                                  SharedData.INVEN_ITEM_TYPE.IronBall);
				}
			}
			else
			{
				InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP,
				                                  SharedData.INVEN_ITEM_TYPE.IronBall);
			}

			break;
		case SharedData.INVEN_ITEM_TYPE.BrushItem:
			// Fog is cleared once per map: both UseBrushing and EnviValue are set, so neither the
			// brush nor another weather item can apply again.
			if(Singleton<GameManager>.Instance.IsWeatherFog() &&
			   !Singleton<GameManager>.Instance.UseBrushing)
			{
				Singleton<GameManager>.Instance.UseBrushing = true;
				
				EnviValue = true;
				
				InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.ACTIVEITEMGROUP,SharedData.INVEN_ITEM_TYPE.IronBall,0);
				
				if(MapUseSkillCount != 0)
				{
					--MapUseSkillCount;

					OnItemSkillUse(SharedData.INVEN_ITEM_TYPE.BrushItem);

					InVenToryGameUI.SetSkillCount(MapUseSkillCount);
				}
			}
			else
			{
				InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP,
				                                  SharedData.INVEN_ITEM_TYPE.IronBall);
			}
			break;
		case SharedData.INVEN_ITEM_TYPE.TrackingItem:
		{
			// When tracking is already on, by item or otherwise, this returns without consuming
			// anything or resetting the ball item.
			if(ItemTrackingValue || TrackingValue)
				return;
			
			ItemTrackingValue = true;

			InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.ACTIVEITEMGROUP,SharedData.INVEN_ITEM_TYPE.IronBall,0);
			
			if(MapUseSkillCount != 0)
			{
				--MapUseSkillCount;

				OnItemSkillUse(SharedData.INVEN_ITEM_TYPE.TrackingItem);
				
				InVenToryGameUI.SetSkillCount(MapUseSkillCount);
			}
		}
			break;
		// Tries rain or snow, then thunder, then fog, returning after the first that applies. If
		// none applies, nothing is changed.
		case SharedData.INVEN_ITEM_TYPE.WeatherItem:
		{
			if(Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherRain ||
			   Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherSnow)
			{
				if(!EnviValue)
				{
					//umbrella
					EnviValue = true;

					InGamePlayGroups.InGameBall.AddShieldEffect();

					InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.ACTIVEITEMGROUP,
					                                SharedData.INVEN_ITEM_TYPE.IronBall,0);

					if(MapUseSkillCount != 0)
					{
						--MapUseSkillCount;

						OnItemSkillUse(SharedData.INVEN_ITEM_TYPE.WeatherItem);
						
						InVenToryGameUI.SetSkillCount(MapUseSkillCount);
					}
					
					return;
				}
			}
			if(Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherThunder &&
			   !EnviValue)
			{
				//thunder
				EnviValue = true;

				InGamePlayGroups.InGamePlayer.AddShieldEffect();

				InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.ACTIVEITEMGROUP,
				                                SharedData.INVEN_ITEM_TYPE.IronBall,0);

				if(MapUseSkillCount != 0)
				{
					--MapUseSkillCount;

					OnItemSkillUse(SharedData.INVEN_ITEM_TYPE.WeatherItem);
					
					InVenToryGameUI.SetSkillCount(MapUseSkillCount);
				}
				
				return;
			}

			if(Singleton<GameManager>.Instance.IsWeatherFog() &&
			   !Singleton<GameManager>.Instance.UseBrushing)
			{
				Singleton<GameManager>.Instance.UseBrushing = true;
				
				EnviValue = true;
				
				InVenToryGameUI.UpdateItemCount(SharedData.INVEN_GROUP.ACTIVEITEMGROUP,
				                                SharedData.INVEN_ITEM_TYPE.IronBall,0);

				if(MapUseSkillCount != 0)
				{
					--MapUseSkillCount;

					OnItemSkillUse(SharedData.INVEN_ITEM_TYPE.WeatherItem);
					
					InVenToryGameUI.SetSkillCount(MapUseSkillCount);
				}
				
				return;
			}
		}
			break;
		}
	}
	
	/// <summary>
	/// Adds a stroke penalty to CurShotCount. The assignment expression stores the new total and
	/// passes it to the label, e.g. 4 strokes with a penalty of 2 shows 6. The mission label is
	/// refreshed with the same total.
	/// </summary>
	public void OnPenaltyEvent(int penalty)
	{
		bool alarmvaluecheck = false;
		
		GameMission.MissionData data = InGameMission.FindMissionData
			(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);
		
		if(data != null)
		{
			if(data.Desc.MissionValue < Singleton<GameManager>.Instance.CurShotCount+penalty)
			{
				alarmvaluecheck = true;
			}
		}
		
		InGamePlayUI.StrokeValue(Singleton<GameManager>.Instance.CurShotCount = 
		                         Singleton<GameManager>.Instance.CurShotCount + penalty);
		
		InGamePlayUI.MissionTypeValue(InGameMission,
		                              GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION,
		                              Singleton<GameManager>.Instance.CurShotCount);
		
	}

	
	/// <summary>
	/// Rewinds ball and player to the last history snapshot, first marking the ball record as a
	/// penalty point with gravity off. Returns true only when a trigger record exists and its
	/// trigger is in neither start nor end state. A trigger in start state has its button rewound
	/// first.
	/// </summary>
	public bool CheckOutHistoryProperty()
	{
		List<GameHistory.HistoryData> outlist;
		
		GameHistory.GameTriggerHistoryData triggerdata = null;
		
		GameHistory.GameBallHistoryData balldata = null;
		
		GameHistory.HistoryData playerdata = null;
		
		Singleton<GameManager>.Instance.GameHistoryList.LastHistory(out outlist);
		
		// No snapshot means there is nothing to restore.
		if(outlist == null)
			return false;
		
		triggerdata = (GameHistory.GameTriggerHistoryData)outlist.Find((data)=>	data.type
			                                                               == GameHistory.HistoryDataType.GameTriggerType);
		
		balldata = (GameHistory.GameBallHistoryData)outlist.Find((data)=>	data.type
		                                                         == GameHistory.HistoryDataType.GameBallType);
		
		playerdata = outlist.Find((data)=>	data.type
		                          == GameHistory.HistoryDataType.GamePlayerType);
		
		// Ball and player are restored together only when both records are present, so one is
		// never moved without the other.
		if(balldata != null && playerdata != null)
		{
			balldata.penaltypoint = true;

			balldata.usegravity = false;
			
			balldata.ReturnSaveHistoryData(InGamePlayGroups.InGameBall.transform);
			
			playerdata.ReturnSaveHistoryData(InGamePlayGroups.InGamePlayer.transform);

			InGamePlayGroups.InGameBall.DeleteTailEffect();
		}
		
		if(triggerdata != null)
		{
			if(triggerdata.TriggerScript.TriggerState == GameTrigger.Trigger_State.eStartTriggerState)
			{
				triggerdata.TriggerScript.RewindTriggerButton();
				
				return false;
			}
			else if(triggerdata.TriggerScript.TriggerState == GameTrigger.Trigger_State.eEndTriggerState)
			{
				return false;
			}
			
			return true;
		}
		return false;
	}
	
	//이동된 게임플레이그룹들의 히스토리들 구축
	public void GetGameGroupHistoryDataSetBallState()
	{
		// Restores the player, then the ball, from the last snapshot, and resets the ball with the
		// saved gravity and map-cell type. This is skipped unless both records exist.
		List<GameHistory.HistoryData> outlist;
		
		GameHistory.HistoryData playerdata = null;
		
		GameHistory.GameBallHistoryData balldata = null;
		
		Singleton<GameManager>.Instance.GameHistoryList.LastHistory(out outlist);
		
		if(outlist == null)
			return; 
		
		playerdata = outlist.Find((data)=>	data.type
		                          == GameHistory.HistoryDataType.GamePlayerType);
		
		balldata = (GameHistory.GameBallHistoryData)outlist.Find((data)=>	data.type
		                                                         == GameHistory.HistoryDataType.GameBallType);
		
		if(playerdata != null && balldata != null)
		{
			playerdata.ReturnSaveHistoryData(InGamePlayGroups.InGamePlayer.transform);
			
			balldata.ReturnSaveHistoryData(InGamePlayGroups.InGameBall.transform);
			
			InGamePlayGroups.InGameBall.ResetSaveData(balldata.usegravity, balldata.ballstaymaptype);
		}
	}
	
	/// <summary>
	/// Performs the same restore for records passed in. There are no null checks here, so both
	/// arguments must be non-null.
	/// </summary>
	public void OnHistoryPlayGroupPos( GameHistory.HistoryData player,
	                                  GameHistory.GameBallHistoryData ball)
	{
		player.ReturnSaveHistoryData(InGamePlayGroups.InGamePlayer.transform);
		
		ball.ReturnSaveHistoryData(InGamePlayGroups.InGameBall.transform);
		
		// A zero angle leaves the direction marker's current rotation untouched.
		if(player.DirAngle() != 0.0f)
		{
			InGamePlayGroups.InDirection.transform.localEulerAngles = new Vector3(0.0f,0.0f,player.DirAngle());
		}
		
		//히스토리가 구축된것이여서 false를 해주어 애니메이션 멈춤 플래그를 해제
		InGamePlayGroups.InGameBall.ResetSaveData(ball.usegravity, ball.ballstaymaptype);
	}
	
	public void OnDetachEvent()
	{
		//나뭇잎에 붙은 상태가 해제가 되는 이벤트
		InGamePlayGroups.InGamePlayer.DetachGamePlayer();
	}

	/// <summary>
	/// While the blow camera is active, the player groups stay hidden whatever show says.
	/// </summary>
	public void OnPlayerShowEvent(bool show)
	{
		if(BlowCamera.gameObject.active)
		{
			InGamePlayGroups.PlayerGroupsShow(false);
		}
		else
		{
			InGamePlayGroups.PlayerGroupsShow(show);
		}
	}
	
	/// <summary>
	/// The order matters: reattach ball and player, move the map to the origin, then read bounds,
	/// because bounds are read in world space after the move. Renderer bounds are used when the
	/// object has a renderer, otherwise its collider bounds.
	/// </summary>
	public void OnMapBoundsUpdate(GameObject obj)
	{
		//맵바운드가 업데이트 되는 부분

		//볼의 부모를 SaveParent로 바꾸어 준다 즉 map에 영향을 주고 있는 오브젝트로 바꾸어줌
		InGamePlayGroups.InGameBall.AttachParent();
		
		//player도 parent로 연결한다
		InGamePlayGroups.InGamePlayer.AttachParent(InGamePlayGroups.InGameBall.SaveParentTrans);
		
		//게임맵을 기본 포지션으로 보냄
		InGameMap.gameObject.transform.position = Vector3.zero;
		
		//카메라의 최대 최소 포지션값을 읽기 위해서 MeshRenderer를 받음, map의 크기에 영향을 주겠끔 설정
		InGameMap.GameCameraMaxMinPos(obj.GetComponent<Renderer>() == null ? 
		                              obj.GetComponent<Collider>().bounds :
		                              obj.GetComponent<Renderer>().bounds);
		
		//GameMap의 크기를 화면에 표시하고자 카즈의 사이즈를 리사이징
		Controller.ScreenSizeCameraSize(InGameMap.GameMapBounds);
		
		//카메라는 작아졌으므로 부드러운 이동이 문제가 없음(작을때)
		Singleton<GameManager>.Instance.Follow.xSmooth = 1.0f;
		
		Singleton<GameManager>.Instance.Follow.ySmooth = 1.0f;
		
		//카메라의 타겟은 수정되었으므로 부드러운 이동을 위해서 타겟팅을 다시 해줌
		Singleton<GameManager>.Instance.Follow.TargetPlayer(InGamePlayGroups.InGameBall.transform);
	}
	
	//맵이 반환이 될때 카메라의 크기를 조정하기 위해서 Resize합수를 다시 해줌
	public void OnCameraResizeEvent()
	{
		// Sizes the camera from GetMapSize rather than from the object bounds used by
		// OnMapBoundsUpdate, then clears tracking.
		Controller.ScreenSizeCameraSize(InGameMap.GetMapSize());
		
		ResetTracking();
	}

	//젬이벤트
	public void OnGemItemEvent(int itemvalue, bool noalarm)
	{
		// The gem value adds to GemScore. The alarm reuses the Stroke text with a signed value: 5
		// shows "+5", -3 shows "-3" and 0 shows "0".
		GemScore += itemvalue;

		if(!noalarm)
		{			
			UIAlarmDirectionState(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc
			                      ("Stroke") + " " + (itemvalue > 0 ? ("+"+itemvalue) : itemvalue.ToString()));
		}
		
		// The item-get quest check runs even when noalarm is true.
		OnQuestCheck(SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_GET,SharedData.INVEN_ITEM_TYPE.NoneItem);
	}

	public void OnPointItemEvent(int itemvalue, bool noalarm)
	{
		bool alarmvaluecheck = false;
		
		GameMission.MissionData data = InGameMission.FindMissionData
			(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION);
		
		if(data != null)
		{
			if(data.Desc.MissionValue < Singleton<GameManager>.Instance.CurShotCount+itemvalue)
			{
				alarmvaluecheck = true;
			}
		}

		// Negative totals are refused. CurShotCount 1 with itemvalue -2 gives -1, so neither the
		// count nor the labels change and no alarm is shown, though the quest check below still
		// runs.
		int Checkstroke = Singleton<GameManager>.Instance.CurShotCount+itemvalue;

		if(Checkstroke >= 0)
		{
			InGamePlayUI.StrokeValue(Singleton<GameManager>.Instance.CurShotCount = 
			                         Singleton<GameManager>.Instance.CurShotCount + itemvalue);
			
			InGamePlayUI.MissionTypeValue(InGameMission,
			                              GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION,
			                              Singleton<GameManager>.Instance.CurShotCount);

			if(!noalarm)
			{			
				UIAlarmDirectionState(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc
				                      ("Stroke") + " " + (itemvalue > 0 ? ("+"+itemvalue) : itemvalue.ToString()));
			}
		}

		OnQuestCheck(SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_GET,SharedData.INVEN_ITEM_TYPE.NoneItem);
	}
	
	//시간 AG
	public void OnTimeItemEvent(int itemvalue, bool noalarm)
	{
		// The time mission is adjusted by itemvalue seconds; the alarm shows e.g. "+10s" after the
		// Time text.
		InGameMission.TimeMissionItemValue(itemvalue);

		if(!noalarm)
		{			
			UIAlarmDirectionState(Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc
			                      ("Time") + (itemvalue >0 ? ("+"+itemvalue) : itemvalue.ToString()) + "s");
		}
		
		OnQuestCheck(SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_GET,SharedData.INVEN_ITEM_TYPE.NoneItem);
	}
	
	public void OnStringItemEvent(int itemvalue,bool noalarm)
	{
		GameMission.MissionData data = 
			InGameMission.FindMissionData
				(GameMissionDesc.eMISSION_TYPE.eSTRING_MISSION);
		
		// The whole-list clear check runs only when this pickup satisfies the string mission.
		if(InGameMission.MissionTypeCheck(GameMissionDesc.eMISSION_TYPE.eSTRING_MISSION,data,itemvalue))
		{
			InGameMission.CheckMissionListClearValue();
		}
	}
	
	public void OnAlphabetEvent(GameMission.ValueData data)
	{
		GameMission.MissionData mdata = InGameMission.FindMissionData
			(GameMissionDesc.eMISSION_TYPE.eSTRING_MISSION);
		
		if(mdata != null)
		{
			// Each letter is prefixed with its taken colour or its default colour, so collected
			// letters show highlighted in place on the board.
			string boardstring = string.Empty;
			
			foreach(GameMission.ValueData _data in mdata.ValueDataList)
			{
				boardstring += _data.IsTake ? 
					_data.Color + _data.Factordata : _data.DefaultColor + _data.Factordata;
			}
			
			InGamePlayUI.BoardMissionString(boardstring);
		}
	}
	
	public void OnCalcItemEvent(int itemvalue,bool noalarm)
	{
		GameMission.MissionData data = 
			InGameMission.FindMissionData
				(GameMissionDesc.eMISSION_TYPE.eCALC_MISSION);
		
		bool check = false;
		
		// A zero item value sets the extra flag passed to MissionTypeCheck.
		if(itemvalue == 0)
			check = true;
		
		InGameMission.MissionTypeCheck(GameMissionDesc.eMISSION_TYPE.eCALC_MISSION,data,itemvalue,check);
	}
	
	public void OnCalcEvent(List<GameMission.NumberData> list)
	{
		GameMission.MissionData data = 
			InGameMission.FindMissionData
				(GameMissionDesc.eMISSION_TYPE.eCALC_MISSION);
		
		if(data != null)
		{
			// The header shows the target value truncated to int, followed by a line break before
			// the expression.
			string subAlphabetString = "[e4ff00]" + 
				Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("MissionResult") +
					":" + ((int)data.Desc.MissionValue).ToString() + "[ffffff]" + "\n";
			
			if(list != null)
			{
				// Short lists show every entry with spaced operators, e.g. 3, "43", 4 becomes "3 +
				// 4". With four or more entries, only the last entry's number is shown.
				if(list.Count < 4)
				{
					foreach(GameMission.NumberData _data in list)
					{
						if(_data.type == GameMission.CalcNumberType.Symbol)
						{
							subAlphabetString += " " + SymbolChange(_data.CalcNumber) + " ";
						}
						else
						{
							subAlphabetString += _data.CalcNumber;
						}
					}
				}
				else
				{
					subAlphabetString += list[list.Count-1].CalcNumber;
				}
			}
			
			InGamePlayUI.BoardMissionString(subAlphabetString);
		}
	}
	
	/// <summary>
	/// Turns the four operator codes in the switch into display glyphs; any other string is
	/// returned unchanged.
	/// </summary>
	private string SymbolChange(string number)
	{
		switch(number)
		{
		case "42":
			return "x";
		case "43":
			return "+";
		case "47":
			return "÷";
		case "45":
			return "-";
		default:
			return number;
		}
	}
	
	/// <summary>
	/// Ignores input until the play groups exist and the game has started.
	/// </summary>
	private void Update()
	{
		if(InGamePlayGroups == null)
			return;
		if(InGamePlayGroups.InGamePlayer == null ||
		   InGamePlayGroups.InGameBall == null)
			return;
		if(!bGameStart)
			return;
		
		// Escape closes only the top open layer, checked in this order: sub message box, message
		// box (also hiding the banner ad), shop (clearing its selection and showing the pause UI),
		// quest complete, skill list, helper. Only when none of these is open does it toggle the
		// menu with a sound. Nothing happens while the blow camera is up.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(InGameMenuUI == null)
				return;
			if(BlowCamera.gameObject.activeSelf)
				return;
			if(InGameSubMessageBox.gameObject.activeSelf)
			{
				InGameSubMessageBox.gameObject.SetActive(false);
				
				InGamePlayUI.InGameUIGroups.SubMessageBoxPopupWindow.SetActive(false);
				
				return;
			}
			
			if(InGameMessageBox.gameObject.activeSelf)
			{
				InGameMessageBox.gameObject.SetActive(false);
				
				InGamePlayUI.InGameUIGroups.MessageBoxPopupWindow.SetActive(false);

				GoogleServiceManager.GetInstance().AdmobBannerHide();
				
				return;
			}
			
			if(InGameUIShop.gameObject.activeSelf)
			{
				InGameUIShop.gameObject.SetActive(false);
				
				InGameUIShop.SelectItemData = null;
				
				InGamePlayUI.InGameUIGroups.SubMessageBoxPopupWindow.SetActive(false);
				
				InGamePlayUI.PauseUIShow(false, true);
				
				return;
			}
			
			if(InGamePlayUI.QuestCompleteUI.gameObject.activeSelf)
			{
				InGamePlayUI.QuestCompleteUI.ShowQuestUI(false);
				
				InGamePlayUI.InGameUIGroups.SubMessageBoxPopupWindow.SetActive(false);
				
				return;
			}
			
			if(InVenToryGameUI.InVentoryGroups.SkillGroupList.activeSelf)
			{
				InVenToryGameUI.OnSkillShowButton(null);

				return;
			}

			if(InGamePlayUI.HelperUI.gameObject.activeSelf)
			{
				InGamePlayUI.HelperUI.OnExitEvent(null);

				return;
			}

			OnMenuUIOpenEvent(!InGameMenuUI.gameObject.activeSelf);
			
			Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay("mulligan");
			
			return;
		}
	}

	/// <summary>
	/// Runs once per physics step; inside FixedUpdate, Time.deltaTime returns the fixed step, so
	/// each timer below counts physics time.
	/// </summary>
	private void FixedUpdate()
	{
		if(InGamePlayGroups.InGamePlayer == null ||
		   InGamePlayGroups.InGameBall == null)
			return;
		
		//방향을 계속 움직이게 한다.
		InGamePlayGroups.DirectionPos();
		
		// Blowing lasts 3 seconds, then reports success and stops.
		if(BlowActive)
		{
			BlowActiveTimer += Time.deltaTime;

			if(BlowActiveTimer >= 3.0f)
			{
				OnBlowSuccEvent(true);

				BlowActive = false;
			}
		}

		if(Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherThunder)
		{
			UpdateWeatherActive();
		}

		// OnGreen is only ever set to true here; the mulligan clears it.
		if(InGamePlayGroups.InGameBall.CurBallState == GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP &&
		   InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Green))
		{
			OnGreen = true;
		}

		if(CurGameSceneState != GameSceneState.GamePlayEnd && bGameStart)
		{
			GameMission.MissionData data = 
				InGameMission.FindMissionData
					(GameMissionDesc.eMISSION_TYPE.eTIME_MISSION);
			
			// The time mission fails once the absolute time passes the mission value: with a value
			// of 60, a time of -61 gives 61 > 60.
			if(data != null)
			{
				float timevalue = Mathf.Abs(data.Time);

				//미션이 실패하였는지의 체크한다.
				if(timevalue > data.Desc.MissionValue)
				{
					OnMissionFailedEvent();
					
					CurGameSceneState = GameSceneState.GamePlayEnd;
				}
			}
		}
		
		// Fog alternates while the ball rests: after 5 seconds the texture is set to 0.5, and 1
		// second later back to 1.0, then the cycle repeats. Both timers pause while the ball
		// moves.
		if(Singleton<GameManager>.Instance.IsWeatherFog() && 
		   InGamePlayGroups.InGameBall.CurBallState == GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP)
		{
			if(ActiveFog)
			{
				ActiveFogTimer += Time.deltaTime;
				
				if(ActiveFogTimer >= 1.0f)
				{
					ActiveFogTimer = 0.0f;
					
					Singleton<GameManager>.Instance.UpdateFogTexture(1.0f);
					
					ActiveFog = false;
				}
			}
			else
			{
				FogFadeInOutTimer += Time.deltaTime;
				
				if(FogFadeInOutTimer >= 5.0f)
				{
					FogFadeInOutTimer = 0.0f;
					
					Singleton<GameManager>.Instance.UpdateFogTexture(0.5f);
					
					ActiveFog = true;
				}
			}
		}
		
		if(DeveloperWeather)
		{
			CheckWeatherTime();
		}
		
		//낙하공 체크
		if(FallUIActive)
			return;
		
		// The fall controller is shown once, 0.1 seconds after a gravity ball is detected.
		// FallUIActive then stops this check until it is set false again.
		if(!InGamePlayGroups.InGameBall.IsBallType(SharedData.INVEN_ITEM_TYPE.GravityBall))
			return;
		else
		{
			FallActiveTimer += Time.deltaTime;
			
			if(FallActiveTimer >= 0.1f)
			{
				FallActiveTimer = 0.0f;
				
				InGamePlayUI.FallBallControllerShow(true);
				
				FallUIActive = true;
			}
		}
	}

	/// <summary>
	/// Forwards the time to the time-mission label; a negative time sets the last flag.
	/// </summary>
	private void OnUpdateTimeEvent(float time)
	{
		if(CurGameSceneState == GameSceneState.GamePlayEnd)
			return;
		
		InGamePlayUI.MissionTypeValue(InGameMission,
		                              GameMissionDesc.eMISSION_TYPE.eTIME_MISSION,time, time < 0.0f);
	}
	
	//Read thunder Ball
	private void UpdateWeatherActive()
	{
		// The timer keeps running while the ball moves, so once 5 seconds have passed, a strike
		// loads on the first step with the ball stopped.
		ThunderTimer += Time.deltaTime;
		
		if(ThunderTimer >= 5.0f && 
		   InGamePlayGroups.InGameBall.CurBallState == GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP)
		{
			ThunderTimer = 0.0f;
			
			LoadThunderPrefab();
		}
	}
	
	public void OnWeatherNpcEvent()
	{
	}
	
	public void OnNotApplyWeatherEvent()
	{
	}
	
	/// <summary>
	/// Places a thunder object. Range(0,100) &gt;= 20 holds for 80 of 100 values, so about 80% of
	/// strikes land 100 units left or right of the player. Range(0,10) is even for 5 of 10 values,
	/// which picks the side. The strike drops from 50 units above with a downward raycast; the
	/// remaining strikes hit the player.
	/// </summary>
	public void RandomThunderPos(GameObject thunder)
	{
		Vector3 pos = InGamePlayGroups.InGamePlayer.transform.position;

		//라이트닝 낙뢰 일어나는 지점을 랜덤으로 처리
		if(UnityEngine.Random.Range(0,100) >= 20)
		{
			int randvalue = UnityEngine.Random.Range(0,10) % 2 == 0 ? 
				100 : -100 ;

			pos = new Vector3(pos.x + randvalue, pos.y + 50.0f, pos.z);

			pos = InGamePlayGroups.InGamePlayer.GetRaycastPos(Vector3.down, pos);
		}
		else
		{
			ThunderActive = true;
			//thunderbolt가 치고 난수에 따라 충돌결과물이 없는경우 발동만 시키고
			//충돌이 있는경우에만 쉘드사용을 가능하게 함.
			
			if(!Spasticity)
			{
				Spasticity = true;
			}
			
			Vector2 pos2 = new Vector2(InGamePlayGroups.InGamePlayer.transform.position.x,
			                           InGamePlayGroups.InGamePlayer.transform.position.y);
			
			// Without weather protection the hit counts: quest check, persistent counter,
			// achievement, two alarms that leave input enabled, shock effect and tracking reset.
			// With protection, only a different effect plays.
			if(!EnviValue)
			{
				OnQuestCheck(SharedData.QUEST_TYPE.QUEST_TYPE_THUNDERBOLT,SharedData.INVEN_ITEM_TYPE.NoneItem);

				long thundercount = Singleton<GameManager>.Instance.Config.GetValueLong("[THUNDERBOLT_COUNT]");
				
				Singleton<GameManager>.Instance.Config.SetValue("[THUNDERBOLT_COUNT]", thundercount+1, true);

				GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_THUNDERBOLT", 100.0f);
					
				UIAlarmDirectionState("[e4ff00]"+Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("ThunderComment"),1.5f,true);
										
				UIAlarmDirectionState("[ffffff]"+Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Thunder_PenaltyComment"),1.5f,true);

				InGameMap.LoadMapEffect("Lightning_Shock", pos2, false);
				
				ResetTracking();
			}
			else
			{
				InGameMap.LoadMapEffect("Lightning_Shock1", pos2, false);
			}

			// The strike lands at the player's x and y, keeping the z taken earlier from the
			// player position.
			pos = new Vector3(pos2.x,pos2.y,pos.z);
		}
		
		thunder.transform.position = pos;
	}
}
