// Stand-in for Unity's time, input, animation, navigation, sound, rendering, GUI, UI, scenes,
// player prefs and player settings: only what the game's scripts and the example call, kept
// plain. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { A, D, E, O, R, S, W, Z, Escape, LeftShift, UpArrow, DownArrow, Mouse0, Mouse1 }
	public enum CursorLockMode { None, Locked }
	public enum FilterMode { Point }
	public enum ScaleMode { StretchToFill }
	public enum HideFlags { None = 0, DontSave = 52 }

	public class PropertyAttribute : Attribute { }

	public static class Time
	{
		internal static double now;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float time => (float)now;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static float scroll;

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		/// <summary>
		/// Only the scroll-wheel name has a value here, and every other name gives 0, while Unity
		/// reads the axes set up in its input manager and throws for a name that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			scroll = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.OnLog(message?.ToString());
	}

	// A clip that the host gives an Animator: it starts when its parameter turns true, and sends
	// its events, method names, to the GameObject, spread over its length.
	public class AnimationClip
	{
		public string name, parameter;
		public float length;
		public string[] events;

		public override string ToString() => name;
	}

	public class Animator : MonoBehaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, float> values = new Dictionary<string, float>();
		[NonSerialized] AnimationClip playing;
		[NonSerialized] float played;
		[NonSerialized] int sent;

		public void SetBool(string name, bool value)
		{
			bool was = values.TryGetValue(name, out float old) && old != 0;
			values[name] = value ? 1 : 0;
			if (value && !was) Play(name);
		}

		public void SetFloat(string name, float value) => values[name] = value;
		public void SetTrigger(string name) => Play(name);

		public void Rebind()
		{
			values.Clear();
			playing = null;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { clip = playing?.name };

		void Play(string parameter)
		{
			var clip = clips.Find(c => c.parameter == parameter);
			if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
			playing = clip;
			played = 0;
			sent = 0;
		}

		void Update()
		{
			var clip = playing;
			if (clip == null) return;
			played += Time.deltaTime;
			while (playing == clip && sent < clip.events.Length && played >= clip.length * (sent + 1) / clip.events.Length)
				gameObject.SendMessage(clip.events[sent++]);
			if (playing == clip && played >= clip.length) playing = null;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string clip;
		public bool IsName(string name) => clip == name;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		/// <summary>
		/// This flag stays true after Play until Stop or Pause, because this stub never ends a
		/// clip, while Unity's read-only isPlaying turns false when playback finishes.
		/// </summary>
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Engine.Sound(clip);
		}

		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
		/// <summary>
		/// volumeScale is ignored in this stub, while Unity scales the one-shot's loudness by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Engine.Sound(clip);
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	public class Camera : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> loaded = new Dictionary<string, Shader>();
		internal static readonly List<string> properties = new List<string>();

		// The host loads a shader by making it.
		public Shader(string name)
		{
			this.name = name;
			loaded[name] = this;
		}

		public static Shader Find(string name) => loaded.TryGetValue(name, out var s) ? s : null;

		public static int PropertyToID(string name)
		{
			if (!properties.Contains(name)) properties.Add(name);
			return properties.IndexOf(name);
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();

		public Material(Shader shader)
		{
			name = shader ? shader.name : "";
		}

		public void SetFloat(int nameID, float value) => floats[nameID] = value;

		public override string ToString() =>
			name + string.Concat(floats.Select(f => $" {Shader.properties[f.Key]}={f.Value:0.00}"));
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public FilterMode filterMode;
		readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

		// Uploads the pixels to the graphics card; there is none here.
		public void Apply() { }
	}

	public class RenderTexture : Texture { }

	public class MovieTexture : Texture
	{
		public AudioClip audioClip;
		public bool loop;
		public bool isPlaying;

		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	// What OnGUI draws in a frame, kept for the host: each texture with its alpha.
	public static class GUI
	{
		public static Color color = Color.white;
		public static readonly List<(Texture texture, float alpha)> drawn = new List<(Texture, float)>();

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill) => drawn.Add((image, color.a));
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
		public static void Quit() => Engine.Quit();
	}

	// Kept in memory, read from Data/PlayerPrefs.txt at boot and written back when the game quits.
	public static class PlayerPrefs
	{
		const string path = "Data/PlayerPrefs.txt";
		static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : 0;
		public static void SetInt(string key, int value) => prefs[key] = value.ToString();
		public static string GetString(string key) => prefs.TryGetValue(key, out var v) ? v : "";
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteKey(string key) => prefs.Remove(key);
		public static void DeleteAll() => prefs.Clear();

		internal static void Load()
		{
			prefs.Clear();
			if (File.Exists(path))
				foreach (var line in File.ReadAllLines(path))
				{
					var pair = line.Split('\t', 2);
					if (pair.Length == 2) prefs[pair[0]] = pair[1];
				}
		}

		internal static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static Resolution[] resolutions =
		{
			new Resolution { width = 1024, height = 768 },
			new Resolution { width = 1280, height = 720 },
			new Resolution { width = 1920, height = 1080 },
		};

		/// <summary>
		/// fullscreen is ignored in this stub, which only sets width and height, while Unity also
		/// switches the window to or from full screen.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class QualitySettings
	{
		internal static int level = 3;

		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		// The host registers each scene with the code that builds it.
		public static void Register(string name, Action build) => scenes[name] = build;

		public static void LoadScene(string name)
		{
			if (scenes.ContainsKey(name)) Engine.pendingScene = name;
			else Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered.");
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine.AI
{
	// Moves its transform straight toward the destination at its speed while not stopped.
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed;
		public Vector3 destination;
		public bool isStopped;

		/// <summary>
		/// This stub always returns true and plans no path, while Unity's agent plans a route over
		/// the baked nav mesh and returns false when the destination can't be requested.
		/// </summary>
		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		public void Stop() => isStopped = true;
		public void Resume() => isStopped = false;

		void Update()
		{
			if (isStopped) return;
			Vector3 way = destination - transform.position;
			if (new Vector3(way.x, 0, way.z).magnitude > 0.01f)
				transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0, way.z));
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
