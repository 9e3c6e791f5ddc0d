// Stand-in for the Unity engine: its object model and its player loop, written plainly from
// what the game's scripts and the example call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		[NonSerialized] internal bool destroyed;
		public HideFlags hideFlags;

		public virtual string name { get => objectName; set => objectName = value; }

		public static void Destroy(Object obj)
		{
			if (obj) Engine.doomed.Add(obj);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// Copies only GameObjects; any other Object fails the cast, unlike Unity, which also
			// clones components and assets.
			GameObject copy = Engine.Clone((GameObject)(Object)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)(Object)copy;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !(o is null || o.destroyed);

		public override string ToString() => name;
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		bool activeField = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => activeField;
		public bool activeInHierarchy => activeField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeSelf; set => SetActive(value); }

		public void SetActive(bool value)
		{
			activeField = value;
			if (!value) Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T found) return found;
			return default;
		}

		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>(components.OfType<T>());
			foreach (var child in transform.children)
				list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A message no script receives is dropped silently here, unlike Unity, whose default
			// SendMessage logs an error.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(b, methodName, value);
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;

		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		[NonSerialized] internal bool started, wasOn;

		internal bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var r = new Routine { owner = this, body = routine };
			if (r.Step()) Engine.routines.Add(r);
			return new Coroutine();
		}

		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		double until;
		int frame;

		// Runs the coroutine to its next yield; false once it has ended.
		public bool Step()
		{
			try
			{
				if (!body.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Debug.Log(e);
				return false;
			}
			until = body.Current is WaitForSeconds w ? Time.now + w.seconds - 1e-6 : 0;
			frame = Engine.frame;
			return true;
		}

		public bool Tick()
		{
			if (!owner || !owner.gameObject.activeInHierarchy) return false;
			return frame == Engine.frame || Time.now < until || Step();
		}
	}

	public sealed class Transform : Component
	{
		Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => parentField;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentField?.children.Remove(this);
				parentField = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parentField == null ? localPosition : parentField.position + parentField.rotation * localPosition;
			set => localPosition = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * (value - parentField.position);
		}

		public Quaternion rotation
		{
			get => parentField == null ? localRotation : parentField.rotation * localRotation;
			set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}

		public Transform root => parentField == null ? this : parentField.root;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Translate(Vector3 translation) => position = position + rotation * translation;
	}

	// The player's side: the host (the example) boots the engine, loads scenes, feeds input and
	// runs frames; each frame is 0.02 s of game time times Time.timeScale.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<Object> doomed = new HashSet<Object>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int frame;
		internal static string pendingScene;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static bool quit;
		public static Action<string> OnSound = name => { };
		public static Action<string> OnLog = Console.Error.WriteLine;

		public static IEnumerable<GameObject> Scene => objects.Where(g => !g.transform.root.gameObject.isPrefab);

		public static void Boot()
		{
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			Physics.touching.Clear();
			pendingScene = null;
			quit = false;
			Time.now = 0;
			Time.timeScale = 1;
			Input.held.Clear();
			Input.EndFrame();
			AudioListener.volume = 1;
			AudioListener.pause = false;
			Screen.width = 1280;
			Screen.height = 720;
			QualitySettings.level = 3;
			PlayerPrefs.Load();
		}

		public static void MakePrefab(GameObject root) => root.isPrefab = true;

		public static void Press(KeyCode key)
		{
			Hold(key);
			Frame();
			Release(key);
		}

		public static void Hold(KeyCode key)
		{
			Input.held.Add(key);
			Input.down.Add(key);
		}

		public static void Release(KeyCode key)
		{
			Input.held.Remove(key);
			Input.up.Add(key);
		}

		public static void Scroll(float notches)
		{
			Input.scroll = notches * 0.1f;
			Frame();
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			quit = true;
		}

		public static void Frame()
		{
			frame++;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.now += Time.deltaTime;
			var all = Scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (var b in all)
			{
				bool on = b.isActiveAndEnabled;
				// OnEnable is sent at the start of the next frame and OnDisable never, unlike
				// Unity, which sends OnEnable when a script is turned on and OnDisable when it is
				// turned off.
				if (on && !b.wasOn) Call(b, "OnEnable");
				b.wasOn = on;
			}
			foreach (var b in all)
				if (b.isActiveAndEnabled && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			// FixedUpdate and physics run exactly once per frame here, while Unity runs them on a
			// fixed timestep, zero or several times per frame.
			if (Time.timeScale > 0)
			{
				Each(all, "FixedUpdate");
				Physics.Step();
			}
			Each(all, "Update");
			var running = routines;
			routines = new List<Routine>();
			running.RemoveAll(r => !r.Tick());
			running.AddRange(routines);
			routines = running;
			Each(all, "LateUpdate");
			GUI.drawn.Clear();
			Each(all, "OnGUI");
			foreach (var obj in doomed.ToList())
				Remove(obj);
			doomed.Clear();
			Input.EndFrame();
			if (pendingScene != null) Load();
		}

		static void Each(List<MonoBehaviour> all, string message)
		{
			foreach (var b in all)
				if (b.started && b.isActiveAndEnabled)
				{
					if (message == "OnGUI") GUI.color = Color.white;
					Call(b, message);
				}
		}

		// Calls a message on a script, private methods too; an exception is logged, as Unity's
		// console does, and the frame goes on.
		internal static void Call(MonoBehaviour b, string name, object arg = null)
		{
			if (!methods.TryGetValue((b.GetType(), name), out var m))
				methods[(b.GetType(), name)] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || b.destroyed) return;
			var ps = m.GetParameters();
			if (arg is string s && ps.Length == 1 && ps[0].ParameterType != typeof(string))
				arg = Convert.ChangeType(s, ps[0].ParameterType, CultureInfo.InvariantCulture);
			try
			{
				m.Invoke(b, ps.Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}

		internal static void Sound(AudioClip clip) => OnSound(clip ? clip.name : "(none)");

		static void Remove(Object obj)
		{
			// Removal sends no OnDisable or OnDestroy, which Unity sends to destroyed scripts.
			obj.destroyed = true;
			if (obj is GameObject g)
			{
				g.transform.parent?.children.Remove(g.transform);
				foreach (var c in g.components) c.destroyed = true;
				foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
				objects.Remove(g);
			}
		}

		static void Load()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (var g in objects.ToList()) Remove(g);
			routines.Clear();
			Physics.touching.Clear();
			Application.loadedLevelName = name;
			SceneManagement.SceneManager.scenes[name]();
		}

		// Copies a GameObject with its children and components: built-in components with their
		// state, scripts with their public fields, references into the copy pointed at the copies.
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, null, map);
			copy.name = original.name + "(Clone)";
			// Script fields that are not public keep their defaults, and lists or objects that are
			// not Unity objects are shared with the original. Unity also copies private
			// [SerializeField] fields and makes copies of serialized plain objects.
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || t.Assembly == typeof(Object).Assembly))
								f.SetValue(pair.Value, Map(f.GetValue(from), map));
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(original.name) { tag = original.tag };
			g.SetActive(original.activeSelf);
			g.transform.parent = parent;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			map[original] = g;
			map[original.transform] = g.transform;
			foreach (var c in original.components.Skip(1))
				map[c] = g.AddComponent(c.GetType());
			foreach (var child in original.transform.children)
				CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out var copy) ? copy : o;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				var array = (Array)a.Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(Map(a.GetValue(i), map), i);
				return array;
			}
			if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}
}
