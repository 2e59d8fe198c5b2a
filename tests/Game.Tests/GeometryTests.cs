using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using SharedData;

/// <summary>
/// A hole's geometry: the rays that the game casts meet the map placeholders' colliders, the
/// camera moves within the map, the weather holes and their items, and the switches' gates.
/// </summary>
public class GeometryTests
{
	static Touch Finger(int id, Vector3 at, TouchPhase phase, float dx = 0f)
	{
		Touch touch = new Touch();
		touch.fingerId = id;
		touch.position = at;
		touch.phase = phase;
		touch.deltaPosition = new Vector2(dx, 0f);
		return touch;
	}

	/// <summary>
	/// The player buys the item in the lobby's shop and takes it into the hole on the quick bar.
	/// </summary>
	static GameScene ToHoleWith(int mapid, INVEN_ITEM_TYPE item)
	{
		GameRun.ToLobby();
		LobbyUI lobby = Object.FindObjectOfType<LobbyUI>();
		LobbyShopUI.ShopUIGroups shop = lobby.ShopUI.ShopUIGroup;
		GameRun.Click(lobby.StateUI.ShopButton);
		GameRun.Click(shop.GoodsButton);
		GameRun.Click(shop.ShopData.GMShopItemList.Find(info => info.BtnIndex == (int)item).Btn);
		// "Yes" in the sub message box (its buttons are crossed: CancelButton carries YES).
		GameRun.Click(lobby.SubMessageBox.SubBoxUIGroups.CancelButton);
		GameManager.Instance.SelectMapID = mapid;
		GameManager.Instance.QuickItemList[0] = item;
		Application.LoadLevel("InGameSubScene");
		return HoleTests.InHole();
	}

	static Vector3 OnScreen(Vector3 world)
	{
		return GameManager.Instance.GameCamera.WorldToScreenPoint(world);
	}

	[Fact]
	public void DraggingOnThePlayerTurnsTheAimAndTheShotFliesThatWay()
	{
		GameScene scene = HoleTests.ToHole(101);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		Transform arrow = scene.InGamePlayGroups.InDirection.transform;

		// The finger goes down on the player and drags up and back, to 30 left and 40 above the arrow.
		Host.SetTouches(Finger(0, OnScreen(arrow.position + new Vector3(10f, 10f, 0f)), TouchPhase.Began));
		Host.Step();
		Host.SetTouches(Finger(0, OnScreen(arrow.position + new Vector3(-30f, 40f, 0f)), TouchPhase.Moved));
		Host.Step();
		Host.SetTouches();

		// The code's angle: Atan2(-x, y) of the arrow-to-finger reverse, less 90 degrees: the way to the finger.
		float angle = Mathf.Atan2(0.8f, -0.6f) * Mathf.Rad2Deg;
		Assert.Equal(angle, arrow.localEulerAngles.z, 2);
		HoleTests.Shoot(scene);
		Vector3 flight = ball.BallRigid.velocity.normalized;
		Assert.Equal(-0.6f, flight.x, 3);
		Assert.Equal(0.8f, flight.y, 3);
	}

	[Fact]
	public void ABallAtRestOverTheGreenIsFoundOnItAndPutts()
	{
		GameScene scene = HoleTests.ToHole(101);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		HoleTests.Shoot(scene);
		ball.transform.position = new Vector3(1700f, 80f, 0f);
		HoleTests.Land(ball, "Cell_Green");
		HoleTests.EndAlarms(scene);

		// Its downward ray puts it on the green's top (49.75) and on the green.
		Assert.Equal(GameBall.eMAP_CELL_TYPE.Cell_Green, ball.CurMapCellType);
		Assert.Equal(GameObject.FindWithTag("Cell_Green").transform, ball.transform.parent);
		Assert.Equal(50f, ball.transform.position.y, 3);

		InGameUI ui = scene.InGamePlayUI;
		Assert.True(ui.InGameUIGroups.PuttingButton.gameObject.activeInHierarchy);
		GameRun.Click(ui.InGameUIGroups.PuttingButton);
		Host.RunSeconds(0.5f);
		GameRun.Click(ui.InGameUIGroups.PuttingButton);
		scene.InGamePlayGroups.InGamePlayer.OnShotImpactEvent();
		Host.Step();
		// A putt, at the green's rate (0.4).
		Assert.Equal(GamePlayer.ePLAYER_ACTION.putting, scene.InGamePlayGroups.InGamePlayer.CurrentAction);
		float force = (ui.ShotPower + 15) * scene.ShotMulti * 0.4f;
		Assert.Equal(force * Time.fixedDeltaTime / ball.BallRigid.mass, ball.BallRigid.velocity.magnitude, 2);
	}

