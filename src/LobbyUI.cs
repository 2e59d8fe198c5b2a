using System;
using System.Collections.Generic;
using UnityEngine;
using SharedData;

/// <summary>
/// The lobby's controller: the loading bar that LobbyScene drives, and the wiring of the lobby
/// screens. InitializeUI subscribes the screens' events, as GameScene does in a hole, and each
/// handler switches GameManager.CurLobbyState and the screen on show.
/// </summary>
public class LobbyUI : MonoBehaviour
{
	[Serializable]
	public class LobbyUIGroup
	{
		public GameObject LoadingBg;
		public GameObject LoadingUI;
		public UIProgressBar LoadingProgress;
		public UILabel LoadingLabel;
		public UILabel LoadingTooltip;
	}

	public LobbyUIGroup LobbyUIGroups;

	public LobbySceneUI SceneUI;
	public LobbySceneStateUI StateUI;
	public LobbyCharInfoUI CharInfoUI;
	public LobbyCourseUI CourseUI;
	public LobbyShopUI ShopUI;
	public LobbyInvenUI InvenUI;
	public MessagBoxUI MessageBox;
	public SubMessageBoxUI SubMessageBox;
	public GoogleUI GoogleUI;

	AndroidManager Android;
	GoogleServiceManager Google;

	void Awake()
	{
		// The scene holds every screen hidden until InitializeUI: their Awake and Start read the
		// tables that LobbyScene loads first.
		foreach (MonoBehaviour screen in new MonoBehaviour[] { StateUI, CharInfoUI, CourseUI, ShopUI, InvenUI, MessageBox, SubMessageBox, GoogleUI, SceneUI })
		{
			screen.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		if (Android != null)
			Android.OnNetWorkStateEventHandler -= OnNetWorkState;
		if (Google != null)
			Google.MainBannerRequestEvent -= MainBannerShow;
	}

	#region Loading
	public void LoadingUIShow(bool show = true)
	{
		LobbyUIGroups.LoadingBg.SetActive(show);
		LobbyUIGroups.LoadingUI.SetActive(show);

		if (show)
		{
			UIHelper.SetLabelText(LobbyUIGroups.LoadingTooltip, GameManager.Instance.LoadingTipComment);
		}
	}

	/// <summary>
	/// The progress is a percentage: 45 fills the bar to 0.45. From 100 on the label reads 100.
	/// </summary>
	public void ProgressbarEvent(string comment, float progress)
	{
		string text = "( " + comment + "/ 100% )";
		if (progress >= 100.0f)
		{
			text = "( 100 / 100% )";
		}
		UIHelper.SetLabelText(LobbyUIGroups.LoadingLabel, text);
		LobbyUIGroups.LoadingProgress.value = Mathf.Clamp01(progress / 100.0f);
	}
	#endregion

	public void InitializeUI()
	{
		GameManager.Instance.CurGolftrixGameState = GameState.LobbyState;

		SceneUI.OnSceneChangeEventHandler += OnSceneChange;
		SceneUI.CashItemTabMove += OnCashShopMove;
		SceneUI.OnBackButtonEventHandler += OnBackButton;
		SceneUI.OnAdsRewardEventHandler += OnAdsReward;
		SceneUI.UnityAdsCheckEventHandler += OnUnityAdsCheck;
		SceneUI.OnGoogleViewEventHandler += OnGoogleView;
		SceneUI.OnOptionViewEventHandler += OnOptionView;
		SceneUI.OnPVPMessageEventHandler += OnPVPMessage;

		StateUI.OnSceneChangeEventHandler += OnSceneChange;

		CharInfoUI.OnSubMessageBoxOpen += OnCharSaveMessage;
		CharInfoUI.OnCenterViewTitleEventHandler += OnCenterViewTitle;
		CharInfoUI.OnGenderEventHandler += OnGender;
		CharInfoUI.OnPartsColorChangeEventHandler += OnPartsColorChange;
		CharInfoUI.OnCharFromDummyCharEventHandler += OnCharSaved;

		CourseUI.OnCenterViewTitleEventHandler += OnCenterViewTitle;
		CourseUI.OnCourseSelectEventHandler += OnCourseSelect;
		CourseUI.OnQuickSlotEventHandler += OnQuickSlot;
		CourseUI.OnRewardEventHandler += OnCourseReward;
		CourseUI.OnTeeWantEventHandler += OnTeeWant;
		CourseUI.CourseBuyMessageBoxOpenEventHandler += OnCourseBuyMessage;
		CourseUI.OnStartGameSceneEventHandler += OnStartGameScene;

		ShopUI.OnCenterViewTitleEventHandler += OnCenterViewTitle;
		ShopUI.BuyItemEventHandler += OnBuyItem;
		ShopUI.UpdateGameFactorEventHandler += RefreshGameFactor;
		ShopUI.CloseEventHandler += OnShopClose;

		MessageBox.OnHoleStartEventHandler += OnHoleStart;
		MessageBox.OnCashTabOpenEventHandler += OnCashTabOpen;
		MessageBox.OnCourseResetEventHandler += OnCourseReset;
		MessageBox.OnItemBuyEventHandler += OnShopSubMessageShow;
		MessageBox.OnItemBuyResultHandler += OnShopItemBuy;
		MessageBox.OnShopCancelEventHandler += OnShopCancel;

		SubMessageBox.ShopItemBuySucc += OnShopMessageSucc;
		SubMessageBox.CourseBuyEvent += OnCourseBuy;
		SubMessageBox.CashItemTabMove += OnCashShopMove;
		SubMessageBox.OnCharSaveSucc += OnCharSaveSucc;
		SubMessageBox.OnGoogleLogOut += OnGoogleLogOut;

		GoogleUI.OnSubMessageBoxOpen += OnGoogleLogOutMessage;

		Android = AndroidManager.GetInstance();
		Android.OnNetWorkStateEventHandler += OnNetWorkState;
		Google = GoogleServiceManager.GetInstance();
		Google.MainBannerRequestEvent += MainBannerShow;

		SceneUI.gameObject.SetActive(true);
		SceneUI.SetLevel(GameManager.Instance.UserPlayerData.Level, GameManager.Instance.UserPlayerData.Exp);
		RefreshGameFactor();

		// Coming back from a hole (LobbyCourseUI leaves the course state) reopens that hole's
		// course; any other start opens the home screen.
		GameMapDesc played = GameManager.Instance.GameMapDescManager.GetMapDesc(GameManager.Instance.SelectMapID);
		if (GameManager.Instance.CurLobbyState == LobbyState.eLobbyScene_Course_State && played != null)
		{
			ShowScreen(LobbyState.eLobbyScene_Course_State);
			CourseUI.CourseUIGroup.ModeFactor.OwnObject.SetActive(false);
			CourseUI.SelectEpisodeNumber = played.EpisodeNumber;
			CourseUI.LobbyCourseUIShow(false);
			CourseUI.StageCenterMove(played, true);
		}
		else
		{
			ShowScreen(LobbyState.eLobbyScene_Lobby_State);
		}
	}

	#region Screens
	void OnSceneChange(LobbyState state, bool ingame = false)
	{
		GameManager manager = GameManager.Instance;
		if (state == LobbyState.eLobbyScene_Shop_State && manager.CurLobbyState != LobbyState.eLobbyScene_Shop_State)
		{
			manager.PastLobbyState = manager.CurLobbyState;
		}
		ShowScreen(state);
	}

	/// <summary>
	/// Hides the screen on show and opens the one for state through its own entry point.
	/// Leaving the character screen unsaved puts the player's saved look back.
	/// </summary>
	void ShowScreen(LobbyState state)
	{
		GameManager manager = GameManager.Instance;
		if (manager.CurLobbyState == LobbyState.eLobbyScene_CharInfo_State && state != LobbyState.eLobbyScene_CharInfo_State)
		{
			ApplySavedLook();
		}

		StateUI.gameObject.SetActive(false);
		CharInfoUI.gameObject.SetActive(false);
		CourseUI.gameObject.SetActive(false);
		ShopUI.gameObject.SetActive(false);
		InvenUI.gameObject.SetActive(false);

		manager.CurLobbyState = state;
		SceneUI.CenterViewShow(state != LobbyState.eLobbyScene_Lobby_State);

		switch (state)
		{
		case LobbyState.eLobbyScene_CharInfo_State:
			InitDummyParts();
			CharInfoUI.InitCharInfo();
			break;
		case LobbyState.eLobbyScene_Course_State:
		case LobbyState.eLobbyScene_Stage_Select_State:
			manager.CurLobbyState = LobbyState.eLobbyScene_Course_State;
			CourseUI.ModeSelectUIShow(true);
			break;
		case LobbyState.eLobbyScene_Shop_State:
			ShopUI.SelectShopTab();
			break;
		case LobbyState.eLobbyScene_Inventory_State:
			InvenUI.InitInvenUIGroup();
			SceneUI.CenterViewTitle(manager.GameLocalTextManager.GetTextDesc("Inventory"));
			break;
		default:
			manager.CurLobbyState = LobbyState.eLobbyScene_Lobby_State;
			StateUI.gameObject.SetActive(true);
			break;
		}
		MainBannerShow();
	}

	/// <summary>
	/// The main banner is on while the lobby is on its home screen, also when it has just loaded.
	/// </summary>
	void MainBannerShow()
	{
		if (GameManager.Instance.CurLobbyState == LobbyState.eLobbyScene_Lobby_State)
			GoogleServiceManager.GetInstance().AdmobMainBannerShow();
		else
			GoogleServiceManager.GetInstance().AdmobMainBannerHide();
	}

	/// <summary>
	/// Back goes up one level: from a course's holes to the courses, from the courses to the
	/// episodes, from the shop to the screen it was opened from, else home. At home it asks to
	/// leave the game.
	/// </summary>
	void OnBackButton()
	{
		GameManager manager = GameManager.Instance;
		switch (manager.CurLobbyState)
		{
		case LobbyState.eLobbyScene_Lobby_State:
			SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eGameExitState, manager.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_GAME_EXIT"));
			break;
		case LobbyState.eLobbyScene_Stage_Select_State:
			CourseUI.OnCourseReturnEvent(null);
			break;
		case LobbyState.eLobbyScene_Course_State:
			if (CourseUI.CourseUIGroup.CourseFactor.OwnObject.activeSelf)
				CourseUI.ModeSelectUIShow(true);
			else
				ShowScreen(LobbyState.eLobbyScene_Lobby_State);
			break;
		case LobbyState.eLobbyScene_Shop_State:
			ShowScreen(manager.PastLobbyState == LobbyState.eLobbyScene_Shop_State ? LobbyState.eLobbyScene_Lobby_State : manager.PastLobbyState);
			break;
		default:
			ShowScreen(LobbyState.eLobbyScene_Lobby_State);
			break;
		}
	}

	void OnCenterViewTitle(string name)
	{
		SceneUI.CenterViewTitle(name);
	}

	/// <summary>
	/// The top bar's counters follow the player's balance.
	/// </summary>
	void RefreshGameFactor()
	{
		PlayerData user = GameManager.Instance.UserPlayerData;
		SceneUI.SetGameMoney(user.Gold);
		SceneUI.SetCristal(user.Cristal);
		SceneUI.SetHearts(user.Hearts);
	}
	#endregion

	#region Character
	/// <summary>
	/// Each entry to the character screen starts from the saved colours, for both genders.
	/// </summary>
	void InitDummyParts()
	{
		foreach (LobbyCharInfoUI.DummyCharPartsColorData data in CharInfoUI.CharInfoGroups.LobbyTabDecal.DummyPartsColorList)
		{
			CharInfoUI.DefaultPartColor(data.parts.ToString(), GameManager.Instance.Config.GetValueInt(data.parts.ToString()), data.gender);
		}
	}

	/// <summary>
	/// The player's model shows the colours picked for the selected gender; the model itself
	/// changes gender only when the choice is saved.
	/// </summary>
	void OnGender(int gender)
	{
		foreach (LobbyCharInfoUI.DummyCharPartsColorData data in CharInfoUI.CharInfoGroups.LobbyTabDecal.DummyPartsColorList)
		{
			if (data.gender == gender)
				PaintPart(data.parts, data.color);
		}
	}

	void OnPartsColorChange(int select, string partsname)
	{
		PaintPart((LobbyCharInfoUI.PartsName)Enum.Parse(typeof(LobbyCharInfoUI.PartsName), partsname), select);
	}

	void OnCharSaveMessage()
	{
		SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eCharSaveState, GameManager.Instance.GameLocalTextManager.GetTextDesc("CharChange"));
	}

