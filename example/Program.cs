// The start: builds the scene, loads saved data from --data DIR (default ./data), seeds Random with
// --seed N, then runs frames and reads commands from standard input, one a line, until its end:
// wait N, tap NAME, touch X Y, swipe left|right|up|down (100 px over 10 frames), key NAME, gift N,
// screen.
// At the end of input PlayerPrefs are saved, as Unity does on quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string data = "data";
		int seed = 0;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
		}
		Host.DataPath = data;
		UnityEngine.Random.seed = seed;
		Scene.Build();
		Host.Begin();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			bool known;
			try
			{
				known = Command(words);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				known = false;
			}
			if (!known) Console.WriteLine("unknown command: " + line);
		}
		PlayerPrefs.Save();
	}

	private static bool Command(string[] w)
	{
		switch (w[0])
		{
			case "wait":
				for (int i = int.Parse(w[1]); i > 0; i--) Host.Frame();
				return true;
			case "touch":
				Touch(new Vector2(float.Parse(w[1]), float.Parse(w[2])));
				return true;
			case "tap":
				Vector2? at = Find(w[1]);
				if (at.HasValue) Touch(at.Value);
				else Console.WriteLine("no button " + w[1]);
				return true;
			case "swipe":
				Vector2 d = w[1] == "left" ? new Vector2(-100f, 0f) : w[1] == "right" ? new Vector2(100f, 0f) : w[1] == "up" ? new Vector2(0f, 100f) : new Vector2(0f, -100f);
				Vector2 c = new Vector2(Screen.width / 2f, Screen.height / 2f);
				Step(c, TouchPhase.Began);
				for (int i = 1; i <= 10; i++) Step(c + d * (i / 10f), TouchPhase.Moved);
				Step(c + d, TouchPhase.Ended);
				return true;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Host.Frame();
				return true;
			case "gift":
				Device.QueueGift(int.Parse(w[1]));
				return true;
			case "screen":
				Print();
				return true;
		}
		return false;
	}

	private static void Step(Vector2 p, TouchPhase phase)
	{
		Input.SetTouch(p, phase);
		Host.Frame();
	}

	/// <summary>A tap: the finger goes down this frame and up the next.</summary>
	private static void Touch(Vector2 p)
	{
		Step(p, TouchPhase.Began);
		Step(p, TouchPhase.Ended);
	}

	private static bool OnScreen(Vector2 p)
	{
		return p.x >= 0f && p.x < Screen.width && p.y >= 0f && p.y < Screen.height;
	}

	/// <summary>The GUITexture buttons on screen, those of the current menu first.</summary>
	private static GUITexture[] Buttons()
	{
		return UnityEngine.Object.FindObjectsOfType<ButtonClickEvent>().Select(b => b.button)
			.Where(g => g.enabled && OnScreen(g.GetScreenRect().center))
			.OrderBy(g => InCurrentMenu(g.transform) ? 0 : 1).ToArray();
	}

	private static bool InCurrentMenu(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			BaseMenuControl menu = t.GetComponent<BaseMenuControl>();
			if (menu != null) return menu.MenuStateId == GameLogic.CURRENT_GAME_STATE;
		}
		return false;
	}

	private static Vector2 Touchpoint(GUIDrawn d)
	{
		return new Vector2(d.Rect.center.x, Screen.height - d.Rect.center.y);
	}

	private static Vector2? Find(string name)
	{
		GUITexture g = Buttons().FirstOrDefault(b => b.name == name);
		if (g != null) return g.GetScreenRect().center;
		GUIDrawn d = GUI.Drawn.FirstOrDefault(x => (x.Kind == "button" || x.Kind == "toggle") && x.Style == name);
		if (d != null) return Touchpoint(d);
		return null;
	}

	private static string At(Vector2 p)
	{
		return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
	}

	private static void Print()
	{
		Console.WriteLine("state " + GameLogic.CURRENT_GAME_STATE);
		foreach (EasyFontTextMesh t in UnityEngine.Object.FindObjectsOfType<EasyFontTextMesh>())
			if (t.enabled && t.Text.Length > 0) Console.WriteLine("text " + t.name + ": " + t.Text);
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType<GUIText>())
			if (t.enabled && t.text.Length > 0) Console.WriteLine("guitext " + t.name + ": " + t.text);
		foreach (GUIDrawn d in GUI.Drawn)
		{
			if (d.Kind == "label" && d.Text.Length > 0) Console.WriteLine("label: " + d.Text);
			else if (d.Kind == "button") Console.WriteLine("button " + d.Style + " " + At(Touchpoint(d)));
			else if (d.Kind == "toggle") Console.WriteLine("toggle " + d.Style + " " + At(Touchpoint(d)) + (d.On ? " on" : " off"));
		}
		foreach (GUITexture g in Buttons()) Console.WriteLine("button " + g.name + " " + At(g.GetScreenRect().center));
		PrintRun();
		foreach (string s in AudioSource.Played) Console.WriteLine("sound " + s);
		AudioSource.Played.Clear();
	}

	private static string Name(GameObject g)
	{
		return g.name.Replace("(Clone)", string.Empty).Replace("Prefab", string.Empty);
	}

	/// <summary>What the run shows: pictures (GUITextures that are no buttons), where the runner, the chaser, the eagle and a splash of water are, the ground pieces and what lies on the track ahead (name, x, distance).</summary>
	private static void PrintRun()
	{
		foreach (GUITexture g in UnityEngine.Object.FindObjectsOfType<GUITexture>())
			if (g.enabled && g.GetComponent<ButtonClickEvent>() == null && OnScreen(g.GetScreenRect().center)) Console.WriteLine("picture " + g.name);
		GameObject runner = GameObject.FindGameObjectWithTag("Player"), eagle = GameObject.FindGameObjectWithTag("eagle"), water = GameObject.Find("water(Clone)");
		if (runner == null) return;
		Vector3 p = runner.transform.position;
		Console.WriteLine("runner " + p + " chaser " + GameObject.FindGameObjectWithTag("moruk").transform.position
			+ (eagle != null ? " eagle " + eagle.transform.position : string.Empty) + (water != null ? " water " + water.transform.position : string.Empty));
		GameObject[] roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject)
			.Where(g => g.GetComponentsInChildren<Collider>().Any(c => c.enabled) && g.tag != "Player" && g.tag != "moruk").OrderBy(g => g.transform.position.z).ToArray();
		Console.WriteLine("ground" + string.Concat(roots.Where(g => g.tag == "landPrefab").Select(g => " " + g.GetComponentInChildren<Collider>().name)));
		Console.WriteLine("ahead" + string.Concat(roots.Where(g => g.tag != "landPrefab" && g.transform.position.z > p.z - 1f && g.transform.position.z < p.z + 60f)
			.Select(g => " " + Name(g) + " " + Mathf.RoundToInt(g.transform.position.x) + " " + Mathf.RoundToInt(g.transform.position.z - p.z))));
	}
}
