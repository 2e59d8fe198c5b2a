/*
 * Sets up and runs one in-game golf hole scene. Start disables UI input, waits for
 * GameManager.InitCoroutine, then runs GameSceneStart. GameSceneStart subscribes this scene's
 * handlers to the UI, shop, message box, mission, inventory and menu events. It then loads the map
 * through InitMapDescData, initializes player, persistent, UI and quest data, and ends with the
 * opening camera direction. Item use reaches the hole quest through OnItemSkillUse, which maps the
 * item to a quest type for OnQuestCheck; that check counts progress in HoleQuestValue and stores
 * tutorial clears in Config.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class GameScene : MonoBehaviour
{
	public InGameUI InGamePlayUI;

	//인벤토리 최부 UI
	public InvenToryUI InVenToryGameUI;

	public MessagBoxUI InGameMessageBox;
	public SubMessageBoxUI InGameSubMessageBox;
	public MenuUI InGameMenuUI;
	public LobbyShopUI InGameUIShop;
	public GameMap InGameMap;
	public GameMission InGameMission;
	public Camera BlowCamera;
	public Camera BackGroundCamera;
	public Camera WeatherCamera;

	/// <summary>
	/// Set in InitMapDescData from the course's CourseGuard value; it is left unchanged when no map
	/// or course description is found.
	/// </summary>
	public bool TrackingValue = false;
	public bool ItemTrackingValue = false;
	public bool DeveloperWeather = false;
	public Font InGameFont;


	public float NextWeatherCheckTime = 10.0f;
	public float WeatherActiveTime = 30.0f;

	/// <summary>
	/// A thunder map starts as rain; any other applied weather starts as itself.
	/// </summary>
	public SharedData.eWeatherType StartWeather;
	/// <summary>
	/// Used as the weather fallback in InitMapDescData when the map has no description.
	/// </summary>
	public SharedData.eWeatherType CurWeather;

	/// <summary>
	/// Stays at its default of 1 unless the map description supplies a MissionID.
	/// </summary>
	public int CurMissionID = 1;

	public float TestAngle;
	public float TestPower;

	public float ShotMulti = 350.0f;
	public float Divided = 470.0f;

	protected float ThunderTimer = 0.0f;
	protected float SpasticityTimer = 0.0f;
	protected float FallActiveTimer = 0.0f;
	protected float BlowActiveTimer = 0.0f;
	protected float FogFadeInOutTimer = 0.0f;
	protected float ActiveFogTimer = 0.0f;
	protected float EnviValueTimer;

	protected GameObject TrackingDummy;

	protected bool BlowActive = false;
	protected bool FallUIActive = true;
	protected bool ThunderActive = false;
	protected bool Spasticity = false;
	protected bool ActiveFog = false;
	protected bool NextStageEvent = false;
	protected bool UseBlowing = false;
	protected bool BuySkillCount = false;
	protected bool UseUmbrella = false;
	protected bool UseLightingRod = false;
	protected bool EnviValue = false;

	protected bool BlowingUIShow = false;
	protected bool IsDownLoadContents = false;
	protected bool DownLoadFailed = false;

	protected GameObject EveryPlayPrefab;

	protected GameObject SuccessEffectPrefab;

	protected bool bGameStart;//FixedUpdate 에서 실행되는것들을 Update에서 체크하게 하기 위한 bool변수

	protected DateTime StartTime;
	protected DateTime EndTime;

	protected int HoleQuestValue = 0;//현재 홀에서 퀘스트에 사용될 값( 연속성 골프칠 경우, 그 말 그대로 연속으로 골프를 친 회수이다. )

	protected bool OnGreen = false;// 그린 체크용
	protected bool NearPinValue = false;

	protected bool IsEveryPlay;

	protected bool Retry;

	protected int FullShotCount = 0;//풀샷카운터
	protected int PastShotCount = 0;//풀샷은 아니지만 지나간 샷 카운터
	protected int MapUseSkillCount = 0;//맵에서 사용한 스킬 카운트
	protected int GemScore = 0;

	public GameController Controller = new GameController();

	public GameMissionDesc.eGAME_MISSION_TYPE MissionGameType;

	/// <summary>
	/// Filled in InitMapDescData with every hole-in cell first, then the map's own direction
	/// objects.
	/// </summary>
	protected List<GameObject> DirectionList = new List<GameObject>();

	protected List<QuestCompleteData> MainQuestCompleteList = new List<QuestCompleteData>();

	#region  외부에서 받아옴
	public List<AudioClip> CommonAudioClipList;
	#endregion

	#region 이펙트
	public GameObject RainEffect;
	protected GameObject RainSound;
	public GameObject SnowEffect;
	#endregion

	#region 효과음
	public AudioClip BuyBtnSound;
	#endregion

	protected GameObject PowerShotEffect;
	protected GameObject MapEffect;
	protected GameObject ThunderEffect;
	protected GameObject FogEffect;
	protected GameObject CameraMoveObj;

	public GameSceneState CurGameSceneState;

	protected float FogDefaultAlpha;

	public List<WeatherData> EvnWeatherList = new List<WeatherData>();

	/// <summary>
	/// Once true, OnQuestCheck ignores every further quest event for the hole.
	/// </summary>
	protected bool HoleQuestSuccess;

	protected GameObject[] HolePoint;
	protected GameObject TargetHolePoint;
	protected GameObject HoleFlag;

	public GamePlayGroup InGamePlayGroups = new GamePlayGroup();

	protected float PointAngle;
	protected float PointPower;
	protected GameObject TrackingSpr;
	protected List<GameObject> PointSprList = new List<GameObject>();
	/// <summary>
	/// Null when the selected map id has no description; map, course and weather setup then fall
	/// back to defaults.
	/// </summary>
	protected GameMapDesc CurMapDesc = null;
	protected GameMapCourseDesc CourseDesc = null;
	/// <summary>
	/// Null means the hole has no active quest: QuestID 0, an unknown id, a lost random roll or an
	/// already cleared tutorial all leave it null.
	/// </summary>
	protected QuestTableDesc QuestTableDesc = null;

	void Start()
	{
		GoogleServiceManager.GetInstance().AdmobBannerHide();

		// Runs before the async load so that shot UI events are wired and input is disabled while
		// loading.
		GameSceneInitialize();

		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			// Editor only: fills the parts colour list when it is empty.
			if (Singleton<GameManager>.Instance.PartsColorList.Count == 0)
				Singleton<GameManager>.Instance.PartsColor();
		}

		Singleton<GameManager>.Instance.CurGolftrixGameState = SharedData.GameState.INGAME_STATE;
		// The integer Random.Range excludes its upper bound, so the tip id is 0 through 27.
		int tipid = UnityEngine.Random.Range(0, 28);
		if (Singleton<GameManager>.Instance.GameLocalTextManager != null)
			Singleton<GameManager>.Instance.LoadingTipComment = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("GameToolTip_" + tipid);

		// The lambda runs after InitCoroutine completes, and ProgressCallBack receives its
		// progress updates.
		StartCoroutine(
			GameManager.InitCoroutine(
			() =>
		{
			// Each Effect-type patch prefab is looked up through the effect manager before the
			// scene start coroutine begins.
			List<PatchDesc> list = Singleton<GameManager>.Instance.GamePatchDescManager.GetPatchTypeList(PatchDesc.PatchType.Effect);
			foreach (PatchDesc temp in list)
				Singleton<GameManager>.Instance.GameEffectManager.FindEffect(temp.PrefabName);

			StartCoroutine(GameSceneStart());
		}, ProgressCallBack)
			);
	}

	IEnumerator GameSceneStart()
	{
		// The game stays paused during loading; later steps switch it back on.
		Singleton<GameManager>.Instance.CurGameSate = SharedData.InGameState.PauseState;
		Singleton<GameManager>.Instance.CameraSet();

		InGamePlayUI.OnAlarmMessageFinishHandler += new InGameUI.OnNormalEvent(UIAlarmMessageFinished);
		InGamePlayUI.OnMenuOpenEventHandler += new InGameUI.OnNormalBoolEvent(OnMenuUIOpenEvent);
		InGameMenuUI.OnMenuUIShowEventHandler += new MenuUI.OnNormalBoolEvent(OnMenuUIShow);

		InGamePlayUI.OnWeatherNpcEventHandler += new InGameUI.OnNormalVoidEvent(OnWeatherNpcEvent);
		InGamePlayUI.OnWeatherNotApplyEventHandler += new InGameUI.OnNormalVoidEvent(OnNotApplyWeatherEvent);
		InGamePlayUI.OnGuageBarAngleUpdateEventHandler += new InGameUI.OnUpdatPointEvent(UpdateGuageBarTracking);

		InGamePlayUI.OnStageFinishEventHandler += new InGameUI.OnNormalVoidEvent(OnStageFinishEvent);
		InGamePlayUI.ResultUIGroups.OnNextHoleEventHandler += new ResultUI.OnNormalVoidEvent(OnNextHoleEvent);
		InGamePlayUI.ResultUIGroups.OnMainMenuEventHandler += new ResultUI.OnNormalVoidEvent(OnMainMenuEvent);
		InGamePlayUI.ResultUIGroups.OnNewNextEventHandler += new ResultUI.OnNormalVoidEvent(OnNewNextHoleEvent);
		InGamePlayUI.ResultUIGroups.ResultFinishUIEventHandler += new ResultUI.OnNormalVoidEvent(OnResultUIFinishEvent);
		InGamePlayUI.ResultUIGroups.UnityAdsCheckEventHandler += new ResultUI.OnNormalVoidEvent(OnUnityAdsCheckEventHandler);
		InGamePlayUI.QuestCompleteUI.OnQuestCloseEventHandler += new QuestUI.OnNormalVoidEvent(OnQuestCloseEvent);
		InGamePlayUI.OnRecordingEventHandler += new InGameUI.OnNormalVoidEvent(OnRecEvent);

		InGameUIShop.BuyItemEventHandler += new LobbyShopUI.OnNormalIntEvent(BuyMessageBoxOpen);
		InGameUIShop.CloseEventHandler += new LobbyShopUI.OnNormalVoidEvent(OnShopCloseEvent);
		InGameUIShop.UpdateGameFactorEventHandler += new LobbyShopUI.OnNormalVoidEvent(OnGameFactorUpdateEvent);

		InGameMessageBox.OnHoleStartEventHandler += new MessagBoxUI.OnNormalVoidEvent(OnHoleStartEvent);
		InGameMessageBox.OnItemBuyEventHandler += new MessagBoxUI.OnNormalTwoEvent(OnShopSubMessageShow);
		InGameMessageBox.OnItemBuyResultHandler += new MessagBoxUI.OnNormalTwoEvent(OnShopUIItemBuy);
		InGameMessageBox.OnCashTabOpenEventHandler += new MessagBoxUI.OnNormalVoidEvent(OnCashTabOpenEvent);
		InGameMessageBox.OnMessageBoxShow += new MessagBoxUI.OnNoramlBoolEvent(MessageBoxShow);

		InGameSubMessageBox.ShopItemBuySucc += new SubMessageBoxUI.OnNormalVoidEvent(OnShopMessageSucc);
		InGameSubMessageBox.CashItemTabMove += new SubMessageBoxUI.OnNormalVoidEvent(OnCashShopMove);
		InGameSubMessageBox.OnSubMessageBoxShow += new SubMessageBoxUI.OnNoramlBoolEvent(SubMessageBoxShow);
		InGameSubMessageBox.OnDownloadFailEvent += new SubMessageBoxUI.OnNormalVoidEvent(OnDownLoadFailed);

		InGameMessageBox.OnQuickStateCancel += OnQuickStateCancel;

		// The mission component is added here, before InitMapDescData calls InitializeMission on
		// it, so this must stay ahead of the map load.
		InGameMission = gameObject.AddComponent<GameMission>();
		InGameMission.OnAllMissionClearEventHandler += new GameMission.OnMissionAllClearEvent(OnAllMissionClearEvent);
		InGameMission.OnUpdateTimeEventHandler += new GameMission.OnUpdateTimeEvent(OnUpdateTimeEvent);
		InGameMission.OnMissionFailedEventHandler += new GameMission.OnMissionAllClearEvent(OnMissionFailedEvent);
		InGameMission.OnInitMissionEventHandler += new GameMission.OnMissionEvent(OnMissionInitEvent);
		InGameMission.OnUpdateAlphaBetEventHandler += new GameMission.OnUpdateAlphaEvent(OnAlphabetEvent);
		InGameMission.OnUpdateCalcEventHandler += new GameMission.OnUpdateCalcEvent(OnCalcEvent);
		foreach (AudioClip sound in CommonAudioClipList)
			Singleton<GameManager>.Instance.GameSoundManager.AddSoundSource(sound);

		// Waits for the map load to finish, including any prefab download.
		yield return StartCoroutine(InitMapDescData(Singleton<GameManager>.Instance.SelectMapID));

		// With no map assigned or loaded, setup stops here and none of the player, map, inventory
		// or menu handlers below get attached.
		if (InGameMap == null)
			yield break;

		InitPlayerGroupsData();
		InitPersistentData();
		InitUIData();
		InitHoleQuestData();

		// Player and map events are subscribed only after the Init calls above have run.
		InGamePlayGroups.InGamePlayer.OnShotEventHandle += new GamePlayer.OnShotEvent(OnPlayerShotEvent);
		InGameMap.OnPlusPointResetPosEventHandler += new GameMap.OnNormalEvent(OnWaterTriggerEvent);
		InGameMap.OnHolePointEventHandler += new GameMap.OnNormalEvent(OnHolePointEvent);


		InVenToryGameUI.OnSelectBallEventHandle += new InvenToryUI.OnInvenSelectEvent(OnSelectBallEvent);
		InVenToryGameUI.OnSelectActiveItemEventHandle += new InvenToryUI.OnInvenSelectEvent(OnSelectItemEvent);
		InVenToryGameUI.OnMulliganProEventHandle += new InvenToryUI.OnMulliganMapProEvent(OnMulliganProEvent);
		InVenToryGameUI.OnPenaltyEventHandle += new InvenToryUI.OnInvenPenaltyEvent(OnPenaltyEvent);
		InVenToryGameUI.OnPlayGroupPosEventHandler += new InvenToryUI.OnReturnPlayGroupPos(OnHistoryPlayGroupPos);
		InVenToryGameUI.OnItemRewindEventHandler += new InvenToryUI.OnItemRewindEvent(OnItemRewindEvent);
		InVenToryGameUI.OnShopOpenEventHandler += new InvenToryUI.OnInvenPenaltyEvent(OnShopOpenEvent);
		InVenToryGameUI.OnUseItemEventHandler += OnItemSkillUse;

		InGameMenuUI.OnMainMenuEventHandle += new MenuUI.OnNormalEvent(OnMainMenuEvent);
		InGameMenuUI.OnRestartEventHandle += new MenuUI.OnNormalEvent(OnRestartEvent);
		InGameMenuUI.OnResumeEventHandle += new MenuUI.OnNormalEvent(OnResumeEvent);

		InGamePlayGroups.InDirection.SetActive(false);
		CurBallAttachEvent(InGamePlayGroups.InGameBall);

		LoadSuccessEffect();
		// Reports loading as finished just before the opening camera direction starts.
		ProgressCallBack("100", 101.0f);

		yield return StartCoroutine(GameStartCameraDirection());
	}

	public void GameSceneInitialize()
	{
		// The UI is initialized before its shot events are subscribed.
		InGamePlayUI.InitializeUI();

		InGamePlayUI.OnBallDirectionEventHandle += new InGameUI.OnGameShotEvent(OnBallAngleEvent);
		InGamePlayUI.OnBallAngleDragEventHandler += new InGameUI.OnGameShotEvent(OnBallAngleDragEvent);
		InGamePlayUI.OnShotImpactEventHandle += new InGameUI.OnGameShotEvent(OnShotImpactEvent);
		InGamePlayUI.OnFallBallEventHandler += new InGameUI.OnNormalVoidEvent(OnFallBtnEvent);
		InGamePlayUI.OnBlowingEventHandler += new InGameUI.OnNormalVoidEvent(OnBlowingEvent);

		// Input stays disabled until a later step enables it.
		UIInputState(SharedData.eINPUT_UIEVENT.eDONT_ENABLE_EVENT);
	}

	public IEnumerator InitMapDescData(int mapid)
	{
		CurMapDesc = Singleton<GameManager>.Instance.GameMapDescManager.GetMapDesc(mapid);

		// The assignment inside the argument also updates CurMissionID, so the field holds the
		// mission that was actually initialized.
		InGameMission.InitializeMission(CurMissionID = (CurMapDesc == null ? CurMissionID : CurMapDesc.MissionID));

		GameMission.MissionData StringDesc = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eSTRING_MISSION);
		if (StringDesc != null)
		{
			string Value = string.Empty;
			// Joins each mission value's Factordata in list order into one string for the board.
			foreach (GameMission.ValueData missionname in StringDesc.ValueDataList)
				Value += missionname.Factordata;

			InGamePlayUI.BoardMissionString(Value);
		}

		GameMission.MissionData CalcDesc = InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eCALC_MISSION);
		if (CalcDesc != null)
		{
			// For a calc mission, a number list of 10 is prepared, then OnCalcEvent(null) seeds
			// the display before any calc event fires.
			Singleton<GameManager>.Instance.NumberList(10);
			OnCalcEvent(null);
		}

		// A SelectMapID of -1 skips loading the map prefab, so InGameMap must already be assigned
		// in the scene for InitializeMap below.
		if (Singleton<GameManager>.Instance.SelectMapID != -1)
			yield return StartCoroutine(LoadMapPrefab(Singleton<GameManager>.Instance.SelectMapID));

		// After a failed download the map is not initialized; OnDownLoadFailed handles the scene
		// change.
		if (DownLoadFailed)
			yield break;

		// Receives CurMapDesc even when it is null.
		InGameMap.InitializeMap(CurMapDesc);

		if (CurMapDesc != null)
		{
			CourseDesc = Singleton<GameManager>.Instance.GameCourseManager.GetCourseDesc(CurMapDesc == null ? 1 : CurMapDesc.CourseNumber);
			if (CourseDesc != null)
			{
				// The comparison is case-sensitive: only "True" turns tracking on, and any other
				// text turns it off.
				if (CourseDesc.CourseGuard.Equals("True"))
					TrackingValue = true;
				else
					TrackingValue = false;
			}
		}

		// Weather applies to non-block maps, and to maps whose description says weather does not
		// apply. A block map with rain in its description skips this block, leaving
		// GameManager.CurWeather unchanged.
		if (InGameMap.MapType != GameMap.eMapTyp.Map_BlockType || (CurMapDesc != null && CurMapDesc.WeatherType == SharedData.eWeatherType.eWeatherNotApply))
		{
			Singleton<GameManager>.Instance.CurWeather = WeatherOption(CurMapDesc == null ? CurWeather : CurMapDesc.WeatherType);

			if (Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherThunder)
				StartWeather = SharedData.eWeatherType.eWeatherRain;
			else
				StartWeather = Singleton<GameManager>.Instance.CurWeather;

			// Rain, snow and thunder show the weather plane; other weather shows nothing here.
			if (Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherRain
				|| Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherSnow
				|| Singleton<GameManager>.Instance.CurWeather == SharedData.eWeatherType.eWeatherThunder)
			{
				InGamePlayUI.WeatherPlaneActive(true);
				InGamePlayUI.WeatherPlaneAlphaShow();
			}
		}

		if (CurMapDesc != null)
		{
			// Loads the background from Resources under Prefab/BackGround/ plus BgPrefab; a
			// missing prefab is skipped without error.
			GameObject bgvalue = Resources.Load("Prefab/BackGround/" + CurMapDesc.BgPrefab) as GameObject;
			if (bgvalue != null)
			{
				GameObject prefab = Instantiate(bgvalue);
				// Parenting to the background camera makes the background follow that camera.
				prefab.transform.parent = BackGroundCamera.transform;
			}
		}

		CameraMoveObj = GameObject.FindGameObjectWithTag("CameraMove");
		if (CameraMoveObj != null)
		{
			// Places the CameraMove object at height 0, 50 units ahead of the background camera on
			// z, then parents it to that camera.
			Vector3 Pos = new Vector3(BackGroundCamera.transform.position.x, 0.0f, BackGroundCamera.transform.position.z + 50.0f);
			CameraMoveObj.transform.position = Pos;
			CameraMoveObj.transform.parent = BackGroundCamera.transform;
		}

		// FindGameObjectsWithTag returns an empty array when nothing is tagged, so the loop below
		// then adds nothing.
		HolePoint = GameObject.FindGameObjectsWithTag("Cell_HolIn");
		HoleFlag = GameObject.FindGameObjectWithTag("Obj_Flag");

		foreach (GameObject obj in HolePoint)
			DirectionList.Add(obj);
		if (InGameMap.MapDirectionList != null)
			foreach (GameObject temp in InGameMap.MapDirectionList)
				DirectionList.Add(temp);

		// The counter rises once per map init, so an interstitial is requested on the 3rd, 6th,
		// 9th and later multiples.
		Singleton<GameManager>.Instance.AdsPlayCount++;
		if (Singleton<GameManager>.Instance.AdsPlayCount % 3 == 0)
		{
			GoogleServiceManager.GetInstance().RequestInterstitial();
		}
	}

	public void OnDownLoadFailed()
	{
		// A failed content download leaves the scene through SceneChange(true).
		SceneChange(true);
	}

	public void OnApplicationPause(bool boolean)
	{
		// Only the pause transition is handled, and only after bGameStart is set.
		if (boolean)
		{
			if (!bGameStart)
				return;

			// A pause caused by a purchase send clears that flag, restores normal time scale and
			// opens no pause menu.
			if (AndroidManager.GetInstance().BuySend)
			{
				AndroidManager.GetInstance().BuySend = false;
				Time.timeScale = 1.0f;
				return;
			}
			else
				if (InGamePlayUI == null)
					return;

			// Open message boxes are hidden and their show handlers told false, so the scene's
			// message-box state matches what is on screen.
			if (InGameSubMessageBox.gameObject.activeSelf)
			{
				InGameSubMessageBox.gameObject.SetActive(false);
				SubMessageBoxShow(false);
			}
			if (InGameMessageBox.gameObject.activeSelf)
			{
				InGameMessageBox.gameObject.SetActive(false);
				MessageBoxShow(false);
			}
			// The pause menu opens unless the result screen is showing.
			if (!InGamePlayUI.ResultUIGroups.gameObject.activeSelf)
			{
				OnPauseMenuUIOpenEvent(true, false);
			}
			GC.Collect();
		}
	}

	public void OnApplicationFocus(bool boolean)
	{
	}

	public void InitHoleQuestData()
	{
		// Without a map description the hole has no quest.
		if (CurMapDesc == null)
			return;

		QuestTableDesc = (CurMapDesc.QuestID == 0 ? null : Singleton<GameManager>.Instance.GameQuestManager.GetQuestDesc(CurMapDesc.QuestID));
		if (QuestTableDesc == null)
			return;

		//퀘스트 무작위 인가
		if (QuestTableDesc.StartQuestType == SharedData.STARTQUEST_TYPE.RANDOM_QUEST)
		{
			// The roll is 0 to 99, and the quest is kept when it is at most RandomValue. A
			// RandomValue of 30 keeps it on rolls 0 to 30, 31 of 100.
			int randvalue = UnityEngine.Random.Range(0, 100);
			if (randvalue > QuestTableDesc.RandomValue)//무작위에 당첨이 안되면 퀘스트는 널로 반환
				QuestTableDesc = null;
		}

		if (QuestTableDesc == null)
			return;

		if (QuestTableDesc.StartQuestType == SharedData.STARTQUEST_TYPE.TURTORIAL_QUEST)
		{
			// The key is built from course, hole (StageNumber) and map id; course 1, stage 2, map
			// 5 gives "[COURSE_1_HOLE_2_MAPID_5_QUEST_CLEAR]". A nonzero value means the tutorial
			// was already cleared, so it is not offered again.
			int questTutorialClear = Singleton<GameManager>.Instance.Config.GetValueInt("[COURSE_" + CurMapDesc.CourseNumber + "_HOLE_" + CurMapDesc.StageNumber + "_MAPID_" + CurMapDesc.MapID + "_QUEST_CLEAR]");
			if (questTutorialClear != 0)
				QuestTableDesc = null;
		}

		if (QuestTableDesc == null)
			return;

		InGamePlayUI.QuestUIShow(true);

		if (QuestTableDesc != null)
			InGamePlayUI.InitQuestData(QuestTableDesc);
	}

	/// <summary>
	/// 아이템 타입으로 퀘스트 타입으로 반환
	/// </summary>
	private SharedData.QUEST_TYPE GetItemQuestTypeFromItemType(SharedData.INVEN_ITEM_TYPE type)
	{
		// Without an active quest every item maps to no quest. Otherwise the switch picks the
		// per-item use quest type, and unlisted items stay at no quest.
		if (QuestTableDesc == null)
			return SharedData.QUEST_TYPE.QUEST_TYPE_NOQUEST;

		SharedData.QUEST_TYPE ret = SharedData.QUEST_TYPE.QUEST_TYPE_NOQUEST;
		switch (type)
		{
			case SharedData.INVEN_ITEM_TYPE.MulliganItem:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_MULLIGANITEM_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.ClockItem:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_CLOCKITEM_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.BlowingItem:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_BLOWINGITEM_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.TrackingItem:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_TRACKINGITEM_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.PowerBall:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_POWERBALL_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.GravityBall:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_GRAVITYBALL_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.GlueBall:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_GLUEBALL_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.UmbrellaItem:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_UMBRELLAITEM_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.BrushItem:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_BRUSHITEM_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.LightningRodItem:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_LIGHTNINGRODITEM_USE;
				break;
			case SharedData.INVEN_ITEM_TYPE.WeatherItem:
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_WEATHERITEM_USE;
				break;
			default:
				break;


		}

		// The item description is looked up with the enum value as its id; with no description the
		// per-item type is returned.
		GameItemDesc desc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)type);
		if (desc == null)
			return ret;

		// For count quests the item's inventory group overrides the per-item type. Under an
		// ITEM_COUNT quest, a skill-group item becomes SKILL_COUNT and so fails the type match in
		// OnQuestCheck.
		if (QuestTableDesc.QuestType == SharedData.QUEST_TYPE.QUEST_TYPE_SKILL_COUNT || QuestTableDesc.QuestType == SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_COUNT)
		{
			if (desc.InvenGroupType == SharedData.INVEN_GROUP.ITEMGROUP)
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_COUNT;
			if (desc.InvenGroupType == SharedData.INVEN_GROUP.SKILLITEMGROUP)
				ret = SharedData.QUEST_TYPE.QUEST_TYPE_SKILL_COUNT;
		}

		return ret;
	}

	private void OnItemSkillUse(SharedData.INVEN_ITEM_TYPE type)
	{
		// Each inventory item use first reports an achievement, then feeds the hole quest check.
		GoogleSkillAchievement(type);
		OnQuestCheck(GetItemQuestTypeFromItemType(type), type);
	}

	public void GoogleSkillAchievement(SharedData.INVEN_ITEM_TYPE type)
	{
		// Achievements are reported only on Android.
		if (Application.platform != RuntimePlatform.Android)
			return;

		switch (type)
		{
			case SharedData.INVEN_ITEM_TYPE.TrackingItem:
				{
					GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_TRACKING_ITEM", 100.0f);
					break;
				}
			case SharedData.INVEN_ITEM_TYPE.MulliganItem:
				{
					GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_MULLIGAN_ITEM", 100.0f);
					break;
				}
			// Clock items, and any type not listed, unlock nothing.
			case SharedData.INVEN_ITEM_TYPE.ClockItem:
				{
					break;
				}
			case SharedData.INVEN_ITEM_TYPE.BlowingItem:
				{
					GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_BLOWING_ITEM", 100.0f);
					break;
				}
			case SharedData.INVEN_ITEM_TYPE.WeatherItem:
				{
					GoogleServiceManager.GetInstance().UnLockAchievement("ACHIEVEMENT_ID_WEATHER_ITEM", 100.0f);
					break;
				}
		}
	}

	//퀘스트에 대한 체크를 해줌
	private void OnQuestCheck(SharedData.QUEST_TYPE quest, SharedData.INVEN_ITEM_TYPE type = SharedData.INVEN_ITEM_TYPE.NoneItem)
	{
		// Guards run in order: no quest, quest already succeeded, quest type mismatch, then
		// tutorial already cleared.
		if (QuestTableDesc == null)
			return;

		if (HoleQuestSuccess)
			return;

		if (quest != QuestTableDesc.QuestType)
			return;

		if (QuestTableDesc.StartQuestType == SharedData.STARTQUEST_TYPE.TURTORIAL_QUEST)
		{
			int questTutorialClear = Singleton<GameManager>.Instance.Config.GetValueInt("[COURSE_" + CurMapDesc.CourseNumber + "_HOLE_" + CurMapDesc.StageNumber + "_MAPID_" + CurMapDesc.MapID + "_QUEST_CLEAR]");
			if (questTutorialClear != 0)
				return;
		}

		// With a QuestValue of 0 each matching event only raises the counter and returns, so no
		// tutorial clear is saved.
		if (QuestTableDesc.QuestValue == 0)
		{
			HoleQuestValue++;
			HoleQuestSuccess = false;
			return;
		}

		// Hazard, item-get, magnetism and trigger quests all count through IsEtcQuestCheck.
		switch (QuestTableDesc.QuestType)
		{
			case SharedData.QUEST_TYPE.QUEST_TYPE_WATERHAZARD:
				if (!IsEtcQuestCheck())
					return;
				break;
			case SharedData.QUEST_TYPE.QUEST_TYPE_BUNKER:
				if (!IsEtcQuestCheck())
					return;
				break;
			case SharedData.QUEST_TYPE.QUEST_TYPE_OUTOFBOUND:
				if (!IsEtcQuestCheck())
					return;
				break;
			case SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_GET:
				if (!IsEtcQuestCheck())
					return;
				break;
			case SharedData.QUEST_TYPE.QUEST_TYPE_MAGNETISM:
				if (!IsEtcQuestCheck())
					return;
				break;
			case SharedData.QUEST_TYPE.QUEST_TYPE_TRIGGER:
				if (!IsEtcQuestCheck())
					return;
				break;
			default:
				// Other quest types need the used item's description; an item without one is
				// ignored.
				GameItemDesc desc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc((int)type);
				if (desc == null)
					return;

				// An ITEM_COUNT quest with a non-skill item or a SKILL_COUNT quest with a skill
				// item is counted; any other item is checked as a specific item use.
				if (QuestTableDesc.QuestType == SharedData.QUEST_TYPE.QUEST_TYPE_ITEM_COUNT && desc.InvenGroupType != SharedData.INVEN_GROUP.SKILLITEMGROUP ||
					QuestTableDesc.QuestType == SharedData.QUEST_TYPE.QUEST_TYPE_SKILL_COUNT && desc.InvenGroupType == SharedData.INVEN_GROUP.SKILLITEMGROUP)
				{
					if (!IsEtcQuestCheck())
						return;
				}
				else
				{
					if (!IsUseItemCheck(type))
						return;
				}
				break;
		}

		// A tutorial quest's clear is written to Config only after its check passed, which blocks
		// later checks and its reappearance on the same map.
		if (QuestTableDesc.StartQuestType == SharedData.STARTQUEST_TYPE.TURTORIAL_QUEST)
			Singleton<GameManager>.Instance.Config.SetValue("[COURSE_" + CurMapDesc.CourseNumber + "_HOLE_" + CurMapDesc.StageNumber + "_MAPID_" + CurMapDesc.MapID + "_QUEST_CLEAR]", 1, true);
	}

	private bool IsEtcQuestCheck()
	{
		// The counter rises even when the check then fails. A value of 2 becomes 3, and 3 is what
		// CheckInGameUseQuest receives.
		HoleQuestValue++;
		if (!CheckInGameUseQuest(HoleQuestValue))
			return false;
		else
		{
			return true;
		}
	}
}
