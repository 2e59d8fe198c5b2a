using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

public class HoleTests
{
	readonly ITestOutputHelper Output;

	public HoleTests(ITestOutputHelper output)
	{
		Output = output;
	}

	static Action<string> Logger;

	static GameScene ToHole(int mapid)
	{
		GameRun.ToLobby();
		Host.Log = Logger;
		GameManager.Instance.CurGameMode = SharedData.GameMode.NormalMode;
		GameManager.Instance.SelectMapID = mapid;
		Application.LoadLevel("InGameSubScene");
		Host.RunUntil(() => Application.loadedLevelName == "InGameScene", 30f);
		GameScene scene = UnityEngine.Object.FindObjectOfType<GameScene>();
		if (Camera.main.GetComponent<CameraFollow>() == null) Camera.main.gameObject.AddComponent<CameraFollow>(); // TEMP until the host does it
		foreach (UIImageButton b in UnityEngine.Object.FindObjectsOfType<UIImageButton>()) if (b.target == null) b.target = b.gameObject.AddComponent<UISprite>(); // TEMP
		Host.RunUntil(() => GameManager.Instance.CurGameSate == SharedData.InGameState.PlayState, 30f);
		return scene;
	}

	[Fact]
	public void Explore()
	{
		Logger = line => Output.WriteLine(line);
		GameScene scene = ToHole(101);
		Output.WriteLine("level " + Application.loadedLevelName + " state " + GameManager.Instance.CurGameSate);
		InGameUI ui = scene.InGamePlayUI;
		Output.WriteLine("ui active " + ui.gameObject.activeInHierarchy + " alarm " + ui.InGameUIGroups.AlarmObject.activeSelf + " input " + ui.InputEvent);
		ui.AlarmMessageFinish();
		Host.Step(2);
		Output.WriteLine("ui active " + ui.gameObject.activeInHierarchy + " alarm " + ui.InGameUIGroups.AlarmObject.activeSelf + " input " + ui.InputEvent);
		GameRun.Click(ui.InGameUIGroups.ShotButton);
		Host.RunSeconds(0.5f);
		Output.WriteLine("gauge " + ui.InGameUIGroups.GuageBar.transform.localEulerAngles);
		GameRun.Click(ui.InGameUIGroups.ShotButton);
		Output.WriteLine("power " + ui.ShotPower);
		scene.InGamePlayGroups.InGamePlayer.OnShotImpactEvent();
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		ball.AfterTrigger = null; ball.CurTrigger = null; ball.StoolTrigger = null; ball.SaveParentTrans = null; // TEMP
		Output.WriteLine("ball v " + ball.BallRigid.velocity + " state " + ball.CurBallState + " shots " + GameManager.Instance.CurShotCount);
		Host.RunSeconds(1f);
		ball.BallRigid.velocity = new Vector3(1f, 0f, 0f);
		Collider field = GameObject.FindWithTag("Cell_Field").GetComponent<Collider>();
		ball.OnCollisionEnter(new Collision(field, ball.GetComponent<Collider>(), ball.transform.position, Vector3.up, Vector3.zero));
		Host.Step(2);
		Output.WriteLine("after stop: state " + ball.CurBallState + " cell " + ball.CurMapCellType + " alarm " + ui.InGameUIGroups.AlarmObject.activeSelf + " list " + string.Join("|", ui.InGameUIGroups.AlarmList) + " input " + ui.InputEvent);
		while (ui.InGameUIGroups.AlarmObject.activeSelf) { ui.AlarmMessageFinish(); Host.Step(2); }
		Output.WriteLine("after alarms: input " + ui.InputEvent + " gamestate " + GameManager.Instance.CurGameSate);
		Collider hole = GameObject.FindWithTag("Cell_HolIn").GetComponent<Collider>();
		GameRun.Click(ui.InGameUIGroups.ShotButton);
		Host.RunSeconds(0.3f);
		GameRun.Click(ui.InGameUIGroups.ShotButton);
		scene.InGamePlayGroups.InGamePlayer.OnShotImpactEvent();
		Host.RunSeconds(1f);
		hole.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
		Host.Step(2);
		Output.WriteLine("after hole: state " + ball.CurBallState + " cell " + ball.CurMapCellType + " scene " + scene.CurGameSceneState + " alarm " + string.Join("|", ui.InGameUIGroups.AlarmList));
		for (int i = 0; i < 10 && ui.InGameUIGroups.AlarmObject.activeSelf; i++) { ui.AlarmMessageFinish(); Host.RunSeconds(1.5f); }
		Host.RunSeconds(3f);
		Output.WriteLine("result shown " + ui.ResultUIGroups.gameObject.activeSelf + " scene " + scene.CurGameSceneState);
		Output.WriteLine(File.ReadAllText(Path.Combine(Application.persistentDataPath, "Config.dat")));
	}
}