	void OnCharSaveSucc()
	{
		CharInfoUI.ChangeChar();
	}

	/// <summary>
	/// ChangeChar has set "Gender" and each part's colour in Config: they are saved, the player's
	/// data takes them, and a new gender gets its own model.
	/// </summary>
	void OnCharSaved(int gender)
	{
		GameManager manager = GameManager.Instance;
		manager.Config.Save();

		PlayerData user = manager.UserPlayerData;
		user.Parts = new PlayerData.PlayerParts(SavedColor(LobbyCharInfoUI.PartsName.Cap), SavedColor(LobbyCharInfoUI.PartsName.UpBody),
			SavedColor(LobbyCharInfoUI.PartsName.DownBody), SavedColor(LobbyCharInfoUI.PartsName.Skin), SavedColor(LobbyCharInfoUI.PartsName.Foot));

		if (user.Gender != gender)
		{
			user.Gender = gender;
			if (manager.GamePlayerObject != null)
			{
				// GamePlayerInitParts finds the parts by name, so the old model leaves the search
				// before the new one is built.
				manager.GamePlayerObject.SetActive(false);
				Destroy(manager.GamePlayerObject);
			}
			manager.GamePlayerObject = GameManager.PlayerModelPrefab(gender, user.PlayerID, true);
			if (manager.GamePlayerObject != null)
				DontDestroyOnLoad(manager.GamePlayerObject);
		}
		ApplySavedLook();
	}

