/*
 * Tests the game's platform hooks: calls to the Java plugin are recorded by AndroidBridge and read
 * back by method name, and the plugin's replies are injected by JavaReply as SendMessage calls on
 * the AndroidManager object. The tests cover the intro's network and country replies, billing
 * credits that follow each consume reply, Play Games cloud save and load, achievements and
 * leaderboard scores seen through the Local platform, the sound options, ad rewards, microphone
 * blowing, and the physics values of the design scene. Tests that need a hole borrow HoleTests to
 * enter it and hole out. CloudBytes reads the saved game back through the Play Games client so
 * that it can be compared with the profile.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The platform services (Java plugin, billing, Play Games, ads, microphone, sound) as the game
/// starts them. The Java side's replies come only from the test, as UnitySendMessage delivers
/// them to the AndroidManager object.
/// </summary>
public class PlatformTests
{
	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static LobbyUI Lobby()
	{
		return Object.FindObjectOfType<LobbyUI>();
	}

	/// <summary>
	/// The Java plugin's UnitySendMessage("AndroidManager", method, value).
	/// </summary>
	static void JavaReply(string method, string value)
	{
		// Unity's SendMessage calls the named method on the object's components straight away;
		// tests that expect deferred work follow it with Host.Step.
		GameObject.Find("AndroidManager").SendMessage(method, value);
	}

	static string PurchaseReply(int result, string sku)
	{
		// Only Result and Sku vary; Result is 0 in the success tests, and the failure test's
		// Result of 7 shows up in the analytics hit.
		return "{\"Result\":" + result + ",\"OrderId\":\"GPA.0001\",\"Sku\":\"" + sku + "\",\"purchaseData\":\"{}\",\"signature\":\"sig\"}";
	}

	static Local Platform
	{
		// The cast only succeeds while the active social platform is Local, whose Achievements and
		// Scores the hole-in-one tests inspect.
		get { return (Local)Social.Active; }
	}

	/// <summary>
	/// The lobby's Google Play button, then the panel's sign-in button.
	/// </summary>
	static void SignIn(LobbyUI lobby)
	{
		GameRun.Click(lobby.SceneUI.GooglePlayButton);
		GameRun.Click(lobby.GoogleUI.GoogleGroup.GoogleSignInButton);
	}

	[Fact]
	public void NetworkAndCountryRepliesChooseTheTablesAndTheLanguage()
	{
		GameRun.Reset();
		Program.StartScene("IntroScene");

		// The intro sends each query once and then waits for the replies below.
		Assert.Single(AndroidBridge.CallsTo("GetNetState"));
		Assert.Single(AndroidBridge.CallsTo("CallAndroid_GetLocalCountry"));
		// A "null" network state ends with NetConnetFailed set once loading finishes.
		JavaReply("ReturnCallNetWorkState", "null");
		JavaReply("ReturnCallCountryFunc", "ja");
		// Right after the replies, no table patch is flagged.
		Assert.False(Game.InitTablePatchFlag);

		// Up to 60 s of frames for the intro to finish loading and for the lobby to report itself
		// initialised.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "LobbyScene" && Game._initialize, 60f));
		Assert.True(Game.DataAssetBundle.NetConnetFailed);
		// The country reply selects the text language, so the YES key resolves to its Japanese
		// text.
		Assert.Equal("ja", Game.GameLocalTextManager.Language);
		Assert.Equal("はい", Game.GameLocalTextManager.GetTextDesc("YES"));
		Assert.Empty(Host.Exceptions);
	}

	static QuickButtonInfo CashItem(LobbyShopUI shop, SharedData.INVEN_ITEM_TYPE type)
	{
		// Matches on BtnIndex in the same way as LobbyTests.ShopItem, but works for both the
		// lobby's shop and the hole's shop.
		return shop.ShopUIGroup.CashShopData.CashShopItemList.Find(info => info.BtnIndex == (int)type);
	}

	[Fact]
	public void APurchaseReplyInAHoleCreditsGoldOnce()
	{
		GameScene scene = HoleTests.ToHole(101);
		long gold = Game.UserPlayerData.Cristal;
		// The sub message box's "to the cash shop" answer, then the cash tab and an item.
		scene.OnCashShopMove();
		GameRun.Click(scene.InGameUIShop.ShopUIGroup.CashButton);
		GameRun.Click(CashItem(scene.InGameUIShop, SharedData.INVEN_ITEM_TYPE.golftrix_10coins).Btn);
		// The click only starts billing; the credit waits for the reply below.
		Assert.Equal("golftrix_10coins", AndroidBridge.CallsTo("InAppBuyItem_U")[0].Args[0]);

		JavaReply("InAppConsumeResult_J", PurchaseReply(0, "golftrix_10coins"));
		// One frame is enough for the reply to update the balance, the profile and the hole's gold
		// label.
		Host.Step();

		// The golftrix_10coins SKU credits 10 gold.
		Assert.Equal(gold + 10, Game.UserPlayerData.Cristal);
		Assert.Equal(gold + 10, Game.Config.GetValueLong("Cristal"));
		// The label uses the current culture's group separators, e.g. 12345 shows as 12,345 under
		// an English culture.
		Assert.Equal(string.Format("{0:n0}", gold + 10), scene.InGamePlayUI.InGameUIGroups.GoldFactor.text);
	}

	[Fact]
	public void ALobbyPurchaseIsCreditedOnlyWhenItsReplyArrivesEachTime()
	{
		GameRun.ToLobby();
		LobbyUI lobby = Lobby();
		long gold = Game.UserPlayerData.Cristal;
		GameRun.Click(lobby.StateUI.ShopButton);
		GameRun.Click(lobby.ShopUI.ShopUIGroup.CashButton);

		GameRun.Click(CashItem(lobby.ShopUI, SharedData.INVEN_ITEM_TYPE.golftrix_10coins).Btn);
		// Two seconds with no reply leave the gold unchanged, so crediting depends on the reply
		// and not on the click.
		Host.RunSeconds(2f);
		Assert.Equal(gold, Game.UserPlayerData.Cristal);
		JavaReply("InAppConsumeResult_J", PurchaseReply(0, "golftrix_10coins"));
		// Asserted with no frame in between, so the lobby credits while the reply is being
		// handled.
		Assert.Equal(gold + 10, Game.UserPlayerData.Cristal);

		GameRun.Click(CashItem(lobby.ShopUI, SharedData.INVEN_ITEM_TYPE.golftrix_10coins).Btn);
		JavaReply("InAppConsumeResult_J", PurchaseReply(0, "golftrix_10coins"));
		// A second purchase with its own reply adds another 10, giving 20 over the start, so a
		// reply is not treated as a repeat.
		Assert.Equal(gold + 20, Game.UserPlayerData.Cristal);
		Assert.Equal(2, AndroidBridge.CallsTo("InAppBuyItem_U").Count);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AFailedPurchaseReplyCreditsNothing()
	{
		GameRun.ToLobby();
		long gold = Game.UserPlayerData.Cristal;

		// A failing buy result followed by a consume reply with Result 7, with no purchase started
		// at all.
		JavaReply("InAppBuyItemResult_J", "-1005");
		JavaReply("InAppConsumeResult_J", PurchaseReply(7, "golftrix_10coins"));
		Host.Step();

		Assert.Equal(gold, Game.UserPlayerData.Cristal);
		// The failure is logged as an analytics screen hit that carries the consume Result.
		Assert.Contains("screen [INAPP_ERROR_7]", GoogleServiceManager.GetInstance().GoogleAnalytics.Hits);
	}

	/// <summary>
	/// What the saved game holds now, read through the Play Games client.
	/// </summary>
	static byte[] CloudBytes()
	{
		byte[] bytes = null;
		ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
		// The nested callbacks store the read bytes; bytes stays null if they do not run during
		// the two frames.
		client.OpenWithAutomaticConflictResolution("GolfTrix_SaveData", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
			(status, game) => client.ReadBinaryData(game, (read, data) => bytes = data));
		// Two frames give the open and read callbacks time to run before the bytes are returned.
		Host.Step(2);
		return bytes;
	}

	[Fact]
	public void CloudSaveWritesTheProfileAndCloudLoadReadsItBack()
	{
		GameRun.ToLobby();
		SignIn(Lobby());
		GoogleServiceManager google = GoogleServiceManager.GetInstance();
		// A text snapshot of the profile before the cloud round trip, compared with the loaded
		// profile at the end.
		string saved = Game.Config.ToString();

		Assert.True(Social.localUser.authenticated);
		google.SaveToCloud();
		Assert.True(Host.RunUntil(() => google.CloudState == SharedData.CloudState.CloudSuccState, 1f));
		// The cloud holds exactly the profile's bytes.
		Assert.Equal(Game.Config.ToBytes(), CloudBytes());

		// A local change, so that a successful load is seen to overwrite it.
		Game.Config.SetValue("GameMoney", 1, false);
		google.LoadToCloud();
		// Right after the load call the state is open; success comes only after frames run.
		Assert.Equal(SharedData.CloudState.CloudOpenState, google.CloudState);
		Assert.True(Host.RunUntil(() => google.CloudState == SharedData.CloudState.CloudSuccState, 1f));
		// The whole profile matches the earlier snapshot, including GameMoney, which was set to 1
		// above.
		Assert.Equal(saved, Game.Config.ToString());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CloudSaveWhileSignedOutStoresNothing()
	{
		GameRun.ToLobby();
		GoogleServiceManager google = GoogleServiceManager.GetInstance();

		google.SaveToCloud();
		Host.Step(2);

		// While signed out, the save stays in its open state and the service waits on
		// authentication.
		Assert.Equal(SharedData.CloudState.CloudOpenState, google.CloudState);
		Assert.Equal(GoogleServiceManager.eGoogleState.eGoogle_AuthCall, google.GoogleState);
		SignIn(Lobby());
		// Assert.Empty needs a non-null array, so the saved game can be read but holds no bytes.
		Assert.Empty(CloudBytes());
	}

	[Fact]
	public void BackgroundMusicAndEffectsFollowTheSoundOptions()
	{
		// The folder is reused below, so the second start reads the options saved by this one.
		string folder = GameRun.Reset();
		GameRun.ToLobby(folder);
		LobbyUI lobby = Lobby();
		AudioSource music = GameObject.Find("bgm_logo").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		// Escape makes the back button sound play from an object named after its clip.
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.Equal("BackBtnSound", GameObject.Find("BackBtnSound").GetComponent<AudioSource>().clip.name);

		// The option button toggles the music: the first click stops it and the second starts it
		// again.
		GameRun.Click(lobby.SceneUI.OptionButton);
		Assert.False(music.isPlaying);
		GameRun.Click(lobby.SceneUI.OptionButton);
		Assert.True(music.isPlaying);

		// Both options off, as saved in the profile: the next start plays neither.
		Game.Config.SetValue("BgSoundOption", "False", false);
		Game.Config.SetValue("EffectSoundOption", "False", true);
		// The restart reads both options from the saved profile.
		GameRun.ToLobby(folder);
		Assert.False(GameObject.Find("bgm_logo").GetComponent<AudioSource>().isPlaying);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		// With effects off, no BackBtnSound object is created at all.
		Assert.Null(GameObject.Find("BackBtnSound"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SignInThenAHoleInOneRecordsAnAchievementAndALeaderboardScore()
	{
		GameRun.ToLobby();
		SignIn(Lobby());
		Assert.True(Social.localUser.authenticated);
		// The hole is chosen by map ID before the sub scene loads, and HoleTests.InHole then waits
		// for play to start.
		Game.SelectMapID = 101;
		Application.LoadLevel("InGameSubScene");
		GameScene scene = HoleTests.InHole();

		HoleTests.HoleOut(scene);

		// The hole-in-one achievement is reported as fully complete (100.0).
		Assert.Equal(100.0, Platform.Achievements["YOUR_ACHIEVEMENT_ID_HOLE_IN_ONE"]);
		string board = Game.UserDefaultDataManager.GetUserDefaultData().LeaderBoardID;
		// The score posted equals the saved best for the key course_stage_mapID_MaxPoint of map
		// 101.
		Assert.Equal(Game.Config.GetValueLong("1_1_101_MaxPoint"), Platform.Scores[board]);
	}

	[Fact]
	public void SignedOutAHoleInOneRecordsNothing()
	{
		GameScene scene = HoleTests.ToHole(101);

		HoleTests.HoleOut(scene);

		// Not signed in, the same hole-in-one reports nothing to the platform.
		Assert.False(Social.localUser.authenticated);
		Assert.Empty(Platform.Achievements);
		Assert.Empty(Platform.Scores);
	}

	[Fact]
	public void TheResultScreensAdPaysTheMapsReward()
	{
		GameScene scene = HoleTests.ToHole(101);
		HoleTests.HoleOut(scene);
		ResultUI result = scene.InGamePlayUI.ResultUIGroups;
		long points = Game.UserPlayerData.Gold;

		GameRun.Click(result.ResultUIGroups.UnityAdsButton);
		// Two frames let the ad finish and pay its reward.
		Host.Step(2);

		// Map 101 gives 50 points for a watched ad, once.
		Assert.Equal(points + 50, Game.UserPlayerData.Gold);
		Assert.Equal(points + 50, Game.Config.GetValueLong("GameMoney"));
		// The button hides after one use, so the reward can only be paid once.
		Assert.False(result.ResultUIGroups.UnityAdsButton.gameObject.activeSelf);
		// The last placement shown is checked, so earlier ads in the run do not matter.
		Assert.Equal("ads0001", UnityEngine.Advertisements.Advertisement.Shown[UnityEngine.Advertisements.Advertisement.Shown.Count - 1]);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// A whistle of pitch hz on the microphone for this many seconds (mono, at the output rate).
	/// </summary>
	internal static void Blow(float hz, float seconds)
	{
		int rate = AudioSettings.outputSampleRate;
		// The count is truncated, e.g. 48000 Hz × 0.1 s gives 4800 samples.
		float[] samples = new float[(int)(rate * seconds)];
		for (int i = 0; i < samples.Length; i++)
		{
			// A sine wave at half full scale, with the phase taken from the sample index over the
			// rate.
			samples[i] = 0.5f * Mathf.Sin(2f * Mathf.PI * hz * i / rate);
		}
		MicrophoneFeed.Feed(samples);
	}

	[Fact]
	public void BlowingNearTheHoleSendsTheBallToIt()
	{
		GameScene scene = HoleTests.ToHole(101);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		// The hole's cell is found by tag, to place the ball relative to it.
		Transform hole = GameObject.FindWithTag("Cell_HolIn").transform;
		HoleTests.Shoot(scene);
		// The ball lies 10 units on the hole's negative x side, so heading towards the hole means
		// a positive x velocity.
		ball.transform.position = hole.position + new Vector3(-10f, 0f, 0f);
		HoleTests.Land(ball, "Cell_Field");
		HoleTests.EndAlarms(scene);
		// Landing on the field near the hole, once the alarms end, shows the blowing controls.
		Assert.True(scene.InGamePlayUI.InGameUIGroups.BlowingController.activeSelf);

		GameRun.Click(scene.InGamePlayUI.InGameUIGroups.BlowingButton);
		// The music volume is asked for and turned down while the microphone listens.
		Assert.Single(AndroidBridge.CallsTo("CallAndroid_GetCurrentMusicVolume"));
		// The reply gives the volume in force before listening, and it is set back afterwards.
		JavaReply("ReturnCallVolumeFunc", "7");
		Host.RunSeconds(1f);
		// Silence: the ball waits.
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP, ball.CurBallState);
		// Null means the default microphone, which is recording while the ball waits.
		Assert.True(Microphone.IsRecording(null));

		// A 2 kHz whistle for 0.1 s, with three frames to handle it.
		Blow(2000f, 0.1f);
		Host.Step(3);

		// The microphone handler is removed from the scene once the ball is launched.
		Assert.Null(scene.GetComponent<MicHandle>());
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_FLY, ball.CurBallState);
		Assert.True(ball.BallRigid.velocity.x > 0f, "the ball moves towards the hole");
		// The music volume is set back to the 7 reported earlier.
		Assert.Equal(7, AndroidBridge.CallsTo("CallAndroid_SetMusicVolume")[0].Args[0]);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void DesignSceneLoadsItsBallAndMapAndAppliesThePhysicValues()
	{
		GameRun.Reset();
		Host.LoadScene("GameDesignScene");
		Host.Step();
		GameBall ball = Object.FindObjectOfType<GameBall>();
		GameMap map = Object.FindObjectOfType<GameMap>();
		Assert.NotNull(ball);
		// The map is turned 180 degrees about y, compared to three decimal places.
		Assert.Equal(180f, map.transform.localEulerAngles.y, 3);

		// Four labelled fields receive power 50, mass 2, bounciness 0.5 and gravity -500; Multiply
		// and PlayBall then apply them and shoot.
		GuiInput.Type("파워", "50");
		GuiInput.Type("질량", "2");
		GuiInput.Type("반발력", "0.5");
		GuiInput.Type("중력", "-500");
		GuiInput.Press("Multiply");
		GuiInput.Press("PlayBall");
		Host.Step();

		Rigidbody body = ball.GetComponent<Rigidbody>();
		// Each value typed above is found on the ball's rigidbody, on its collider material and in
		// the global gravity.
		Assert.Equal(2f, body.mass);
		Assert.Equal(0.5f, ball.GetComponent<SphereCollider>().material.bounciness);
		Assert.Equal(PhysicMaterialCombine.Multiply, ball.GetComponent<SphereCollider>().material.frictionCombine);
		Assert.Equal(new Vector3(0f, -500f, 0f), Physics.gravity);
		// The map's mesh collider is also given a physics material.
		Assert.NotNull(map.GetComponentInChildren<MeshCollider>().material);
		Assert.True(body.velocity.magnitude > 0f, "the ball is shot");
		Assert.Empty(Host.Exceptions);
	}
}
