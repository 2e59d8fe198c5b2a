/*
 * Plays short sequences through holes, the lobby's boxes, the pause menu, the design scene and the
 * ad banners, using the LobbyTests and HoleTests helpers. Each test checks the state reached at
 * the end of a sequence rather than any single call. Banner reads a private field of
 * GoogleServiceManager by name.
 */
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using SharedData;

/// <summary>
/// Slips in the game's own code, tried as a player would.
/// </summary>
public class SlipTests
{
	[Fact]
	public void SpentPowerBallGivesBackTheIronBall()
	{
		GameScene scene = HoleTests.ToHole(101, INVEN_ITEM_TYPE.PowerBall);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		// The stock is read before the item is used, so the last assert proves exactly one power
		// ball was spent.
		int stock = GameManager.Instance.Config.GetValueInt("PowerBall");

		GameRun.Click(HoleTests.Item(scene, INVEN_ITEM_TYPE.PowerBall).Toggle);
		HoleTests.Shoot(scene);
		HoleTests.Land(ball, "Cell_Field");
		HoleTests.EndAlarms(scene);
		Assert.True(ball.IsBallType(INVEN_ITEM_TYPE.IronBall));

		// A drive, then a putt from the green: each at the gauge's power, not the power ball's 120.
		HoleTests.Shoot(scene);
		// The gauge's value is truncated to an int. For example, with FrameSeconds at 0.02 it
		// gives 80 × 0.52 = 41.6, which becomes 41.
		Assert.Equal((int)(80f * (0.5f + Host.FrameSeconds)), scene.InGamePlayUI.ShotPower);
		HoleTests.Land(ball, "Cell_Green");
		HoleTests.EndAlarms(scene);
		HoleTests.Shoot(scene);
		Assert.NotEqual(120, scene.InGamePlayUI.ShotPower);
		Assert.True(ball.IsBallType(INVEN_ITEM_TYPE.IronBall));
		Assert.Equal(stock - 1, GameManager.Instance.Config.GetValueInt("PowerBall"));
	}

	[Fact]
	public void QuickBoxReopenedAfterItsShopStartsTheHole()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Object.FindObjectOfType<LobbyUI>();
		MessagBoxUI box = lobby.MessageBox;
		LobbyTests.OpenFirstHole(lobby);

		// An item with no stock opens its shop; the shop's exit goes back to the quick box.
		GameRun.Click(LobbyTests.ShopItem(box.BoxUIGroups.QuickStateUI.InvenList, INVEN_ITEM_TYPE.EMPBall).Btn);
		Assert.Equal(MessageBoxState.eShopState, box.CurMessageBoxState);
		GameRun.Click(box.BoxUIGroups.ExitButton);
		Assert.Equal(MessageBoxState.eCourseState, box.CurMessageBoxState);

		GameRun.Click(box.BoxUIGroups.OkButton);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "InGameScene", 5f), "the hole's scene did not load");
	}

	[Fact]
	public void PauseMenuCloseGoesOnWithTheHole()
	{
		GameScene scene = HoleTests.ToHole(101);
		GameRun.Click(scene.InGamePlayUI.InGameUIGroups.MenuOpenButton);
		Assert.True(scene.InGamePlayUI.InGameUIGroups.PauseUI.activeSelf);

		// CloseButton must hide both the pause overlay and the menu, and the next shot must fly.
		GameRun.Click(scene.InGameMenuUI.InGameMenuUI.CloseButton);
		Assert.False(scene.InGamePlayUI.InGameUIGroups.PauseUI.activeSelf);
		Assert.False(scene.InGameMenuUI.gameObject.activeSelf);
		HoleTests.Shoot(scene);
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_FLY, scene.InGamePlayGroups.InGameBall.CurBallState);
	}

	[Fact]
	public void DesignSceneSaveAsWritesTheTypedValues()
	{
		GameRun.Reset();
		Host.LoadScene("GameDesignScene");
		Host.Step();

		// Fields are found by their labels as they stand. The saved keys " Power" and " Mass" keep
		// their leading space.
		GuiInput.Type("Title", "tune1");
		GuiInput.Type("파워", "50");
		GuiInput.Type("질량", "2");
		GuiInput.Type("중력", "-500");
		GuiInput.Press("Save As..");
		Host.Step();

		Option saved = new Option();
		Assert.True(saved.Open("tune1.txt", false));
		Assert.Equal(50, saved.GetValueInt(" Power"));
		Assert.Equal(2f, saved.GetValueFloat(" Mass"));
		Assert.Equal(-500f, saved.GetValueFloat("MapFactorGroup Gravity"));
	}

	[Fact]
	public void BannersShowOverTheBoxesAndTheLobbyHome()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Object.FindObjectOfType<LobbyUI>();
		// The main banner shows on the lobby home. Opening the hole's quick box creates
		// bannerView, and entering the hole hides the main banner.
		Assert.True(Banner("MainBannerView").IsVisible);
		// The hole's quick box makes the hole's banner.
		LobbyTests.OpenFirstHole(lobby);
		Assert.NotNull(Banner("bannerView"));
		GameRun.Click(lobby.MessageBox.BoxUIGroups.OkButton);
		GameScene scene = HoleTests.InHole();
		Assert.False(Banner("MainBannerView").IsVisible);

		// The restart's box over the pause menu.
		GameRun.Click(scene.InGamePlayUI.InGameUIGroups.MenuOpenButton);
		GameRun.Click(scene.InGameMenuUI.InGameMenuUI.RestartButton);
		// The restart box over the pause menu shows bannerView. After leaving that box and
		// resuming, holing out hides it again.
		Assert.True(Banner("bannerView").IsVisible);
		GameRun.Click(scene.InGameMessageBox.BoxUIGroups.ExitButton);
		GameRun.Click(scene.InGameMenuUI.InGameMenuUI.ResumeButton);

		HoleTests.HoleOut(scene);
		Assert.False(Banner("bannerView").IsVisible);
	}

	/// <summary>
	/// The ad manager's banner of that name.
	/// </summary>
	static BannerView Banner(string name)
	{
		// The name must match a private instance field exactly, or GetField returns null and the
		// next line throws.
		FieldInfo field = typeof(GoogleServiceManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
		return (BannerView)field.GetValue(GoogleServiceManager.GetInstance());
	}
}