	Color SavedColor(LobbyCharInfoUI.PartsName part)
	{
		return PaletteColor(part, GameManager.Instance.Config.GetValueInt(part.ToString()));
	}

	static Color PaletteColor(LobbyCharInfoUI.PartsName part, int index)
	{
		List<Color> palette = (part == LobbyCharInfoUI.PartsName.Skin) ? GameManager.Instance.SkinColorList : GameManager.Instance.PartsColorList;
		return (index >= 0 && index < palette.Count) ? palette[index] : palette[0];
	}

	void PaintPart(LobbyCharInfoUI.PartsName part, int color)
	{
		GamePlayer model = GameManager.Instance.GamePlayerChar;
		if (model == null)
			return;
		model.PartsColor((GamePlayerParts)Enum.Parse(typeof(GamePlayerParts), "Player_" + part), PaletteColor(part, color));
	}

	void ApplySavedLook()
	{
		GamePlayer model = GameManager.Instance.GamePlayerChar;
		PlayerData.PlayerParts parts = GameManager.Instance.UserPlayerData.Parts;
		if (model == null || parts == null)
			return;
		model.PartsColor(GamePlayerParts.Player_Cap, parts.CapsColor);
		model.PartsColor(GamePlayerParts.Player_UpBody, parts.UpBodyColor);
		model.PartsColor(GamePlayerParts.Player_DownBody, parts.DownBodyColor);
		model.PartsColor(GamePlayerParts.Player_Skin, parts.SkinColor);
		model.PartsColor(GamePlayerParts.Player_Foot, parts.FootColor);
	}
	#endregion

