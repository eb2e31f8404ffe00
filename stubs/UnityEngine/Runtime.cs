// Stand-in for the Unity engine's services: Time, Input, Debug, Application, PlayerPrefs (kept in a file),
// Screen, GUI (draws nothing, keeps DrawTexture's rectangles), Physics (raycasts and triggers against box
// colliders) and the components that only hold state: Camera, colliders, Rigidbody, Renderer, Material,
// Texture, TextMesh, AudioSource, Animation, Animator and particles. Only what the game uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void advance(float dt) {
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
		internal static void reset() {
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	// The keys the scripts read and the host's key action presses.
	public enum KeyCode {
		Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }
		public static float GetAxisRaw(string axisName) {
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		// Set by the host before a frame; the down and up flags last one frame.
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		public static void SetMouseButton(int button, bool pressed) {
			if (pressed && !buttons[button]) buttonsDown[button] = true;
			if (!pressed && buttons[button]) buttonsUp[button] = true;
			buttons[button] = pressed;
		}
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void endFrame() {
			down.Clear();
			up.Clear();
			for (int i = 0; i < 3; i++) buttonsDown[i] = buttonsUp[i] = false;
		}
		internal static void reset() {
			endFrame();
			held.Clear();
			axes.Clear();
			for (int i = 0; i < 3; i++) buttons[i] = false;
			mousePosition = Vector3.zero;
		}
	}

	public static class Debug {
		// Every line the game logged since the last Engine.Reset, for runs that read the log.
		public static readonly List<string> History = new List<string>();

		static void write(string line) {
			History.Add(line);
			Console.WriteLine(line);
		}
		public static void Log(object message) { write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { write("Error: " + message); }
		public static void LogException(Exception e) {
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			write("Error: " + e.GetType().Name + ": " + e.Message + " " + at);
		}
		/// <summary>
		/// Unlike Unity, which pauses the editor, Break here only writes a "Debug.Break" line to
		/// the log and the console.
		/// </summary>
		public static void Break() { write("Debug.Break"); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		// Set by Quit; the host stops reading actions.
		public static bool isQuitting;
		public static string loadedLevelName { get { return Engine.CurrentScene; } }

		public static void LoadLevel(string name) { Engine.loadLater(name); }
		/// <summary>
		/// Unity closes the player here; this stub only logs the call, sets isQuitting and saves
		/// PlayerPrefs, and the program keeps running.
		/// </summary>
		public static void Quit() {
			Debug.Log("Application.Quit");
			isQuitting = true;
			PlayerPrefs.Save();
		}
		/// <summary>
		/// Opens nothing, unlike Unity: the address is only written to the log.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Open URL " + url); }
	}

	public static class AndroidJNI {
		/// <summary>
		/// Always returns 0 without attaching any thread.
		/// </summary>
		public static int AttachCurrentThread() { return 0; }
	}

	// Values live in memory and, when a file is set (the host sets one), in that file, one "key=kind:value" a line.
	public static class PlayerPrefs {
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;
		static bool dirty;

		public static void UseFile(string path) {
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				int i = line.IndexOf('=');
				if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}

		static string get(string key, string kind) {
			string v;
			return values.TryGetValue(key, out v) && v.StartsWith(kind + ":") ? v.Substring(kind.Length + 1) : null;
		}
		static void set(string key, string kind, string v) {
			values[key] = kind + ":" + v;
			dirty = true;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			string v = get(key, "i");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static void SetInt(string key, int value) { set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) {
			string v = get(key, "f");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static void SetFloat(string key, float value) { set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void Save() {
			dirty = false;
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in values) lines.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(file, lines);
		}
		internal static void saveIfDirty() { if (dirty) Save(); }
		internal static void reset() {
			values.Clear();
			file = null;
			dirty = false;
		}
	}

	/// <summary>
	/// Fixed 960 by 640 fields that any code may assign, unlike Unity, whose read-only values come
	/// from the real window.
	/// </summary>
	public static class Screen {
		public static int width = 960;
		public static int height = 640;
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUI {
		public struct Drawn {
			public Rect position;
			public Texture image;
		}
		// What OnGUI drew this frame.
		public static readonly List<Drawn> drawn = new List<Drawn>();

		public static void DrawTexture(Rect position, Texture image) { drawn.Add(new Drawn { position = position, image = image }); }
		/// <summary>
		/// The scale mode, alpha blending and image aspect are ignored; only the rectangle and the
		/// texture are recorded.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) {
			DrawTexture(position, image);
		}
	}

	public static class LayerMask {
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "HUDLayer" };
		public static int NameToLayer(string layerName) { return names.IndexOf(layerName); }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct Bounds {
		public Vector3 min, max;
		public bool Intersects(Bounds b) {
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// A plain Collider's bounds shrink to the point at its transform, and its raycast always
		/// misses, so only BoxCollider has a shape here.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds { min = transform.position, max = transform.position }; } }
		internal virtual bool raycast(Ray ray, float maxDistance, out RaycastHit hit) { hit = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// The world box around the rotated collider, as Unity's Collider.bounds.
		public override Bounds bounds {
			get {
				Bounds b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
				for (int i = 0; i < 8; i++) {
					Vector3 corner = center + new Vector3(((i & 1) - 0.5f) * size.x, (((i >> 1) & 1) - 0.5f) * size.y, (((i >> 2) & 1) - 0.5f) * size.z);
					Vector3 w = transform.TransformPoint(corner);
					b.min = new Vector3(Math.Min(b.min.x, w.x), Math.Min(b.min.y, w.y), Math.Min(b.min.z, w.z));
					b.max = new Vector3(Math.Max(b.max.x, w.x), Math.Max(b.max.y, w.y), Math.Max(b.max.z, w.z));
				}
				return b;
			}
		}

		// Slab test in the collider's own space.
		internal override bool raycast(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float tMin = 0f, tMax = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			// As in Unity, a ray that starts inside a collider does not hit it.
			if (Math.Abs(os[0]) <= half[0] && Math.Abs(os[1]) <= half[1] && Math.Abs(os[2]) <= half[2]) return false;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(ds[i]) < 1e-9f) {
					if (Math.Abs(os[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return false;
			}
			if (tMin > maxDistance) return false;
			hit.point = ray.GetPoint(tMin);
			hit.distance = tMin;
			hit.collider = this;
			return true;
		}
	}

	public static class Physics {
		static HashSet<long> touching = new HashSet<long>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) {
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in colliders()) {
				RaycastHit h;
				if (c.raycast(ray, maxDistance, out h) && (!found || h.distance < hitInfo.distance)) {
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		static List<Collider> colliders() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.Objects)
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled) list.Add(c);
			return list;
		}

		// OnTriggerEnter to both sides when two colliders of different objects, one a trigger, start to overlap.
		internal static void stepTriggers() {
			List<Collider> all = colliders();
			Bounds[] bounds = new Bounds[all.Count];
			for (int i = 0; i < all.Count; i++) bounds[i] = all[i].bounds;
			HashSet<long> now = new HashSet<long>();
			List<Collider[]> entered = new List<Collider[]>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					// Unlike Unity, neither collider needs a Rigidbody for the event, overlap is
					// judged on the axis-aligned world boxes rather than the exact shapes, and no
					// OnTriggerStay or OnTriggerExit is ever sent.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.transform.root == b.transform.root || !bounds[i].Intersects(bounds[j])) continue;
					long key = ((long)Math.Min(a.GetInstanceID(), b.GetInstanceID()) << 32) | (uint)Math.Max(a.GetInstanceID(), b.GetInstanceID());
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(new[] { a, b });
				}
			touching = now;
			foreach (Collider[] pair in entered) {
				if (pair[0].gameObject.activeInHierarchy) pair[0].gameObject.SendMessage("OnTriggerEnter", pair[1], SendMessageOptions.DontRequireReceiver);
				if (pair[1].gameObject.activeInHierarchy) pair[1].gameObject.SendMessage("OnTriggerEnter", pair[0], SendMessageOptions.DontRequireReceiver);
			}
		}
		internal static void reset() { touching.Clear(); }
	}

	public class Rigidbody : Component {
		public bool freezeRotation;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public int cullingMask = -1;

		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

		// Pinhole projection with the screen's centre on the view axis; z is the distance along it.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Math.Abs(v.z) < 1e-6f) v.z = 1e-6f;
			return new Vector3(Screen.width / 2f + v.x * focal / v.z, Screen.height / 2f + v.y * focal / v.z, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 d = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, focal);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture {
		/// <summary>
		/// Width and height are ignored; the texture holds no pixels and keeps no size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Material : Object {
		public Texture mainTexture;
		internal Material copy() { return (Material)MemberwiseClone(); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material own;
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
		internal override void afterClone() { if (own != null) own = own.copy(); }
	}
	public class MeshRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play sets isPlaying even with no clip, and only Stop clears it; in Unity a sound stops
		/// reporting isPlaying once it ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object {
		public WrapMode wrapMode;
	}

	public class AnimationState {
		public float speed = 1f;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public List<AnimationClip> clips = new List<AnimationClip>();
		public bool isPlaying { get; private set; }

		public AnimationClip GetClip(string name) {
			foreach (AnimationClip c in clips) if (c.name == name) return c;
			return null;
		}
		public void AddClip(AnimationClip c, string name) { c.name = name; clips.Add(c); }
		/// <summary>
		/// isPlaying stays true until Stop, even for a clip that would have finished in Unity.
		/// </summary>
		public bool Play() { isPlaying = clip != null; return isPlaying; }
		public bool Play(string name) {
			AnimationClip c = GetClip(name);
			// A name with no matching clip keeps the current clip and still plays it, where Unity
			// returns false and plays nothing.
			if (c != null) clip = c;
			return Play();
		}
		public void Stop() { isPlaying = false; }
		public AnimationState this[string name] {
			get {
				if (GetClip(name) == null) return null;
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}
		internal override void afterClone() {
			clips = new List<AnimationClip>(clips);
			states = new Dictionary<string, AnimationState>();
		}
	}

	public class Animator : Behaviour {
		Dictionary<string, int> ints = new Dictionary<string, int>();
		public float speed = 1f;
		public int GetInteger(string name) {
			int v;
			return ints.TryGetValue(name, out v) ? v : 0;
		}
		public void SetInteger(string name, int value) { ints[name] = value; }
		internal override void afterClone() { ints = new Dictionary<string, int>(ints); }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}
}
