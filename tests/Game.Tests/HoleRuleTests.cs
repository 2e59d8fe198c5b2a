using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The hole's rules past the shot itself: the scene's hold on the platform services as balls come
/// and go, and the play-time bonus on the result.
/// </summary>
public class HoleRuleTests
{
	[Fact]
	public void AMultiBallHoleCreditsAPurchaseOnceAfterEachNewBall()
	{
		GameScene scene = HoleTests.ToHole(101);
		// A multi-ball mission: each stop hands play to a fresh ball.
		scene.InGameMission.CurGameMissionType = GameMissionDesc.eGAME_MISSION_TYPE.eGAME_MISSION_MULTYBALL_PLAY;
		for (int i = 0; i < 2; i++)
		{
			HoleTests.Shoot(scene);
			HoleTests.Land(scene.InGamePlayGroups.InGameBall, "Cell_Field");
			HoleTests.EndAlarms(scene);
		}
		long gold = GameManager.Instance.UserPlayerData.Cristal;

		GameObject.Find("AndroidManager").SendMessage("InAppConsumeResult_J", "{\"Result\":0,\"OrderId\":\"GPA.0001\",\"Sku\":\"golftrix_10coins\",\"purchaseData\":\"{}\",\"signature\":\"sig\"}");
		Host.Step();

		Assert.Equal(gold + 10, GameManager.Instance.UserPlayerData.Cristal);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void APlayTimeJustPastABandsBoundGetsTheNextBandsBonus()
	{
		GameRun.ToLobby();
		ParPlayTimeDesc band;

		// Par 3 at the penalty table's 10 seconds a stroke: 30 seconds. 15.15 s is 50.5%, past the
		// fast band (to 50%) and inside the good one (to 100%, a 10% bonus).
		float bonus = GameManager.Instance.GameParPlayTimeManager.CalcScore(1000, 3, 15.15, out band);

		Assert.Equal(100f, bonus, 3);
		Assert.Equal("PLAYTIME_GOOD", band.PlayTimeMsg);
	}
}
