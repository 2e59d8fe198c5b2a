// Stand-in for UnityEngine's Debug (engine not rebuilt): every line goes to UnityEngine.StandIn.Host.Log.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message)
		{
			StandIn.Host.Write(Convert.ToString(message));
		}

		/// <summary>
		/// The context object is ignored here; Unity uses it to point the Console message at that
		/// object.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			StandIn.Host.Write("Warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			StandIn.Host.Write("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			StandIn.Host.Write("Exception: " + exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}
}
