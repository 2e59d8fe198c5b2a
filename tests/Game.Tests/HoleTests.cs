using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using SharedData;

/// <summary>
/// A hole, as the lobby starts it: InGameSubScene, then InGameScene. The physics engine is not
/// rebuilt, so each test delivers the collision or trigger call that the physics would, and calls
/// the handlers that the editor bound (the swing's impact event, the alarm fade's end).
/// </summary>
public class HoleTests
{
	/// <summary>
	/// The lobby starts hole mapid with these quick-bar items, until the opening is over and the
	/// start alarm has faded.
	/// </summary>
	internal static GameScene ToHole(int mapid, params INVEN_ITEM_TYPE[] quick)
	{
		GameRun.ToLobby();
		GameManager.Instance.SelectMapID = mapid;
		for (int i = 0; i < quick.Length; i++)
		{
			GameManager.Instance.QuickItemList[i] = quick[i];
		}
		Application.LoadLevel("InGameSubScene");
		return InHole();
	}

	internal static GameScene InHole()
	{
		GameScene scene = null;
		// The opening is over when the map is set up, the aiming arrow is back and play is on;
		// the player closes each tutorial that the hole shows.
		Assert.True(Host.RunUntil(() => (scene = UnityEngine.Object.FindObjectOfType<GameScene>()) != null && !CloseTutorial(scene) && scene.InGameMap != null && scene.InGameMap.CurMapDesc != null
			&& scene.InGamePlayGroups.InDirection.activeSelf && GameManager.Instance.CurGameSate == InGameState.PlayState, 60f), "the hole did not start");
		EndAlarms(scene);
		return scene;
	}

	internal static bool CloseTutorial(GameScene scene)
	{
		HelpUI help = scene.InGamePlayUI.HelperUI;
		if (help.gameObject.activeSelf)
		{
			GameRun.Click(help.ExitButton);
		}
		return help.gameObject.activeSelf;
	}

	/// <summary>
	/// Each alarm's fade ends, as the label's tween reports it.
	/// </summary>
	internal static void EndAlarms(GameScene scene)
	{
		InGameUI ui = scene.InGamePlayUI;
		for (int i = 0; i < 20 && ui.InGameUIGroups.AlarmObject.activeSelf; i++)
		{
			ui.AlarmMessageFinish();
			Host.RunSeconds(1.1f);
		}
	}

	/// <summary>
	/// The shot button twice, seconds apart; the swing's impact event fires the ball.
	/// </summary>
	internal static void Shoot(GameScene scene, float seconds = 0.5f)
	{
		GameRun.Click(scene.InGamePlayUI.InGameUIGroups.ShotButton);
		Host.RunSeconds(seconds);
		GameRun.Click(scene.InGamePlayUI.InGameUIGroups.ShotButton);
		scene.InGamePlayGroups.InGamePlayer.OnShotImpactEvent();
		Host.Step();
	}

	/// <summary>
	/// The ball rolls to rest on the first cell with this tag.
	/// </summary>
	internal static void Land(GameBall ball, string tag)
	{
		ball.BallRigid.velocity = new Vector3(1f, 0f, 0f);
		Collider cell = GameObject.FindWithTag(tag).GetComponent<Collider>();
		ball.OnCollisionEnter(new Collision(cell, ball.GetComponent<Collider>(), ball.transform.position, Vector3.up, Vector3.zero));
		Host.Step(2);
	}

	/// <summary>
	/// The ball flies into the trigger of the first cell with this tag.
	/// </summary>
	internal static void Enter(GameBall ball, string tag)
	{
		GameObject.FindWithTag(tag).SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
		Host.Step(2);
	}