	#region Course
	void OnCourseSelect(int course, bool flag)
	{
		GameManager.Instance.CurLobbyState = (course < 0) ? LobbyState.eLobbyScene_Course_State : LobbyState.eLobbyScene_Stage_Select_State;
	}

	void OnQuickSlot()
	{
		string hole = GameManager.Instance.GameLocalTextManager.GetTextDesc("Hole");
		MessageBox.MessageBoxTitle(hole + " " + CourseUI.StageNumber);
		MessageBox.MessageBoxShow(MessageBoxState.eCourseState, true, CourseUI.CourseNumber, CourseUI.StageNumber);
	}

	/// <summary>
	/// The quick slots chosen are kept for the next start (GameManager reads "QuickSlot_n"), and
	/// the hole starts.
	/// </summary>
	void OnHoleStart()
	{
		GameManager manager = GameManager.Instance;
		for (int i = 0; i < manager.QuickItemList.Count; i++)
		{
			INVEN_ITEM_TYPE item = manager.QuickItemList[i];
			manager.Config.SetValue("QuickSlot_" + i, (item == INVEN_ITEM_TYPE.NoneItem) ? string.Empty : item.ToString());
		}
		manager.Config.Save();

		CourseUI.StageStart();
	}

	/// <summary>
	/// A hole that is not loaded yet waits for the network answer (LobbyCourseUI.StageStart);
	/// with a network it starts, and the hole charges its tees when it has loaded the map.
	/// </summary>
	void OnNetWorkState(bool result)
	{
		GameManager manager = GameManager.Instance;
		if (manager.CurLobbyState != LobbyState.eLobbyScene_DownHole_State)
			return;

		manager.CurLobbyState = LobbyState.eLobbyScene_Stage_Select_State;
		if (result)
		{
			CourseUI.DownHoleStart();
		}
		else
		{
			SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eNetWorkState, manager.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_NETWORK_FAILCOMMENT"));
		}
	}

