// Stand-in for UnityEngine's Input (engine not rebuilt): mouse, touch and key state that the host or a test sets through UnityEngine.StandIn.Host; Down/Up last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Menu = 319
	}

	public sealed class Input
	{
		internal static Vector3 mouse;
		internal static readonly bool[] buttons = new bool[3];
		internal static readonly bool[] buttonsDown = new bool[3];
		internal static readonly bool[] buttonsUp = new bool[3];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] currentTouches = new Touch[0];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < buttons.Length && buttons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && button < buttons.Length && buttonsDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button >= 0 && button < buttons.Length && buttonsUp[button];
		}

		/// <summary>
		/// In this stub, an axis with no stored value reads as 0. Unity throws ArgumentException
		/// for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static int touchCount
		{
			get { return currentTouches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])currentTouches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return currentTouches[index];
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		public static bool GetKey(string name)
		{
			return GetKey(KeyFromName(name));
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(KeyFromName(name));
		}

		public static bool GetKeyUp(string name)
		{
			return GetKeyUp(KeyFromName(name));
		}

		/// <summary>
		/// A name that does not parse becomes KeyCode.None, so the string overloads of GetKey,
		/// GetKeyDown and GetKeyUp return false for it. Unity throws ArgumentException for an
		/// unknown key name.
		/// </summary>
		static KeyCode KeyFromName(string name)
		{
			KeyCode key;
			return Enum.TryParse(name, true, out key) ? key : KeyCode.None;
		}

		internal static void SetMouse(Vector3 position, bool leftButton)
		{
			mouse = position;
			if (leftButton != buttons[0])
			{
				if (leftButton)
				{
					buttonsDown[0] = true;
				}
				else
				{
					buttonsUp[0] = true;
				}
			}
			buttons[0] = leftButton;
		}

		internal static void PressKey(KeyCode key)
		{
			keys.Add(key);
			keysDown.Add(key);
			keysUp.Add(key);
		}

		internal static void EndFrame()
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				buttonsDown[i] = false;
				buttonsUp[i] = false;
			}
			axes.Remove("Mouse ScrollWheel");
			foreach (KeyCode key in keysUp)
			{
				keys.Remove(key);
			}
			keysDown.Clear();
			keysUp.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			mouse = Vector3.zero;
			buttons[0] = buttons[1] = buttons[2] = false;
			axes.Clear();
			currentTouches = new Touch[0];
			keys.Clear();
		}
	}
}
