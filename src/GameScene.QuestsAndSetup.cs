/*
 * Tracks hole-quest progress for item use and lobby quest chains, grants quest rewards, rotates
 * the in-hole weather, and sets up the player, ball, map, UI and shop prompts for a hole. Item-use
 * quests count into HoleQuestValue and report through CheckInGameUseQuest; lobby quests compare
 * persistent Config counters and rewrite GameManager.QuestList slots. Both quest paths pay out
 * through GetQuestRewardItem. Weather runs as a queue in EvnWeatherList, where index 0 is the
 * current weather and index 1 the upcoming one. Setup expects the ball and player to exist before
 * InitStartPos, and the map before InitPersistentData.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameScene : MonoBehaviour
{
	/// <summary>
	/// Returns true only when this use completes the hole quest and grants its reward. NoneItem, or
	/// a type with no item desc, returns false and leaves the count unchanged.
	/// </summary>
	private bool IsUseItemCheck(SharedData.INVEN_ITEM_TYPE type)
	{
		if (type != SharedData.INVEN_ITEM_TYPE.NoneItem) {
			GameItemDesc desc = GameManager.Instance.GameItemDescManager.GetItemDesc((int)type);
			if (desc != null) {
				switch (type) {
				case SharedData.INVEN_ITEM_TYPE.MulliganItem:
					// The count rises only when the hole quest's type matches the used item.
					// Example: with a MULLIGANITEM_USE quest, 2 becomes 3; under any other quest
					// type it stays 2.
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_MULLIGANITEM_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.ClockItem:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_CLOCKITEM_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.BlowingItem:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_BLOWINGITEM_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.TrackingItem:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_TRACKINGITEM_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.PowerBall:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_POWERBALL_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.GravityBall:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_GRAVITYBALL_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.GlueBall:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_GLUEBALL_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.UmbrellaItem:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_UMBRELLAITEM_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.BrushItem:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_BRUSHITEM_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.LightningRodItem:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_LIGHTNINGRODITEM_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				case SharedData.INVEN_ITEM_TYPE.WeatherItem:
					HoleQuestValue = (QuestTableDesc.QuestType != SharedData.QUEST_TYPE.QUEST_TYPE_WEATHERITEM_USE) ? HoleQuestValue : (HoleQuestValue + 1);
					break;
				}
				// Runs for every type that has a desc, even one that matched no case, so the
				// progress text is refreshed even when the count did not change.
				if (CheckInGameUseQuest(HoleQuestValue) == false) {
					return false;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows "progress/target" in the quest comment until the target is reached. After that it
	/// grants the reward once. HoleQuestSuccess blocks any further rewards for this hole.
	/// </summary>
	private bool CheckInGameUseQuest(int usevalue)
	{
		if (QuestTableDesc == null) {
			return false;
		}
		if (HoleQuestSuccess == true) {
			return false;
		}
		// While the target is unmet, only the progress text is updated and the reward path below
		// is skipped.
		if (ZeroValueCheck(usevalue) == false) {
			string comment = GameManager.Instance.GameLocalTextManager.GetTextDesc(QuestTableDesc.Description);
			// Example: usevalue 1 and QuestValue 3 append "1/3" after the localized description.
			comment = "[000000]" + comment + usevalue + "/" + QuestTableDesc.QuestValue;
			InGamePlayUI.QuestComment(comment);
			return false;
		}
		// The clear state and the reward come first, then the inventory UI and game factors are
		// refreshed, so the UI shows the reward just granted.
		InGamePlayUI.QuestClearState(QuestTableDesc);
		GetQuestRewardItem(QuestTableDesc);
		InVenToryGameUI.UpdateInVenData(true);
		OnGameFactorUpdateEvent();
		GameManager.Instance.GameSoundManager.EffSoundPlay("success");
		// Set last, so any later call for this hole stops at the HoleQuestSuccess check.
		HoleQuestSuccess = true;
		return true;
	}

	/// <summary>
	/// Decides whether usevalue meets the quest target. With a target of 0 it is met when usevalue
	/// is 0 or less; otherwise it is met once usevalue reaches the target. Example: target 3 gives
	/// false for 2 and true for 3; target 0 gives true for 0 and false for 1.
	/// </summary>
	private bool ZeroValueCheck(int usevalue)
	{
		if (QuestTableDesc == null) {
			return false;
		}
		if (QuestTableDesc.QuestValue == 0) {
			if (QuestTableDesc.QuestValue < usevalue) {
				return false;
			}
		} else if (QuestTableDesc.QuestValue > usevalue) {
			return false;
		}
		return true;
	}

	private void MainQuestCheck()
	{
		// num is the slot index. It matches the QuestList index and, plus one, the slot number
		// used in the Config keys.
		int num = 0;
		// A copy: a cleared quest puts its next quest in QuestList[num] while this loop runs.
		foreach (int ID in GameManager.Instance.QuestList.ToArray()) {
            if (MainQuestFromTypeCheck(ID, num))
            {
                QuestTableDesc questDesc = GameManager.Instance.GameQuestManager.GetQuestDesc(ID);
                if (questDesc != null)
                {
                    // The lookup uses the ID of the quest that was just cleared, not the next
                    // quest now in the slot. The Find keeps one entry per quest ID across repeated
                    // calls.
                    QuestCompleteData data = MainQuestCompleteList.Find((QuestCompleteData temp) => temp.CompleteQuestDesc.QuestID == ID);
                    if (data == null)
                    {
                        // Only the first reward entry is used, and an entry is recorded only when
                        // that reward's item desc resolves.
                        GameItemDesc itemDesc = GameManager.Instance.GameItemDescManager.GetItemDesc((int)questDesc.RewardItemList[0].RewardItemType);
                        if (itemDesc != null)
                        {
                            data = new QuestCompleteData();
                            data.CompleteQuestDesc = questDesc;
                            data.RewardItemDesc = itemDesc;
                            MainQuestCompleteList.Add(data);
                        }
                    }
                }
            }
			num++;
		}
	}

	/// <summary>
	/// A quest clears only when its persistent counter equals QuestValue exactly. A counter of 6
	/// does not clear a target of 5, and quest types outside the switch never clear here.
	/// </summary>
	private bool MainQuestFromTypeCheck(int questid, int count)
	{
		QuestTableDesc questDesc = GameManager.Instance.GameQuestManager.GetQuestDesc(questid);
		if (questDesc == null) {
			return false;
		}
		bool clearQuest = false;
		switch (questDesc.QuestType) {
		case SharedData.QUEST_TYPE.QUEST_TYPE_LEVELUP:
		{
			// Counters are read as long and truncated to int before the comparison.
			long num = GameManager.Instance.Config.GetValueLong("[LEVEL_UP_COUNT]");
			if ((int)num == questDesc.QuestValue) {
				clearQuest = true;
			}
			break;
		}
		case SharedData.QUEST_TYPE.QUEST_TYPE_COURSE_CLEAR:
		{
			long num = GameManager.Instance.Config.GetValueLong("[COURSE_CLEAR]");
			if ((int)num == questDesc.QuestValue) {
				clearQuest = true;
			}
			break;
		}
		case SharedData.QUEST_TYPE.QUEST_TYPE_GOLD_GRADE:
		{
			long num = GameManager.Instance.Config.GetValueLong("[GOLD_GRADE_COUNT]");
			if ((int)num == questDesc.QuestValue) {
				clearQuest = true;
			}
			break;
		}
		case SharedData.QUEST_TYPE.QUEST_TYPE_HOLE_CLEAR:
		{
			long num = GameManager.Instance.Config.GetValueLong("[HOLE_CLEAR_COUNT]");
			if ((int)num == questDesc.QuestValue) {
				clearQuest = true;
			}
			break;
		}
		case SharedData.QUEST_TYPE.QUEST_TYPE_RETRY:
		{
			long num = GameManager.Instance.Config.GetValueLong("[RETRY_COUNT]");
			if ((int)num == questDesc.QuestValue) {
				clearQuest = true;
			}
			break;
		}
		}
		// Example: slot count 0 uses the keys "[LOBBY_QUEST_1]" and "[LOBBY_QUEST_1_CLEAR_FLAG]".
		if (clearQuest) {
			if (questDesc.NextQuestID != 0) {
				// With a next quest, the slot flag is reset to "ING" before it is read below, so a
				// chained quest always pays its reward.
				GameManager.Instance.Config.SetValue("[LOBBY_QUEST_" + (count + 1) + "_CLEAR_FLAG]", "ING", false);
				GameManager.Instance.Config.SetValue("[LOBBY_QUEST_" + (count + 1) + "]", questDesc.NextQuestID, true);
				GameManager.Instance.QuestList[count] = questDesc.NextQuestID;
			}
			string valueString = GameManager.Instance.Config.GetValueString("[LOBBY_QUEST_" + (count + 1) + "_CLEAR_FLAG]");
			// Once a chain's last quest has set ALL_CLEAR, later calls return false. The counter
			// can still equal the target, so this stops the reward being paid again.
			if (!valueString.Equals("ALL_CLEAR")) {
				GetQuestRewardItem(questDesc);
			} else {
				return false;
			}
			if (questDesc.NextQuestID == 0) {
				GameManager.Instance.Config.SetValue("[LOBBY_QUEST_" + (count + 1) + "_CLEAR_FLAG]", "ALL_CLEAR", true);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Pays only the first reward entry. Points go to Gold, coins to Cristal and tees through
	/// AddTeeCount; any other type is added to its inventory entry. Each balance is persisted to
	/// Config.
	/// </summary>
	public void GetQuestRewardItem(QuestTableDesc desc)
	{
		if (desc == null) {
			return;
		}
		SharedData.INVEN_ITEM_TYPE rewardItemType = desc.RewardItemList[0].RewardItemType;
		GameItemDesc gameItemDesc = null;
		gameItemDesc = GameManager.Instance.GameItemDescManager.GetItemDesc((int)rewardItemType);
		if (rewardItemType == SharedData.INVEN_ITEM_TYPE.PointItem || rewardItemType == SharedData.INVEN_ITEM_TYPE.TeeItem || rewardItemType == SharedData.INVEN_ITEM_TYPE.golftrix_10coins) {
			if (rewardItemType == SharedData.INVEN_ITEM_TYPE.PointItem) {
				// The balance before the reward is stored in PastPoint, or PastCoin below, before
				// the count is added.
				GameManager.Instance.PastPoint = GameManager.Instance.UserPlayerData.Gold;
				GameManager.Instance.UserPlayerData.Gold += desc.RewardItemList[0].Count;
				GameManager.Instance.Config.SetValue("GameMoney", GameManager.Instance.UserPlayerData.Gold, true);
			} else if (rewardItemType == SharedData.INVEN_ITEM_TYPE.golftrix_10coins) {
				GameManager.Instance.PastCoin = GameManager.Instance.UserPlayerData.Cristal;
				GameManager.Instance.UserPlayerData.Cristal += desc.RewardItemList[0].Count;
				GameManager.Instance.Config.SetValue("Cristal", GameManager.Instance.UserPlayerData.Cristal, true);
			} else if (rewardItemType == SharedData.INVEN_ITEM_TYPE.TeeItem) {
				GameManager.Instance.AddTeeCount(desc.RewardItemList[0].Count);
			}
		} else {
			SharedData.InvenData data;
			// The inventory group comes from the item desc, and the new count is saved in Config
			// under the enum name of the reward type.
			GameManager.Instance.GameInvenManager.FindInventoryData(gameItemDesc.InvenGroupType, rewardItemType, out data);
			data.itemcount += desc.RewardItemList[0].Count;
			GameManager.Instance.Config.SetValue(rewardItemType.ToString(), data.itemcount, true);
		}
	}

	/// <summary>
	/// Appends one randomly chosen weather to the end of EvnWeatherList. Random.Range with int
	/// bounds excludes the maximum, so each draw is 2 to 5, cast to the weather enum.
	/// </summary>
	private void AddNextWeather()
	{
		GameScene.WeatherData newWeather = new GameScene.WeatherData();
		SharedData.eWeatherType weatherResult = SharedData.eWeatherType.eWeatherNone;
		// A rejection loop: continue draws again, the break inside the switch only leaves the
		// switch, and the break at the end accepts the draw.
		for (;;) {
			int weatherNum = UnityEngine.Random.Range(2, 6);
			weatherResult = (SharedData.eWeatherType)weatherNum;
			switch (GameManager.Instance.CurWeather) {
			// When the current weather is rain or snow, both are rejected, so the next weather
			// differs from rain and snow.
			case SharedData.eWeatherType.eWeatherRain:
			case SharedData.eWeatherType.eWeatherSnow:
				if (StartWeather == SharedData.eWeatherType.eWeatherSnow && weatherResult == SharedData.eWeatherType.eWeatherRain) {
					continue;
				}
				if (StartWeather == SharedData.eWeatherType.eWeatherRain && weatherResult == SharedData.eWeatherType.eWeatherSnow) {
					continue;
				}
				if (weatherResult == SharedData.eWeatherType.eWeatherRain || weatherResult == SharedData.eWeatherType.eWeatherSnow) {
					continue;
				}
				break;
			// When the current weather is Normal, Normal is redrawn, and so is the precipitation
			// opposite to StartWeather. Example: snow start rejects rain.
			case SharedData.eWeatherType.eWeatherNormal:
				if (StartWeather == SharedData.eWeatherType.eWeatherSnow && weatherResult == SharedData.eWeatherType.eWeatherRain) {
					continue;
				}
				if (StartWeather == SharedData.eWeatherType.eWeatherRain && weatherResult == SharedData.eWeatherType.eWeatherSnow) {
					continue;
				}
				if (weatherResult == SharedData.eWeatherType.eWeatherNormal) {
					continue;
				}
				break;
			// Any current weather not listed in the switch accepts the first draw.
			case SharedData.eWeatherType.eWeatherThunder:
				if (StartWeather == SharedData.eWeatherType.eWeatherSnow && weatherResult == SharedData.eWeatherType.eWeatherRain) {
					continue;
				}
				if (StartWeather == SharedData.eWeatherType.eWeatherRain && weatherResult == SharedData.eWeatherType.eWeatherSnow) {
					continue;
				}
				if (weatherResult == SharedData.eWeatherType.eWeatherThunder) {
					continue;
				}
				break;
			}
			break;
		}
		newWeather.weather = weatherResult;
		// A new entry starts with no time and its check not yet done, so CheckWeatherTime runs its
		// steps on it once it becomes the head.
		newWeather.checkflag = false;
		newWeather.activeTime = 0f;
		EvnWeatherList.Add(newWeather);
	}

	/// <summary>
	/// Drops the head entry so the upcoming weather moves to index 0. An empty list is left empty.
	/// </summary>
	private void DeleteWeatherZeroData()
	{
		if (EvnWeatherList.Count != 0) {
			EvnWeatherList.Remove(EvnWeatherList[0]);
		} else {
			EvnWeatherList.Clear();
		}
	}

	/// <summary>
	/// Advances the head weather by Time.deltaTime, so time only passes as often as this is called.
	/// None or NotApply weather stops the whole cycle.
	/// </summary>
	private void CheckWeatherTime()
	{
		if (GameManager.Instance.CurWeather == SharedData.eWeatherType.eWeatherNone || GameManager.Instance.CurWeather == SharedData.eWeatherType.eWeatherNotApply) {
			return;
		}
		// The first call only seeds an entry; its time starts on the next call.
		if (EvnWeatherList.Count == 0) {
			AddNextWeather();
		} else {
			EvnWeatherList[0].activeTime += UnityEngine.Time.deltaTime;
			// At the check time, the upcoming weather is appended once, guarded by checkflag. The
			// weather plane then fades in for Normal to bad weather and fades out for bad weather
			// to Normal.
			if (EvnWeatherList[0].activeTime >= NextWeatherCheckTime && EvnWeatherList[0].checkflag == false) {
				AddNextWeather();
				EvnWeatherList[0].checkflag = true;
				if (GameManager.Instance.CurWeather == SharedData.eWeatherType.eWeatherNormal && (EvnWeatherList[1].weather == SharedData.eWeatherType.eWeatherRain || EvnWeatherList[1].weather == SharedData.eWeatherType.eWeatherSnow || EvnWeatherList[1].weather == SharedData.eWeatherType.eWeatherThunder)) {
					InGamePlayUI.WeatherPlaneActive(true);
					InGamePlayUI.WeatherPlaneAlphaShow();
				}
				if ((GameManager.Instance.CurWeather == SharedData.eWeatherType.eWeatherRain || GameManager.Instance.CurWeather == SharedData.eWeatherType.eWeatherSnow || GameManager.Instance.CurWeather == SharedData.eWeatherType.eWeatherThunder) && EvnWeatherList[1].weather == SharedData.eWeatherType.eWeatherNormal) {
					InGamePlayUI.WeatherPlaneAlphaHide();
				}
			}
			// Index 1 exists only after the check step appended it. The check step runs first in
			// the same call, so this relies on NextWeatherCheckTime being no later than
			// WeatherActiveTime.
			if (EvnWeatherList[0].activeTime >= WeatherActiveTime) {
				// Switching to Normal clears both shields and flags. Thunder moves the shield to
				// the player, and rain or snow move it to the ball, both only while EnviValue is
				// set.
				if (EvnWeatherList[1].weather == SharedData.eWeatherType.eWeatherNormal) {
					EnviValue = false;
					ThunderActive = false;
					InGamePlayGroups.InGameBall.DeleteShieldEffect();
					InGamePlayGroups.InGamePlayer.DeleteShieldEffect();
				} else if (EvnWeatherList[1].weather == SharedData.eWeatherType.eWeatherThunder) {
					if (EnviValue) {
						InGamePlayGroups.InGameBall.DeleteShieldEffect();
						InGamePlayGroups.InGamePlayer.AddShieldEffect();
					}
				} else if (EvnWeatherList[1].weather == SharedData.eWeatherType.eWeatherRain || EvnWeatherList[1].weather == SharedData.eWeatherType.eWeatherSnow) {
					if (EnviValue) {
						ThunderActive = false;
						InGamePlayGroups.InGameBall.AddShieldEffect();
						InGamePlayGroups.InGamePlayer.DeleteShieldEffect();
					}
				}
				// After the head is dropped, the old upcoming entry becomes the head with zero
				// time and an unset checkflag, and the cycle repeats.
				GameManager.Instance.CurWeather = WeatherOption(EvnWeatherList[1].weather);
				DeleteWeatherZeroData();
				ResetTracking();
			}
		}
	}

	/// <summary>
	/// The ball is always created. onlyball true skips reusing the player object.
	/// </summary>
	public void InitPlayerGroupsData(bool onlyball = false)
	{
		int UserID = GameManager.Instance.UserPlayerData.PlayerID;
		if (onlyball != true) {
			int Gender = GameManager.Instance.UserPlayerData.Gender;
			LoadGamePlayerPrefab();
		}
		LoadGameBallPrefab(UserID);
	}

	/// <summary>
	/// Needs a scene object named "StartPoint" and an existing ball and player, so it runs after
	/// InitPlayerGroupsData. The ball takes the start position, then the groups are placed and
	/// ray-cast downward onto the map.
	/// </summary>
	public void InitStartPos()
	{
		Vector3 GamePointPos = GameObject.Find("StartPoint").transform.position;
		InGamePlayGroups.InGameBall.transform.position = GamePointPos;
		InGamePlayGroups.InGamePlayer.transform.Rotate(Vector3.zero);
		InGamePlayGroups.GamePlayGroupPos(null, 0f, true);
		InGamePlayGroups.GroupsRayCastPos(Vector3.down, false);
		InGamePlayGroups.InGameBall.SelectBall(0);
		InGamePlayGroups.InGameBall.SceneObject = gameObject;
		InGamePlayGroups.InGameBall.SetBallHistory(GameBall.eMAP_CELL_TYPE.Cell_None, false);
		InGamePlayGroups.InGamePlayer.SetPlayerHistory(0f);
	}

	/// <summary>
	/// Values from 0 to 100 go to the progress bar. Exactly 101 marks completion: after 0.5 s the
	/// loading UI hides. The while runs at most once because of its break.
	/// </summary>
	public IEnumerator ProgressCallBack(string comment, float progress)
	{
		if (progress >= 0f && progress <= 100f) {
			InGamePlayUI.ProgressbarEvent(comment, progress);
		}
		while (progress == 101f) {
			yield return new WaitForSeconds(0.5f);
			InGamePlayUI.LoadingUIShow(false);
			break;
		}
		yield break;
	}

	/// <summary>
	/// Reads InGameMap's type and bounds, so it must run after LoadMapPrefab has set InGameMap.
	/// Both the controller and the play UI receive touches.
	/// </summary>
	public void InitPersistentData()
	{
		GameManager.Instance.SetBgList();
		if (GameManager.Instance.IsWeatherFog()) {
			GameManager.Instance.UpdateFogTexture(1f);
		}
		GameManager.Instance.TouchInterface.AddTouchListener(Controller);
		GameManager.Instance.TouchInterface.AddTouchListener(InGamePlayUI);
		Controller.SetMapType(InGameMap.MapType);
		Controller.ScreenSizeCameraSize(InGameMap.GameMapBounds);
		GameManager.Instance.Follow.FollowingTargetPlayer();
	}

	/// <summary>
	/// A ball resting on green or sub-green hides the shot button and sets OnGreen, so the ball
	/// must already be placed.
	/// </summary>
	public void InitUIData()
	{
		if (InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_Green) || InGamePlayGroups.InGameBall.IsCurMapType(GameBall.eMAP_CELL_TYPE.Cell_SubGreen)) {
			InGamePlayUI.ShowShotButton(false);
			OnGreen = true;
		}
		InGamePlayUI.StrokeValue(GameManager.Instance.CurShotCount, false);
		if (InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION) != null) {
			InGamePlayUI.MissionTypeValue(InGameMission, GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION, GameManager.Instance.CurShotCount, false);
		}
		InVenToryGameUI.InitializeUI(CurMapDesc);
		InVenToryGameUI.UpdateInVenData(false);
		// With no map desc the skill count is 0 and no stage info is shown.
		if (CurMapDesc == null) {
			MapUseSkillCount = 0;
		} else {
			MapUseSkillCount = CurMapDesc.UseSkillCount;
		}
		InVenToryGameUI.SetSkillCount(MapUseSkillCount);
		if (CurMapDesc != null) {
			InGamePlayUI.StageInfo(CurMapDesc.CourseNumber, CurMapDesc.StageNumber);
		}
		// Compares the screen with a 1280x720 layout. Example: 1280x1024 gives per_height 0.703,
		// view_width 1.422, then 0.211 taken off the BlowCamera height. A 1920x1080 screen gives
		// exactly 1 and is left unchanged.
		float per_height = 720f / Screen.height;
		float view_width = 1280f / (Screen.width * per_height);
		if (view_width > 1f) {
			view_width -= 1f;
			view_width *= 0.5f;
			Rect rect = BlowCamera.rect;
			rect.height = BlowCamera.rect.height - view_width;
			BlowCamera.rect = rect;
		}
		BlowCamera.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reuses GameManager's existing player character instead of instantiating one, and activates
	/// it along with GamePlayerObject when that is set.
	/// </summary>
	public void LoadGamePlayerPrefab()
	{
		InGamePlayGroups.InGamePlayer = GameManager.Instance.GamePlayerChar;
		InGamePlayGroups.InGamePlayer.gameObject.SetActive(true);
		if (GameManager.Instance.GamePlayerObject) {
			GameManager.Instance.GamePlayerObject.SetActive(true);
		}
	}

	/// <summary>
	/// Each call instantiates a new ball from Resources and replaces the ball reference in
	/// InGamePlayGroups.
	/// </summary>
	public void LoadGameBallPrefab(int UserID)
	{
		GameObject prefab = Resources.Load("Prefab/GamePlayObject/GameBall") as GameObject;
		GameObject playprefab = UnityEngine.Object.Instantiate(prefab);
		InGamePlayGroups.InGameBall = playprefab.GetComponent<GameBall>();
		InGamePlayGroups.InGameBall.UserID = UserID;
		InGamePlayGroups.InGameBall.BallWindTrigger = GameObject.FindGameObjectWithTag("BallWindTrigger");
	}

    /// <summary>
    /// A prefab already in MapList is instantiated at once. Otherwise a World patch whose
    /// PrefabName plus "_Prefab" equals the map's prefab name is loaded as an asset bundle and
    /// awaited before WorldMapLoad.
    /// </summary>
    public IEnumerator LoadMapPrefab(int mapid)
    {
        GameMapDesc desc = GameManager.Instance.GameMapDescManager.GetMapDesc(mapid);
        GameObject mapdata = null;
        List<PatchDesc> MapPatchList = GameManager.Instance.GamePatchDescManager.GetPatchTypeList(PatchDesc.PatchType.World);

        bool ResourcesLoad = GameManager.Instance.GameMapManager.MapList.TryGetValue(desc.PrefabName, out mapdata);

        if (MapPatchList != null && ResourcesLoad == false)
        {
            PatchDesc Down = MapPatchList.Find((PatchDesc path) => desc.PrefabName.Equals(path.PrefabName + "_Prefab"));
            if (Down != null)
            {
                GameManager.Instance.GameMapManager.LoadAssetBundle(AssetHelper.GetAssetBundleTargetPath("GolfTrix/World/" + Down.PrefabName), Down.Version);
                yield return GameManager.Instance.StartCoroutine(GameManager.WaitForAsyncLoadFinished(new GameMapManager[]
				{
                    GameManager.Instance.GameMapManager
				}, null, null, 0f, 10f, false));
            }
        }
        GameManager.Instance.GameMapManager.WorldMapLoad(desc.PrefabName);

        if (ResourcesLoad)
        {
            GameObject prefab = UnityEngine.Object.Instantiate(mapdata);
            InGameMap = prefab.GetComponent<GameMap>();
        }

        // This wait passes ProgressCallBack, so loading progress and the 101 completion value
        // reach the loading UI.
        yield return GameManager.Instance.StartCoroutine(GameManager.WaitForAsyncLoadFinished(new GameMapManager[]
		{
            GameManager.Instance.GameMapManager
		}, new GameManager.CallBackFunc(ProgressCallBack), desc.PrefabName, 0f, 10f, false));

        // On the bundle path MapList is checked again. If it is still missing, a network-failure
        // box is shown, DownLoadFailed is set and InGameMap is not assigned. Tee cost is checked
        // only on this path.
        if (ResourcesLoad == false)
        {
            GameManager.Instance.GameMapManager.MapList.TryGetValue(desc.PrefabName, out mapdata);
            if (mapdata == null)
            {
                string DownFailString = GameManager.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_NETWORK_FAILCOMMENT");
                InGameSubMessageBox.ShowSubMessageBox(SharedData.SubMessageBoxState.eDownFailedState, DownFailString, -1, -1, -1);
                DownLoadFailed = true;
                yield return null;
            }
            else
            {
                GameObject prefab = UnityEngine.Object.Instantiate(mapdata);
                InGameMap = prefab.GetComponent<GameMap>();
                CheckUseTeeCount(desc.CourseNumber, desc.StageNumber);
            }
        }
    }

	public void OnGameFactorUpdateEvent()
	{
		InGamePlayUI.RefreshGameFactor();
	}

	public void SubMessageBoxShow(bool show)
	{
		InGamePlayUI.InGameUIGroups.SubMessageBoxPopupWindow.SetActive(show);
	}

	public void MessageBoxShow(bool show)
	{
		InGamePlayUI.InGameUIGroups.MessageBoxPopupWindow.SetActive(show);
	}

	/// <summary>
	/// A null data falls back to GAME_POINT, which opens the shop box for itemindex. GOLD asks for
	/// confirmation with the default count and the cost truncated to int. INAPP starts a store
	/// purchase named by the item type.
	/// </summary>
	public void BuyMessageBoxOpen(int itemindex, LobbyShopUI.BuyItemData data)
	{
		SharedData.GAME_COSTTYPE costtype = SharedData.GAME_COSTTYPE.GAME_POINT;
		if (data != null) {
			costtype = data.type;
		}
		switch (costtype) {
		case SharedData.GAME_COSTTYPE.GAME_GOLD:
			OnShopSubMessageShow(data.Desc.BuyDefaultCount, (int)data.Cost);
			break;
		case SharedData.GAME_COSTTYPE.GAME_POINT:
			InGameMessageBox.MessageBoxShow(SharedData.MessageBoxState.eShopState, true, itemindex, -1);
			break;
		case SharedData.GAME_COSTTYPE.GAME_INAPP:
			AndroidManager.GetInstance().InAppBuyItem(data.Desc.ItemType.ToString());
			break;
		}
	}

	/// <summary>
	/// Returns true only when the stage exists, its prefab is not in MapList and Hearts covers
	/// UseTeeCount. Example: 2 hearts against a cost of 3 return false. A true result also sets
	/// IsDownLoadContents.
	/// </summary>
	public bool CheckDownContents(int course, int hole)
	{
		GameMapDesc desc = GameManager.Instance.GameMapDescManager.GetStageDesc(course, hole);
		if (desc == null) {
			return false;
		}
		GameObject mapdata = null;
		bool ResourcesLoad = GameManager.Instance.GameMapManager.MapList.TryGetValue(desc.PrefabName, out mapdata);
		if (ResourcesLoad == true) {
			return false;
		}
		if ((int)GameManager.Instance.UserPlayerData.Hearts < desc.UseTeeCount) {
			return false;
		}
		AndroidManager.GetInstance().IsNetworkState();
		IsDownLoadContents = true;
		return true;
	}

	public void OnHoleStartEvent()
	{
		bool eventok = false;
		// In the Windows editor with no map desc, only the banner and the inventory list are
		// shown.
		if (CurMapDesc == null && Application.platform == RuntimePlatform.WindowsEditor) {
			GoogleServiceManager.GetInstance().RequestBanner();
			InVenToryGameUI.InvenItemList(false);
			return;
		}
		// When the next stage must be downloaded, control passes to the network-state callback
		// instead of changing scene here.
		if (NextStageEvent == true && CheckDownContents(CurMapDesc.CourseNumber, CurMapDesc.StageNumber + 1) == true) {
			AndroidManager.GetInstance().ReturnCallNetWorkState("Connect");
			return;
		}
		// Only normal mode checks tee cost. Other modes change scene directly.
		if (GameManager.Instance.CurGameMode != SharedData.GameMode.NormalMode) {
			SceneChange(false);
		} else {
			if (NextStageEvent == true) {
				eventok = CheckUseTeeCount(CurMapDesc.CourseNumber, CurMapDesc.StageNumber + 1);
			} else {
				eventok = CheckUseTeeCount(CurMapDesc.CourseNumber, CurMapDesc.StageNumber);
			}
			InGameMessageBox.gameObject.SetActive(false);
			InGameMessageBox.MessageBoxShow(SharedData.MessageBoxState.eCourseState, false, -1, -1);
			if (eventok == true) {
				// A retry refunds skills and bumps "[RETRY_COUNT]", the counter
				// MainQuestFromTypeCheck compares for RETRY quests.
				if (Retry) {
					RefundSkill(false);
                    long value = GameManager.Instance.Config.GetValueLong("[RETRY_COUNT]");
                    GameManager.Instance.Config.SetValue("[RETRY_COUNT]", value + 1, true);
					Retry = false;
				}
				SceneChange(false);
			} else {
				string teeLackComment = GameManager.Instance.GameLocalTextManager.GetTextDesc("TeeLack_Comment");
				// Time is set back to normal speed while the tee-shortage prompt and the tee shop
				// selection are shown.
				Time.timeScale = 1.0f;
				InGameSubMessageBox.ShowSubMessageBox(SharedData.SubMessageBoxState.eCashShopInduceState, teeLackComment, -1, -1, -1);
				GameManager.Instance.SelectGoodsItemType =  SharedData.INVEN_ITEM_TYPE.TeeItem;
			}
		}
	}

	/// <summary>
	/// The title shows the next hole, or the current one on a retry. Example: stage 4 gives "Hole
	/// 5", or "Hole 4" when retrying. With no map desc, no title is set and -1 is passed for course
	/// and hole.
	/// </summary>
	public void OnMessageBoxQuickSlot()
	{
		string hole = GameManager.Instance.GameLocalTextManager.GetTextDesc("Hole");
		int holeNum = (!(CurMapDesc == null)) ? CurMapDesc.StageNumber : 1;
		if (!Retry) {
			holeNum++;
		}
		if (CurMapDesc != null) {
			string valueText = hole + " " + holeNum;
			InGameMessageBox.MessageBoxTitle(valueText);
		}
		InGameMessageBox.MessageBoxShow(SharedData.MessageBoxState.eCourseState, true, (!(CurMapDesc != null)) ? (-1) : CurMapDesc.CourseNumber, (!(CurMapDesc != null)) ? (-1) : holeNum);
	}

	public void OnQuickStateCancel()
	{
		Retry = false;
	}

	public void OnShopSubMessageShow(int Etc1, int Etc2)
	{
		// The shop's selected item comes first; otherwise the item type held by the message box's
		// shop state is used.
		GameItemDesc mItemDesc = (!(InGameUIShop.SelectItemData == null)) ? InGameUIShop.SelectItemData.Desc : GameManager.Instance.GameItemDescManager.GetItemDesc((int)InGameMessageBox.BoxUIGroups.ShopStateUI.type);
		string mItemName = string.Empty;
		if (mItemDesc != null) {
			mItemName = GameManager.Instance.GameLocalTextManager.GetTextDesc(mItemDesc.ItemName);
		}
		string buyComment1 = GameManager.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_BUY_COMMENT1");
		string buyComment2 = GameManager.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_BUY_COMMENT2");
		string value;
		// buyComment1 is formatted with two values. English swaps them, so {0} is Etc2 and {1} is
		// Etc1; elsewhere {0} is Etc1. From BuyMessageBoxOpen, Etc1 is the count and Etc2 the
		// cost.
		if (AndroidManager.GetInstance().Country.Equals("en")) {
			value = "\n[ff0000]" + mItemName + buyComment1;
			value = string.Format(value, Etc2, Etc1);
		} else {
			value = "[ff0000]" + mItemName + buyComment1;
			value = string.Format(value, Etc1, Etc2);
		}
		string gameCostCountComment = string.Empty;
		// GAME_POINT is shown as a point cost. GAME_GOLD is shown as a gold cost, and any other
		// type, or an item with no desc, adds no cost wording.
		if (mItemDesc != null && mItemDesc.ItemCostDataList[0].costtype == SharedData.GAME_COSTTYPE.GAME_POINT) {
			gameCostCountComment = GameManager.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_POINT_COST");
		} else if (mItemDesc != null && mItemDesc.ItemCostDataList[0].costtype == SharedData.GAME_COSTTYPE.GAME_GOLD) {
			gameCostCountComment = GameManager.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_GOLD_COST");
		}
		// English puts buyComment2 first and ends with a question mark; other locales append the
		// cost wording and buyComment2 after the item text.
		if (!AndroidManager.GetInstance().Country.Equals("en")) {
			value = value + gameCostCountComment + buyComment2;
		} else {
			value = buyComment2 + value + gameCostCountComment + "[666666]?";
		}
		InGameSubMessageBox.ShowSubMessageBox(SharedData.SubMessageBoxState.eShopBuyState, value, -1, -1, -1);
	}
}
