// Stand-in for the Unity engine: a plain replacement with only the members that src/ and the example
// call, so that the scripts build and run without Unity. Engine is the host's side: it runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using BigGustave;

namespace UnityEngine
{
	public enum KeyCode { None, Return, Escape, Space, BackQuote, UpArrow, DownArrow }
	public enum SystemLanguage { English, Russian, Ukrainian, Belarusian }
	public enum LogType { Error, Warning, Log, Exception }
	public enum EventType { Repaint, KeyUp }
	public class HideInInspector : Attribute { }

	/// <summary>The host's side of the engine: the scene's objects and the frame loop.</summary>
	public static class Engine
	{
		public const float Step = 0.02f;
		public static List<GameObject> Objects = new List<GameObject>();
		internal static List<Routine> Routines = new List<Routine>();
		internal static double Now;
		internal static int FrameCount;

		public static void Reset()
		{
			Objects.Clear();
			Routines.Clear();
			Now = FrameCount = 0;
			Time.timeScale = 1;
			Application.Quitted = false;
			Application.logCallback = null;
			PlayerPrefs.Forget();
		}

		static List<MonoBehaviour> Active() => Objects.SelectMany(o => o.components).OfType<MonoBehaviour>()
			.Where(c => c.gameObject.activeInHierarchy).ToList();

		/// <summary>One frame: Start where due, Update, coroutines, then OnGUI, for active objects only.</summary>
		public static void Frame(KeyCode key = KeyCode.None, string typed = "")
		{
			FrameCount++;
			Now += Step * Time.timeScale;
			Input.key = key;
			StartDue();
			foreach (MonoBehaviour c in Active())
				Call(c, "Update");
			StartDue();
			foreach (Routine r in Routines.ToList())
			{
				if (!r.owner.gameObject.activeInHierarchy)
					Routines.Remove(r);
				else if (Routines.Contains(r) && (r.until > 0 ? Now + 1e-4 >= r.until : FrameCount > r.frame))
					r.owner.Step(r);
			}
			// - OnGUI once for the key or the typed text, as Unity does for each input event, then to repaint
			if (key != KeyCode.None || typed != "")
				GUIPass(new Event { type = key == KeyCode.None ? EventType.Repaint : EventType.KeyUp, keyCode = key }, typed);
			GUIPass(new Event(), "");
			Input.key = KeyCode.None;
		}

		static void GUIPass(Event e, string typed)
		{
			Event.current = e;
			GUI.typed = typed;
			GUI.Drawn.Clear();
			foreach (MonoBehaviour c in Active())
				Call(c, "OnGUI");
		}

		// - Start before a component's first Update; again after Update for what Update activated
		static void StartDue()
		{
			foreach (MonoBehaviour c in Active().Where(c => !c.started))
			{
				c.started = true;
				Call(c, "Start");
			}
		}

		/// <summary>OnMouseDown or OnMouseUp, for an active object with a collider.</summary>
		public static void Mouse(GameObject target, string message)
		{
			if (target.activeInHierarchy && target.GetComponent<BoxCollider>() != null)
				foreach (MonoBehaviour c in target.components.OfType<MonoBehaviour>().ToList())
					Call(c, message);
		}

		internal static bool Call(Component c, string name, params object[] args)
		{
			MethodInfo m = c.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.GetTypeArray(args), null);
			if (m == null)
				return false;
			Guard(() => m.Invoke(c, args));
			return true;
		}

