// The start: does the engine's part (Unity's player) and no more. It names each scene's root
// script, sets the persistent data folder, loads IntroScene and steps frames, printing the log.
// Usage: dotnet run --project host [seconds] [scene] [persistent folder]
using System;
using System.Globalization;
using System.IO;
using UnityEngine.StandIn;

public static class Program
{
	/// <summary>
	/// The scenes of the build, the root script that each one's placeholder carries, and the scripts
	/// on a scene's "Main Camera".
	/// </summary>
	public static void RegisterScenes()
	{
		Host.RegisterScene("IntroScene", typeof(IntroScene));
		Host.RegisterScene("LobbyScene", typeof(LobbyScene));
		Host.RegisterScene("InGameSubScene", typeof(GameSubScene));
		Host.RegisterScene("InGameScene", typeof(GameScene), typeof(CameraFollow));
		Host.RegisterScene("GameDesignScene", typeof(GameDesignScene), typeof(CameraFollow));
	}

	/// <summary>
	/// Loads a scene as the player does. IntroScene's animation starts OnGooglePlayShow once the
	/// scene is up: the host does that call.
	/// </summary>
	public static void StartScene(string scene)
	{
		Host.LoadScene(scene);
		Host.Step();
		IntroScene intro = UnityEngine.Object.FindObjectOfType<IntroScene>();
		if (intro != null)
		{
			intro.OnGooglePlayShow();
		}
	}

	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 20f;
		string scene = args.Length > 1 ? args[1] : "IntroScene";
		string persistent = args.Length > 2 ? args[2] : Path.Combine(Directory.GetCurrentDirectory(), "persistent");
		Directory.CreateDirectory(persistent);

		string config = Path.Combine(persistent, "Config.dat");
		Console.WriteLine("profile " + config + (File.Exists(config) ? ": read back" : ": none yet, the game creates it"));

		Host.PersistentDataPath = persistent;
		RegisterScenes();
		StartScene(scene);
		string shown = null;
		bool loaded = false;
		for (int frame = 0; frame * Host.FrameSeconds < seconds; frame++)
		{
			if (shown != UnityEngine.Application.loadedLevelName)
			{
				shown = UnityEngine.Application.loadedLevelName;
				Console.WriteLine("scene: " + shown);
			}
			GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
			if (!loaded && game != null && game._initialize)
			{
				loaded = true;
				Console.WriteLine("tables loaded from " + (game.DataAssetBundle.NetConnetFailed ? "the local bundle" : "the patch server") + "; player " + game.UserPlayerData.PlayerID + ", level " + game.UserPlayerData.Level + ", points " + game.UserPlayerData.Gold + ", gold " + game.UserPlayerData.Cristal + ", tees " + game.UserPlayerData.Hearts);
			}
			Host.Step();
		}
		Console.WriteLine("after " + seconds + " s, profile: " + (File.Exists(config) ? File.ReadAllText(config) : "none"));
		return Host.Exceptions.Count == 0 ? 0 : 1;
	}
}
