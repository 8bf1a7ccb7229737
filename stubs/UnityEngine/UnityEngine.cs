// A plain stand-in for the Unity engine, which can't be had here: only the members that the
// scripts in src/, the console player and the tests call, doing their work in memory.
// Engine is the stand-in's own part that the player drives: scenes, frames, input and screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	}

	public struct Color
	{
		public float r, g, b;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum KeyCode { Escape = 27 }

	public struct Touch { public Vector2 position; }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit { public Transform transform; }

	public class Collision { }

	public class GameObject
	{
		public string name;
		public bool activeSelf = true;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		// A new object joins the loaded scene, as in Unity.
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}
		/// <summary>
		/// Always equal to activeSelf here; in Unity an inactive parent also makes a child inactive
		/// in the hierarchy.
		/// </summary>
		public bool activeInHierarchy => activeSelf;
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public void SetActive(bool value) { activeSelf = value; }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
		internal MonoBehaviour[] behaviours => components.OfType<MonoBehaviour>().ToArray();

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in behaviours) b.Send(methodName, value);
		}
		public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
		public Renderer renderer => gameObject.GetComponent<Renderer>();
		public ParticleSystem particleSystem => gameObject.GetComponent<ParticleSystem>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Calls the message by name, private or not, as Unity does.
		internal void Send(string methodName, object value = null)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A message that no script handles is skipped silently, while Unity's default
			// SendMessage logs an error when no receiver is found.
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class Transform : Component
	{
		public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);
		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
		public void Rotate(float x, float y, float z) { eulerAngles += new Vector3(x, y, z); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		internal bool landed;
	}

	public class Collider : Component { }

	public class Light : Component { }

	public class GUIText : Component
	{
		public string text;
		public int fontSize;
	}

	// The stand-in's speaker is standard output.
	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; Console.WriteLine("(sound: " + name + ")"); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class Material { public Color color = new Color(1, 1, 1); }

	public class Renderer : Component { public Material material = new Material(); }

	// Orthographic, 10 units of screen height, looking along +z.
	public class Camera : Component
	{
		const float unit = 10f / Screen.height;
		public static Camera main => GameObject.Find("Main Camera")?.GetComponent<Camera>();
		public Ray ScreenPointToRay(Vector2 p) =>
			new Ray(transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, 0), new Vector3(0, 0, 1));
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var d = p - transform.position;
			return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Hits the body whose position lies closest to the ray, within 0.5 units.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// 0.25 is the square of the 0.5-unit reach. Unity raycasts against collider shapes,
			// whereas this stub tests body positions.
			float best = 0.25f;
			foreach (var b in Engine.Bodies())
			{
				var v = b.transform.position - ray.origin;
				float t = Vector3.Dot(v, ray.direction);
				var off = v - ray.direction * t;
				float d = Vector3.Dot(off, off);
				if (t >= 0 && d <= best)
				{
					best = d;
					hit.transform = b.transform;
				}
			}
			return hit.transform != null;
		}

		// Gravity and drag move each body; one that falls onto the top of a collider (a 10x10 plane
		// by its scale) rests there, and both objects get OnCollisionEnter when it lands.
		internal static void Step()
		{
			var colliders = Engine.objects.Where(o => o.activeSelf && o.GetComponent<Collider>() != null).ToArray();
			foreach (var b in Engine.Bodies())
			{
				var t = b.transform;
				float y0 = t.position.y;
				b.velocity = (b.velocity + gravity * Time.deltaTime) * (1 - b.drag * Time.deltaTime);
				t.position += b.velocity * Time.deltaTime;
				var floor = colliders.FirstOrDefault(c => c != b.gameObject && y0 >= c.transform.position.y && t.position.y < c.transform.position.y
					&& Math.Abs(t.position.x - c.transform.position.x) <= 5 * c.transform.localScale.x
					&& Math.Abs(t.position.z - c.transform.position.z) <= 5 * c.transform.localScale.z);
				if (floor != null)
				{
					t.position.y = floor.transform.position.y;
					b.velocity.y = 0;
					if (!b.landed)
					{
						var col = new Collision();
						b.gameObject.SendMessage("OnCollisionEnter", col);
						floor.SendMessage("OnCollisionEnter", col);
					}
				}
				b.landed = floor != null;
			}
		}
	}

	public class GUIStyleState { public Color textColor; }

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; normal.textColor = other.normal.textColor; }
	}

	public class GUISkin { public GUIStyle button = new GUIStyle(); }

	// Drawing adds the text to the frame's screen list; a button is true in the frame it is clicked.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		/// <summary>
		/// Position and style are ignored; only the text reaches the screen list.
		/// </summary>
		public static void Box(Rect position, string text, GUIStyle style) { Engine.screen.Add(text); }
		public static bool Button(Rect position, string text, GUIStyle style = null)
		{
			Engine.screen.Add("[" + text + "]");
			return text == Engine.click;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 × 1280, while Unity reports the real window size.
		/// </summary>
		public const int width = 720, height = 1280;
	}

	public static class Application
	{
		public static string loadedLevelName => Engine.scene;
		public static void LoadLevel(string name)
		{
			if (Engine.scenes.ContainsKey(name)) Engine.next = name;
			else Debug.LogError("Level '" + name + "' couldn't be loaded: it is not in the build.");
		}
		public static void Quit() { Engine.quit = true; }
	}

	// Typed keys, in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Input
	{
		public static int touchCount => Engine.touches.Count;
		public static Touch GetTouch(int index) => Engine.touches[index];
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	/// <summary>
	/// A fixed 1/60 s per frame; in Unity deltaTime varies from frame to frame.
	/// </summary>
	public static class Time { public const float deltaTime = 1f / 60; }

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// Gives values in [0, 1), while Unity's Random.value can also return 1.
		/// </summary>
		public static float value => (float)random.NextDouble();
	}

	public static class Mathf { public static float Sin(float f) => (float)Math.Sin(f); }

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Engine
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static readonly List<string> screen = new List<string>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static string scene, next, click;
		public static bool quit;

		public static Rigidbody[] Bodies() => objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToArray();
		static MonoBehaviour[] Behaviours() => objects.Where(o => o.activeSelf).SelectMany(o => o.behaviours).ToArray();

		// One frame: Start for new scripts, physics, Update, OnGUI, then the scene that was asked
		// for is built by its builder. True when a scene was loaded.
		public static bool Frame()
		{
			screen.Clear();
			foreach (var b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			Physics.Step();
			foreach (var message in new[] { "Update", "OnGUI" })
				foreach (var b in Behaviours().Where(b => b.started))
					b.Send(message);
			touches.Clear();
			keys.Clear();
			click = null;
			if (next == null) return false;
			scene = next;
			next = null;
			objects = new List<GameObject>();
			scenes[scene]();
			return true;
		}
	}
}