		internal static object Guard(Func<object> run)
		{
			try { return run(); }
			catch (Exception e)
			{
				Debug.Send((e.InnerException ?? e).ToString(), LogType.Exception);
				return null;
			}
		}
	}

	internal class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public double until;
		public int frame;
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// This stub handles only a GameObject, and at once: it is switched off, unparented and
		/// dropped from Engine.Objects. Unity also destroys components, and does so at the end of
		/// the frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject go)
			{
				go.SetActive(false);
				go.transform.SetParent(null);
				Engine.Objects.Remove(go);
			}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (activeInHierarchy)
				c.Wake();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>
		/// Activation sends only Awake, once per component. This stub has no OnEnable or OnDisable,
		/// which Unity sends on every change.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy)
				Wake();
		}

		void Wake()
		{
			foreach (Component c in components.ToList())
				c.Wake();
			foreach (Transform child in transform.children.ToList())
				if (child.gameObject.active)
					child.gameObject.Wake();
		}

		/// <summary>
		/// Any tag is accepted here: one that is not defined gives an empty array, unlike Unity,
		/// which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

		public void SendMessage(string methodName, object value = null)
		{
			object[] args = value == null ? new object[0] : new[] { value };
			bool received = false;
			foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(c, methodName, args);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		internal virtual void Wake() { }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class MonoBehaviour : Component
	{
		bool awake;
		internal bool started;

		internal override void Wake()
		{
			if (awake)
				return;
			awake = true;
			Engine.Call(this, "Awake");
		}

		public static void print(object message) => Debug.Log(message);

		public void StartCoroutine(IEnumerator routine) => Step(new Routine { owner = this, body = routine });

		public void StartCoroutine(string methodName, object value = null)
		{
			object[] args = value == null ? new object[0] : new[] { value };
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			StartCoroutine((IEnumerator)m.Invoke(this, args));
		}

		public void StopAllCoroutines() => Engine.Routines.RemoveAll(r => r.owner == this);

		/// <summary>
		/// Any yield other than WaitForSeconds, a WWW included, resumes on the next frame. Unity
		/// waits for a WWW to finish, but here the WWW constructor has already finished the
		/// request.
		/// </summary>
		internal void Step(Routine r)
		{
			Engine.Routines.Remove(r);
			if (!(Engine.Guard(() => r.body.MoveNext()) is true))
				return;
			r.until = r.body.Current is WaitForSeconds w ? Engine.Now + w.seconds : 0;
			r.frame = Engine.FrameCount;
			Engine.Routines.Add(r);
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

		/// <summary>
		/// The local position is kept, so the world position can change. Unity's SetParent keeps
		/// the world position by default.
		/// </summary>
		public void SetParent(Transform p)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		/// <summary>
		/// Rotation is ignored and only the parent's own localScale applies, unlike Unity, which
		/// uses every ancestor's full transform.
		/// </summary>
		public Vector3 position => parent == null ? localPosition : parent.position + Vector3.Scale(parent.localScale, localPosition);

		public void Rotate(float x, float y, float z) => localEulerAngles = localEulerAngles + new Vector3(x, y, z);
	}

	public class BoxCollider : Component { }
	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public float volume = 1;
		public AudioClip lastPlayed;
		/// <summary>
		/// No sound plays and the clip is only recorded, unlike Unity, which plays it.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;
		/// <summary>
		/// This takes the first Camera in Engine.Objects, whether active or not. Unity takes the
		/// first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			return transform.position + new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Sprite : Object
	{
		public Rect rect;
		public Bounds bounds;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { rect = rect, bounds = new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0) } };
	}

	public class Texture2D : Object
	{
		public int width, height;
		Pixel[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Pixel[width * height];
		}

		public byte[] EncodeToPNG()
		{
			PngBuilder png = PngBuilder.Create(width, height, true);
			for (int i = 0; i < pixels.Length; i++)
				png.SetPixel(pixels[i], i % width, i / width);
			return png.Save();
		}

		public bool LoadImage(byte[] data)
		{
			Png png = Png.Open(data);
			width = png.Width;
			height = png.Height;
			pixels = new Pixel[width * height];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = png.GetPixel(i % width, i / width);
			return true;
		}
	}

	/// <summary>A real HTTP GET, done when it is made; yielding it waits one frame.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error;
		byte[] bytes = new byte[0];

		public WWW(string url)
		{
			try
			{
				HttpResponseMessage answer = client.GetAsync(url).GetAwaiter().GetResult();
				if (answer.IsSuccessStatusCode)
					bytes = answer.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				else
					error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public string text => System.Text.Encoding.UTF8.GetString(bytes);

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	public static class Input
	{
		internal static KeyCode key;
		/// <summary>
		/// Both report the key for its whole frame, so a key counts as down and up in the same
		/// frame. Unity reports them in separate frames.
		/// </summary>
		public static bool GetKeyDown(KeyCode k) => key == k;
		public static bool GetKeyUp(KeyCode k) => key == k;
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields here so the host can set them. In Unity they are read-only.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		public static bool Quitted;

		public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
		/// <summary>
		/// This prints the address instead of opening it.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		public static void Quit()
		{
			PlayerPrefs.Save();
			Quitted = true;
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ru") ? SystemLanguage.Russian : lang.StartsWith("uk") ? SystemLanguage.Ukrainian
					: lang.StartsWith("be") ? SystemLanguage.Belarusian : SystemLanguage.English;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Send(message.ToString(), LogType.Log);
		public static void LogWarning(object message) => Send(message.ToString(), LogType.Warning);
		public static void LogError(object message) => Send(message.ToString(), LogType.Error);

		internal static void Send(string message, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
			try { Application.logCallback?.Invoke(message, "", type); }
			catch (Exception) { }
		}
	}

	/// <summary>Kept in the file that PLAYERPREFS_FILE names (prefs.json when unset).</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "prefs.json";
		static Store S => store ??= File.Exists(Path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(Path)) : new Store();

		internal static void Forget() => store = null;
		public static bool HasKey(string key) => S.Ints.ContainsKey(key) || S.Strings.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => S.Ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static string GetString(string key) => S.Strings.TryGetValue(key, out string v) ? v : "";
		public static void DeleteAll() => store = new Store();
		public static void Save() => File.WriteAllText(Path, JsonSerializer.Serialize(S));

		public static void SetInt(string key, int value)
		{
			S.Strings.Remove(key);
			S.Ints[key] = value;
		}

		public static void SetString(string key, string value)
		{
			S.Ints.Remove(key);
			S.Strings[key] = value;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})");
	}

	public class GUISkin { }

	public class Event
	{
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
	}

	/// <summary>Immediate-mode GUI: Box and Label keep what was drawn this frame in Drawn.</summary>
	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static Color color = Color.white;
		public static List<(Color color, string text)> Drawn = new List<(Color, string)>();
		internal static string typed = "";

		public static void Box(Rect position, string text) => Drawn.Add((color, "[box] " + text));
		public static void FocusControl(string name) { }
		public static void SetNextControlName(string name) { }

		public static string TextField(Rect position, string text, int maxLength)
		{
			string s = (text ?? "") + typed;
			return s.Length > maxLength ? s.Substring(0, maxLength) : s;
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
		public static void EndScrollView() { }
		public static void Label(string text) => GUI.Drawn.Add((GUI.color, text));
	}
}
