// Stand-in for UnityEngine's Time (engine not rebuilt): the frame loop's clock, a fixed 1/30 s a frame scaled by timeScale.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double gameTime;
		internal static double fixedGameTime;
		internal static double unscaledGameTime;
		internal static float frameDelta = Engine.FrameSeconds;
		internal static float unscaledFrameDelta = Engine.FrameSeconds;
		internal static bool inFixedStep;
		internal static int frames;
		static float scale = 1f;
		static float fixedDelta = 0.02f;

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDelta : frameDelta; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledFrameDelta; }
		}

		public static float time
		{
			get { return (float)(inFixedStep ? fixedGameTime : gameTime); }
		}

		/// <summary>
		/// This follows the frame clock that `unscaledGameTime` keeps, not the wall clock that
		/// Unity reads.
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return (float)unscaledGameTime; }
		}

		public static int frameCount
		{
			get { return frames; }
		}

		public static float fixedDeltaTime
		{
			get { return fixedDelta; }
			set { fixedDelta = value > 0f ? value : fixedDelta; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			gameTime = 0;
			fixedGameTime = 0;
			unscaledGameTime = 0;
			frameDelta = Engine.FrameSeconds;
			unscaledFrameDelta = Engine.FrameSeconds;
			inFixedStep = false;
			frames = 0;
			scale = 1f;
			fixedDelta = 0.02f;
		}
	}
}
