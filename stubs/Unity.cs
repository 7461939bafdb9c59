// Stand-in for the Unity engine, not the engine: only the members that src/ calls, and Host, which does
// the engine's part of running frames for the start and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public override string ToString() => $"({x:0.##},{y:0.##},{z:0.##})";
	}

	public struct Quaternion { public Vector3 eulerAngles; }

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
		public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
		public static Color operator *(Color p, float k) => new Color(p.r * k, p.g * k, p.b * k, p.a * k);
	}

	public class GameObject {
		public string name, tag = "Untagged";
		public Transform transform;
		public GameObject gameObject => this;
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Host.objects.Add(this); }
		/// <summary>
		/// This only sets the flag; Unity's SetActive also calls OnEnable or OnDisable on the
		/// object's scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }

		// An active object by name, or by a path such as "Audio/button_2" from it down its children.
		public static GameObject Find(string path) {
			var names = path.Split('/');
			var found = Host.objects.FirstOrDefault(o => o.name == names[0] && o.activeInHierarchy);
			foreach (var name in names.Skip(1)) found = found?.transform.Find(name)?.gameObject;
			return found != null && found.activeInHierarchy ? found : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale = Vector3.one;
		/// <summary>
		/// localPosition, localScale and localRotation are plain fields here, so a member such as
		/// localRotation.eulerAngles can be set in place; in Unity they are properties that return
		/// copies.
		/// </summary>
		public Quaternion localRotation;
		/// <summary>
		/// Setting parent here keeps localPosition, so the world position moves with the new
		/// parent; Unity's parent setter keeps the world position instead.
		/// </summary>
		public Transform parent;
		public Vector3 position {
			// The world position is the parent's position plus localPosition, ignoring the
			// parent's rotation and scale, which Unity applies.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public Transform Find(string name) => Host.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void Invoke(string method, float delay) => Host.invokes.Add((this, method, Host.time + delay));
		public void CancelInvoke() => Host.invokes.RemoveAll(i => i.target == this);
	}

	public class Camera : Behaviour {
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
	}

	public class Sprite { public string name; }
	public class SpriteRenderer : Component { public Sprite sprite; public Color color = Color.white; }
	public class TextAsset { public string text; }

	public class AudioSource : Behaviour {
		public bool mute, isPlaying;
		public void Play() => isPlaying = true;
	}

	public static class Time { public static float deltaTime; }

	public static class Mathf {
		public static float Cos(float f) => MathF.Cos(f);
		public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
	}

	public static class Input {
		public static bool GetMouseButtonDown(int button) => button == 0 && Host.click;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// These values are kept in memory only and cleared by Host.Reset; Unity's PlayerPrefs are
		/// saved to disk between runs.
		/// </summary>
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class Resources {
		// "<dataPath>/Resources/name.txt" as a TextAsset; with typeof(Sprite), a Sprite where name.png is there; else null.
		public static object Load(string name) {
			var file = Path.Combine(Application.dataPath, "Resources", name + ".txt");
			return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
		}
		public static object Load(string name, Type type) =>
			type == typeof(Sprite) && File.Exists(Path.Combine(Application.dataPath, "Resources", name + ".png")) ? new Sprite { name = name } : null;
	}

	public static class Application {
		public static string dataPath = AppContext.BaseDirectory;
		public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "puzzle")).FullName;
	}

	public static class Debug {
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	// The host's part: frames, clicks and a clean scene.
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<Func<bool>> tweens = new List<Func<bool>>();
		internal static float time;
		internal static bool click;

		// One frame: Start once on each new MonoBehaviour of an active object, Update on the active ones,
		// the Invokes that fall due, then the tweens (each says when it has ended).
		public static void Frame(float deltaTime = 1 / 60f) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			var active = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var m in active.Where(m => !m.started)) { m.started = true; Call(m, "Start"); }
			foreach (var m in active) Call(m, "Update");
			click = false;
			foreach (var i in invokes.Where(i => i.at <= time).ToList()) { invokes.Remove(i); Call(i.target, i.method); }
			foreach (var step in tweens.ToList()) if (step()) tweens.Remove(step);
		}
		public static void Run(float seconds) { for (int i = 0; i < Math.Round(seconds * 60); i++) Frame(); }
		public static void Click() => click = true;
		public static void Reset() { objects.Clear(); invokes.Clear(); tweens.Clear(); PlayerPrefs.ints.Clear(); time = 0; click = false; }

		static void Call(MonoBehaviour m, string method) =>
			m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, null);
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour { public Color color = Color.white; }
	public class Image : Graphic { public Sprite sprite; }
	public class Text : Graphic { public string text; }
	public class Button : Behaviour { }
}