	internal static QuickButtonInfo Item(GameScene scene, INVEN_ITEM_TYPE type)
	{
		foreach (QuickButtonInfo info in scene.InVenToryGameUI.GetComponentsInChildren<QuickButtonInfo>(true))
		{
			if (info.BtnIndex == (int)type)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Hole in one: the shot, the hole's trigger and the alarms; then the result screen's show and
	/// its badge's animations end, and its score counts up.
	/// </summary>
	internal static void HoleOut(GameScene scene)
	{
		Shoot(scene);
		Enter(scene.InGamePlayGroups.InGameBall, "Cell_HolIn");
		EndAlarms(scene);
		ResultShown(scene);
	}

	internal static void ResultShown(GameScene scene)
	{
		ResultUI result = scene.InGamePlayUI.ResultUIGroups;
		result.ResultShowEndEvent();
		Host.RunSeconds(2f);
		result.PlugShowEndEvent();
		Host.RunSeconds(2f);
	}

	[Fact]
	public void HoleLoadsItsMapBallPlayerMissionAndWeather()
	{
		GameScene scene = ToHole(202);

		Assert.Equal("Map_2_2(Clone)", scene.InGameMap.name);
		Assert.Equal(202, scene.InGameMap.CurMapDesc.MapID);
		Assert.Equal("bg_course2", scene.InGameMap.BGSoundClip.name);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		Assert.Equal(GameObject.Find("StartPoint").transform.position, ball.transform.position);
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP, ball.CurBallState);
		Assert.True(scene.InGamePlayGroups.InGamePlayer.gameObject.activeInHierarchy);
		Assert.Equal(5f, scene.InGameMission.FindMissionData(GameMissionDesc.eMISSION_TYPE.eNORMAL_MISSION).Desc.MissionValue);
		Assert.Equal(eWeatherType.eWeatherRain, GameManager.Instance.CurWeather);
		Assert.Equal(scene.WeatherCamera.transform, scene.RainEffect.transform.parent);
		Assert.Equal(eINPUT_UIEVENT.eENABLE_EVENT, scene.InGamePlayUI.InputEvent);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AngleButtonAimsAndTheGaugeGivesTheShotItsForce()
	{
		GameScene scene = ToHole(101);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		float aim = scene.InGamePlayGroups.InDirection.transform.localEulerAngles.z;

		GameRun.Click(scene.InGamePlayUI.InGameUIGroups.LeftAngle);
		float aimed = scene.InGamePlayGroups.InDirection.transform.localEulerAngles.z;
		Assert.Equal(aim + 0.8f, aimed, 3);
		Assert.Equal(aimed * Mathf.Deg2Rad, ball.CurrentRadian, 4);

		Shoot(scene, 0.5f);
		// The bar swings down from 180 at 80 degrees a second, from the frame of the first press to
		// the second: power 42, which the game raises by 15 and multiplies by ShotMulti on the
		// fairway.
		Assert.Equal((int)(80f * (0.5f + Host.FrameSeconds)), scene.InGamePlayUI.ShotPower);
		float force = (scene.InGamePlayUI.ShotPower + 15) * scene.ShotMulti;
		Vector3 expected = new Vector3(Mathf.Cos(ball.CurrentRadian), Mathf.Sin(ball.CurrentRadian), 0f) * force * Time.fixedDeltaTime / ball.BallRigid.mass;
		Assert.Equal(expected.x, ball.BallRigid.velocity.x, 2);
		Assert.Equal(expected.y, ball.BallRigid.velocity.y, 2);
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_FLY, ball.CurBallState);
		Assert.Equal(1, GameManager.Instance.CurShotCount);
	}

	[Fact]
	public void BallStopsOnTheFieldTakesAPenaltyInWaterAndHolesOut()
	{
		GameScene scene = ToHole(101);
		GameBall ball = scene.InGamePlayGroups.InGameBall;

		Shoot(scene);
		ball.transform.position = new Vector3(300f, 50f, 0f);
		Land(ball, "Cell_Field");
		EndAlarms(scene);
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP, ball.CurBallState);
		Assert.Equal(GameBall.eMAP_CELL_TYPE.Cell_Field, ball.CurMapCellType);
		Assert.Equal(eINPUT_UIEVENT.eENABLE_EVENT, scene.InGamePlayUI.InputEvent);

		Shoot(scene);
		ball.transform.position = new Vector3(600f, -20f, 0f);
		Enter(ball, "Cell_Water");
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_OUT, ball.CurBallState);
		EndAlarms(scene);
		// Two shots and the stroke penalty; the ball is back where the second shot left from.
		Assert.Equal(3, GameManager.Instance.CurShotCount);
		Assert.Equal(new Vector3(300f, 50f, 0f), ball.transform.position);
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_STOP, ball.CurBallState);

		Shoot(scene);
		Enter(ball, "Cell_HolIn");
		Assert.Equal(GameBall.eMAP_CELL_TYPE.Cell_HolIn, ball.CurMapCellType);
		Assert.Equal(GameScene.GameSceneState.GamePlayEnd, scene.CurGameSceneState);
		Assert.Equal(4, GameManager.Instance.CurShotCount);
	}

	[Fact]
	public void ResultIsScoredAndSavedUnderTheModeTheLobbyReads()
	{
		GameScene scene = ToHole(101);
		long gold = GameManager.Instance.UserPlayerData.Gold;
		long exp = GameManager.Instance.UserPlayerData.Exp;

		HoleOut(scene);

		Assert.True(scene.InGamePlayUI.ResultUIGroups.ResultUIGroups.OwnObject.activeSelf);
		Option config = GameManager.Instance.Config;
		long point = config.GetValueLong("1_1_101_Point");
		Assert.True(point > 0);
		PlayerData.CourseData.StageData stage = GameManager.Instance.GamePlayerManager.GetStageData(GameManager.Instance.GamePlayerChar.UserID, 1, 1, GameMode.NormalMode.ToString());
		Assert.Equal(point, stage.CurPoint);
		Assert.Equal(MapGrade.Gold, stage.Grade);
		Assert.Equal("Gold", config.GetValueString("1_1_101_Grade"));
		Assert.Equal(exp + 40, GameManager.Instance.UserPlayerData.Exp);
		// The gold grade's reward (the third of the map's rewards, 200 points), and the lobby's first
		// quest (clear a hole, 100 points).
		Assert.Equal(gold + 200 + 100, GameManager.Instance.UserPlayerData.Gold);
		Assert.Equal(CourseState.Open, GameManager.Instance.GamePlayerManager.GetStageData(GameManager.Instance.GamePlayerChar.UserID, 1, 2, GameMode.NormalMode.ToString()).State);
		Assert.Contains("\"1_1_101_Point\":" + point, System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "Config.dat")));
	}

	[Fact]
	public void RetryNextHoleAndMainMenuLoadTheirScenes()
	{
		GameScene scene = ToHole(101);
		HoleOut(scene);
		long hearts = GameManager.Instance.UserPlayerData.Hearts;

		GameRun.Click(scene.InGamePlayUI.ResultUIGroups.ResultUIGroups.NextHole);
		GameRun.Click(scene.InGameMessageBox.BoxUIGroups.OkButton);
		scene = InHole();
		Assert.Equal(101, scene.InGameMap.CurMapDesc.MapID);
		Assert.Equal(hearts - 1, GameManager.Instance.UserPlayerData.Hearts);

		HoleOut(scene);
		GameRun.Click(scene.InGamePlayUI.ResultUIGroups.ResultUIGroups.NewNextHoleButton);
		GameRun.Click(scene.InGameMessageBox.BoxUIGroups.OkButton);
		scene = InHole();
		Assert.Equal(102, scene.InGameMap.CurMapDesc.MapID);

		HoleOut(scene);
		GameRun.Click(scene.InGamePlayUI.ResultUIGroups.ResultUIGroups.MainMenu);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "LobbyScene", 10f));
	}

	[Fact]
	public void PauseMenuPausesResumesAndRestarts()
	{
		GameScene scene = ToHole(101);
		MenuUI menu = scene.InGameMenuUI;

		GameRun.Click(scene.InGamePlayUI.InGameUIGroups.MenuOpenButton);
		Assert.True(menu.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);

		GameRun.Click(menu.InGameMenuUI.ResumeButton);
		Assert.False(menu.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(scene.InGamePlayUI.InGameUIGroups.PauseUI.activeSelf);

		GameRun.Click(scene.InGamePlayUI.InGameUIGroups.MenuOpenButton);
		GameRun.Click(menu.InGameMenuUI.RestartButton);
		GameRun.Click(scene.InGameMessageBox.BoxUIGroups.OkButton);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "InGameSubScene", 5f));
		scene = InHole();
		Assert.Equal(101, scene.InGameMap.CurMapDesc.MapID);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void MulliganTakesBackTheLastShot()
	{
		GameScene scene = ToHole(101);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		Vector3 tee = ball.transform.position;
		Shoot(scene);
		ball.transform.position = new Vector3(300f, 50f, 0f);
		Land(ball, "Cell_Field");
		EndAlarms(scene);

		GameRun.Click(Item(scene, INVEN_ITEM_TYPE.MulliganItem).Toggle);
		EndAlarms(scene);

		Assert.Equal(0, GameManager.Instance.CurShotCount);
		Assert.Equal(tee, ball.transform.position);
		Assert.Equal("1", scene.InVenToryGameUI.InVentoryGroups.SkillUseCount.text);
	}

	[Fact]
	public void PowerBallForcesAFullStrongerShot()
	{
		GameScene scene = ToHole(101, INVEN_ITEM_TYPE.PowerBall);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		int stock = GameManager.Instance.Config.GetValueInt("PowerBall");

		GameRun.Click(Item(scene, INVEN_ITEM_TYPE.PowerBall).Toggle);
		Assert.True(ball.IsBallType(INVEN_ITEM_TYPE.PowerBall));
		Shoot(scene, 0.5f);
		Vector3 velocity = ball.BallRigid.velocity;
		Land(ball, "Cell_Field");

		// Whatever the gauge, a power ball shoots at 120 with the penalty table's power rate (1.5).
		Assert.Equal(120, scene.InGamePlayUI.ShotPower);
		float force = 120 * scene.ShotMulti * 1.5f;
		Assert.Equal(force * Time.fixedDeltaTime / ball.BallRigid.mass, velocity.magnitude, 0);
		// The ball is spent when it comes to rest.
		Assert.Equal(stock - 1, GameManager.Instance.Config.GetValueInt("PowerBall"));
	}

	[Fact]
	public void HoleQuestPaysWhenItsItemIsUsed()
	{
		// Hole 1-2's tutorial quest: use a power ball once, for 50 points.
		GameScene scene = ToHole(102, INVEN_ITEM_TYPE.PowerBall);
		Assert.True(scene.InGamePlayUI.InGameUIGroups.QuestUIObj.activeSelf);
		long gold = GameManager.Instance.UserPlayerData.Gold;

		GameRun.Click(Item(scene, INVEN_ITEM_TYPE.PowerBall).Toggle);
		Shoot(scene);
		Land(scene.InGamePlayGroups.InGameBall, "Cell_Field");
		EndAlarms(scene);

		Assert.Equal(gold + 50, GameManager.Instance.UserPlayerData.Gold);
		Assert.Equal(1, GameManager.Instance.Config.GetValueInt("[COURSE_1_HOLE_2_MAPID_102_QUEST_CLEAR]"));
	}

	[Fact]
	public void HoleFailsPastTheParLimitWithNoReward()
	{
		GameScene scene = ToHole(101);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		long gold = GameManager.Instance.UserPlayerData.Gold;

		// Par 3 and the penalty table's ParFailedValue 3: the sixth stroke fails the hole.
		for (int i = 0; i < 3; i++)
		{
			Shoot(scene);
			Enter(ball, "Cell_Water");
			EndAlarms(scene);
		}
		ResultShown(scene);

		Assert.Equal(6, GameManager.Instance.CurShotCount);
		Assert.Equal(GameScene.GameSceneState.GamePlayEnd, scene.CurGameSceneState);
		Assert.True(scene.InGamePlayUI.ResultUIGroups.ResultUIGroups.OwnObject.activeSelf);
		Assert.Equal(0, GameManager.Instance.Config.GetValueLong("1_1_101_Point"));
		Assert.Equal(gold, GameManager.Instance.UserPlayerData.Gold);
		Assert.Equal(CourseState.Close, GameManager.Instance.GamePlayerManager.GetStageData(GameManager.Instance.GamePlayerChar.UserID, 1, 2, GameMode.NormalMode.ToString()).State);
	}

	[Fact]
	public void RetryWithoutTeesOffersTheShopInstead()
	{
		GameScene scene = ToHole(101);
		HoleOut(scene);
		// Every tee is used; the last one comes back in 25 minutes (300 s a tee).
		GameManager.Instance.UserPlayerData.Hearts = 0;
		GameManager.Instance.Config.SetValue("LastTeeUseTime", DateTime.Now.AddSeconds(1500).Ticks, true);

		GameRun.Click(scene.InGamePlayUI.ResultUIGroups.ResultUIGroups.NextHole);
		GameRun.Click(scene.InGameMessageBox.BoxUIGroups.OkButton);
		Host.RunSeconds(2f);

		Assert.Equal("InGameScene", Application.loadedLevelName);
		Assert.True(scene.InGameSubMessageBox.gameObject.activeSelf);
		Assert.Equal(INVEN_ITEM_TYPE.TeeItem, GameManager.Instance.SelectGoodsItemType);
	}

	[Fact]
	public void SwitchPlaysItsLinkAndMulliganPutsItBack()
	{
		GameScene scene = ToHole(101);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		GameTrigger trigger = GameObject.FindWithTag("Cell_Trigger").GetComponent<GameTrigger>();
		// The map's switch carries one link: it raises the gate to 100 in a second.
		Transform gate = scene.InGameMap.transform.Find("Gate");

		Shoot(scene);
		Collider button = trigger.GetComponent<Collider>();
		ball.OnCollisionEnter(new Collision(button, ball.GetComponent<Collider>(), ball.transform.position, Vector3.left, new Vector3(50f, 0f, 0f)));
		Assert.Equal(GameTrigger.Trigger_State.eActiveTriggerState, trigger.TriggerState);
		Assert.Equal(InGameState.DirectionState, GameManager.Instance.CurGameSate);
		Host.RunSeconds(0.5f);
		Assert.Equal(50f, gate.localPosition.y, 0);
		Host.RunSeconds(1f);
		Assert.Equal(100f, gate.localPosition.y, 3);
		Assert.Equal(GameTrigger.Trigger_State.eEndTriggerState, trigger.TriggerState);
		Assert.Equal(InGameState.PlayState, GameManager.Instance.CurGameSate);
		Assert.Equal("Cell_Metal", trigger.tag);

		Land(ball, "Cell_Field");
		EndAlarms(scene);
		GameRun.Click(Item(scene, INVEN_ITEM_TYPE.MulliganItem).Toggle);
		EndAlarms(scene);

		Assert.Equal(0f, gate.localPosition.y, 3);
		Assert.Equal(GameTrigger.Trigger_State.eNoneTriggerState, trigger.TriggerState);
		Assert.Equal("Cell_Trigger", trigger.tag);
		Assert.Single(trigger.TriggerLinkList);
	}

	[Fact]
	public void TwoFingersZoomWhileOneFingerDragsTheCameraOffTheBall()
	{
		GameScene scene = ToHole(101);
		CameraFollow follow = GameManager.Instance.Follow;
		Transform ball = scene.InGamePlayGroups.InGameBall.transform;

		Host.SetTouches(Finger(0, 100f, TouchPhase.Began), Finger(1, 300f, TouchPhase.Began));
		Host.Step();
		Host.SetTouches(Finger(0, 90f, TouchPhase.Moved), Finger(1, 310f, TouchPhase.Moved));
		Host.Step();
		Assert.Equal(ball, follow.GetTargetPlayer());

		Host.SetTouches(Finger(0, 100f, TouchPhase.Ended), Finger(1, 300f, TouchPhase.Ended));
		Host.Step();
		Host.SetTouches(Finger(0, 100f, TouchPhase.Began));
		Host.Step();
		Host.SetTouches(Finger(0, 160f, TouchPhase.Moved));
		Host.Step();
		Assert.Null(follow.GetTargetPlayer());
	}

	[Fact]
	public void OnADesktopTheMouseDragsTheCameraOffTheBall()
	{
		GameRun.Reset();
		Host.Platform = RuntimePlatform.WindowsPlayer;
		Program.StartScene("IntroScene");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "LobbyScene" && GameManager.Instance._initialize, 60f));
		Assert.IsType<MouseManager>(GameManager.Instance.TouchInterface);
		GameManager.Instance.SelectMapID = 101;
		Application.LoadLevel("InGameSubScene");
		GameScene scene = InHole();
		CameraFollow follow = GameManager.Instance.Follow;
		Assert.Equal(scene.InGamePlayGroups.InGameBall.transform, follow.GetTargetPlayer());

		Host.SetMouse(new Vector3(100f, 100f, 0f), true);
		Host.Step();
		Host.SetMouse(new Vector3(160f, 100f, 0f), true);
		Host.Step();
		Host.SetMouse(new Vector3(160f, 100f, 0f), false);
		Host.Step();
		Assert.Null(follow.GetTargetPlayer());
	}

	static Touch Finger(int id, float x, TouchPhase phase)
	{
		Touch touch = new Touch();
		touch.fingerId = id;
		touch.position = new Vector2(x, 100f);
		touch.phase = phase;
		return touch;
	}
}
