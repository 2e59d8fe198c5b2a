// Stand-in-only host API (no Unity counterpart): how the host program and the tests drive the engine stand-in; game code never calls it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		internal static readonly List<Exception> exceptions = new List<Exception>();

		// Receives every UnityEngine.Debug line; writes to the console by default.
		public static Action<string> Log { get; set; } = Console.WriteLine;

		// Exceptions that scripts threw inside engine calls (Awake, Update, messages, coroutines, invokes); each is also logged.
		public static IReadOnlyList<Exception> Exceptions
		{
			get { return exceptions; }
		}

		// URLs passed to Application.OpenURL, in order.
		public static IReadOnlyList<string> OpenedUrls
		{
			get { return Application.openedUrls; }
		}

		public static bool QuitRequested
		{
			get { return Application.quitRequested; }
		}

		// Raised with the scene's name right after a scene is built (after its Awake/OnEnable, before any Start), for LoadScene and Application.LoadLevel alike.
		public static event Action<string> SceneLoaded;

		public static RuntimePlatform Platform
		{
			get { return Application.currentPlatform; }
			set { Application.currentPlatform = value; }
		}

		public static string PersistentDataPath
		{
			get { return Application.persistentPath; }
			set
			{
				Application.persistentPath = value;
				Directory.CreateDirectory(value);
			}
		}

		public static float FrameSeconds
		{
			get { return Engine.FrameSeconds; }
		}

		// The scene's placeholders: an object named after rootScript carrying it, and a "Main Camera" carrying Camera and cameraScripts.
		public static void RegisterScene(string sceneName, Type rootScript, params Type[] cameraScripts)
		{
			if (rootScript == null || !typeof(MonoBehaviour).IsAssignableFrom(rootScript))
			{
				throw new ArgumentException("A scene's root script must be a MonoBehaviour type.", "rootScript");
			}
			foreach (Type t in cameraScripts)
			{
				if (t == null || !typeof(Component).IsAssignableFrom(t))
				{
					throw new ArgumentException("A camera script must be a component type.", "cameraScripts");
				}
			}
			Engine.RegisterScene(sceneName, rootScript, cameraScripts);
		}

		public static void LoadScene(string sceneName)
		{
			if (!Engine.HasScene(sceneName))
			{
				throw new ArgumentException("No scene registered under the name '" + sceneName + "'.", "sceneName");
			}
			Engine.RequestLevel(sceneName);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				Engine.Step();
			}
		}

		public static void RunSeconds(float seconds)
		{
			Step((int)Math.Ceiling(seconds / Engine.FrameSeconds - 1e-4));
		}

		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			int frames = (int)Math.Ceiling(maxSeconds / Engine.FrameSeconds - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				if (condition())
				{
					return true;
				}
				Engine.Step();
			}
			return condition();
		}

		public static void Reset()
		{
			Engine.ResetAll();
			exceptions.Clear();
			AndroidBridge.Clear();
			MicrophoneFeed.Reset();
			UnityEngine.Advertisements.Advertisement.Fill = -1;
			GuiInput.Clear();
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
		}

		public static void SetMouse(Vector3 position, bool leftButton)
		{
			Input.SetMouse(position, leftButton);
		}

		public static void SetScroll(float delta)
		{
			Input.axes["Mouse ScrollWheel"] = delta;
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.currentTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		// The key is down, held and released within the next frame (GetKeyDown, GetKey and GetKeyUp all answer true then).
		public static void PressKey(KeyCode key)
		{
			Input.PressKey(key);
		}

		internal static void RaiseSceneLoaded(string sceneName)
		{
			Action<string> handler = SceneLoaded;
			if (handler != null)
			{
				handler(sceneName);
			}
		}

		internal static void Write(string line)
		{
			Action<string> log = Log;
			if (log != null)
			{
				log(line);
			}
		}
	}
}
