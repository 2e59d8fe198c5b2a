/*
 * Drives the lobby and hole scenes by clicking buttons and pressing keys, then checks which panels
 * are active and what the game manager holds. Each test starts its own run with GameRun.ToLobby,
 * HoleTests.ToHole or GameRun.Reset, so the tests share only the GameManager instance reached
 * through Game. BuyPack serves both quick-slot purchase tests: it needs the message box already in
 * its shop state, and it checks the purchase by comparing the gold and the item count before and
 * after. Every test ends by asserting that Host.Exceptions is empty, so an exception raised during
 * any step fails the test even when the panels look right.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using SharedData;

/// <summary>
/// What the scenes hold beside the code's fields (Assets/Scenes): the course screen's panels, the
/// message box's packs, the in-hole windows and shop, the intro's shared materials and the
/// tutorials, each used as the player uses it.
/// </summary>
public class SceneTests
{
	/// <summary>
	/// Read afresh on every use, so after a scene load a test sees whatever GameManager.Instance is
	/// at that moment rather than a copy taken earlier.
	/// </summary>
	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static void BackKey()
	{
		// The step after the press gives the scene a frame to handle Escape before the caller
		// asserts anything.
		Host.PressKey(KeyCode.Escape);
		Host.Step();
	}

	/// <summary>
	/// The second slot of the box's shop (a pack of five and its bonus), bought with "Yes".
	/// </summary>
	static void BuyPack(MessagBoxUI box, SubMessageBoxUI sub, INVEN_ITEM_TYPE type)
	{
		// The gold and the stock are taken before anything is clicked, so the final asserts check
		// differences rather than fixed totals.
		long points = Game.UserPlayerData.Gold;
		int count = LobbyTests.ItemCount(type);
		Assert.Equal(MessageBoxState.eShopState, box.CurMessageBoxState);
		// The shop list must hold exactly four slots, and index 1 picks the second one.
		Assert.Equal(4, box.BoxUIGroups.ShopStateUI.ShopItemList.Count);
		QuickButtonInfo pack = box.BoxUIGroups.ShopStateUI.ShopItemList[1];
		// BtnIndex carries the item type as an int, so this proves the slot sells the item that
		// opened the box.
		Assert.Equal((int)type, pack.BtnIndex);
		Assert.True(pack.EtcInt1 >= 5);

		// Clicking the pack moves the sub box into its buy state, and its CancelButton is the one
		// that completes the purchase here.
		GameRun.Click(pack.Btn);
		Assert.Equal(SubMessageBoxState.eShopBuyState, sub.CurSubMessageState);
		GameRun.Click(sub.SubBoxUIGroups.CancelButton);
		// For example, with 0 in stock, EtcInt1 of 6, 1000 gold and EtcInt2 of 300, the player
		// must end with 6 of the item and 700 gold.
		Assert.Equal(count + pack.EtcInt1, LobbyTests.ItemCount(type));
		Assert.Equal(points - pack.EtcInt2, Game.UserPlayerData.Gold);
	}

	[Fact]
	public void BackWalksFromTheHolesToTheCoursesToTheEpisodesToHome()
	{
		// The path goes from the course button to mode entry 2, then to course entry 2, which
		// shows the stage view, and then back one level at a time.
		GameRun.ToLobby();
		LobbyUI lobby = UnityEngine.Object.FindObjectOfType<LobbyUI>();
		LobbyCourseUI.CoruseUIGroups course = lobby.CourseUI.CourseUIGroup;
		GameRun.Click(lobby.StateUI.CourseButton);
		GameRun.Click(course.ModeFactor.ModeInfoList[2].InfoButton);
		// Each level is checked twice: the new panel is active in the hierarchy and the panel it
		// replaced has its own flag turned off.
		Assert.True(course.CourseFactor.OwnObject.activeInHierarchy);
		Assert.False(course.ModeFactor.OwnObject.activeSelf);
		GameRun.Click(course.CourseFactor.CourseInfoList[2].InfoButton);
		Assert.True(course.StageFactor.OwnObject.activeInHierarchy);
		Assert.False(course.CourseFactor.OwnObject.activeSelf);

		// Escape and the scene's BackButton each step back exactly one level, and a final Escape
		// leaves the course screen for the lobby home state.
		BackKey();
		Assert.True(course.CourseFactor.OwnObject.activeInHierarchy);
		Assert.False(course.StageFactor.OwnObject.activeSelf);
		GameRun.Click(lobby.SceneUI.LobbySceneGroup.BackButton);
		Assert.True(course.ModeFactor.OwnObject.activeInHierarchy);
		Assert.False(course.CourseFactor.OwnObject.activeSelf);
		BackKey();
		Assert.Equal(LobbyState.eLobbyScene_Lobby_State, Game.CurLobbyState);
		Assert.True(lobby.StateUI.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheQuickSlotBoxSellsPacksOfAnItemThePlayerHasNone()
	{
		GameRun.ToLobby();
		LobbyUI lobby = UnityEngine.Object.FindObjectOfType<LobbyUI>();
		LobbyTests.OpenFirstHole(lobby);
		MessagBoxUI box = lobby.MessageBox;
		// The player must own none of the item, because only then does clicking its quick slot
		// open the shop state that BuyPack requires.
		Assert.Equal(0, LobbyTests.ItemCount(INVEN_ITEM_TYPE.EMPBall));
		GameRun.Click(box.BoxUIGroups.QuickStateUI.InvenList.Find(info => info.BtnIndex == (int)INVEN_ITEM_TYPE.EMPBall).Btn);

		BuyPack(box, lobby.SubMessageBox, INVEN_ITEM_TYPE.EMPBall);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void InAHoleAnItemThePlayerHasNoneOpensTheBoxWithItsPacks()
	{
		GameScene scene = HoleTests.ToHole(101, INVEN_ITEM_TYPE.EMPBall);
		// The stock must be zero before the toggle, so the click opens the box with its packs
		// instead of using the item.
		Assert.Equal(0, LobbyTests.ItemCount(INVEN_ITEM_TYPE.EMPBall));
		GameRun.Click(HoleTests.Item(scene, INVEN_ITEM_TYPE.EMPBall).Toggle);

		BuyPack(scene.InGameMessageBox, scene.InGameSubMessageBox, INVEN_ITEM_TYPE.EMPBall);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AHoleOpensWithOnlyItsPlayUIAndEscapeOpensThePauseMenu()
	{
		GameScene scene = HoleTests.ToHole(101);
		InGameUI ui = scene.InGamePlayUI;
		// Every window and overlay must start hidden, and the assert message names whichever one
		// is showing.
		foreach (Component window in new Component[] { scene.InGameMessageBox, scene.InGameSubMessageBox, scene.InGameUIShop, scene.InGameMenuUI, ui.QuestCompleteUI, ui.HelperUI })
		{
			Assert.False(window.gameObject.activeSelf, window.name + " is on show");
		}
		Assert.False(ui.InGameUIGroups.PauseUI.activeSelf);
		Assert.False(ui.InGameUIGroups.QuestUIObj.activeSelf);
		Assert.True(ui.InGameUIGroups.ShotButton.gameObject.activeInHierarchy);

		BackKey();
		Assert.True(scene.InGameMenuUI.gameObject.activeSelf);
		// The pause menu stops time, so the time scale must read exactly zero.
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheShopInAHoleShowsItsGoodsTab()
	{
		// A pack beyond the player's points leads to the shop, which opens on its gold tab.
		GameScene scene = HoleTests.ToHole(101, INVEN_ITEM_TYPE.EMPBall);
		LobbyShopUI.ShopUIGroups shop = scene.InGameUIShop.ShopUIGroup;
		GameRun.Click(HoleTests.Item(scene, INVEN_ITEM_TYPE.EMPBall).Toggle);
		// The third slot must cost more gold than the player holds, which sends the sub box to its
		// cash-shop state instead of the buy state.
		QuickButtonInfo pack = scene.InGameMessageBox.BoxUIGroups.ShopStateUI.ShopItemList[2];
		Assert.True(pack.EtcInt2 > Game.UserPlayerData.Gold);
		GameRun.Click(pack.Btn);
		Assert.Equal(SubMessageBoxState.eCashShopInduceState, scene.InGameSubMessageBox.CurSubMessageState);
		// Leaving the sub box through CancelButton opens the shop, and the shop starts on its cash
		// tab.
		GameRun.Click(scene.InGameSubMessageBox.SubBoxUIGroups.CancelButton);
		Assert.True(shop.CashShopUI.activeSelf);

		// GoodsButton swaps the cash panel for GM_ShopUI, and that panel's list must offer the
		// same item type.
		GameRun.Click(shop.GoodsButton);
		Assert.True(shop.GM_ShopUI.activeSelf);
		Assert.False(shop.CashShopUI.activeSelf);
		Assert.Contains(shop.ShopData.GMShopItemList, info => info.BtnIndex == (int)INVEN_ITEM_TYPE.EMPBall);

		// Leaving the shop leaves the hole's play on show: the result screen is not.
		GameRun.Click(shop.CashShopData.Exit);
		Assert.False(scene.InGameUIShop.gameObject.activeSelf);
		Assert.False(scene.InGamePlayUI.InGameUIGroups.PauseUI.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheNetworkReplyAtTheIntroIsTheOneTheLobbyActsOn()
	{
		// Starts from a cleared run so that the intro loads a fresh GameManager.
		GameRun.Reset();
		Program.StartScene("IntroScene");
		GameManager intro = Game;
		// The network reply is delivered by name through SendMessage to the AndroidManager object,
		// with "null" as its argument.
		GameObject.Find("AndroidManager").SendMessage("ReturnCallNetWorkState", "null");
		Assert.False(intro.InitTablePatchFlag);

		// Waits up to 60 seconds for the lobby. Assert.Same then proves the manager survived the
		// scene load as the same object, so the flag set at the intro is the one the lobby reads.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "LobbyScene", 60f));
		Assert.Same(intro, Game);
		Assert.False(Game.InitTablePatchFlag);
		Assert.NotNull(Game.SharedMaterialList.Find(material => material.name == "NumberMat"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HoleOneShowsItsTutorialsAndExitStepsThroughThem()
	{
		GameRun.ToLobby();
		Game.SelectMapID = 101;
		Application.LoadLevel("InGameSubScene");
		GameScene scene = null;
		// The lambda assigns scene while it polls, so once the wait succeeds scene holds the
		// GameScene whose tutorial is showing.
		Assert.True(Host.RunUntil(() => (scene = UnityEngine.Object.FindObjectOfType<GameScene>()) != null && scene.InGamePlayUI.HelperUI.gameObject.activeSelf, 60f), "no tutorial showed");
		HelpUI help = scene.InGamePlayUI.HelperUI;
		// While a tutorial is on screen, the game stays in PauseState.
		Assert.Equal(InGameState.PauseState, Game.CurGameSate);
		Assert.Equal(Game.GameLocalTextManager.GetTextDesc("HELP_SubTitle1"), help.HelperTitle.text);
		HelperCompListUI control = help.AllHelperList.Find(helper => helper.type == TutorialType.eTutorial_GAME_CONTROL1);
		Assert.True(control.TweenList[0].gameObject.activeSelf);
		Assert.False(control.TweenList[1].gameObject.activeSelf);
		// The second tween of the control tutorial turns on only after time passes, so 1.5 seconds
		// are run before checking it again.
		Host.RunSeconds(1.5f);
		Assert.True(control.TweenList[1].gameObject.activeSelf);

		// Each ExitButton click moves to the next subtitle. The third click closes the tutorial
		// and returns the game to PlayState.
		GameRun.Click(help.ExitButton);
		Assert.Equal(Game.GameLocalTextManager.GetTextDesc("HELP_SubTitle2"), help.HelperTitle.text);
		GameRun.Click(help.ExitButton);
		Assert.Equal(Game.GameLocalTextManager.GetTextDesc("HELP_SubTitle3"), help.HelperTitle.text);
		GameRun.Click(help.ExitButton);
		Assert.False(help.gameObject.activeSelf);
		Assert.Equal(InGameState.PlayState, Game.CurGameSate);

		// Clearing the alarms and shooting shows that play really resumed: the ball must be in
		// flight.
		HoleTests.EndAlarms(scene);
		HoleTests.Shoot(scene);
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_FLY, scene.InGamePlayGroups.InGameBall.CurBallState);
		Assert.Empty(Host.Exceptions);
	}
}
