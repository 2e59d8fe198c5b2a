// Stand-in for UnityEngine's immediate-mode GUI (engine not rebuilt): nothing is drawn; a button answers true only for a label that a test pressed through UnityEngine.StandIn.GuiInput, a text field returns what a test typed into it (named by the label drawn just before it), else its value unchanged.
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
			StandIn.GuiInput.LastLabel = text;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			StandIn.GuiInput.LastLabel = text;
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
			return StandIn.GuiInput.TakeTyped(text, int.MaxValue);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return StandIn.GuiInput.TakeTyped(text, maxLength);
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
			StandIn.GuiInput.LastLabel = text;
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return StandIn.GuiInput.Take(text);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return StandIn.GuiInput.TakeTyped(text, int.MaxValue);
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
		static readonly List<KeyValuePair<string, string>> typed = new List<KeyValuePair<string, string>>();

		// The text of the label drawn last: it names the text field drawn after it.
		internal static string LastLabel;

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

		// The next text field drawn after a label with this text holds text (once), as if the player typed it.
		public static void Type(string label, string text)
		{
			typed.Add(new KeyValuePair<string, string>(label, text));
		}

		internal static bool Take(string label)
		{
			return label != null && pressed.Remove(label);
		}

		// What was typed into the field named by the last label (cut to maxLength), else its text unchanged.
		internal static string TakeTyped(string text, int maxLength)
		{
			int i = typed.FindIndex(t => t.Key == LastLabel);
			LastLabel = null;
			if (i < 0)
			{
				return text;
			}
			string value = typed[i].Value ?? "";
			typed.RemoveAt(i);
			return value.Length > maxLength ? value.Substring(0, maxLength) : value;
		}

		public static void Clear()
		{
			pressed.Clear();
			typed.Clear();
			LastLabel = null;
		}
	}
}
