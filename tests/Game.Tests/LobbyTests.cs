/*
 * Drives the lobby scene the way a player would, by clicking its widgets and answering its message
 * boxes, then checks the lobby state on the GameManager singleton, which screens are active, and
 * the profile written to Config.dat. Each test starts with GameRun.ToLobby, so the tests share
 * only what GameManager.Instance holds after that load. SavedConfig reads the file again on every
 * call, so those asserts check what was saved rather than the in-memory Game.Config. ItemCount
 * maps an item type to its description, and from there to its inventory entry. ShopItem picks a
 * quick button whose BtnIndex equals the item type's integer value. Most tests end by requiring
 * Host.Exceptions to be empty, so any exception raised during the clicks fails them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using SharedData;

/// <summary>
/// The lobby's jobs, from LobbyScene as the host loads it, acting as the player: clicks on the
/// widgets (NGUI's OnPress/OnClick) and the answers of the message boxes.
/// </summary>
public class LobbyTests
{
	/// <summary>
	/// Read on each use, so after a scene reload the test sees whichever instance
	/// GameManager.Instance holds at that moment.
	/// </summary>
	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static LobbyUI Lobby()
	{
		// Unity's FindObjectOfType returns the first loaded LobbyUI, or null when none is loaded,
		// so this is only meaningful after GameRun.ToLobby.
		return UnityEngine.Object.FindObjectOfType<LobbyUI>();
	}

	/// <summary>
	/// Config.dat as saved on disk.
	/// </summary>
	static Option SavedConfig()
	{
		// A fresh Option on every call, so two calls in one test can see different contents if the
		// game saved in between.
		Option saved = new Option();
		saved.Open("Config.dat", false);
		return saved;
	}

	internal static int ItemCount(INVEN_ITEM_TYPE type)
	{
		// The item type's integer value is the description key, and the description supplies the
		// inventory group and item type that FindInventoryData needs to locate the count.
		GameItemDesc desc = Game.GameItemDescManager.GetItemDesc((int)type);
		InvenData data;
		Game.GameInvenManager.FindInventoryData(desc.InvenGroupType, desc.ItemType, out data);
		return data.itemcount;
	}

	/// <summary>
	/// "Yes" in the sub message box (its buttons are crossed: CancelButton carries YES).
	/// </summary>
	static void AnswerYes(LobbyUI lobby)
	{
		GameRun.Click(lobby.SubMessageBox.SubBoxUIGroups.CancelButton);
	}

	/// <summary>
	/// Home, the course button, episode 1, course 1, hole 1: the quick slot box opens.
	/// </summary>
	internal static void OpenFirstHole(LobbyUI lobby)
	{
		// Index 2 of each list is the entry numbered 1 here, while AClosedCourseTellsWhatOpensIt
		// clicks CourseInfoList[3] for course 2.
		LobbyCourseUI.CoruseUIGroups course = lobby.CourseUI.CourseUIGroup;
		// Clicks must go in this order, because each one brings up the list that the next one
		// indexes.
		GameRun.Click(lobby.StateUI.CourseButton);
		GameRun.Click(course.ModeFactor.ModeInfoList[2].InfoButton);
		GameRun.Click(course.CourseFactor.CourseInfoList[2].InfoButton);
		GameRun.Click(course.StageFactor.StageInfoList[2].InfoButton);
	}

	internal static QuickButtonInfo ShopItem(List<QuickButtonInfo> list, INVEN_ITEM_TYPE type)
	{
		// List.Find returns the first match, so the buttons are told apart only by BtnIndex
		// carrying the item type's integer value.
		return list.Find(info => info.BtnIndex == (int)type);
	}

	[Fact]
	public void MovesBetweenScreensAndBack()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		// The scene bar stays in place across screens, so the same group object is clicked
		// throughout the test.
		LobbySceneUI.LobbySceneGroups bar = lobby.SceneUI.LobbySceneGroup;
		Assert.Equal(LobbyState.eLobbyScene_Lobby_State, Game.CurLobbyState);
		Assert.True(lobby.StateUI.gameObject.activeSelf);

		// Each hop asserts the new lobby state, that the new screen is active, and that the
		// previous screen is inactive, so screens replace one another rather than stack.
		GameRun.Click(bar.CharInfo);
		Assert.Equal(LobbyState.eLobbyScene_CharInfo_State, Game.CurLobbyState);
		Assert.True(lobby.CharInfoUI.gameObject.activeSelf);
		Assert.False(lobby.StateUI.gameObject.activeSelf);

		GameRun.Click(bar.CourseSelect);
		Assert.Equal(LobbyState.eLobbyScene_Course_State, Game.CurLobbyState);
		Assert.True(lobby.CourseUI.CourseUIGroup.ModeFactor.OwnObject.activeInHierarchy);
		Assert.False(lobby.CharInfoUI.gameObject.activeSelf);

		GameRun.Click(bar.GM_Shop);
		Assert.Equal(LobbyState.eLobbyScene_Shop_State, Game.CurLobbyState);
		Assert.True(lobby.ShopUI.ShopUIGroup.SelectTabObj.activeInHierarchy);
		Assert.False(lobby.CourseUI.gameObject.activeSelf);

		GameRun.Click(bar.Inven);
		Assert.Equal(LobbyState.eLobbyScene_Inventory_State, Game.CurLobbyState);
		Assert.True(lobby.InvenUI.gameObject.activeSelf);
		Assert.False(lobby.ShopUI.gameObject.activeSelf);

		// Back from the inventory goes straight to the lobby state, not to the shop that was open
		// before it.
		GameRun.Click(bar.BackButton);
		Assert.Equal(LobbyState.eLobbyScene_Lobby_State, Game.CurLobbyState);
		Assert.True(lobby.StateUI.gameObject.activeSelf);
		Assert.False(lobby.InvenUI.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SavesGenderAndPartColours()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		LobbyCharInfoUI.LobbyDecalTab decal = lobby.CharInfoUI.CharInfoGroups.LobbyTabDecal;
		// Precondition: the starting profile has Gender 1, so the saved 2 below can only come from
		// the clicks.
		Assert.Equal(1, Game.Config.GetValueInt("Gender"));

		GameRun.Click(lobby.StateUI.PlayerButton);
		// The tabs of a row are one choice: the last one tapped counts.
		GameRun.Click(decal.WomanTab);
		// Four taps ending on WomanTab, so the Gender of 2 asserted below also shows that the
		// earlier ManTab taps are overridden.
		GameRun.Click(decal.ManTab);
		GameRun.Click(decal.ManTab);
		GameRun.Click(decal.WomanTab);
		// Part tabs are found by GameObject name, and Cap is the last part tapped, so the colour
		// chosen next applies to it.
		GameRun.Click(decal.PartsList.Find(tab => tab.name == "Parts.Skin"));
		GameRun.Click(decal.PartsList.Find(tab => tab.name == "Parts.Cap"));
		// The colour buttons match PartsColorList one to one, which lets index 3 in both lists
		// refer to the same colour.
		Assert.Equal(Game.PartsColorList.Count, decal.ColorList.Count);
		GameRun.Click(decal.ColorList[3].Btn);
		// Create only opens the save confirmation; nothing is expected on disk until AnswerYes.
		GameRun.Click(decal.CreateButton);
		Assert.Equal(SubMessageBoxState.eCharSaveState, lobby.SubMessageBox.CurSubMessageState);
		AnswerYes(lobby);

		Option saved = SavedConfig();
		Assert.Equal(2, saved.GetValueInt("Gender"));
		// The Cap key stores the colour's index (3), while the player data holds the colour value
		// itself.
		Assert.Equal(3, saved.GetValueInt("Cap"));
		Assert.Equal(2, Game.UserPlayerData.Gender);
		Assert.Equal(Game.PartsColorList[3], Game.UserPlayerData.Parts.CapsColor);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StartsAHoleWithTheChosenQuickItem()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		// Captured before the hole is chosen, so the later drop can be compared with exactly one
		// hole's UseTeeCount.
		long hearts = Game.UserPlayerData.Hearts;
		GameMapDesc hole = Game.GameMapDescManager.GetStageDesc(1, 1);

		OpenFirstHole(lobby);
		MessagBoxUI box = lobby.MessageBox;
		Assert.Equal(MessageBoxState.eCourseState, box.CurMessageBoxState);
		// Choosing PowerBall puts it in slot 0 of QuickItemList, and after the start it is saved
		// under QuickSlot_0 by its enum name.
		GameRun.Click(ShopItem(box.BoxUIGroups.QuickStateUI.InvenList, INVEN_ITEM_TYPE.PowerBall).Btn);
		Assert.Equal(INVEN_ITEM_TYPE.PowerBall, Game.QuickItemList[0]);
		GameRun.Click(box.BoxUIGroups.OkButton);

		// Loading is asynchronous, so the test runs frames for up to 5 s until InGameScene is the
		// loaded level.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "InGameScene", 5f), "the hole's scene did not load");
		Assert.Equal(hole.MapID, Game.SelectMapID);
		Assert.Equal("PowerBall", SavedConfig().GetValueString("QuickSlot_0"));
		// The map is not loaded before the first start: the hole charges its tees once it has it.
		Assert.True(Host.RunUntil(() => Game.UserPlayerData.Hearts == hearts - hole.UseTeeCount, 10f), "the hearts did not drop by the hole's tee count");
		// The charge is also written to the profile, so the in-memory and saved hearts agree.
		Assert.Equal(hearts - hole.UseTeeCount, SavedConfig().GetValueInt("Hearts"));
	}

	[Fact]
	public void BuysWithPointsAndWithGold()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		LobbyShopUI.ShopUIGroups shop = lobby.ShopUI.ShopUIGroup;
		// In the player data, Gold holds what this test calls points (saved as GameMoney) and
		// Cristal holds what it calls gold (saved as Cristal).
		long points = Game.UserPlayerData.Gold;
		long gold = Game.UserPlayerData.Cristal;
		int emp = ItemCount(INVEN_ITEM_TYPE.EMPBall);
		GameItemDesc empDesc = Game.GameItemDescManager.GetItemDesc((int)INVEN_ITEM_TYPE.EMPBall);
		GameItemDesc pointPack = Game.GameItemDescManager.GetItemDesc((int)INVEN_ITEM_TYPE.PointItem);

		GameRun.Click(lobby.StateUI.ShopButton);
		GameRun.Click(shop.GoodsButton);
		GameRun.Click(ShopItem(shop.ShopData.GMShopItemList, INVEN_ITEM_TYPE.EMPBall).Btn);
		Assert.Equal(SubMessageBoxState.eShopBuyState, lobby.SubMessageBox.CurSubMessageState);
		AnswerYes(lobby);
		Assert.Equal(emp + 1, ItemCount(INVEN_ITEM_TYPE.EMPBall));
		// The price charged is the first entry of the item's ItemCostDataList, taken from the
		// points balance.
		Assert.Equal(points - empDesc.ItemCostDataList[0].cost, Game.UserPlayerData.Gold);
		Assert.Equal(emp + 1, SavedConfig().GetValueInt("EMPBall"));
		Assert.Equal(points - empDesc.ItemCostDataList[0].cost, SavedConfig().GetValueLong("GameMoney"));

		// Read again after the first purchase, so the point pack's credit below is measured from
		// the new balance.
		points = Game.UserPlayerData.Gold;
		GameRun.Click(shop.CashButton);
		GameRun.Click(ShopItem(shop.CashShopData.CashShopItemList, INVEN_ITEM_TYPE.PointItem).Btn);
		AnswerYes(lobby);
		// The point pack costs gold at its first cost entry and adds BuyDefaultCount points; both
		// are checked in the saved profile.
		Assert.Equal(gold - pointPack.ItemCostDataList[0].cost, SavedConfig().GetValueLong("Cristal"));
		Assert.Equal(points + pointPack.BuyDefaultCount, SavedConfig().GetValueLong("GameMoney"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CashShopItemGoesToBillingAndStaysUnpaid()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		LobbyShopUI.ShopUIGroups shop = lobby.ShopUI.ShopUIGroup;
		long gold = Game.UserPlayerData.Cristal;

		GameRun.Click(lobby.StateUI.ShopButton);
		GameRun.Click(shop.CashButton);
		GameRun.Click(ShopItem(shop.CashShopData.CashShopItemList, INVEN_ITEM_TYPE.golftrix_10coins).Btn);
		// Two seconds pass with no Java reply, so nothing below can come from a purchase result.
		Host.RunSeconds(2f);

		List<AndroidBridge.Call> billing = AndroidBridge.CallsTo("InAppBuyItem_U");
		// Exactly one billing call, carrying the item's SKU as its first argument.
		Assert.Single(billing);
		Assert.Equal("golftrix_10coins", billing[0].Args[0]);
		// Without a consume reply the gold is unchanged both in memory and on disk; PlatformTests
		// covers the credit that follows a reply.
		Assert.Equal(gold, Game.UserPlayerData.Cristal);
		Assert.Equal(gold, SavedConfig().GetValueLong("Cristal"));
	}

	[Fact]
	public void ClaimsACourseReward()
	{
		// A profile whose three holes of course 1 scored 900 of the course's 3000: 90%.
		string persistent = GameRun.Reset();
		// The profile is loaded once, so that its Config can be edited and saved before the lobby
		// is loaded again.
		GameRun.ToLobby(persistent);
		foreach (GameMapDescManager.StageData stage in Game.GameMapDescManager.GetCourseStageData(1))
		{
			GameMapDesc map = Game.GameMapDescManager.GetMapDesc(stage.mapdescID);
			// Keys follow course_stage_mapID_Point; each stage of course 1 gets 900, which gives
			// the 90% shown on the reward button.
			Game.Config.SetValue(map.CourseNumber + "_" + map.StageNumber + "_" + map.MapID + "_Point", 900);
		}
		Game.Config.Save();
		// The reload makes the lobby read the edited points when the course screen is built.
		GameRun.ToLobby(persistent);
		LobbyUI lobby = Lobby();
		LobbyCourseUI.CoruseUIGroups course = lobby.CourseUI.CourseUIGroup;
		long points = Game.UserPlayerData.Gold;
		int power = ItemCount(INVEN_ITEM_TYPE.PowerBall);

		GameRun.Click(lobby.StateUI.CourseButton);
		GameRun.Click(course.ModeFactor.ModeInfoList[2].InfoButton);
		GameRun.Click(course.CourseFactor.CourseInfoList[2].InfoButton);
		// The reward button only shows once the course is selected, with its percentage as its
		// label.
		Assert.True(lobby.CourseUI.CourseRewardBtn.gameObject.activeSelf);
		Assert.Equal("90%", lobby.CourseUI.RewardBtnName.text);
		GameRun.Click(lobby.CourseUI.CourseRewardBtn);
		Assert.Equal(MessageBoxState.eRewardState, lobby.MessageBox.CurMessageBoxState);
		GameRun.Click(lobby.MessageBox.BoxUIGroups.OkButton);

		// 90% is the third grade (81-100): 300 points and two power balls.
		Assert.Equal(points + 300, Game.UserPlayerData.Gold);
		// The two power balls go into the inventory and are saved under the PowerBall key.
		Assert.Equal(power + 2, ItemCount(INVEN_ITEM_TYPE.PowerBall));
		Assert.Equal(power + 2, SavedConfig().GetValueInt("PowerBall"));
		// Claiming resets the course's stored point total to 0, which also hides the button again.
		Assert.Equal(0, Game.GamePlayerManager.GetCoursePoint(Game.GamePlayerChar.UserID, GameMode.NormalMode.ToString(), 1));
		Assert.False(lobby.CourseUI.CourseRewardBtn.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ViewsTheInventory()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		LobbyInvenUI.InvenTabData inven = lobby.InvenUI.InvenUIGroup.InvenData;

		GameRun.Click(lobby.SceneUI.LobbySceneGroup.Inven);
		// The inventory screen lists as many items as group 1 of the slot manager describes.
		Assert.Equal(Game.GameInvenSlotManager.GetItemDesc(1).ItemList.Count, inven.InvenItemList.Count);
		QuickButtonInfo power = ShopItem(inven.InvenItemList, INVEN_ITEM_TYPE.PowerBall);
		// Each slot's label is "x" followed by the current count, e.g. "x3" for three power balls.
		Assert.Equal("x" + ItemCount(INVEN_ITEM_TYPE.PowerBall), power.Label.text);
		GameRun.Click(power.Btn);
		GameItemDesc desc = Game.GameItemDescManager.GetItemDesc((int)INVEN_ITEM_TYPE.PowerBall);
		// Clicking a slot shows its name, looked up through the localisation table by the
		// description's ItemName key.
		Assert.Equal(Game.GameLocalTextManager.GetTextDesc(desc.ItemName), inven.ItemName.text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TakesTheFreeCoinsAfterTheAd()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		// The rule gives the reward range, the coin cap and the recharge wait used in the asserts
		// below.
		PenaltyDesc rule = Game.GamePenaltyDescManager.GetPenaltyDesc();
		long gold = Game.UserPlayerData.Cristal;

		GameRun.Click(lobby.SceneUI.GetFreeButton);
		// One second of frames, enough here for the ad to end and its reward to be paid.
		Host.RunSeconds(1f);

		long reward = Game.UserPlayerData.Cristal - gold;
		// Assert.InRange includes both bounds, so the reward is at least AdRewardCoin and at most
		// MaxCoin - 1.
		Assert.InRange(reward, (long)rule.AdRewardCoin, rule.MaxCoin - 1);
		Assert.Equal(gold + reward, SavedConfig().GetValueLong("Cristal"));
		Assert.Equal(SubMessageBoxState.eAdsRewardState, lobby.SubMessageBox.CurSubMessageState);
		// The button stays disabled until the recharge time has passed.
		Assert.False(lobby.SceneUI.GetFreeButton.isEnabled);
		// The next free coins wait RechargeTime seconds.
		double wait = new DateTime(SavedConfig().GetValueLong("GetFreeUseTime")).Subtract(DateTime.Now).TotalSeconds;
		// GetFreeUseTime holds DateTime ticks of the next free use; subtracting now gives the
		// seconds left, and the 60 s of slack allow for time spent since it was stored.
		Assert.InRange(wait, rule.RechargeTime - 60, rule.RechargeTime);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TooSmallABalanceBuysNothingAndLeadsToTheCashShop()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		LobbyShopUI.ShopUIGroups shop = lobby.ShopUI.ShopUIGroup;
		long points = Game.UserPlayerData.Gold;
		int gravity = ItemCount(INVEN_ITEM_TYPE.GravityBall);
		// Precondition: the profile cannot afford a GravityBall, otherwise the test would buy one.
		Assert.True(Game.GameItemDescManager.GetItemDesc((int)INVEN_ITEM_TYPE.GravityBall).ItemCostDataList[0].cost > points);

		GameRun.Click(lobby.StateUI.ShopButton);
		GameRun.Click(shop.GoodsButton);
		GameRun.Click(ShopItem(shop.ShopData.GMShopItemList, INVEN_ITEM_TYPE.GravityBall).Btn);
		// Yes to the purchase, which the balance check turns into the cash shop offer instead.
		AnswerYes(lobby);

		Assert.Equal(SubMessageBoxState.eCashShopInduceState, lobby.SubMessageBox.CurSubMessageState);
		Assert.Equal(Game.GameLocalTextManager.GetTextDesc("PointLack_Comment"), lobby.SubMessageBox.SubBoxUIGroups.MessageComment.text);
		// Nothing is charged and nothing is added when the balance is too small.
		Assert.Equal(points, Game.UserPlayerData.Gold);
		Assert.Equal(gravity, ItemCount(INVEN_ITEM_TYPE.GravityBall));

		// The second yes accepts the offer and opens the cash shop tab inside the shop state.
		AnswerYes(lobby);
		Assert.Equal(LobbyState.eLobbyScene_Shop_State, Game.CurLobbyState);
		Assert.True(shop.CashShopUI.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TooFewHeartsKeepTheHoleClosed()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		// Set only in memory, so the hole's start check sees no hearts at all.
		Game.UserPlayerData.Hearts = 0;

		OpenFirstHole(lobby);
		GameRun.Click(lobby.MessageBox.BoxUIGroups.OkButton);
		// One second is allowed for any scene load, so the check that the lobby is still loaded
		// means nothing was started.
		Host.RunSeconds(1f);

		Assert.Equal("LobbyScene", Application.loadedLevelName);
		Assert.Equal(SubMessageBoxState.eCashShopInduceState, lobby.SubMessageBox.CurSubMessageState);
		Assert.Equal(Game.GameLocalTextManager.GetTextDesc("TeeLack_Comment"), lobby.SubMessageBox.SubBoxUIGroups.MessageComment.text);
		Assert.Equal(0, Game.UserPlayerData.Hearts);
		// The offer is pre-set to the tee item, so accepting it would lead to buying hearts.
		Assert.Equal(INVEN_ITEM_TYPE.TeeItem, Game.SelectGoodsItemType);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AClosedCourseTellsWhatOpensIt()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		LobbyCourseUI.CoruseUIGroups course = lobby.CourseUI.CourseUIGroup;
		// Course 2's unlock condition supplies the two numbers formatted into the lock message.
		GameMapCourseDesc second = Game.GameCourseManager.GetCourseDesc(2);

		GameRun.Click(lobby.StateUI.CourseButton);
		GameRun.Click(course.ModeFactor.ModeInfoList[2].InfoButton);
		// Index 3 is course 2, which in the starting profile is still closed and so opens a
		// message instead of its stages.
		GameRun.Click(course.CourseFactor.CourseInfoList[3].InfoButton);

		Assert.Equal(SubMessageBoxState.eCourseBuyState, lobby.SubMessageBox.CurSubMessageState);
		// The localised text has slots for the gold grade count and the level, in that order.
		string expected = string.Format(Game.GameLocalTextManager.GetTextDesc("LOCAL_TYPE_COURSE_LOCK"), second.CourseUnLockCondition.GoldGradeCount, second.CourseUnLockCondition.Level);
		Assert.Equal(expected, lobby.SubMessageBox.SubBoxUIGroups.MessageComment.text);
		// Yes only closes the message; the course stays closed and the lobby remains on the course
		// screen.
		AnswerYes(lobby);
		Assert.Equal(CourseState.Close, Game.GamePlayerManager.GetCourseData(Game.GamePlayerChar.UserID, GameMode.NormalMode.ToString(), 2).CourseState);
		Assert.Equal(LobbyState.eLobbyScene_Course_State, Game.CurLobbyState);
		Assert.Empty(Host.Exceptions);
	}
}
