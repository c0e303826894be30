// Stand-in for Unity's rendering, sound and animation parts: they keep what they are given and
// nothing is drawn. Textures are blank placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { name = string.Empty; }

		// A blank placeholder: a 1 x 1 transparent PNG.
		public byte[] EncodeToPNG()
		{
			return System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		}
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
			vectors = new Dictionary<string, Vector4>(source.vectors);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Texture mainTexture;
		public Color color = Color.white;
		public readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetVector(string propertyName, Vector4 vector) { vectors[propertyName] = vector; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		[System.NonSerialized] private Material instance;

		/// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (instance == null) sharedMaterial = instance = new Material(sharedMaterial);
				return instance;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour { }

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		/// <summary>The screen rect in pixels (origin bottom left): the transform's position (0..1 of the screen) scaled to pixels, plus pixelInset.</summary>
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public int fontSize;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		/// <summary>The names of what played since the host last cleared it (the screen print reads it).</summary>
		public static readonly List<string> Played = new List<string>();
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool isPlaying { get; private set; }
		private bool Playable { get { return enabled && gameObject.activeInHierarchy; } }
		public void Play()
		{
			if (!Playable) return;
			isPlaying = true;
			Played.Add(clip != null ? clip.name : gameObject.name);
		}
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip)
		{
			if (Playable) Played.Add(clip != null ? clip.name : gameObject.name);
		}
	}

	public class AudioHighPassFilter : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public int emitted;
		public void Emit(int count) { emitted += count; }
	}

	public class Animation : Behaviour
	{
		/// <summary>How long the clip plays, in seconds.</summary>
		public float clipLength = 1f;
		private float startedAt = -1f;
		public bool isPlaying { get { return startedAt >= 0f && Time.time - startedAt < clipLength; } }
		public void Play() { startedAt = Time.time; }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		public readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		public readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		/// <summary>Bool parameters that, set true, lead into a state (the start adds them with AddTransition).</summary>
		private Dictionary<int, int> transitions = new Dictionary<int, int>();
		private int nextHash;

		public static int StringToHash(string name)
		{
			int h = 0;
			foreach (char c in name) h = h * 31 + c;
			return h;
		}

		public void SetFloat(int id, float value) { floats[id] = value; }
		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		/// <summary>Set true, a parameter with a transition makes its state the next one; set false, the animator is in it.</summary>
		public void SetBool(int id, bool value)
		{
			bools[id] = value;
			int state;
			if (!transitions.TryGetValue(id, out state)) return;
			if (value) nextHash = state;
			else if (nextHash == state) nextHash = 0;
		}
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { nameHash = nextHash }; }
		public void AddTransition(string parameter, string state) { transitions[StringToHash(parameter)] = StringToHash(state); }
	}

	public class WWW
	{
		public bool isDone { get; private set; }
		public Texture2D texture { get; private set; }
		public WWW(string url)
		{
			texture = new Texture2D(1, 1);
			texture.name = url;
			isDone = true;
		}
	}
}
