// Stand-in for UnityEngine's immediate-mode GUI (engine not rebuilt): nothing is drawn; a button answers true only for a label that a test pressed through UnityEngine.StandIn.GuiInput, fields return their value unchanged.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			wordWrap = other.wordWrap;
		}
	}

	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;

		internal GUILayoutOption(string kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return StandIn.GuiInput.Take(text);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return StandIn.GuiInput.Take(text);
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return value;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return StandIn.GuiInput.Take(text) ? !value : value;
		}

		// The index of a pressed label among texts, else the selection unchanged.
		public static int Toolbar(Rect position, int selected, string[] texts)
		{
			for (int i = 0; i < texts.Length; i++)
			{
				if (StandIn.GuiInput.Take(texts[i]))
				{
					return i;
				}
			}
			return selected;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption("Width", width);
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption("Height", height);
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return StandIn.GuiInput.Take(text);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static void Space(float pixels)
		{
		}
	}
}

namespace UnityEngine.StandIn
{
	// Stand-in only (not Unity API): the player's clicks on immediate-mode GUI buttons.
	public static class GuiInput
	{
		static readonly List<string> pressed = new List<string>();

		// The next GUI button (or toolbar entry) drawn with this label answers true, once.
		public static void Press(string label)
		{
			pressed.Add(label);
		}

		// Whether a press waits for this label (consumed by the button that reads it).
		public static bool IsPending(string label)
		{
			return pressed.Contains(label);
		}

		internal static bool Take(string label)
		{
			return label != null && pressed.Remove(label);
		}

		public static void Clear()
		{
			pressed.Clear();
		}
	}
}
