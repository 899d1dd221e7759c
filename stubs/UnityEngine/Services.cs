// Stand-in for the Unity engine (UnityEngine): renderers and materials, particles, sound, light,
// saved preferences, input, levels and the coroutine waits. Nothing is drawn or played; each keeps
// the state that the game reads back.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(string name)
		{
			this.name = name;
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color
		{
			get { return colors["_Color"]; }
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material[] shared = new Material[0];
		private bool instanced;

		/// <summary>
		/// The material that clones share until they ask for their own.
		/// </summary>
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { shared = new Material[] { value }; instanced = false; }
		}

		/// <summary>
		/// The first read gives this renderer its own copies; later reads return the same ones.
		/// </summary>
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					shared = Array.ConvertAll(shared, m => new Material(m));
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
			set
			{
				shared = (Material[])value.Clone();
				instanced = true;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool enableEmission = true;
		[NonSerialized]
		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		[NonSerialized]
		private float playingUntil = -1f;

		/// <summary>
		/// A clip plays for one second of game time.
		/// </summary>
		public bool isPlaying
		{
			get { return Time.time < playingUntil; }
		}

		public void Play()
		{
			if (clip != null)
				playingUntil = Time.time + 1f;
		}
	}

	public enum LightShadows
	{
		None,
		Hard
	}

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the working folder and read anew on each call, so values last
	/// across launches.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string file = "PlayerPrefs.txt";

		private static Dictionary<string, int> load()
		{
			Dictionary<string, int> values = new Dictionary<string, int>();
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					string[] parts = line.Split('=');
					values[parts[0]] = int.Parse(parts[1]);
				}
			}
			return values;
		}

		public static int GetInt(string key)
		{
			return load().TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> values = load();
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(file, lines);
		}

		public static void DeleteAll()
		{
			File.Delete(file);
		}
	}

	public enum KeyCode
	{
		LeftArrow,
		RightArrow
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Ended
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// Keys and touches hold for the one frame after the host sets them.
	/// </summary>
	public static class Input
	{
		private static readonly List<KeyCode> keysDown = new List<KeyCode>();
		private static Touch[] current = new Touch[0];

		public static Touch[] touches
		{
			get { return current; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static void SetKeyDown(KeyCode key)
		{
			keysDown.Add(key);
		}

		public static void SetTouches(params Touch[] touches)
		{
			current = touches;
		}

		internal static void clear()
		{
			keysDown.Clear();
			current = new Touch[0];
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>
		/// Loads a scene that the host registered, at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Engine.pendingLevel = index;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}
}
