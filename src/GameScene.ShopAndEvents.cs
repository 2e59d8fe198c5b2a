/*
 * Runs the play scene's shop purchases, the camera sequence at the start of a hole, effect
 * loading, and the hookup of scene handlers to UI, mission, map, ball and platform events. A
 * purchase arrives as a count and a price. It is checked against the player's balance, and then
 * either opens a lack prompt or updates skill counts, inventory and the top display.
 * GameStartCameraDirection disables input, pans the camera through DirectionList and finishes in
 * GameStartCameraDirectionEnd, which switches to play state and resets the turn's items.
 * CurBallAttachEvent and CurBallDetachEvent add and remove the same handler set, and DestroyEvent
 * removes everything but does nothing once InGamePlayUI is null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GameScene : MonoBehaviour
{
	//Shop region----------------------------------------------//
	public void OnShopUIItemBuy(int Etc1, int Etc2)
	{
		// Etc1 is the item count and Etc2 the price, as OnShopMessageSucc passes them. With no
		// shop selection, the item comes from the type the message box stored in ShopStateUI.type.
		// That type is reset to NoneItem further down once the purchase goes through.
		GameItemDesc selecteddesc = InGameUIShop.SelectItemData == null ? 
			Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(
				(int)InGameMessageBox.BoxUIGroups.ShopStateUI.type) : InGameUIShop.SelectItemData.Desc;
		SharedData.INVEN_ITEM_TYPE itemtype = selecteddesc.ItemType;
		// Starts as GAME_GOLD and keeps that value only for SkillRechargeItem; every other item is
		// passed on as GAME_POINT, whatever its own cost entry says.
		SharedData.GAME_COSTTYPE costtype = SharedData.GAME_COSTTYPE.GAME_GOLD;

		// Only the first cost entry decides the check: a GAME_POINT price is compared with Gold, a
		// GAME_GOLD price with Cristal, and GAME_INAPP items skip both. Example: a GAME_GOLD item
		// priced 50 with Cristal 40 shows the lack prompt and returns without buying.
		if(selecteddesc.ItemCostDataList[0].costtype == 
			SharedData.GAME_COSTTYPE.GAME_POINT)
		{
			//포인트 부족.
			if(Singleton<GameManager>.Instance.UserPlayerData.Gold < Etc2)
			{
				string pointComment = Singleton<GameManager>.Instance.GameLocalTextManager.
					GetTextDesc("PointLack_Comment");
				InGameSubMessageBox.ShowSubMessageBox(SharedData.SubMessageBoxState.eCashShopInduceState, 
					pointComment, -1, -1, -1);
				//해당 아이템의 번호
				Singleton<GameManager>.Instance.SelectGoodsItemType = 
					SharedData.INVEN_ITEM_TYPE.PointItem;
				// Returning here leaves the balance, the inventory and ShopStateUI.type untouched,
				// so the same purchase can be retried.
				return;
			}
		}
		else if(selecteddesc.ItemCostDataList[0].costtype == 
			SharedData.GAME_COSTTYPE.GAME_GOLD)
		{
			//골드 부족
			if(Singleton<GameManager>.Instance.UserPlayerData.Cristal < Etc2)
			{
				string goldcomment = Singleton<GameManager>.Instance.GameLocalTextManager.
					GetTextDesc("GoldLack_Comment");
				// Uses the same prompt state as the point case; only the text key and the stored
				// goods type differ.
				InGameSubMessageBox.ShowSubMessageBox(SharedData.SubMessageBoxState.eCashShopInduceState, 
					goldcomment, -1, -1, -1);
				//해당 아이템의 번호
				Singleton<GameManager>.Instance.SelectGoodsItemType = 
					SharedData.INVEN_ITEM_TYPE.golftrix_10coins;
				return;
			}
		}
		//구매 효과 재생
		InGameUIShop.OnItemBuyResult(Etc1, Etc2, selecteddesc);
		//보유중인 UI에 아이템 정보 갱신.
		if(itemtype == SharedData.INVEN_ITEM_TYPE.SkillRechargeItem)
		{
			// Adds the bought count to the skills left on this map, e.g. 2 left plus a pack of 3
			// gives 5. BuySkillCount records that skills were bought, and RefundSkill requires it
			// before crediting anything back.
			MapUseSkillCount += Etc1;
			BuySkillCount = true;
			InVenToryGameUI.SetSkillCount(MapUseSkillCount);
			if(CurMapDesc != null)
			{
				// The analytics screen name joins course, stage and bought count. It is sent only
				// when a map description exists.
				GoogleServiceManager.GetInstance().GoogleAnalyticsScreen(CurMapDesc.CourseNumber + "_" + 
						CurMapDesc.StageNumber + "_SKILLPOINT" + " : " + Etc1);
			}
		}
		else
		{
			//포인트 아이템 이라면
			costtype = SharedData.GAME_COSTTYPE.GAME_POINT;
		}

		// Count and price go on unchanged, with the cost type chosen above.
		InVenToryGameUI.BuyItem(itemtype, Etc1, Etc2, costtype);
		//OK를 누르고 QuickItem에 추가되기 전까지 여기에 Item Type이 갖고있음.
		//다시 이벤트 갱신되지 않기 위하여 NoneType초기화
		InGameMessageBox.BoxUIGroups.ShopStateUI.type = SharedData.INVEN_ITEM_TYPE.NoneItem;
		//상단 정보도 갱신
		InGamePlayUI.RefreshGameFactor();
		//샵이 열렸을경우 UI Stack 팝
		Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(BuyBtnSound);
		// BuyBtnSound is registered with AddSoundSource before it is played by name.
		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(BuyBtnSound.name);
		
		// Keeps the pause UI matched to the shop: hidden when the shop is closed, shown while it
		// stays open.
		if(InGameUIShop.gameObject.activeSelf == false)
			InGamePlayUI.PauseUIShow(false);
		else
			InGamePlayUI.PauseUIShow(true);
	}
	
	/// <summary>
	/// Hides the pause UI first. If the result screen is showing, it calls PauseUIShow again with
	/// true and a second argument of false.
	/// </summary>
	public void OnShopCloseEvent()
	{
		InGamePlayUI.PauseUIShow(false);
		
		if(InGamePlayUI.ResultUIGroups.gameObject.activeSelf == true)
		{
			InGamePlayUI.PauseUIShow(true, false);
		}
	}
	
	/// <summary>
	/// An index of -1 makes SkillRechargeItem the current selection from its first cost entry and
	/// opens the purchase prompt with its default count and price. Any other index goes to
	/// BuyMessageBoxOpen.
	/// </summary>
	public void OnShopOpenEvent(int itemindex)
	{
		//itemindex == -1 이면, Loop Item을 구매하기 위한 샵팝업
		if(itemindex == -1)
		{
			GameItemDesc ItemDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(
				(int)SharedData.INVEN_ITEM_TYPE.SkillRechargeItem);
			// An existing selection object is reused, so its fields are overwritten in place.
			if(InGameUIShop.SelectItemData == null)
				InGameUIShop.SelectItemData = new LobbyShopUI.BuyItemData();
			
			InGameUIShop.SelectItemData.Desc = ItemDesc;
			InGameUIShop.SelectItemData.type = ItemDesc.ItemCostDataList[0].costtype;
			// Cost is a uint in the cost data and is cast to int for the prompt. OnShopMessageSucc
			// later reads the same fields to complete the purchase.
			InGameUIShop.SelectItemData.Cost = ItemDesc.ItemCostDataList[0].cost;
			OnShopSubMessageShow(InGameUIShop.SelectItemData.Desc.BuyDefaultCount, 
				(int)InGameUIShop.SelectItemData.Cost);
		}
		else //해당 이벤트가 발생된 곳에서 구매를 누를 경우.
			BuyMessageBoxOpen(itemindex, null);
	}
	
	/// <summary>
	/// Confirms a purchase from the sub message box. If the message box is open, its OK is pressed;
	/// when that box came from the course state and the shop is closed, the quick slot is reopened.
	/// Otherwise the current shop selection is bought directly with its default count and price.
	/// </summary>
	public void OnShopMessageSucc()
	{
		if(InGameMessageBox.gameObject.activeSelf == true)
		{
			InGameMessageBox.OnOkButton(null);	//구매 메세지 OK.
			//인게임에서 구매 실패해서 이쪽으로 진입
			if(InGameUIShop.gameObject.activeSelf == false &&
				InGameMessageBox.PastMessageBoxState == SharedData.MessageBoxState.eCourseState)
				OnMessageBoxQuickSlot();
		}
		else
			OnShopUIItemBuy(
				InGameUIShop.SelectItemData.Desc.BuyDefaultCount, 
				(int)InGameUIShop.SelectItemData.Cost);
	}
	
	public void OnCashTabOpenEvent()
	{
		// Shows the same point-lack prompt as OnShopUIItemBuy and records PointItem as the goods
		// type, without checking any balance.
		string pointComment = Singleton<GameManager>.Instance.GameLocalTextManager.
					GetTextDesc("PointLack_Comment");
		InGameSubMessageBox.ShowSubMessageBox(SharedData.SubMessageBoxState.eCashShopInduceState, 
			pointComment, -1, -1, -1);
		//해당 아이템의 번호
		Singleton<GameManager>.Instance.SelectGoodsItemType = 
			SharedData.INVEN_ITEM_TYPE.PointItem;
	}
	
	public void OnCashShopMove()
	{
		// Leaves the message box for the in-game shop in this order: cancel the box, set the goods
		// state, activate the shop if hidden, close the menu if open, then rebuild the shop groups
		// and show the pause UI.
		InGameMessageBox.OnCancelButton(null);
		Singleton<GameManager>.Instance.SelectGoodState = SharedData.GoodsState.eGoodsState;
		
		if(InGameUIShop.gameObject.activeSelf == false)
			InGameUIShop.gameObject.SetActive(true);
		
		if(InGameMenuUI.gameObject.activeSelf == true)
			InGameMenuUI.ShowMenu(false);
		
		InGameUIShop.InitShopUIGroup();
		InGamePlayUI.PauseUIShow(true);
	}
	//Shop region----------------------------------------------//
	
	//Gameplayer Controll Function-------------------------------------//
	public void LoadSuccessEffect()
	{
		Vector3 pos = InGamePlayGroups.InGameBall.transform.position;
		// The default spot is 100 units above the ball.
		pos.y += 100;
		
		// If the scene has an "Explosion 15" object with a ParticleEmitter, its emission is
		// stopped. The spot then moves to the hole CheckPlayerNearHolePoint returns, if any.
		// LoadMapEffect receives only x and y.
		if(GameObject.Find("Explosion 15") != null)
		{
			ParticleEmitter em = GameObject.Find("Explosion 15").GetComponent<ParticleEmitter>();
			
			if(em != null)
			{
				GameObject HoleObj = CheckPlayerNearHolePoint();
				em.emit = false;
				
				if(HoleObj != null)
					pos = HoleObj.transform.position;
				
				pos.z = -900;
			}
		}
		
		// Map -1, or a map whose FireCracker name is empty, uses the "Firecracker" effect; any
		// other map uses its own effect name.
		if(Singleton<GameManager>.Instance.SelectMapID == -1 ||
			CurMapDesc.FireCracker.Equals(string.Empty) == true)
			SuccessEffectPrefab = InGameMap.LoadMapEffect("Firecracker", new Vector2(pos.x, pos.y));
		else
			SuccessEffectPrefab = InGameMap.LoadMapEffect(CurMapDesc.FireCracker, new Vector2(pos.x, pos.y));
		
		// The loaded effect is kept inactive.
		if(SuccessEffectPrefab != null)
			SuccessEffectPrefab.SetActive(false);
	}
	
	/// <summary>
	/// Destroys any earlier thunder effect first, so only one exists. If the new one fails to load,
	/// no position is set and no sound plays.
	/// </summary>
	public void LoadThunderPrefab()
	{
		//재 파격시 게의 남아있는 이펙트 제거
		if(ThunderEffect != null)
			Destroy(ThunderEffect);
		
		ThunderEffect = Singleton<GameManager>.Instance.GameEffectManager.
				LoadPrefabEffect("CFX_Thunderbolt");
		
		if(ThunderEffect == null)
			return;
		
		RandomThunderPos(ThunderEffect);
		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay("lightning");
	}
		
	/// <summary>
	/// The previous power-shot effect is only deactivated, not destroyed. The effect named by
	/// ShotEffectName(power) is then loaded, activated and placed at the player.
	/// </summary>
	public void LoadPowerShotEffect(bool power)
	{
		if(PowerShotEffect != null)
			PowerShotEffect.SetActive(false);
		
		string EffectName = InGamePlayGroups.InGameBall.ShotEffectName(power);
		PowerShotEffect = Singleton<GameManager>.Instance.GameEffectManager.LoadPrefabEffect(EffectName);
		
		if(PowerShotEffect == null)
			return;
		
		PowerShotEffect.SetActive(true);
		PowerShotEffect.transform.position = InGamePlayGroups.InGamePlayer.transform.position;
	}
	
	/// <summary>
	/// Runs as a coroutine: input is disabled first, each pan finishes before the next starts, and
	/// GameStartCameraDirectionEnd runs last.
	/// </summary>
	public IEnumerator GameStartCameraDirection()
	{
		UIInputState(SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT);
		
		// These values test whether the map is larger than the camera view at the current zoom.
		// Example: bounds from y -300 to 300 with a view 800 high give a max of -100 and a min of
		// 100. Since -100 <= 100, the camera falls back to size 180 and ScreenSizeCameraSize; the
		// same happens when max.x is not beyond half the view width.
		float ZoomSize = Singleton<GameManager>.Instance.GameCamera.orthographicSize;
		float CalcWidthOut = InGameMap.GameMapBounds.max.x - 
			GameManager.GameCameraScreenWidth(ZoomSize)/2;

		float CalcMaxHeightOut = InGameMap.GameMapBounds.max.y -
			GameManager.GameCameraScreenHeight(ZoomSize)/2;
		
		float CalcMinHeightOut = InGameMap.GameMapBounds.min.y +
			GameManager.GameCameraScreenHeight(ZoomSize)/2;
		
		if(CalcWidthOut <= 0 || (CalcMaxHeightOut <= CalcMinHeightOut))
		{
			Singleton<GameManager>.Instance.GameCamera.orthographicSize = 180;
			if(Controller != null)
				Controller.ScreenSizeCameraSize(InGameMap.GameMapBounds);
		}
		
		InitStartPos();
		
		// Starting on a green or sub-green cell hides the shot button and sets OnGreen.
		if(InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Green) == true ||
			InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_SubGreen) == true)
		{
			InGamePlayUI.ShowShotButton(false);
			OnGreen = true;
		}
		
		//DirectionList가 없을 경우 원래 세팅 코드 수행.
		if(DirectionList.Count == 0)
		{
			// With no direction points, the loading progress is finished here with 101. Otherwise
			// DirectionCameraTarget does it on the first pan.
			yield return StartCoroutine(ProgressCallBack("Loading Complete", 101));
		}
		else
		{
			// Each point pans toward the next one and the last point pans toward the ball. With
			// three points the pans are 0 to 1, 1 to 2 and 2 to the ball.
			for(int iCnt = 0; iCnt < DirectionList.Count; iCnt++)
			{
				if(iCnt == DirectionList.Count -1)
				{
					yield return StartCoroutine(DirectionCameraTarget(
						DirectionList[iCnt].transform, 
						InGamePlayGroups.InGameBall.transform, iCnt));
				}
				else
					yield return StartCoroutine(DirectionCameraTarget(
						DirectionList[iCnt].transform, 
						DirectionList[iCnt+1].transform, iCnt));
			}
		}
		GameStartCameraDirectionEnd();
	}
	
	/// <summary>
	/// Focuses the follow camera on obj, then waits: after finishing the progress, 1 second on the
	/// first pan, otherwise 0.6 seconds. A DirectionCamera then moves from there to targetobj with
	/// follow smoothing 2 and the game paused. The component is added on first use and reused;
	/// GameStartCameraDirectionEnd destroys it and restores smoothing 5.
	/// </summary>
	private IEnumerator DirectionCameraTarget(Transform obj, Transform targetobj, int ListCount = 0)
	{
		Singleton<GameManager>.Instance.Follow.TargetPlayer(obj);
		
		if(ListCount == 0) //처음일때, Progress Global.
		{
			yield return StartCoroutine(ProgressCallBack("Loading Complete", 101));
			yield return new WaitForSeconds(1);
		}
		else
			yield return new WaitForSeconds(0.6f);	

		Singleton<GameManager>.Instance.Follow.DirectMove = false;
		Singleton<GameManager>.Instance.Follow.xSmooth = 2;
		Singleton<GameManager>.Instance.Follow.ySmooth = 2;

		Singleton<GameManager>.Instance.CurGameSate = SharedData.InGameState.PauseState;
		
		DirectionCamera DirectionCam = Singleton<GameManager>.Instance.GameCamera.GetComponent<DirectionCamera>();
		
		if(DirectionCam == null)
			DirectionCam = Singleton<GameManager>.Instance.GameCamera.gameObject.AddComponent<DirectionCamera>();
		
		DirectionCam.InitializeDirectionCamera(Singleton<GameManager>.Instance.Follow,targetobj, false);
		yield return StartCoroutine(DirectionCam.StartDirectionCamera());
	}
	
	/// <summary>
	/// Returns the camera to the ball and starts the turn. It sets the start angle from
	/// MapStartDir, sends the start text and the time-mission flag to the alarm, switches to
	/// PlayState, refreshes jigs lists and direction control, and resets the ball and skill item
	/// groups. It also records the start time and starts the missions.
	/// </summary>
	public void GameStartCameraDirectionEnd()
	{
		Singleton<GameManager>.Instance.Follow.DirectMove = false;
		Singleton<GameManager>.Instance.Follow.xSmooth = 5;
		Singleton<GameManager>.Instance.Follow.ySmooth = 5;
		
		Destroy(Singleton<GameManager>.Instance.GameCamera.GetComponent<DirectionCamera>());
		InitStartPos();
		
		if(InGameMap.MapStartDir == GameMap.StartDir.Map_StartRight)
			OnBallAngleEvent(-315);
		else 
			OnBallAngleEvent(120);
		
		GameMission.MissionData time_mission = InGameMission.FindMissionData(
			GameMissionDesc.eMISSION_TYPE.eTIME_MISSION);
		bool IsTimeMission = time_mission != null;

		// A map without a StartMapComment key uses the "StartComment" text; otherwise the map's
		// text is followed by the "Chance" text.
		if(CurMapDesc == null || CurMapDesc.StartMapComment.Equals(string.Empty) == true)
		{
			UIAlarmDirectionState("[ffffff]" + 
				Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("StartComment"), 
			2.5f, IsTimeMission);
		}
		else
		{
			UIAlarmDirectionState("[ffffff]" + Singleton<GameManager>.Instance.GameLocalTextManager.
				GetTextDesc(CurMapDesc.StartMapComment)
				+ Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Chance"), 
			2.5f, IsTimeMission);
		}
		
		Singleton<GameManager>.Instance.CurGameSate = SharedData.InGameState.PlayState;
		
		//JigsList갯수를 갱신.
		GameObject[] ListObjects = GameObject.FindGameObjectsWithTag("Cell_JigsList");
		foreach(GameObject obj in ListObjects)
			obj.GetComponent<GameJigsListObject>().InitJigsObjectList();//리스트의 갯수 갱신.
		
		//방향Controller Create
		InGamePlayGroups.InDirection.SetActive(true);
		
		//턴시작시 사용했던 아이템의 사용을 초기화 한다.
		//ItemGroup 초기화.
		InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.BALLITEMGROUP, 
			SharedData.INVEN_ITEM_TYPE.IronBall);
		
		//SkillGroup 초기화.
		InVenToryGameUI.ResetBallTypeItem(SharedData.INVEN_GROUP.SKILLITEMGROUP, 
			SharedData.INVEN_ITEM_TYPE.IronBall);
		
		//시간체크
		StartTime = DateTime.Now;
		
		//Mission Game Start.
		InGameMission.GameStart = true;
		bGameStart = true;
		
		// Only in the Windows editor with no map description: a banner is requested and the quick
		// slot opened.
		if(CurMapDesc == null && Application.platform == RuntimePlatform.WindowsEditor)
		{
			GoogleServiceManager.GetInstance().RequestBanner();
			
			OnMessageBoxQuickSlot();
		}
		
		InGamePlayGroups.InGameBall.CurBallState = GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP;	
		
		// Quest checks run only in NormalMode, but completions already in the list are shown in
		// any mode.
		if(Singleton<GameManager>.Instance.CurGameMode == SharedData.GameMode.NormalMode)
		{
			MainQuestCheck();
		}
		
		//메인퀘스트 클리어가 있을경우.
		if(MainQuestCompleteList.Count != 0)
		{
			InGamePlayUI.QuestCompleteUI.QuestDataPush(MainQuestCompleteList);
			InGamePlayUI.QuestCompleteUI.ShowQuestUI(true);
			InGamePlayUI.InGameUIGroups.SubMessageBoxPopupWindow.SetActive(true);
			
			// Cleared after being handed to the quest UI, so the same completions are not shown
			// twice. Input is turned back on just after this only when a time mission exists.
			MainQuestCompleteList.Clear();
		}
		
		//TimeMission
		if(IsTimeMission == true)
			UIInputState(SharedData.eINPUT_UIEVENT.eENABLE_EVENT);

		//Tip이 존재 할경우
		InGamePlayUI.CurTutorialTipList(CurMapDesc);
	}
	
	/// <summary>
	/// Hides the popup window that GameStartCameraDirectionEnd shows together with the quest UI.
	/// </summary>
	public void OnQuestCloseEvent()
	{
		//Message 함수 ON
		InGamePlayUI.InGameUIGroups.SubMessageBoxPopupWindow.SetActive(false);
	}
	//Gameplayer Controll Function-------------------------------------//
	
	//Event Function---------------------------------------------//
	public void DestroyEvent()
	{
		// Each -= builds a new delegate for the same method, and it still removes the earlier
		// subscription because delegates with equal target and method compare equal. Removing one
		// that was never added changes nothing. With no InGamePlayUI nothing is removed, not even
		// the ball's handlers.
		if(InGamePlayUI == null)
			return;
		
		//InGamePlayUI 이벤트 해제
		InGamePlayUI.OnBallDirectionEventHandle -= new InGameUI.OnGameShotEvent(OnBallAngleEvent);
		InGamePlayUI.OnShotImpactEventHandle -= new InGameUI.OnGameShotEvent(OnShotImpactEvent);
		InGamePlayUI.OnMenuOpenEventHandler -= new InGameUI.OnNormalBoolEvent(OnMenuUIOpenEvent);
		InGamePlayUI.OnFallBallEventHandler -= new InGameUI.OnNormalVoidEvent(OnFallBtnEvent);
		InGamePlayUI.OnBlowingEventHandler -= new InGameUI.OnNormalVoidEvent(OnBlowingEvent);
		InGamePlayUI.OnWeatherNpcEventHandler -= new InGameUI.OnNormalVoidEvent(OnWeatherNpcEvent);
		InGamePlayUI.OnWeatherNotApplyEventHandler -= new InGameUI.OnNormalVoidEvent(OnNotApplyWeatherEvent);
		InGamePlayUI.OnGuageBarAngleUpdateEventHandler -= new InGameUI.OnUpdatPointEvent(UpdateGuageBarTracking);
		InGamePlayUI.OnStageFinishEventHandler -= new InGameUI.OnNormalVoidEvent(OnStageFinishEvent);
		InGamePlayUI.ResultUIGroups.OnNextHoleEventHandler -= new ResultUI.OnNormalVoidEvent(OnNextHoleEvent);
		InGamePlayUI.ResultUIGroups.OnMainMenuEventHandler -= new ResultUI.OnNormalVoidEvent(OnMainMenuEvent);
		InGamePlayUI.ResultUIGroups.OnNewNextEventHandler -= new ResultUI.OnNormalVoidEvent(OnNewNextHoleEvent);
		InGamePlayUI.OnBallAngleDragEventHandler -= new InGameUI.OnGameShotEvent(OnBallAngleDragEvent);
		InGamePlayUI.ResultUIGroups.ResultFinishUIEventHandler -= new ResultUI.OnNormalVoidEvent(OnResultUIFinishEvent);
		InGamePlayUI.ResultUIGroups.UnityAdsCheckEventHandler -= new ResultUI.OnNormalVoidEvent(OnUnityAdsCheckEventHandler);
		InGamePlayUI.QuestCompleteUI.OnQuestCloseEventHandler -= new QuestUI.OnNormalVoidEvent(OnQuestCloseEvent);
		InGamePlayUI.OnRecordingEventHandler -= new InGameUI.OnNormalVoidEvent(OnRecEvent);

		//SHOP 이벤트 해제
		InGameUIShop.BuyItemEventHandler -= new LobbyShopUI.OnNormalIntEvent(BuyMessageBoxOpen);
		InGameUIShop.CloseEventHandler -= new LobbyShopUI.OnNormalVoidEvent(OnShopCloseEvent);

		//MessageBox 이벤트 해제
		InGameMessageBox.OnHoleStartEventHandler -= new MessagBoxUI.OnNormalVoidEvent(OnHoleStartEvent);
		InGameMessageBox.OnItemBuyEventHandler -= new MessagBoxUI.OnNormalTwoEvent(OnShopSubMessageShow);
		InGameMessageBox.OnItemBuyResultHandler -= new MessagBoxUI.OnNormalTwoEvent(OnShopUIItemBuy);
		InGameMessageBox.OnCashTabOpenEventHandler -= new MessagBoxUI.OnNormalVoidEvent(OnCashTabOpenEvent);

		//하단 메세지 UI 이벤트 해제.
		InGameSubMessageBox.ShopItemBuySucc -= new SubMessageBoxUI.OnNormalVoidEvent(OnShopMessageSucc);
		InGameSubMessageBox.CashItemTabMove -= new SubMessageBoxUI.OnNormalVoidEvent(OnCashShopMove);

		//In Game Menu UI
		InGameMenuUI.OnMainMenuEventHandle -= new MenuUI.OnNormalEvent(OnMainMenuEvent);
		InGameMenuUI.OnRestartEventHandle -= new MenuUI.OnNormalEvent(OnRestartEvent);
		InGameMenuUI.OnResumeEventHandle -= new MenuUI.OnNormalEvent(OnResumeEvent);

		//인벤토리 UI
		InVenToryGameUI.OnSelectBallEventHandle -= new InvenToryUI.OnInvenSelectEvent(OnSelectBallEvent);
		InVenToryGameUI.OnSelectActiveItemEventHandle -= new InvenToryUI.OnInvenSelectEvent(OnSelectItemEvent);
		InVenToryGameUI.OnMulliganProEventHandle -= new InvenToryUI.OnMulliganMapProEvent(OnMulliganProEvent);
		InVenToryGameUI.OnPlayGroupPosEventHandler -= new InvenToryUI.OnReturnPlayGroupPos(OnHistoryPlayGroupPos);
		InVenToryGameUI.OnItemRewindEventHandler -= new InvenToryUI.OnItemRewindEvent(OnItemRewindEvent);
		InVenToryGameUI.OnShopOpenEventHandler -= new InvenToryUI.OnInvenPenaltyEvent(OnShopOpenEvent);
		InVenToryGameUI.OnUseItemEventHandler -= new InvenToryUI.OnInvenSelectEvent(OnItemSkillUse);

		//Mission
		InGameMission.OnAllMissionClearEventHandler -= new GameMission.OnMissionAllClearEvent(OnAllMissionClearEvent);
		InGameMission.OnUpdateTimeEventHandler -= new GameMission.OnUpdateTimeEvent(OnUpdateTimeEvent);
		InGameMission.OnMissionFailedEventHandler -= new GameMission.OnMissionAllClearEvent(OnMissionFailedEvent);	
		InGameMission.OnInitMissionEventHandler -= new GameMission.OnMissionEvent(OnMissionInitEvent);
		InGameMission.OnUpdateAlphaBetEventHandler -= new GameMission.OnUpdateAlphaEvent(OnAlphabetEvent);
		InGameMission.OnUpdateCalcEventHandler -= new GameMission.OnUpdateCalcEvent(OnCalcEvent);

		//InGameMap
		InGameMap.OnPlusPointResetPosEventHandler -= new GameMap.OnNormalEvent(OnWaterTriggerEvent);
		InGameMap.OnHolePointEventHandler -= new GameMap.OnNormalEvent(OnHolePointEvent);

		//GameBall
		InGamePlayGroups.InGamePlayer.OnShotEventHandle -= new GamePlayer.OnShotEvent(OnPlayerShotEvent);

		//Cur GameBall
		CurBallDetachEvent(InGamePlayGroups.InGameBall);
	}
	
	public void Destroy()
	{
		DestroyEvent();
	}
	
	/// <summary>
	/// Undoes CurBallAttachEvent for this ball. That includes the AndroidManager and
	/// GoogleServiceManager handlers, which those singletons hold until removed. It then stops the
	/// ball and destroys its GameBall component.
	/// </summary>
	public void CurBallDetachEvent(GameBall ball)
	{
		AndroidManager.GetInstance().OnInAppItemEventHandler -= new AndroidManager.OnNormalIntEvent(OnInAppItemBuyEvent);
		AndroidManager.GetInstance().OnNetWorkStateEventHandler -= new AndroidManager.OnNormalBoolEvent(OnNetWorkStateEvent);
		GoogleServiceManager.GetInstance().BannerRequestEvent -= new GoogleServiceManager.NormalVoidEvent(ReLoadSmartBanner);
		
		ball.OnGameBallStopEventHandler 	-= new GameBall.OnNormalEvent(OnGamePlayStopEvent);
		ball.OnAttachEventHandler 			-= new GameBall.OnCollisionAttachEvent(OnAttachBallEvent);
		ball.OnFreezeEventHandler 			-= new GameBall.OnCollisionAttachEvent(OnFreezeWaterEvent);
		ball.OnDetachParentEventHandler 	-= new GameBall.OnNormalEvent(OnDetachEvent);
		
		ball.OnPointItemEventHandler 		-= new GameBall.OnItemTakeEvent(OnPointItemEvent);
		ball.OnGemItemEventHandler 			-= new GameBall.OnItemTakeEvent(OnGemItemEvent);
		ball.OnTimeItemEventHandler 		-= new GameBall.OnItemTakeEvent(OnTimeItemEvent);
		ball.OnCameraResizeEventHandler 	-= new GameBall.OnNormalEvent(OnCameraResizeEvent);
		ball.OnPlayerShowEventHandler 		-= new GameBall.OnBoolTypeEvent(OnPlayerShowEvent);
		ball.OnUIEnableEventHandler 		-= new GameBall.OnBoolTypeEvent(OnUIEnableEvent);
		ball.OnSandEventHandler 			-= new GameBall.OnNormalEvent(OnSandEvent);
		ball.OnSnowEventHandler 			-= new GameBall.OnNormalEvent(OnSnowEvent);
		ball.OnElectEventHandler 			-= new GameBall.OnCollisionAttachEvent(OnElectEvent);	
		ball.OnMapBoundsUpdateEventHandler 	-= new GameBall.OnMapBounsEvent(OnMapBoundsUpdate);
		ball.OnTriggerEndEventHandler 		-= new GameBall.OnNormalEvent(OnTriggerEndEvent);
		ball.OnTriggerStartEventHandler 	-= new GameBall.OnNormalEvent(OnTriggerStartEvent);
		ball.OnStringItemEventHandler 		-= new GameBall.OnItemTakeEvent(OnStringItemEvent);
		ball.OnCalcItemEventHandler 		-= new GameBall.OnItemTakeEvent(OnCalcItemEvent);
		ball.OnMagnetismEventHandler 		-= new GameBall.OnNormalEvent(OnMagnetismEvent);

		ball.BallStopOption(true);
		// This is UnityEngine.Object.Destroy on the component; the class's own parameterless
		// Destroy is a different overload.
		Destroy(ball);
	}

	/// <summary>
	/// Must be paired with one CurBallDetachEvent, because every call adds another copy of each
	/// handler and attaching twice makes each event fire twice. Ends by making the follow camera
	/// target this ball.
	/// </summary>
	public void CurBallAttachEvent(GameBall ball)
	{
		//Android String BilliongEvent
		AndroidManager.GetInstance().OnInAppItemEventHandler += new AndroidManager.OnNormalIntEvent(OnInAppItemBuyEvent);
		AndroidManager.GetInstance().OnNetWorkStateEventHandler += new AndroidManager.OnNormalBoolEvent(OnNetWorkStateEvent);
		GoogleServiceManager.GetInstance().BannerRequestEvent += new GoogleServiceManager.NormalVoidEvent(ReLoadSmartBanner);
		
		ball.OnGameBallStopEventHandler 	+= new GameBall.OnNormalEvent(OnGamePlayStopEvent);
		ball.OnAttachEventHandler 			+= new GameBall.OnCollisionAttachEvent(OnAttachBallEvent);
		ball.OnFreezeEventHandler 			+= new GameBall.OnCollisionAttachEvent(OnFreezeWaterEvent);
		ball.OnDetachParentEventHandler 	+= new GameBall.OnNormalEvent(OnDetachEvent);
		
		ball.OnPointItemEventHandler 		+= new GameBall.OnItemTakeEvent(OnPointItemEvent);
		ball.OnGemItemEventHandler 			+= new GameBall.OnItemTakeEvent(OnGemItemEvent);
		ball.OnTimeItemEventHandler 		+= new GameBall.OnItemTakeEvent(OnTimeItemEvent);
		ball.OnCameraResizeEventHandler 	+= new GameBall.OnNormalEvent(OnCameraResizeEvent);
		ball.OnPlayerShowEventHandler 		+= new GameBall.OnBoolTypeEvent(OnPlayerShowEvent);
		ball.OnUIEnableEventHandler 		+= new GameBall.OnBoolTypeEvent(OnUIEnableEvent);
		ball.OnSandEventHandler 			+= new GameBall.OnNormalEvent(OnSandEvent);
		ball.OnSnowEventHandler 			+= new GameBall.OnNormalEvent(OnSnowEvent);
		ball.OnElectEventHandler 			+= new GameBall.OnCollisionAttachEvent(OnElectEvent);	
		ball.OnMapBoundsUpdateEventHandler 	+= new GameBall.OnMapBounsEvent(OnMapBoundsUpdate);
		ball.OnTriggerEndEventHandler 		+= new GameBall.OnNormalEvent(OnTriggerEndEvent);
		ball.OnTriggerStartEventHandler 	+= new GameBall.OnNormalEvent(OnTriggerStartEvent);
		ball.OnStringItemEventHandler 		+= new GameBall.OnItemTakeEvent(OnStringItemEvent);
		ball.OnCalcItemEventHandler 		+= new GameBall.OnItemTakeEvent(OnCalcItemEvent);
		ball.OnMagnetismEventHandler 		+= new GameBall.OnNormalEvent(OnMagnetismEvent);

		Singleton<GameManager>.Instance.Follow.TargetPlayer(ball.transform);
	}
	
	//뭔가 서버에서 추가인벤토리 아이템 구매 결과.
	public void OnInAppItemBuyEvent(int index)
	{
		// index is an item description id, and unknown ids do nothing. Example: Cristal 100 and
		// BuyDefaultCount 30 give PastCoin 100 and Cristal 130. That value is written to Config
		// under "Cristal" before the display refreshes.
		GameItemDesc ItemDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(index);
		
		if(ItemDesc == null)
			return;
		Singleton<GameManager>.Instance.PastCoin = Singleton<GameManager>.Instance.UserPlayerData.Cristal;
		Singleton<GameManager>.Instance.UserPlayerData.Cristal += ItemDesc.BuyDefaultCount;
		//Local User 데이터 보안 강화.
		Singleton<GameManager>.Instance.Config.SetValue("Cristal", 
			Singleton<GameManager>.Instance.UserPlayerData.Cristal, true);
		OnGameFactorUpdateEvent();
		
		//구매 성공 사운드.
		Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(BuyBtnSound);
		Singleton<GameManager>.Instance.GameSoundManager.EffSoundPlay(BuyBtnSound.name);
	}

	//스킬 포인트 구매후 스킬 포인트를 다시 사용할 경우,
	//인터넷 및 , 기타 상황 문제로 인한 실패시 처리.
	private void RefundSkill(bool result = false)
	{
		// Acts only after skill points were bought on this map and the count is not zero. It
		// credits back the first cost of SkillRechargeItem in Cristal, keeping the old value in
		// PastCoin, and leaves BuySkillCount set. With result true it also shows the network
		// message.
		if(BuySkillCount == true && MapUseSkillCount != 0)
		{
			//스킬 포인트 충전 아이템
			GameItemDesc ItemDesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc(
				(int)SharedData.INVEN_ITEM_TYPE.SkillRechargeItem);
			
			if(ItemDesc != null)
			{
				Singleton<GameManager>.Instance.PastCoin = 
					Singleton<GameManager>.Instance.UserPlayerData.Cristal;
				Singleton<GameManager>.Instance.UserPlayerData.Cristal += 
					((ItemDesc.ItemCostDataList[0].cost * 1));
				//Local User 데이터 보안 강화.
				Singleton<GameManager>.Instance.Config.SetValue("Cristal", 
					Singleton<GameManager>.Instance.UserPlayerData.Cristal, true);
				OnGameFactorUpdateEvent();
			}
			
			if(result == true)
			{
				//보내는 중 에러? SubMessageBox를 통하여 Comment 사용
				string comment = Singleton<GameManager>.Instance.GameLocalTextManager.
						GetTextDesc("Network_Comment");
				InGameSubMessageBox.ShowSubMessageBox(SharedData.SubMessageBoxState.eNetWorkState, 
					comment, -1, -1, -1);
			}
		}
	}
	
	/// <summary>
	/// Hides the banner when there is no play UI, or while loading or results are showing. Shows it
	/// while a message box or the menu is open, and otherwise leaves it as it is. Loading and
	/// results take precedence over an open message box.
	/// </summary>
	public void ReLoadSmartBanner()
	{
		//인게임 진입 전이나 인게임 진입후 UI가 없을 경우.
		if(InGamePlayUI == null)
		{
			GoogleServiceManager.GetInstance().AdmobBannerHide();
			return;
		}
		
		//Loading, Result
		if(InGamePlayUI.InGameUIGroups.LoadingUI.gameObject.activeSelf == true ||
			InGamePlayUI.ResultUIGroups.gameObject.activeSelf == true)
		{
			GoogleServiceManager.GetInstance().AdmobBannerHide();
		}
		//MessageBox or Menu
		else if(InGameMessageBox.gameObject.activeSelf == true ||
			InGameMenuUI.gameObject.activeSelf == true)
		{
			GoogleServiceManager.GetInstance().AdmobBannerShow();
		}
	}
	
	/// <summary>
	/// A false result shows the network message. A true result calls SceneChange(false) only when
	/// IsDownLoadContents is set.
	/// </summary>
	public void OnNetWorkStateEvent(bool result)
	{
		if(result == false)
		{
			string comment = Singleton<GameManager>.Instance.GameLocalTextManager.
						GetTextDesc("Network_Comment");
			InGameSubMessageBox.ShowSubMessageBox(SharedData.SubMessageBoxState.eNetWorkState, 
				comment, -1, -1, -1);
		}
		else if(IsDownLoadContents == true) //다시 컨텐츠 다운로드 씬을 호출
		{
			SceneChange(false);
		}
	}
	
	public void OnUnityAdsCheckEventHandler()
	{
		// Only asks AndroidManager for the network state; no result is read here.
		AndroidManager.GetInstance().IsNetworkState();
	}
	
	public void OnItemRewindEvent(GameItemObject.ItemType type, int value)
	{
		// The value is negated to take back an item: a rewind of 5 is applied as -5.
		InGamePlayGroups.InGameBall.OnItemTakeTriggerEvent(type, -value, true);
	}

	//Map Property부착
	public void SetMapPropertyHistory(SharedData.MapProperty type, GameObject property)
	{
		// Only ice properties are recorded, under the current TotalShotCount. OnMulliganProEvent
		// reads such records back and re-attaches the ice object to the map's water list.
		if(type == SharedData.MapProperty.Map_PropertyICE)
		{
			GameHistory.GameMapPropertyHistroyData PropertyData = new GameHistory.GameMapPropertyHistroyData(
				GameHistory.HistoryDataType.GameMapPropertyType, property, type);
			
			Singleton<GameManager>.Instance.GameHistoryList.AttachHistoryData(
				Singleton<GameManager>.Instance.TotalShotCount, PropertyData, false);
		}
	}
	
	public void OnRecEvent()
	{
		IsEveryPlay = true;
	}
	//Event Function---------------------------------------------//
	
	//MulliganProEvent Function----------------------------------//
	public void OnMulliganProEvent(GameHistory.GameMapPropertyHistroyData mapdata)
	{
		if(mapdata.Property == SharedData.MapProperty.Map_PropertyICE)
		{
			InGameMap.AttachWaterList(mapdata.TargetObject);
		}
	}
	//MulliganProEvent Function----------------------------------//
	
	public void UIInputState(SharedData.eINPUT_UIEVENT type)
	{
		// The input state always goes to both the play UI and the inventory UI, so the two switch
		// together.
		InGamePlayUI.InputEventState(type);
		InVenToryGameUI.InputEventState(type);
	}
}
