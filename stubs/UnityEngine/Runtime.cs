// Stand-in for Unity's runtime services: Time, Screen, Debug, PlayerPrefs (a file in the data
// folder), Application (platform Android, persistentDataPath the data folder) and Input (touches,
// mouse and keys that the start feeds).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static float deltaTimeField = 1f / 60f;
		internal static bool inFixed;
		public static float time;
		public static int frameCount;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : deltaTimeField; } }
		/// <summary>
		/// Returns the plain deltaTime in this stub, unlike Unity, which gives a smoothed average
		/// over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Draws nothing in this stub, while Unity draws the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;
		private static string FilePath { get { return Path.Combine(Host.DataPath, "playerprefs.json"); } }

		internal static void Reload() { values = null; }
		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue; }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static void SetInt(string key, int value) { Values[key] = (long)value; }
		public static void SetFloat(string key, float value) { Values[key] = (double)value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save()
		{
			Directory.CreateDirectory(Host.DataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, unlike Unity, which reports the platform the player runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { return Host.DataPath; } }
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Host.DataPath, filename);
			// Writes a blank 1×1 PNG at once, not the rendered frame that Unity saves.
			File.WriteAllBytes(path, new Texture2D(1, 1).EncodeToPNG());
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319 }

	public static class Input
	{
		private static Touch[] touchList = new Touch[0];
		private static bool mouseDown, mouseUp;
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		/// <summary>
		/// A pressed key lasts one frame here because NextFrame clears the set, unlike Unity's
		/// GetKey, which stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>The host's side: a finger at this position (origin bottom left) in this phase, for the coming frame; the mouse follows it as on a device.</summary>
		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			Vector2 delta = touchList.Length > 0 ? position - touchList[0].position : Vector2.zero;
			touchList = new Touch[] { new Touch { position = position, deltaPosition = delta, phase = phase } };
			mousePosition = position;
			mouseDown = phase == TouchPhase.Began;
			mouseUp = phase == TouchPhase.Ended;
		}

		/// <summary>The host's side: key held down for the coming frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		internal static void NextFrame()
		{
			keysDown.Clear();
			mouseDown = mouseUp = false;
			if (touchList.Length > 0 && touchList[0].phase == TouchPhase.Ended) touchList = new Touch[0];
			else if (touchList.Length > 0)
			{
				Touch t = touchList[0];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touchList[0] = t;
			}
		}
	}
}
