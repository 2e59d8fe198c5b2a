using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.StandIn;
using Xunit;
using SharedData;

/// <summary>
/// The screens as the player meets them: the character screen's tabs, the shop and the message
/// box's shop with items the tables price or describe oddly, the free coins' cooldown, the lobby
/// loaded again, the blowing skill in a hole and the result screen's way out.
/// </summary>
public class ScreenTests
{
	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static LobbyUI Lobby()
	{
		return UnityEngine.Object.FindObjectOfType<LobbyUI>();
	}

	[Fact]
	public void TheHistoryTabShowsTheHistoryInsteadOfTheDecals()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		LobbyCharInfoUI.LobbyCharInfoGroup info = lobby.CharInfoUI.CharInfoGroups;
		GameRun.Click(lobby.SceneUI.LobbySceneGroup.CharInfo);
		Assert.True(info.LobbyTabDecal.OwnObject.activeSelf);
		Assert.False(info.LobbyTabHistory.OwnObject.activeSelf);

		GameRun.Click(lobby.CharInfoUI.transform.Find("Tabs/HistoryTab"));
		Assert.True(info.LobbyTabHistory.OwnObject.activeSelf);
		Assert.False(info.LobbyTabDecal.OwnObject.activeSelf);

		GameRun.Click(lobby.CharInfoUI.transform.Find("Tabs/DecalTab"));
		Assert.True(info.LobbyTabDecal.OwnObject.activeSelf);
		Assert.False(info.LobbyTabHistory.OwnObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheShopLeavesOutAnItemTheItemTableLacks()
	{
		// The shop's table names a point pack that the item table has no row for.
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		LobbyShopUI.ShopUIGroups shop = lobby.ShopUI.ShopUIGroup;
		GameShopSlotDesc slots = Game.GameShopSlotManager.GetItemDesc(1);
		int items = slots.ItemList.Count;
		slots.ItemList.Insert(1, INVEN_ITEM_TYPE.PointItem03);

		GameRun.Click(lobby.StateUI.ShopButton);
		GameRun.Click(shop.GoodsButton);

		// Two blanks each side and every item the item table knows.
		Assert.Equal(items + 4, shop.ShopData.GMShopItemList.Count);
		Assert.Null(LobbyTests.ShopItem(shop.ShopData.GMShopItemList, INVEN_ITEM_TYPE.PointItem03));
		GameRun.Click(LobbyTests.ShopItem(shop.ShopData.GMShopItemList, INVEN_ITEM_TYPE.PowerBall).Btn);
		Assert.Equal(SubMessageBoxState.eShopBuyState, lobby.SubMessageBox.CurSubMessageState);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheBoxShopSellsNoBallThatHasNoPointPrice()
	{
		// The item table prices the EMP ball in gold only: the box's shop sells balls for points.
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		MessagBoxUI box = lobby.MessageBox;
		Game.GameItemDescManager.GetItemDesc((int)INVEN_ITEM_TYPE.EMPBall).ItemCostDataList[0].costtype = GAME_COSTTYPE.GAME_GOLD;
		long points = Game.UserPlayerData.Gold;
		long gold = Game.UserPlayerData.Cristal;

		LobbyTests.OpenFirstHole(lobby);
		GameRun.Click(LobbyTests.ShopItem(box.BoxUIGroups.QuickStateUI.InvenList, INVEN_ITEM_TYPE.EMPBall).Btn);
		Assert.Equal(MessageBoxState.eShopState, box.CurMessageBoxState);
		Assert.All(box.BoxUIGroups.ShopStateUI.ShopItemList, slot => Assert.True(slot.EtcBool, "a slot with no point price is on sale"));

		GameRun.Click(box.BoxUIGroups.ShopStateUI.ShopItemList[1].Btn);
		Assert.Equal(SubMessageBoxState.eCashShopInduceState, lobby.SubMessageBox.CurSubMessageState);
		Assert.Equal(0, LobbyTests.ItemCount(INVEN_ITEM_TYPE.EMPBall));
		Assert.Equal(points, Game.UserPlayerData.Gold);
		Assert.Equal(gold, Game.UserPlayerData.Cristal);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FreeCoinsWaitTheirCooldownWhenTheNextAdComesLate()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		PenaltyDesc rule = Game.GamePenaltyDescManager.GetPenaltyDesc();
		long gold = Game.UserPlayerData.Cristal;
		// The ad network has one ad: after it, none is ready.
		Advertisement.Fill = 1;

		GameRun.Click(lobby.SceneUI.GetFreeButton);
		Host.RunSeconds(1f);
		Assert.True(Game.UserPlayerData.Cristal > gold);
		Assert.True(lobby.SceneUI.LobbySceneGroup.AdsNoReady.gameObject.activeSelf);

		// Ads come back, long before the RechargeTime (600 s) of the cooldown is over.
		Advertisement.Fill = -1;
		Host.RunSeconds(45f);
		Assert.False(lobby.SceneUI.GetFreeButton.isEnabled);
		Assert.False(lobby.SceneUI.LobbySceneGroup.AdsNoReady.gameObject.activeSelf);
		Assert.True(lobby.SceneUI.LobbySceneGroup.GetFreeTime.gameObject.activeSelf);
		double wait = new DateTime(Game.GetFreeRemainTime).Subtract(DateTime.Now).TotalSeconds;
		Assert.InRange(wait, rule.RechargeTime - 120, rule.RechargeTime);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ALobbyLoadedAgainLeavesTheOldOnesOfferRepliesAlone()
	{
		GameRun.ToLobby();
		TapjoyUnity.TJPlacement first = Lobby().SceneUI.GetFree;

		Application.LoadLevel("LobbyScene");
		LobbyUI lobby = null;
		Assert.True(Host.RunUntil(() => (lobby = Lobby()) != null && lobby.SceneUI.GetFree != first && lobby.SceneUI.gameObject.activeSelf, 60f), "the lobby did not load again");
		Host.RunSeconds(1f);

		// The reply to the first lobby's offer request comes after that lobby is gone.
		first.RequestContent();
		Assert.Equal(0, first.ShowCount);
		Assert.True(first.IsContentReady());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheBlowingSkillIsPickedOnTheFirstTap()
	{
		GameScene scene = HoleTests.ToHole(101);
		InvenToryUI inven = scene.InVenToryGameUI;
		UIToggle blowing = HoleTests.Item(scene, INVEN_ITEM_TYPE.BlowingItem).Toggle;

		GameRun.Click(blowing);
		Assert.Equal(INVEN_ITEM_TYPE.BlowingItem, inven.SelectSkill);
		Assert.True(blowing.value);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ANearPinWithNoBonusPointsStillEndsTheCountAndPays()
	{
		GameScene scene = HoleTests.ToHole(101);
		ResultUI result = scene.InGamePlayUI.ResultUIGroups;
		long gold = Game.UserPlayerData.Gold;
		HoleTests.Shoot(scene);
		HoleTests.Enter(scene.InGamePlayGroups.InGameBall, "Cell_HolIn");
		HoleTests.EndAlarms(scene);
		// The hole's bonuses as the scene hands them over: a near pin worth no points, putted.
		result.ClearFactor2(null, 0, true, true, 0);

		HoleTests.ResultShown(scene);
		Assert.True(result.ResultUIGroups.NextHole.gameObject.activeSelf);
		Assert.True(result.ResultUIGroups.MainMenu.gameObject.activeSelf);
		// The gold grade's 200 points and the lobby's first quest's 100.
		Assert.Equal(gold + 200 + 100, Game.UserPlayerData.Gold);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void WithoutItsAnimationsTheResultScreenShowsItsWayOutAfterTenSeconds()
	{
		GameScene scene = HoleTests.ToHole(101);
		ResultUI.ResultUIGroup result = scene.InGamePlayUI.ResultUIGroups.ResultUIGroups;
		HoleTests.Shoot(scene);
		HoleTests.Enter(scene.InGamePlayGroups.InGameBall, "Cell_HolIn");
		HoleTests.EndAlarms(scene);
		Assert.True(result.OwnObject.activeSelf);
		Assert.False(result.MainMenu.gameObject.activeSelf);

		Host.RunSeconds(11f);
		Assert.True(result.NextHole.gameObject.activeInHierarchy);
		Assert.True(result.MainMenu.gameObject.activeInHierarchy);
		GameRun.Click(result.MainMenu);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "LobbyScene", 10f));
	}
}
