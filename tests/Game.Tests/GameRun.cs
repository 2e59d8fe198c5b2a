using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does and acts as the player.
/// </summary>
public static class GameRun
{
	/// <summary>
	/// A fresh world with an empty persistent folder (no profile yet), or the given one.
	/// </summary>
	public static string Reset(string persistent = null)
	{
		Host.Reset();
		Host.Log = null;
		Host.Platform = RuntimePlatform.Android;
		persistent = persistent ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Host.PersistentDataPath = persistent;
		Program.RegisterScenes();
		return persistent;
	}

	/// <summary>
	/// IntroScene to a lobby whose tables and profile are loaded and whose screens are set up.
	/// </summary>
	public static void ToLobby(string persistent = null)
	{
		Reset(persistent);
		Program.StartScene("IntroScene");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "LobbyScene" && GameManager.Instance._initialize, 60f), "the lobby did not finish loading");
		Host.RunSeconds(2f);
	}

	/// <summary>
	/// A player's tap on a widget, as NGUI's camera reports it.
	/// </summary>
	public static void Click(Component widget)
	{
		GameObject target = widget.gameObject;
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Host.Step();
	}
}
