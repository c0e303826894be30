// Stand-in for Unity's old immediate GUI: one OnGUI pass a frame; windows and scroll views offset
// what they hold, scroll views clamp their scroll and clip; Button and Toggle answer a tap (down and
// up) inside their rect (origin top left); what is drawn is recorded for the start's screen print.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle("button");
		public GUIStyle[] customStyles = new GUIStyle[] { new GUIStyle("customStyles0") };
	}

	/// <summary>One thing the GUI drew this frame, in screen pixels (origin top left).</summary>
	public class GUIDrawn
	{
		public string Kind, Text, Style;
		public Rect Rect;
		/// <summary>A toggle's value as drawn.</summary>
		public bool On;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;
		private static Vector2 offset;
		private static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		private static readonly Stack<Rect> clips = new Stack<Rect>();
		private static Rect clip;
		private static Vector2? pressedAt;
		private static List<Rect> windows = new List<Rect>(), lastWindows = new List<Rect>();
		private static bool inWindow, tapTaken;

		/// <summary>What the last OnGUI pass drew, in order.</summary>
		public static List<GUIDrawn> Drawn = new List<GUIDrawn>();
		private static List<GUIDrawn> drawing = new List<GUIDrawn>();

		internal static void BeginFrame()
		{
			offset = Vector2.zero;
			offsets.Clear();
			clips.Clear();
			clip = new Rect(0f, 0f, Screen.width, Screen.height);
			if (Input.GetMouseButtonDown(0)) pressedAt = MousePoint();
			lastWindows = windows;
			windows = new List<Rect>();
			tapTaken = false;
			drawing = new List<GUIDrawn>();
		}

		internal static void EndFrame() { Drawn = drawing; }

		private static Rect Absolute(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		private static Vector2 MousePoint() { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }

		private static void Record(string kind, Rect r, string text, GUIStyle style, bool on = false)
		{
			Rect a = Absolute(r);
			if (!clip.Contains(a.center)) return;
			drawing.Add(new GUIDrawn { Kind = kind, Rect = a, Text = text, Style = style != null ? style.name : string.Empty, On = on });
		}

		private static bool Holds(Rect r, Vector2 p) { return r.Contains(p) && clip.Contains(p); }

		// Released this frame inside the rect where it was pressed, unless a window drawn over it
		// last frame holds the point.
		private static bool Tapped(Rect r)
		{
			if (tapTaken || !Input.GetMouseButtonUp(0) || !pressedAt.HasValue) return false;
			Vector2 p = MousePoint();
			Rect a = Absolute(r);
			if (!Holds(a, p) || !Holds(a, pressedAt.Value)) return false;
			if (!inWindow && lastWindows.Any(w => w.Contains(p))) return false;
			tapTaken = true;
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text, style); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, image != null ? image.name : string.Empty, null); }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("button", position, text, style);
			return Tapped(position);
		}
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			bool result = Tapped(position) ? !value : value;
			Record("toggle", position, text, style, result);
			return result;
		}

		/// <summary>
		/// Records nothing for the window itself, so neither its box nor its title text reaches
		/// Drawn, although Unity draws both with the given style.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			windows.Add(clientRect);
			Vector2 saved = offset;
			bool savedIn = inWindow;
			offset = new Vector2(clientRect.x, clientRect.y);
			inWindow = true;
			func(id);
			offset = saved;
			inWindow = savedIn;
			return clientRect;
		}

		/// <summary>
		/// The scrollbar styles are ignored, and no input ever moves the scroll here: the position
		/// only comes back clamped, while Unity's scroll view changes it through its scrollbars and
		/// the mouse wheel.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			offsets.Push(offset);
			clips.Push(clip);
			Rect a = Absolute(position);
			clip = new Rect(Mathf.Max(a.x, clip.x), Mathf.Max(a.y, clip.y), Mathf.Min(a.xMax, clip.xMax) - Mathf.Max(a.x, clip.x), Mathf.Min(a.yMax, clip.yMax) - Mathf.Max(a.y, clip.y));
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
			offset = new Vector2(a.x - scrollPosition.x, a.y - scrollPosition.y);
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontal, GUIStyle vertical)
		{
			return BeginScrollView(position, scrollPosition, viewRect);
		}

		public static void EndScrollView()
		{
			offset = offsets.Count > 0 ? offsets.Pop() : Vector2.zero;
			if (clips.Count > 0) clip = clips.Pop();
		}
	}
}
