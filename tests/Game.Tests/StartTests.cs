/*
 * Checks the first start and a restart against one data folder returned by GameRun.Reset.
 * SavedConfig reads that folder's Config.dat as JSON.
 */
using System.Collections.Generic;
using System.IO;
using MyMiniJSON;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StartTests
{
	static Dictionary<string, object> SavedConfig(string folder)
	{
		// The cast needs the file to hold a JSON object at its top level.
		return (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(folder, "Config.dat")));
	}

	[Fact]
	public void IntroReachesTheLobbyWithEveryTableAndANewProfile()
	{
		string folder = GameRun.Reset();
		GameRun.ToLobby(folder);

		GameManager game = GameManager.Instance;
		IAsyncLoader[] tables = { game.GameLocalTextManager, game.DesignTimeTableManager, game.UserDefaultDataManager, game.GameQuestManager,
			game.UserExpTableManager, game.DesignParTableManager, game.GameBallDescManager, game.GamePlayerDescManager, game.GameMapDescManager,
			game.GameCourseManager, game.GamePartDescManager, game.GameMissionDescManager, game.GamePenaltyDescManager, game.GameItemDescManager,
			game.GameShopSlotManager, game.GameCashShopSlotManager, game.GameInvenSlotManager, game.GameParPlayTimeManager, game.GamePatchDescManager };
		// Every table loader must finish even though the data bundle reports a failed net
		// connection.
		Assert.All(tables, table => Assert.True(table.IsLoaded));
		Assert.True(game.DataAssetBundle.NetConnetFailed);
		Assert.Empty(Host.Exceptions);

		Dictionary<string, object> config = SavedConfig(folder);
		foreach (string key in new[] { "NickName", "PlayerID", "Level", "GameMoney", "Cristal", "Hearts" })
		{
			Assert.True(config.ContainsKey(key), key);
		}
		// A new profile opens only the first hole.
		Assert.Equal("Open", game.Config.GetValueString("1_1_101_State"));
		Assert.Equal("Close", game.Config.GetValueString("1_2_102_State"));
	}

	[Fact]
	public void ASecondStartReadsTheSavedProfileBack()
	{
		string folder = GameRun.Reset();
		GameRun.ToLobby(folder);
		GameManager.Instance.Config.SetValue("GameMoney", 777, true);
		// MiniJSON reads whole numbers as long, which is why the value is cast to long.
		long playerId = (long)SavedConfig(folder)["PlayerID"];

		// The second start uses the same folder, so it must keep both the money that was set and
		// the same PlayerID.
		GameRun.ToLobby(folder);

		Assert.Equal(777, GameManager.Instance.Config.GetValueInt("GameMoney"));
		Assert.Equal(playerId, (long)SavedConfig(folder)["PlayerID"]);
	}
}