	void OnStartGameScene()
	{
		GoogleServiceManager.GetInstance().AdmobMainBannerHide();
		LoadingUIShow(true);
		ProgressbarEvent("0", 0.0f);
	}

	void OnTeeWant()
	{
		SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eCashShopInduceState, GameManager.Instance.GameLocalTextManager.GetTextDesc("TeeLack_Comment"));
		GameManager.Instance.SelectGoodsItemType = INVEN_ITEM_TYPE.TeeItem;
	}

	void OnCourseReward(int course)
	{
		MessageBox.MessageBoxShow(MessageBoxState.eRewardState, true, course);
	}

	void OnCourseReset()
	{
		CourseUI.CourseReset();
		RefreshGameFactor();
	}

	/// <summary>
	/// A closed course tells what opens it: the gold grades on the course before it and the
	/// player's level.
	/// </summary>
	void OnCourseBuyMessage(int goldgrade, int level, int course)
	{
		string comment = GameManager.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_COURSE_LOCK");
		SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eCourseBuyState, string.Format(comment, goldgrade, level), goldgrade, level, course);
	}

	/// <summary>
	/// Confirming opens the course once both conditions are met. The box keeps the gold grades in
	/// ItemCount, the level in ItemCost and the course in Etc1.
	/// </summary>
	void OnCourseBuy()
	{
		GameManager manager = GameManager.Instance;
		SubMessageBoxUI.SubShopStateGroup data = SubMessageBox.SubBoxUIGroups.CourseStateGroups;
		int course = data.Etc1;
		PlayerData.CourseData coursedata = manager.GamePlayerManager.GetCourseData(manager.GamePlayerChar.UserID, manager.CurGameMode.ToString(), course);
		if (coursedata == null || !CourseUI.NextCourseUnLockCheck(course - 1) || manager.UserPlayerData.Level < data.ItemCost)
			return;

		coursedata.CourseState = CourseState.Open;
		manager.Config.SetValue("Course = " + course, CourseState.Open, true);
		CourseUI.LobbyCourseUIShow(true);
	}
	#endregion

	#region Shop
	/// <summary>
	/// Items priced in points or gold are confirmed in the sub message box; cash items go to
	/// billing, whose answer comes back through AndroidManager.
	/// </summary>
	void OnBuyItem(int itemindex, LobbyShopUI.BuyItemData data)
	{
		if (data.type == GAME_COSTTYPE.GAME_INAPP)
		{
			AndroidManager.GetInstance().InAppBuyItem(data.Desc.ItemType.ToString());
			return;
		}
		OnShopSubMessageShow(data.Desc.BuyDefaultCount, (int)data.Cost);
	}

	GameItemDesc SelectedItemDesc()
	{
		if (ShopUI.SelectItemData != null)
			return ShopUI.SelectItemData.Desc;
		return GameManager.Instance.GameItemDescManager.GetItemDesc((int)MessageBox.BoxUIGroups.ShopStateUI.type);
	}

	/// <summary>
	/// "Buy count of item for cost?" in the player's language, as in a hole.
	/// </summary>
	void OnShopSubMessageShow(int count, int cost)
	{
		GameLocalTextDescManager text = GameManager.Instance.GameLocalTextManager;
		GameItemDesc desc = SelectedItemDesc();
		string name = (desc != null) ? text.GetTextDesc(desc.ItemName) : string.Empty;
		string costname = (desc != null && desc.ItemCostDataList[0].costtype == GAME_COSTTYPE.GAME_GOLD) ? text.GetTextDesc("LOCAL_TYPE_GOLD_COST") : text.GetTextDesc("LOCAL_TYPE_POINT_COST");
		string value;
		if (AndroidManager.GetInstance().Country.Equals("en"))
		{
			value = string.Format("\n[ff0000]" + name + text.GetTextDesc("LOCAL_TYPE_BUY_COMMENT1"), cost, count);
			value = text.GetTextDesc("LOCAL_TYPE_BUY_COMMENT2") + value + costname + "[666666]?";
		}
		else
		{
			value = string.Format("[ff0000]" + name + text.GetTextDesc("LOCAL_TYPE_BUY_COMMENT1"), count, cost);
			value = value + costname + text.GetTextDesc("LOCAL_TYPE_BUY_COMMENT2");
		}
		SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eShopBuyState, value);
	}

	void OnShopMessageSucc()
	{
		if (MessageBox.gameObject.activeSelf)
		{
			// A pack chosen in the message box: its OK hands the pack to OnShopItemBuy.
			MessageBox.OnOkButton(null);
			if (MessageBox.PastMessageBoxState == MessageBoxState.eCourseState)
				OnQuickSlot();
		}
		else if (ShopUI.SelectItemData != null)
		{
			OnShopItemBuy(ShopUI.SelectItemData.Desc.BuyDefaultCount, (int)ShopUI.SelectItemData.Cost);
		}
	}

	/// <summary>
	/// A balance below the cost leads to the cash shop instead; otherwise the shop credits the
	/// item and takes the cost.
	/// </summary>
	void OnShopItemBuy(int count, int cost)
	{
		GameManager manager = GameManager.Instance;
		GameItemDesc desc = SelectedItemDesc();
		if (desc == null)
			return;

		GAME_COSTTYPE costtype = desc.ItemCostDataList[0].costtype;
		if (costtype == GAME_COSTTYPE.GAME_POINT && manager.UserPlayerData.Gold < cost)
		{
			SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eCashShopInduceState, manager.GameLocalTextManager.GetTextDesc("PointLack_Comment"));
			manager.SelectGoodsItemType = INVEN_ITEM_TYPE.PointItem;
			return;
		}
		if (costtype == GAME_COSTTYPE.GAME_GOLD && manager.UserPlayerData.Cristal < cost)
		{
			SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eCashShopInduceState, manager.GameLocalTextManager.GetTextDesc("GoldLack_Comment"));
			manager.SelectGoodsItemType = INVEN_ITEM_TYPE.golftrix_10coins;
			return;
		}

		ShopUI.OnItemBuyResult(count, cost, desc);
		MessageBox.BoxUIGroups.ShopStateUI.type = INVEN_ITEM_TYPE.NoneItem;
		RefreshGameFactor();
	}

	void OnCashTabOpen()
	{
		SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eCashShopInduceState, GameManager.Instance.GameLocalTextManager.GetTextDesc("PointLack_Comment"));
		GameManager.Instance.SelectGoodsItemType = INVEN_ITEM_TYPE.PointItem;
	}

	/// <summary>
	/// The quick box reopens once the box's cancel is over, since the cancel ends by setting the
	/// box's state back to normal.
	/// </summary>
	void OnShopCancel()
	{
		if (MessageBox.PastMessageBoxState == MessageBoxState.eCourseState)
			Invoke("OnQuickSlot", 0f);
	}

	/// <summary>
	/// Opens the cash shop on GameManager.SelectGoodsItemType, remembering the screen to go back
	/// to.
	/// </summary>
	void OnCashShopMove()
	{
		GameManager manager = GameManager.Instance;
		if (MessageBox.gameObject.activeSelf)
			MessageBox.OnCancelButton(null);

		if (manager.CurLobbyState != LobbyState.eLobbyScene_Shop_State)
			manager.PastLobbyState = manager.CurLobbyState;
		manager.SelectGoodState = GoodsState.eGoodsState;
		ShowScreen(LobbyState.eLobbyScene_Shop_State);
	}

	void OnShopClose()
	{
		OnBackButton();
	}
	#endregion

	#region Top bar
	void OnAdsReward(int type, int count)
	{
		GameLocalTextDescManager text = GameManager.Instance.GameLocalTextManager;
		GameItemDesc desc = GameManager.Instance.GameItemDescManager.GetItemDesc(type);
		string name = (desc != null) ? text.GetTextDesc(desc.ItemName) : string.Empty;
		SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eAdsRewardState, text.GetTextDesc("Reward") + "\n" + name + " x" + count);
	}

	void OnUnityAdsCheck()
	{
		AndroidManager.GetInstance().IsNetworkState();
	}

	void OnGoogleView()
	{
		GoogleUI.GoogleUIShow(true);
	}

	void OnGoogleLogOutMessage()
	{
		SubMessageBox.ShowSubMessageBox(SubMessageBoxState.eGoogleLogOutState, GameManager.Instance.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_GOOGLE_LOGOUT"));
	}

	void OnGoogleLogOut()
	{
		GoogleServiceManager.GetInstance().GooglePlayServiceLogOut();
	}

	/// <summary>
	/// The lobby's one option: background music on or off, kept as "BgSoundOption".
	/// </summary>
	void OnOptionView()
	{
		GameManager manager = GameManager.Instance;
		manager.BgSoundFlag = !manager.BgSoundFlag;
		manager.Config.SetValue("BgSoundOption", manager.BgSoundFlag.ToString(), true);
		if (manager.BgSoundFlag)
			manager.GameSoundManager.PlayBackGroundSound();
		else
			manager.GameSoundManager.StopBackGroundSound();
	}

	void OnPVPMessage()
	{
		MessageBox.MessageBoxShow(MessageBoxState.ePVPState, true);
	}
	#endregion
}
