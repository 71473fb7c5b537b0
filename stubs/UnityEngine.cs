// Stand-in for UnityEngine, the Unity 4 engine API that the scripts call. It is no engine: a plain
// host that keeps GameObjects with their components, sends their messages by name, runs coroutines
// and frames in simulated time and answers the calls the scripts make, with only those members.
// Host is the player's handle on it: the scenes, the frames and the one log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		// Clones a GameObject with its components; the clone wakes at once, as a loaded object does.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Unity clones any Object and its whole hierarchy; this stub takes only a GameObject
			// and copies just that object's own components. Field values are copied shallowly, and
			// the children are not cloned.
			var source = (GameObject)original;
			var clone = new GameObject(source.name + "(Clone)") { tag = source.tag, active = source.active };
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				if (copy is MonoBehaviour b) b.awoken = b.started = false;
				clone.components.Add(copy);
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			if (clone.activeInHierarchy) Host.Enable(clone);
			return clone;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Host.destroyAt.Add(Tuple.Create(Host.time + t, obj)); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// Sends OnEnable or OnDisable to every component below whose activeInHierarchy changes.
		public void SetActive(bool value)
		{
			var below = transform.Below().Select(t => t.gameObject).ToList();
			var was = below.Select(o => o.activeInHierarchy).ToList();
			active = value;
			if (Host.loading) return;
			for (int i = 0; i < below.Count; i++)
			{
				if (below[i].activeInHierarchy == was[i]) continue;
				if (was[i]) Host.Broadcast(below[i], "OnDisable");
				else Host.Enable(below[i]);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour b && !Host.loading && activeInHierarchy) Host.Enable(b);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		/// <summary>
		/// Unity also accepts a path such as "a/b"; here the name must match exactly.
		/// </summary>
		public static GameObject Find(string name) { return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

		public void SendMessage(string methodName)
		{
			if (!Host.Broadcast(this, methodName)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Host.Call(this, methodName)); }
		public static void print(object message) { Debug.Log(message); }
	}

	// World position is the parent's world position plus the local one; no rotation or scale is applied.
	public class Transform : Component, IEnumerable
	{
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get { return up ? up.position + localPosition : localPosition; }
			set { localPosition = up ? value - up.position : value; }
		}

		// Keeps the world position, as Unity does.
		public Transform parent
		{
			get { return up; }
			set
			{
				var keep = position;
				if (up) up.children.Remove(this);
				up = value;
				if (value) value.children.Add(this);
				position = keep;
			}
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		internal IEnumerable<Transform> Below() { return new[] { this }.Concat(children.ToList().SelectMany(c => c.Below())); }
	}

	// A box of the given size, centred on its object's world position.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size;
		internal List<Collider> touching = new List<Collider>();

		internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		internal bool Holds(Vector3 p, Vector3 extra)
		{
			var c = transform.position;
			return Math.Abs(p.x - c.x) * 2 < size.x + extra.x && Math.Abs(p.y - c.y) * 2 < size.y + extra.y;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class Sprite : Object { }
	public class ParticleSystem : Component { }
	public class TextMesh : Component { public string text = ""; }
	public class AudioClip : Object { }
	public class AnimationClip : Object { public float length; }

	public class AudioSource : Component
	{
		/// <summary>
		/// Nothing is played and volumeScale is ignored; only the clip name is logged.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("sound: " + clip.name); }
	}

	public static class AudioListener { public static float volume = 1; }

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length;
		internal double end = -1;
	}

	// A clip plays for its length / |speed| seconds of simulated time.
	public class Animation : Component
	{
		List<AnimationState> states = new List<AnimationState>();
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public bool isPlaying { get { return states.Any(s => Host.time < s.end - Host.epsilon); } }
		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName, length = clip.length }); }
		/// <summary>
		/// Unity plays the default clip; here it is the first clip added, and with no clip this
		/// throws.
		/// </summary>
		public bool Play() { return Play(states[0].name); }

		public bool Play(string animation)
		{
			var s = this[animation];
			s.end = Host.time + s.length / Math.Abs(s.speed);
			return true;
		}
	}

	// One world unit per screen pixel, the screen centred on the camera.
	public class Camera : Component
	{
		public bool isOrthoGraphic = true;
		public float nearClipPlane = 0.3f, farClipPlane = 1000;

		public static Camera main
		{
			get { return Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) / Screen.width + 0.5f, (p.y - c.y) / Screen.height + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * Screen.width, c.y + (v.y - 0.5f) * Screen.height, c.z + v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), Vector3.forward); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit { public Collider collider { get; internal set; } }

	public static class Physics
	{
		// The nearest (lowest z) live collider whose box holds the ray's point.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			// Unity casts along the ray; here the ray's direction and length are ignored, and z
			// only orders the boxes that hold the origin.
			var hit = Host.Colliders().Where(c => c.live && c.Holds(ray.origin, Vector3.zero)).OrderBy(c => c.transform.position.z).FirstOrDefault();
			hitInfo = new RaycastHit { collider = hit };
			return hit != null;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Clamp01(float value) { return Math.Max(0, Math.Min(1, value)); }
	}

	public static class Time
	{
		/// <summary>
		/// The frame length is fixed at 1/30 s, whatever the real time taken.
		/// </summary>
		public static float deltaTime { get { return 1f / Host.framesPerSecond; } }
		public static float time { get { return (float)Host.time; } }
		public static float timeSinceLevelLoad { get { return (float)(Host.time - Host.levelStart); } }
		/// <summary>
		/// The seconds that OpenURL adds for an app count here but not in Time.time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)(Host.clock.Elapsed.TotalSeconds + Host.away); } }
	}

	public static class Screen
	{
		public static int width, height;
		public static float dpi;
	}

	public static class QualitySettings
	{
		static int level;
		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// The index is only stored; no quality setting changes.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public enum AndroidActivityIndicatorStyle { Small }

	public static class Handheld
	{
		public static AndroidActivityIndicatorStyle style;
		public static bool indicatorShown;
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { Handheld.style = style; }
		public static void StartActivityIndicator() { indicatorShown = true; }
		public static void StopActivityIndicator() { indicatorShown = false; }
	}

	// Kept in a plain text file, one key=value a line, written on each change.
	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> keys;

		public static string path { get { return file; } set { file = value; keys = null; } }

		static Dictionary<string, int> Keys
		{
			get
			{
				if (keys != null) return keys;
				keys = new Dictionary<string, int>();
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file).Where(l => l.Contains('=')))
						keys[line.Substring(0, line.IndexOf('='))] = int.Parse(line.Substring(line.IndexOf('=') + 1), CultureInfo.InvariantCulture);
				return keys;
			}
		}

		public static bool HasKey(string key) { return Keys.ContainsKey(key); }
		public static int GetInt(string key) { return Keys.TryGetValue(key, out var value) ? value : 0; }
		public static void SetInt(string key, int value) { Keys[key] = value; Save(); }
		public static void DeleteKey(string key) { if (Keys.Remove(key)) Save(); }
		static void Save() { File.WriteAllLines(file, Keys.Select(k => k.Key + "=" + k.Value)); }
	}

	// A sprite is there when Resources/<path>.png lies beside the build.
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance != typeof(Sprite) || !File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"))) return null;
			return new Sprite { name = Path.GetFileName(path) };
		}

		/// <summary>
		/// This frees nothing.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Application
	{
		public static string loadedLevelName;

		// The scene changes at the start of the next frame.
		public static void LoadLevel(string name)
		{
			if (Host.scenes.ContainsKey(name)) Host.pending = name;
			else Debug.LogError("Level '" + name + "' couldn't be loaded");
		}

		public static void OpenURL(string url)
		{
			// Unity opens the link; here it is only logged. A scheme listed in Host.apps adds its
			// seconds to the real-time clock.
			double seconds;
			if (Host.apps.TryGetValue(url.Split(':')[0], out seconds)) Host.away += seconds;
			Debug.Log("open url: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			// Each message is also kept in Host.log.
			Host.log.Add(message + "");
			Console.WriteLine(message);
		}

		public static void LogError(object message) { Log("error: " + message); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	// The player's handle on the engine: the scenes by name, the frame loop and the log.
	public static class Host
	{
		public const int framesPerSecond = 30;
		internal const double epsilon = 1e-4;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<string> log = new List<string>();
		// The device's apps by the URL scheme each opens, with the seconds the player stays in it while the game waits.
		public static readonly Dictionary<string, double> apps = new Dictionary<string, double>();
		internal static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		internal static double away;
		internal static readonly List<Tuple<double, Object>> destroyAt = new List<Tuple<double, Object>>();
		static readonly List<Routine> routines = new List<Routine>();
		internal static bool loading;
		internal static string pending;
		static int frame;
		internal static double time, levelStart;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double at;
		}

		public static GameObject Find(string name)
		{
			return objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds * framesPerSecond); n > 0; n--) Step();
		}

		// One frame: a pending scene, Start, Update, coroutines, triggers, then what is to be destroyed.
		public static void Step()
		{
			if (pending != null) Load();
			frame++;
			time = frame / (double)framesPerSecond;
			foreach (var b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in Behaviours().Where(b => b.started))
				if (b && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (var r in routines.ToList())
				if (r.owner && frame >= r.frame && time >= r.at - epsilon) Resume(r);
			Triggers();
			foreach (var d in destroyAt.Where(d => time >= d.Item1 - epsilon).ToList())
			{
				destroyAt.Remove(d);
				Kill(d.Item2);
			}
		}

		static void Load()
		{
			var name = pending;
			pending = null;
			foreach (var o in objects.Where(o => (object)o.transform.parent == null).ToList()) Kill(o);
			objects.Clear();
			routines.Clear();
			destroyAt.Clear();
			Application.loadedLevelName = name;
			levelStart = time;
			Debug.Log("scene: " + name);
			loading = true;
			scenes[name]();
			loading = false;
			foreach (var o in objects.Where(o => o.activeInHierarchy).ToList()) Enable(o);
		}

		static void Kill(Object obj)
		{
			if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			var o = (GameObject)obj;
			if (o.destroyed) return;
			foreach (Transform child in o.transform) Kill(child.gameObject);
			if (o.activeInHierarchy) Broadcast(o, "OnDisable");
			if (o.transform.parent) o.transform.parent.children.Remove(o.transform);
			o.destroyed = true;
			foreach (var k in o.components) k.destroyed = true;
			objects.Remove(o);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static IEnumerable<Collider> Colliders() { return objects.SelectMany(o => o.components.OfType<Collider>()).ToList(); }

		// A trigger gets OnTriggerEnter when another live box starts to overlap its own, OnTriggerExit when it stops.
		static void Triggers()
		{
			// Unity needs a Rigidbody on one of the two colliders and tells both objects; here no
			// Rigidbody is needed and only the trigger's object gets the message.
			var all = Colliders();
			foreach (var t in all.Where(c => c.isTrigger))
			{
				var now = t.live ? all.Where(c => c != t && c.live && t.Holds(c.transform.position, c.size)).ToList() : new List<Collider>();
				var was = t.touching;
				t.touching = now;
				foreach (var c in now.Except(was)) Broadcast(t.gameObject, "OnTriggerEnter", c);
				foreach (var c in was.Except(now)) Broadcast(t.gameObject, "OnTriggerExit", c);
			}
		}

		internal static void Enable(GameObject o) { foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Enable(b); }

		internal static void Enable(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			Call(b, "OnEnable");
		}

		// Calls a message on every script of the object; one that returns IEnumerator runs as a coroutine.
		internal static bool Broadcast(GameObject o, string name, params object[] args)
		{
			bool found = false;
			foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
			{
				if (Method(b, name, args.Length) == null) continue;
				found = true;
				if (Call(b, name, args) is IEnumerator e) b.StartCoroutine(e);
			}
			return found;
		}

		static MethodInfo Method(MonoBehaviour b, string name, int count)
		{
			return b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
		}

		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			var m = Method(b, name, args.Length);
			return m == null ? null : m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
			return new Coroutine();
		}

		// Runs to the next yield: WaitForSeconds(t) resumes after t seconds, anything else next frame.
		static void Resume(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.frame = frame + 1;
			// Yielding a Coroutine waits one frame here, not until that coroutine ends as in
			// Unity.
			r.at = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
		}
	}
}
