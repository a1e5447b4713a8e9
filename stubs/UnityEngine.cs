// Stand-in for the Unity engine core (namespace UnityEngine): objects, the named hierarchy, the
// MonoBehaviour life cycle and coroutines, a fixed-step frame clock, Resources (blank prefabs carrying
// the scripts the host's prefab table lists), Input, Application, Debug, Mathf and the value types.
// Only the members the game's code calls, plus the hooks the host drives (class Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the host plugs into the engine and drives it with.</summary>
	public static class Engine
	{
		/// <summary>Builds scene i (0 title, 1 town, 2 battle) by creating its objects and scripts.</summary>
		public static Action<int> SceneBuilder;
		/// <summary>Fills a blank prefab (name as given to Resources.Load) with the children and scripts it carries.</summary>
		public static Action<string, GameObject> PrefabBuilder;
		/// <summary>Every exception a script threw (also printed to stderr).</summary>
		public static List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested;

		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static int pendingScene = -1;
		internal static double time, levelLoadTime;
		internal static int frame;

		/// <summary>A fresh start: every object is gone (== null, as after a quit), the clock at 0.</summary>
		public static void Reset()
		{
			foreach (var g in roots.SelectMany(r => r.Subtree()).ToList())
			{
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
			roots.Clear(); coroutines.Clear(); destroys.Clear(); prefabs.Clear(); keys.Clear(); Errors.Clear();
			pendingScene = -1; time = levelLoadTime = 0; frame = 0; QuitRequested = false;
		}

		/// <summary>Destroys the scene's objects (not DontDestroyOnLoad ones) and builds scene i now.</summary>
		public static void LoadSceneNow(int i)
		{
			pendingScene = -1;
			foreach (var go in roots.ToList())
				if (!go.dontDestroy) DestroyNow(go);
			levelLoadTime = time;
			Awakening(() => SceneBuilder?.Invoke(i));
		}

		/// <summary>The scene's root objects (and DontDestroyOnLoad ones).</summary>
		public static IReadOnlyList<GameObject> Roots => roots;
		/// <summary>The components attached to go (no blank one is added).</summary>
		public static IReadOnlyList<Component> Attached(GameObject go) => go.components;

		/// <summary>Sends a message (e.g. OnApplicationPause) to every live script that has it.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (var b in Live().ToList()) Call(b, method, args);
		}

		/// <summary>Holds a key down for the next frame (Input.GetKeyDown).</summary>
		public static void PressKey(KeyCode k) { keys.Add(k); }

		/// <summary>Runs one frame: pending scene load, Start, Update, coroutines, due destroys; then the clock moves on.</summary>
		public static void Frame()
		{
			if (pendingScene >= 0) LoadSceneNow(pendingScene);
			for (int pass = 0; pass < 10; pass++)
			{
				var toStart = Live().Where(b => !b.started).ToList();
				if (toStart.Count == 0) break;
				foreach (var b in toStart)
					if (!b.destroyed && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			}
			foreach (var b in Live().ToList())
				if (!b.destroyed && b.isActiveAndEnabled)
				{
					if (!b.started) { b.started = true; Call(b, "Start"); }
					Call(b, "Update");
				}
			foreach (var c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.waitFor != null && !c.waitFor.done) continue;
				if (time + 1e-6 < c.waitUntil) continue;
				c.waitFor = null;
				c.Advance();
			}
			coroutines.RemoveAll(c => c.done);
			keys.Clear();
			frame++;
			time = frame * (double)Time.deltaTime;
			foreach (var d in destroys.Where(d => d.at <= time + 1e-6).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
		}

		/// <summary>Prints an exception a script threw and keeps going, as Unity does.</summary>
		public static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Errors.Add(e);
			var lines = (e.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd()).Where(l => !l.Contains(" System.Reflection.")).Take(3);
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", lines));
		}

		// Active, enabled MonoBehaviours in hierarchy order.
		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (var r in roots.ToList())
				foreach (var b in r.Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
					yield return b;
		}

		internal static void Call(MonoBehaviour b, string method, params object[] args)
		{
			for (var t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m == null) continue;
				try
				{
					var r = m.Invoke(b, args);
					if (r is IEnumerator e) b.StartCoroutine(e);
				}
				catch (Exception ex) { Report(ex); }
				return;
			}
		}

		// Objects whose Awake/OnEnable wait until a whole scene or copy exists (as Unity wakes a loaded scene).
		static List<GameObject> waking;
		internal static void Awakening(Action build)
		{
			var outer = waking;
			waking = new List<GameObject>();
			try { build(); }
			finally
			{
				var list = waking;
				waking = outer;
				foreach (var go in list) Wake(go);
			}
		}

		// Awake (first time) and OnEnable for every component of go that is now active.
		internal static void Wake(GameObject go)
		{
			if (waking != null) { waking.Add(go); return; }
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToList()) WakeOne(c);
		}

		internal static void WakeOne(Component c)
		{
			if (!(c is MonoBehaviour b) || b.destroyed || !c.gameObject.activeInHierarchy) return;
			if (waking != null) { waking.Add(c.gameObject); return; }
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.onEnabled && !b.destroyed) { b.onEnabled = true; Call(b, "OnEnable"); }
		}

		// Calls OnDisable (and stops coroutines) / Awake and OnEnable where SetActive or SetParent changed activeInHierarchy.
		internal static void ActivityChanged(GameObject top, List<GameObject> before)
		{
			var after = top.Subtree().Where(g => g.activeInHierarchy).ToList();
			foreach (var g in before.Except(after))
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
				{
					Sleep(b);
					foreach (var c in coroutines.Where(c => c.owner == b)) c.done = true;
				}
			foreach (var g in after.Except(before)) Wake(g);
		}

		internal static void Sleep(MonoBehaviour b)
		{
			if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				foreach (var g in go.Subtree().ToList())
					foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					{
						Sleep(b);
						if (b.awoken) Call(b, "OnDestroy");
					}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				foreach (var g in go.Subtree().ToList())
				{
					g.destroyed = true;
					foreach (var c in g.components) c.destroyed = true;
				}
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b) { Sleep(b); if (b.awoken) Call(b, "OnDestroy"); }
				c.gameObject?.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return Serialized(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		internal static bool AutoAdded(Type t)
		{
			return !t.IsAbstract && t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro");
		}

		// Unity copies serialized fields: public, not static, not [NonSerialized], of a type it serializes.
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !Serialized(f.FieldType)) continue;
					var v = f.GetValue(from);
					if (v is Object uo && map.TryGetValue(uo, out var copy)) v = copy;
					else if (v is Array a) v = a.Clone();
					else if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
						v = Activator.CreateInstance(v.GetType(), v);
					f.SetValue(to, v);
				}
		}
	}

	public class Object
	{
		internal string m_name = "";
		internal bool destroyed;
		public virtual string name { get => m_name; set => m_name = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.destroys.Add((obj, Engine.time + Math.Max(0f, t)));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		/// <summary>A copy of the object's hierarchy, components and their public fields, named Name(Clone), woken as one.</summary>
		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = null;
			var map = new Dictionary<Object, Object>();
			Engine.Awakening(() =>
			{
				copy = GameObject.CopyTree(src, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map.Where(p => p.Key is Component).ToList())
					Engine.CopyFields(pair.Key, pair.Value, map);
				foreach (var g in copy.Subtree()) Engine.Wake(g);
			});
			return original is GameObject ? copy : map[original];
		}
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool m_active = true, dontDestroy, asset;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			m_name = name;
			this.asset = asset;
			transform = new RectTransform();
			transform.go = this;
			components.Add(transform);
			if (!asset) Engine.roots.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => m_active;
		public bool activeInHierarchy => !destroyed && !asset && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			var before = Subtree().Where(g => g.activeInHierarchy).ToList();
			m_active = value;
			Engine.ActivityChanged(this, before);
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (var c in transform.children.ToList())
				foreach (var g in c.gameObject.Subtree()) yield return g;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			var c = components.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
			// Unity returns null for a missing component, but this stub adds one when the type is
			// an engine or TMPro component, so such lookups always find something.
			if (c == null && typeof(Component).IsAssignableFrom(type) && Engine.AutoAdded(type)) c = AddComponent(type);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.WakeOne(c);
			return c;
		}

		/// <summary>The live active object at this name or path ("a/b"; "/a" a root), or null.</summary>
		public static GameObject Find(string name)
		{
			var parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			if (rooted) parts = parts.Skip(1).ToArray();
			foreach (var r in Engine.roots.ToList())
				foreach (var g in r.Subtree())
				{
					if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
					var t = g.transform;
					bool ok = true;
					for (int i = parts.Length - 2; i >= 0 && ok; i--)
					{
						t = t.parent;
						ok = t != null && t.name == parts[i];
					}
					if (ok && (!rooted || t.parent == null)) return g;
				}
			return null;
		}

		// A copy of src's hierarchy and components; map takes every original object to its copy.
		internal static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.m_active = src.m_active;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
				go.components.Add(n);
				map[c] = n;
			}
			Engine.CopyFields(src.transform, go.transform, map);
			foreach (var child in src.transform.children.ToList())
				CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour b && !b.destroyed && go != null && go.activeInHierarchy)
				{
					if (value) Engine.WakeOne(b); else Engine.Sleep(b);
				}
			}
		}
		public bool isActiveAndEnabled => m_enabled && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Engine.coroutines.Add(c);
			c.Advance();
			return c;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double waitUntil;
		internal Coroutine waitFor;
		internal bool done;

		// Runs the routine to its next yield.
		internal void Advance()
		{
			while (!done)
			{
				var top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); done = true; return; }
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				switch (top.Current)
				{
					case WaitForSeconds w: waitUntil = Engine.time + w.seconds; return;
					case IEnumerator e: stack.Push(e); continue;
					case Coroutine co: waitFor = co; return;
					default: return;
				}
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent => m_parent;
		public Transform root => m_parent == null ? this : m_parent.root;

		/// <summary>The child at this path; a missing child is created blank (its scene or prefab is not shipped).</summary>
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				var c = t.children.FirstOrDefault(x => x.name == part && !x.destroyed);
				if (c == null)
				{
					var g = new GameObject(part, go.asset);
					g.transform.SetParent(t, false);
					c = g.transform;
				}
				t = c;
			}
			return t;
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			var before = go.Subtree().Where(g => g.activeInHierarchy).ToList();
			if (m_parent != null) m_parent.children.Remove(this); else Engine.roots.Remove(go);
			m_parent = p;
			if (p != null) { p.children.Add(this); go.asset = p.go.asset; }
			else if (!go.asset) Engine.roots.Add(go);
			foreach (var g in go.Subtree()) g.asset = go.asset;
			Engine.ActivityChanged(go, before);
		}

		public void SetSiblingIndex(int index)
		{
			var list = m_parent?.children;
			if (list == null) return;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public void Rotate(float x, float y, float z) { eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z); }

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
		public Vector3 anchoredPosition3D;
	}

	[Serializable]
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		// Approximate, as Unity compares colours.
		public static bool operator ==(Color a, Color b) => (a.r - b.r) * (a.r - b.r) + (a.g - b.g) * (a.g - b.g) + (a.b - b.b) * (a.b - b.b) + (a.a - b.a) * (a.a - b.a) < 1e-10f;
		public static bool operator !=(Color a, Color b) => !(a == b);
		public override bool Equals(object o) => o is Color c && this == c;
		public override int GetHashCode() => (r, g, b, a).GetHashCode();
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
		public static Color cyan => new Color(0, 1, 1);
		public static Color magenta => new Color(1, 0, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color clear => new Color(0, 0, 0, 0);
	}

	public static class Mathf
	{
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static int Max(int a, int b) => a > b ? a : b;
	}

	public static class Time
	{
		/// <summary>The fixed frame step (seconds), so runs repeat.</summary>
		public static float deltaTime = 0.1f;
		/// <summary>
		/// This counts only the host's fixed Time.deltaTime steps since the last scene load, not
		/// wall time as in Unity.
		/// </summary>
		public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelLoadTime);
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	public static class Application
	{
		/// <summary>
		/// The version is fixed here, whereas Unity's player reports the version set in its build
		/// settings.
		/// </summary>
		public static string version = "1.0";
		public static bool runInBackground;
		public static string persistentDataPath
		{
			get
			{
				// Unity gives a per-platform folder, but here the path is GAME_DATA_DIR or a save
				// folder under the working directory, and the folder is created on every read.
				var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.GetFullPath("save");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>
		/// This only raises a flag for the host, while Unity's player would close.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Nothing is opened; the address is only printed to stderr.
		/// </summary>
		public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Resources
	{
		/// <summary>A prefab: a blank object named after the path's last part with the scripts the prefab table lists.</summary>
		public static Object Load(string path)
		{
			if (Engine.prefabs.TryGetValue(path, out var p)) return p;
			var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
			Engine.prefabs[path] = go;
			Engine.PrefabBuilder?.Invoke(path, go);
			return go;
		}

		/// <summary>A prefab, or a blank asset (Sprite, AudioClip) named after the path's last part.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject)) return Load(path) as T;
			// Every call makes a fresh blank asset and never returns null, while Unity returns
			// null for a path with no asset and the same loaded asset on repeated calls.
			var asset = (T)Activator.CreateInstance(typeof(T), true);
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			return asset;
		}

		/// <summary>A blank sprite sheet: 64 sprites named name_0 ... name_63.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var n = path.Substring(path.LastIndexOf('/') + 1);
			// This always returns 64 blank sprites whatever the path holds, while Unity returns
			// the assets actually stored there, or an empty array for none.
			return Enumerable.Range(0, 64).Select(i => (T)(Object)new Sprite { name = n + "_" + i }).ToArray();
		}
	}

	public class Sprite : Object { }

	public class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>
		/// These Animator calls change no state here, so no animation, event or state change
		/// follows.
		/// </summary>
		public void Play(string stateName) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void SetTrigger(string name) { }
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing audible; keeps what is set.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, isPlaying;
		/// <summary>
		/// isPlaying turns true whenever a clip is set and never drops back, unlike Unity, where a
		/// clip that is not looping stops at its end; PlayOneShot below plays and records nothing.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip) { }
	}

	/// <summary>The master volume; keeps what is set.</summary>
	public static class AudioListener { public static float volume = 1f; }

	public class Canvas : Behaviour
	{
		public string sortingLayerName = "Default";
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