	[Fact]
	public void TheCameraDragsWithinTheMapAndAPinchZooms()
	{
		GameScene scene = HoleTests.ToHole(101);
		Camera camera = GameManager.Instance.GameCamera;
		Bounds map = scene.InGameMap.GameMapBounds;
		float x = camera.transform.position.x;

		// One finger drags the map 300 pixels left: the view goes 300 right.
		Host.SetTouches(Finger(0, new Vector3(900f, 360f, 0f), TouchPhase.Began));
		Host.Step();
		Host.SetTouches(Finger(0, new Vector3(600f, 360f, 0f), TouchPhase.Moved));
		Host.Step();
		Assert.Equal(x + 300f, camera.transform.position.x, 3);
		Host.SetTouches(Finger(0, new Vector3(600f, 360f, 0f), TouchPhase.Ended));
		Host.Step();
		// A drag far past the map's end stops the view at its edge.
		Host.SetTouches(Finger(0, new Vector3(1250f, 360f, 0f), TouchPhase.Began));
		Host.Step();
		Host.SetTouches(Finger(0, new Vector3(50f, 360f, 0f), TouchPhase.Moved));
		Host.Step();
		Assert.Equal(map.max.x - GameManager.GameCameraScreenWidth() / 2f, camera.transform.position.x, 3);
		Host.SetTouches(Finger(0, new Vector3(50f, 360f, 0f), TouchPhase.Ended));
		Host.Step();

		// Two fingers pinch 20 pixels together: the view widens by 20.
		float size = camera.orthographicSize;
		Host.SetTouches(Finger(0, new Vector3(500f, 360f, 0f), TouchPhase.Began), Finger(1, new Vector3(700f, 360f, 0f), TouchPhase.Began));
		Host.Step();
		Host.SetTouches(Finger(0, new Vector3(510f, 360f, 0f), TouchPhase.Moved, 10f), Finger(1, new Vector3(690f, 360f, 0f), TouchPhase.Moved, -10f));
		Host.Step();
		Assert.Equal(size + 20f, camera.orthographicSize, 3);
	}

	[Fact]
	public void AShotIntoTheSwitchRaisesTheGateAndTheNextShotGoes()
	{
		GameScene scene = HoleTests.ToHole(102);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		GameObject button = GameObject.FindWithTag("Cell_Trigger");
		Transform gate = scene.InGameMap.transform.Find("Gate");

		HoleTests.Shoot(scene);
		ball.OnCollisionEnter(new Collision(button.GetComponent<Collider>(), ball.GetComponent<Collider>(), ball.transform.position, Vector3.left, new Vector3(50f, 0f, 0f)));
		Host.RunSeconds(1.5f);
		Assert.Equal(100f, gate.localPosition.y, 3);

		HoleTests.Land(ball, "Cell_Field");
		HoleTests.EndAlarms(scene);
		HoleTests.Shoot(scene);
		Assert.Equal(GameBall.eGAMEBALL_STATE.eGAMEBALL_FLY, ball.CurBallState);
		Assert.Equal(2, GameManager.Instance.CurShotCount);
	}

	[Fact]
	public void TheDesignScenesSimulationPreviewsTheShot()
	{
		GameRun.Reset();
		Host.LoadScene("GameDesignScene");
		Host.Step();
		GuiInput.Type("파워", "50");
		GuiInput.Press("Simulation");
		Host.Step();

		TrackinItem dummy = Object.FindObjectOfType<TrackinItem>();
		Assert.True(dummy.TrailValue);
		Assert.True(dummy.DummyRigid.velocity.magnitude > 0f, "the preview ball is shot");
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheLightningRodShieldsThePlayerFromTheThunder()
	{
		GameScene scene = ToHoleWith(301, INVEN_ITEM_TYPE.LightningRodItem);
		Assert.Equal(eWeatherType.eWeatherThunder, GameManager.Instance.CurWeather);
		GameRun.Click(HoleTests.Item(scene, INVEN_ITEM_TYPE.LightningRodItem).Toggle);
		Assert.True(scene.InGamePlayGroups.InGamePlayer.SheildEffect.activeInHierarchy);

		// A bolt falls every five seconds; one in five strikes the player, whom the shield keeps
		// from harm: the strike only flashes.
		Assert.True(Host.RunUntil(() => GameObject.Find("Lightning_Shock1(Clone)") != null, 60f), "no bolt struck");
		Assert.Null(GameObject.Find("Lightning_Shock(Clone)"));
		Assert.Equal(0, GameManager.Instance.Config.GetValueLong("[THUNDERBOLT_COUNT]"));
	}

	[Fact]
	public void TheWindPushesTheFlyingBall()
	{
		GameScene scene = HoleTests.ToHole(302);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		HoleTests.Shoot(scene);
		Vector3 shot = ball.BallRigid.velocity;

		// The ball meets its wind trigger; from then on each physics step pushes it with the penalty
		// table's wind (2) to the right.
		ball.OnTriggerEnter(GameObject.FindWithTag("BallWindTrigger").GetComponent<Collider>());
		float push = 2f * Time.fixedDeltaTime / ball.BallRigid.mass;
		Assert.Equal(shot.x + push, ball.BallRigid.velocity.x, 5);
		Assert.Equal(shot.y, ball.BallRigid.velocity.y, 5);
		Host.RunSeconds(0.2f);
		// Ten physics steps of 0.02 s later:
		Assert.Equal(shot.x + 11f * push, ball.BallRigid.velocity.x, 3);
	}

	[Fact]
	public void TheBrushWipesTheFogWhereItIsTouched()
	{
		GameScene scene = ToHoleWith(303, INVEN_ITEM_TYPE.BrushItem);
		Renderer fog = GameObject.FindWithTag("Weather_Fog").GetComponent<Renderer>();
		GameRun.Click(HoleTests.Item(scene, INVEN_ITEM_TYPE.BrushItem).Toggle);

		// A finger on the fog, 400 right and 200 up from its lower left corner (of 600 by 400).
		Vector3 at = OnScreen(fog.GetComponent<Collider>().bounds.min + new Vector3(400f, 200f, 0f));
		Host.SetTouches(Finger(0, at, TouchPhase.Began));
		Host.Step();
		Host.SetTouches();

		Texture2D picture = (Texture2D)fog.material.mainTexture;
		Assert.Equal(0f, picture.GetPixel(picture.width * 2 / 3, picture.height / 2).a);
		Assert.Equal(1f, picture.GetPixel(0, 0).a);
	}
}
