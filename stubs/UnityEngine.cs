// Stand-in for the Unity engine (UnityEngine): Unity is the host and is not rebuilt. It holds the members
// that the game's scripts call, plus Player, the frame loop, scene change and input that the Unity player
// drives. What the game says (logs, sounds, URLs, scenes, quit, Android calls, a script's exception) goes to
// standard output. No pointer input reaches the scripts: nothing in the scenes built here can be tapped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => !Alive(a) && !Alive(b) || ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);

		/// <summary>
		/// The rotation argument is ignored in this stub, unlike Unity, which gives the clone that
		/// rotation; also only the original's own components are copied, with no child objects.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var go = new GameObject { name = original.name + "(Clone)" };
			go.transform.position = position;
			go.transform.localScale = original.transform.localScale;
			foreach (var c in original.components) {
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				if (copy is MonoBehaviour m) { m.started = false; m.invokes = new(); }
				go.components.Add(copy);
			}
			return go;
		}

		/// <summary>
		/// The object counts as destroyed at once in this stub, unlike Unity, which destroys it
		/// only after the current frame's Update loop.
		/// </summary>
		public static void Destroy(Object o) {
			if (o is GameObject go) {
				Player.objects.Remove(go);
				go.transform.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			o.destroyed = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject() {
			name = "New Game Object";
			transform = new Transform { gameObject = this };
			Player.objects.Add(this);
		}

		public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component {
			// No Awake or OnEnable runs here in this stub, unlike Unity, which calls Awake on the
			// new component before AddComponent returns.
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		/// <summary>
		/// localPosition is just position in this stub, which has no parents, unlike Unity, where
		/// it is relative to the parent transform.
		/// </summary>
		public Vector3 localPosition { get => position; set => position = value; }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<(string method, double at, float rate)> invokes = new();

		public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Player.time + time, repeatRate));
		public void CancelInvoke() => invokes.Clear();
		public static void print(object message) => Debug.Log(message);

		internal void RunInvokes() {
			foreach (var i in invokes.ToArray()) {
				if (i.at > Player.time + 1e-6 || !invokes.Remove(i)) continue;
				invokes.Add((i.method, i.at + i.rate, i.rate));
				Player.Call(this, i.method);
			}
		}
	}

	public abstract class Renderer : Component {
		public bool enabled = true;
		public abstract Bounds bounds { get; }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public override Bounds bounds => new Bounds { center = transform.position,
			size = new Vector3(sprite.size.x * transform.localScale.x, sprite.size.y * transform.localScale.y) };
	}

	public struct Bounds { public Vector3 center, size; }

	public class Sprite : Object { public Vector2 size; }

	public class Animator : Component {
		readonly Dictionary<string, bool> values = new();
		public bool GetBool(string name) => values.GetValueOrDefault(name);
		public void SetBool(string name, bool value) => values[name] = value;
	}

	public class AudioClip : Object { public float length; }

	public class AudioSource : MonoBehaviour {
		public AudioClip clip;
		double until;

		public void Play() => Debug.Log("play " + clip.name);
		public void Stop() => Debug.Log("stop " + clip.name);

		void Update() {
			if (Player.time >= until) Destroy(gameObject);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			var go = new GameObject();
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.until = Player.time + clip.length;
			source.Play();
		}
	}

	public class Camera : Component {
		/// <summary>
		/// Any camera counts in this stub, even one on an inactive object, unlike Unity, where
		/// Camera.main is the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Player.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		public Ray ScreenPointToRay(Vector3 p) => new Ray();
	}

	public struct Ray { }
	public struct RaycastHit { public Transform transform; }

	// nothing here has a collider: a ray hits nothing
	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default;
			return false;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero => default;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Vector2 {
		public float x, y;
	}

	public struct Quaternion { public static Quaternion identity => default; }
	public static class Mathf { public const float Infinity = float.PositiveInfinity; }
	/// <summary>
	/// deltaTime is fixed at one frame of Player.fps in this stub, unlike Unity, where it is the
	/// measured length of the last frame.
	/// </summary>
	public static class Time { public static float deltaTime = 1f / Player.fps; }
	public static class Screen { public static int width = 320, height = 480; }

	public static class Random {
		public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	// kept in a file between runs, each value written as it is set
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Read() => File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new();

		public static string GetString(string key) => Read().GetValueOrDefault(key, "");
		public static int GetInt(string key) => int.TryParse(GetString(key), out var v) ? v : 0;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());
		// each value is in the file as soon as it is set: nothing is left to save
		public static void Save() { }

		public static void SetString(string key, string value) {
			var values = Read();
			values[key] = value;
			File.WriteAllLines(path, values.Select(v => v.Key + "\t" + v.Value));
		}
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static void LoadLevel(string name) => Player.pending = name;
		public static void OpenURL(string url) => Debug.Log("url " + url);

		public static void Quit() {
			Debug.Log("quit");
			Player.quit = true;
		}
	}

	public enum KeyCode { None, Escape }
	public struct Touch { public Vector2 position; }

	// the keys that Player.Key presses; no mouse button or finger is ever down
	public static class Input {
		internal static KeyCode key;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static bool GetKeyDown(KeyCode k) => key == k;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
	}

	public class AndroidJavaObject : IDisposable {
		readonly string path;
		public AndroidJavaObject(string path) => this.path = path;

		public T GetStatic<T>(string fieldName) => Reach<T>(path + "." + fieldName);
		public T CallStatic<T>(string methodName, params object[] args) => Reach<T>(Called(methodName, args));
		public void CallStatic(string methodName, params object[] args) => Reach<object>(Called(methodName, args));
		public void Call(string methodName, params object[] args) => Reach<object>(Called(methodName, args));
		public override string ToString() => path;
		public void Dispose() { }

		string Called(string methodName, object[] args) => path + "." + methodName + "(" + string.Join(", ", args) + ")";

		static T Reach<T>(string path) {
			Debug.Log("android " + path);
			return (T)(object)new AndroidJavaObject(path);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}

	// the Unity player's part: builds the scene that is loaded, runs its frames and feeds the input
	public static class Player {
		public const int fps = 30;
		public static Action<string> build;
		public static string scene, pending;
		public static bool quit;
		public static List<GameObject> objects = new();
		static long frames;
		public static double time => (double)frames / fps;

		public static void Load(string name) {
			foreach (var o in objects.ToArray()) Object.Destroy(o);
			pending = null;
			scene = name;
			Debug.Log("scene " + name);
			build(name);
		}

		public static void Frame() {
			if (quit) return;
			// what is made during this frame starts on the next one
			var behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (var b in behaviours.Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in behaviours) if (b && b.gameObject.activeSelf) Call(b, "Update");
			foreach (var b in behaviours) if (b) b.RunInvokes();
			frames++;
			if (pending != null) Load(pending);
		}

		public static void Run(float seconds) {
			for (int i = 0; i < Math.Round(seconds * fps); i++) Frame();
		}

		public static void Key(KeyCode key) {
			Input.key = key;
			Frame();
			Input.key = KeyCode.None;
		}

		// as in Unity, a script's exception is logged and the frame goes on
		internal static void Call(object target, string method) {
			try {
				target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e) {
				Debug.Log(e.GetType().Name + ": " + e.Message);
			}
		}
	}
}
