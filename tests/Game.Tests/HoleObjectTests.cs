using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using SharedData;

/// <summary>
/// The map's moving objects and switches in play (hole 106, on Map_1_3): the wheel in the water,
/// the fan, the two switches, and what a mulligan puts back.
/// </summary>
public class HoleObjectTests
{
	static void HitSideOf(GameBall ball, GameObject target)
	{
		ball.OnCollisionEnter(new Collision(target.GetComponent<Collider>(), ball.GetComponent<Collider>(), ball.transform.position, Vector3.left, new Vector3(50f, 0f, 0f)));
	}

	static void Mulligan(GameScene scene)
	{
		HoleTests.Land(scene.InGamePlayGroups.InGameBall, "Cell_Field");
		HoleTests.EndAlarms(scene);
		GameRun.Click(HoleTests.Item(scene, INVEN_ITEM_TYPE.MulliganItem).Toggle);
		HoleTests.EndAlarms(scene);
	}

	[Fact]
	public void AMulliganThawsTheWaterAndTheWheelTurnsOnAsItWasSetUp()
	{
		GameScene scene = HoleTests.ToHole(106, INVEN_ITEM_TYPE.IceBall);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		GameObject water = GameObject.FindWithTag("Cell_Water");
		GameMoveObject wheel = water.GetComponentInChildren<GameMoveObject>();
		GameObject sparks = wheel.StopEffect;
		Assert.Equal(UITweener.Style.Loop, wheel.GetComponent<TweenRotation>().style);

		// The ice ball freezes the water: the wheel in it stops and shows its sparks.
		GameRun.Click(HoleTests.Item(scene, INVEN_ITEM_TYPE.IceBall).Toggle);
		HoleTests.Shoot(scene);
		HitSideOf(ball, water);
		Assert.Equal("Cell_Ice", water.tag);
		Assert.True(wheel.StopValue);
		Assert.True(sparks.activeSelf);

		Mulligan(scene);
		Assert.Equal("Cell_Water", water.tag);
		Assert.False(wheel.StopValue);
		// The wheel turns on in its own loop, and the sparks of the stop are gone: a fresh, hidden
		// copy waits for the next one.
		Assert.Equal(UITweener.Style.Loop, wheel.GetComponent<TweenRotation>().style);
		Assert.True(sparks == null, "the stop's sparks stay");
		Assert.False(wheel.StopEffect.activeSelf);
		Assert.Equal(wheel.transform, wheel.StopEffect.transform.parent);
	}

	[Fact]
	public void TheFanFacedRightSpinsOnItsOwnAxis()
	{
		GameScene scene = HoleTests.ToHole(106);
		Transform fan = scene.InGameMap.transform.Find("Fan");
		Vector3 up = fan.up;

		Host.RunSeconds(0.5f);
		// It turns about its forward axis, which keeps pointing right.
		Assert.Equal(1f, fan.forward.x, 3);
		Assert.True(Vector3.Angle(up, fan.up) > 30f, "the fan does not turn");
	}

	[Fact]
	public void AMulliganPutsBackTheLastSwitchOfTheShot()
	{
		GameScene scene = HoleTests.ToHole(106);
		GameBall ball = scene.InGamePlayGroups.InGameBall;
		GameTrigger second = scene.InGameMap.transform.Find("Switch2").GetComponent<GameTrigger>();
		Transform gate = scene.InGameMap.transform.Find("Gate2");

		// One shot presses both switches, one after the other.
		HoleTests.Shoot(scene);
		HitSideOf(ball, scene.InGameMap.transform.Find("Switch").gameObject);
		Host.RunSeconds(1.5f);
		HitSideOf(ball, second.gameObject);
		Host.RunSeconds(1.5f);
		Assert.Equal(100f, gate.localPosition.y, 3);
		Assert.Equal("Cell_Metal", second.tag);

		Mulligan(scene);
		Assert.Equal(0f, gate.localPosition.y, 3);
		Assert.Equal("Cell_Trigger", second.tag);
		Assert.Equal(GameTrigger.Trigger_State.eNoneTriggerState, second.TriggerState);
	}
}
