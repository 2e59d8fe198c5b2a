/*
 * Uses the game manager's services directly and checks how each one behaves on missing, failed or
 * unusual input. Some tests build a service on its own after GameRun.Reset (Option, AtlasManager,
 * MicControlC), and others reach it inside a running lobby or hole. Ad banners are private fields
 * of GoogleServiceManager, so MainBanner reads them by reflection.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The game manager's services as the game reaches them: sounds, the option file, table
/// downloads, atlases, the ball table, ads, the cloud save and the microphone.
/// </summary>
public class ServiceTests
{
	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	[Fact]
	public void ABackgroundSoundThatIsNowherePlaysNothingOnce()
	{
		GameRun.ToLobby();
		GameSoundManager sound = Game.GameSoundManager;

		// BackGroundSoundPlay still returns an object for an unknown name, while the clip variant
		// returns null. After a frame, no object named after the missing sound may exist.
		Assert.NotNull(sound.BackGroundSoundPlay("no_such_sound", false));
		Assert.Null(sound.BackGroundSoundPlayClip("no_such_sound", false));
		Host.Step();

		Assert.Null(GameObject.Find("no_such_sound"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnOptionFileThatDidNotOpenIsNotSavedTo()
	{
		GameRun.Reset();
		Option option = new Option();

		// Open reports false for a missing file. SetValue still keeps the value in memory, yet no
		// file may appear under persistentDataPath.
		Assert.False(option.Open("Missing.dat", false));
		option.SetValue("Level", 2, true);

		Assert.Equal(2, option.GetValueInt("Level"));
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Missing.dat")));
	}

	[Fact]
	public void AFailedTableDownloadIsReportedToItsCaller()
	{
		GameRun.ToLobby();
		bool answered = false;
		// The table starts as a non-null document, so the Null assert proves the callback replaced
		// it.
		XmlDocument table = new XmlDocument();

		// The .invalid top-level domain never resolves, so the download always fails. Here the
		// callback must still run and must receive null.
		Game.AssetLoadManager.LoadXmlFromWww("https://patch.invalid/GameBall.xml", -1, null, (XmlDocument xml) =>
		{
			answered = true;
			table = xml;
		});

		Assert.True(Host.RunUntil(() => answered, 2f));
		Assert.Null(table);
	}

	[Fact]
	public void AnAtlasAlreadyHeldIsLoadedAtOnce()
	{
		GameRun.Reset();
		AtlasManager atlases = new AtlasManager();
		// The atlas is registered under its key before AtlasLoad is called, so the load finds it
		// already held and reports IsLoaded without waiting for a frame.
		atlases.AtlasList.Add("Main", new GameObject("Main").AddComponent<UIAtlas>());

		atlases.AtlasLoad("Main");

		Assert.True(atlases.IsLoaded);
	}

	[Fact]
	public void BallColoursReadTheSameUnderACommaLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma. The culture applies only while the tables load, and
		// the finally block restores it even if loading throws.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			GameRun.ToLobby();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}

		GameBallDesc power = Game.GameBallDescManager.GetBallDesc((int)SharedData.INVEN_ITEM_TYPE.PowerBall);
		// The power ball's colour must still parse as 1, 0.3 and 0.2.
		Assert.Equal(new Color(1f, 0.3f, 0.2f), power.selectballcolor);
		Assert.Empty(Host.Exceptions);
	}

	static BannerView MainBanner()
	{
		// Reads the private instance field by reflection. A misspelled name would make GetField
		// return null.
		FieldInfo field = typeof(GoogleServiceManager).GetField("MainBannerView", BindingFlags.NonPublic | BindingFlags.Instance);
		return (BannerView)field.GetValue(GoogleServiceManager.GetInstance());
	}

	[Fact]
	public void AMainBannerThatFailedIsRequestedAgainBackOnTheLobbyHome()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Object.FindObjectOfType<LobbyUI>();
		// AdMob's answer: the main banner had no ad to show.
		GoogleServiceManager.GetInstance().HandleMainAdFailedToLoad(MainBanner(), new AdFailedToLoadEventArgs { Message = "No fill" });

		// Opening the shop and pressing Escape returns to the lobby home, which must show the
		// failed banner again.
		GameRun.Click(lobby.StateUI.ShopButton);
		Host.PressKey(KeyCode.Escape);
		Host.Step();

		Assert.Equal(SharedData.LobbyState.eLobbyScene_Lobby_State, Game.CurLobbyState);
		Assert.True(MainBanner().IsVisible);
	}

	[Fact]
	public void ACloudSaveWhoseCommitFailsIsNotMarkedDone()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Object.FindObjectOfType<LobbyUI>();
		GameRun.Click(lobby.SceneUI.GooglePlayButton);
		GameRun.Click(lobby.GoogleUI.GoogleGroup.GoogleSignInButton);
		GoogleServiceManager google = GoogleServiceManager.GetInstance();

		google.SaveToCloud();
		// Signed out while the save is opening: the commit is refused.
		google.GooglePlayServiceLogOut();
		Host.Step(3);

		Assert.NotEqual(SharedData.CloudState.CloudSuccState, google.CloudState);
	}

	[Fact]
	public void BlowingListensOnTheDevicesOwnMicrophone()
	{
		GameScene scene = HoleTests.ToHole(101);
		// The device list names a microphone other than the default one, and blowing must record
		// on that name.
		MicrophoneFeed.Devices = new[] { "USB Microphone" };
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		HoleTests.Shoot(scene);
		// The ball is placed 10 units along negative x from the hole cell and landed on the field,
		// so the blowing button becomes usable.
		ball.transform.position = GameObject.FindWithTag("Cell_HolIn").transform.position + new Vector3(-10f, 0f, 0f);
		HoleTests.Land(ball, "Cell_Field");
		HoleTests.EndAlarms(scene);

		GameRun.Click(scene.InGamePlayUI.InGameUIGroups.BlowingButton);
		Host.Step();
		Assert.True(Microphone.IsRecording("USB Microphone"));

		PlatformTests.Blow(2000f, 0.1f);
		Host.Step(3);
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_FLY, ball.CurBallState);
	}

	[Fact]
	public void AMicrophoneMeterWithNoMicrophoneWaitsForOne()
	{
		GameRun.Reset();
		// With no devices, the meter must survive two frames without throwing. It then picks up
		// the device that appears on the next frame.
		MicrophoneFeed.Devices = new string[0];
		MicControlC meter = new GameObject("Meter").AddComponent<MicControlC>();
		Host.Step(2);
		Assert.Empty(Host.Exceptions);

		MicrophoneFeed.Devices = new[] { "USB Microphone" };
		Host.Step();

		Assert.Equal("USB Microphone", meter.selectedDevice);
		Assert.Empty(Host.Exceptions);
	}
}
