// Stand-in for the Unity engine, not the engine: time, input, saved prefs, the device, physics
// bodies, cameras, sound, art and legacy GUI parts that the game's scripts use. Sounds, the movie,
// vibration, opened URLs and quitting are printed as one line each.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public enum KeyCode { None, P, T }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum FullScreenMovieControlMode { Full }

	public enum FullScreenMovieScalingMode { AspectFill }

	public static class Time {
		public static float time { get; internal set; }

		public static float timeSinceLevelLoad { get; internal set; }

		public static float timeScale { get; set; } = 1f;

		public static float deltaTime { get { return Host.Step * timeScale; } }

		/// <summary>
		/// Equal to deltaTime and scaled by timeScale here; in Unity, fixedDeltaTime is its own
		/// setting and is not scaled.
		/// </summary>
		public static float fixedDeltaTime { get { return Host.Step * timeScale; } }
	}

	public static class Input {
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> down = new HashSet<string>();
		internal static readonly HashSet<string> up = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void Clear(bool all) {
			down.Clear();
			up.Clear();
			if (all) {
				held.Clear();
				axes.Clear();
			}
		}

		public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

		/// <summary>
		/// Returns the raw value with no smoothing, unlike Unity's GetAxis for keys.
		/// </summary>
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

		public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }

		public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }
	}

	/// <summary>Ints and strings by key in a plain text file, which Save writes and the first read loads.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;
		static bool loaded;

		internal static void Open(string path) {
			file = path;
			loaded = false;
		}

		static Dictionary<string, string> Values() {
			if (!loaded) {
				values.Clear();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						string[] parts = line.Split('\t');
						values[parts[0]] = parts[1];
					}
				}
				loaded = true;
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }

		public static string GetString(string key, string defaultValue) { return Values().TryGetValue(key, out string v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { Values()[key] = value.ToString(); }

		public static void SetString(string key, string value) { Values()[key] = value; }

		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values()) {
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(file, lines);
		}
	}

	public static class Application {
		public static NetworkReachability internetReachability {
			get { return Host.online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void Quit() {
			Host.Print("quit");
			Host.quit = true;
		}

		public static void OpenURL(string url) { Host.Print("url: " + url); }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 by 720 whatever the window; Unity reports the real size.
		/// </summary>
		public static int width { get { return 1280; } }

		public static int height { get { return 720; } }
	}

	public static class Handheld {
		public static void Vibrate() { Host.Print("vibrate"); }

		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) {
			Host.Print("movie: " + path);
		}
	}

	public static class Debug {
		/// <summary>
		/// Always false, where Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
	}

	public static class Gizmos {
		public static Color color = Color.white;

		public static void DrawWireSphere(Vector3 center, float radius) {
			Host.Print("gizmo: wire sphere at " + center + " radius " + Host.Format(radius) + " " + color);
		}
	}

	public static class Resources {
		/// <summary>Reads Resources/path.png beside the program; its size comes from the PNG header.</summary>
		public static Object Load(string path, Type systemTypeInstance) {
			byte[] png = Host.ReadResource(path);
			// Any type other than Texture2D gives null here, whereas Unity loads other asset types
			// too.
			if (png == null || systemTypeInstance != typeof(Texture2D)) {
				return null;
			}
			return new Texture2D { name = path, width = BigEndian(png, 16), height = BigEndian(png, 20) };
		}

		static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}

	public class Texture2D : Object {
		public int width { get; internal set; }

		public int height { get; internal set; }
	}

	public class Sprite : Object {
		/// <summary>
		/// The rect and pivot are ignored; the sprite only takes the texture's name.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public float drag;
		public float angularDrag = 0.05f;
		internal Vector3 force;
		internal Vector3 lastVelocity;

		public void AddForce(Vector3 f) { force += f; }
	}

	/// <summary>A box of size around transform.position.</summary>
	public class Collider : Component {
		public Vector3 size = new Vector3(1f, 1f, 1f);
		public bool isTrigger;
	}

	public class Collision {
		public Collider collider;
		public Vector3 relativeVelocity;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return (go == null) ? null : go.GetComponent<Camera>();
			}
		}

		/// <summary>A point z in front of the camera, the screen spanning the field of view (rotation left aside).</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = 2f * p.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float w = h * Screen.width / Screen.height;
			return transform.position + new Vector3((p.x / Screen.width - 0.5f) * w, (p.y / Screen.height - 0.5f) * h, p.z);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool playOnAwake = true;
		public bool isPlaying;

		internal override void EngineAwake() {
			if (playOnAwake) {
				Play();
			}
		}

		public void Play() {
			isPlaying = true;
			Host.Print("sound: " + ((clip == null) ? name : clip.name) + " at " + transform.position + " volume " + Host.Format(volume));
		}

		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) {
			Host.Print("sound: " + clip.name + " at " + position + " volume " + Host.Format(volume));
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);

		public void SetTextureScale(string propertyName, Vector2 value) {
			if (propertyName == "_MainTex") {
				mainTextureScale = value;
			}
		}

		public void SetTextureOffset(string propertyName, Vector2 value) {
			if (propertyName == "_MainTex") {
				mainTextureOffset = value;
			}
		}
	}

	public class Renderer : Component {
		public Material material = new Material();

		/// <summary>
		/// The same object as material here; in Unity, reading material makes a per-renderer copy
		/// of the shared material.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class Animation : Behaviour {
		/// <summary>The clip played last.</summary>
		public string playing;

		public bool Play(string animation) {
			playing = animation;
			// Always true; Unity returns false when the clip is missing.
			return true;
		}
	}

	public class ParticleSystem : Component { }

	public class GUIText : Behaviour {
		public string text = "";
		public int fontSize = 16;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Color color = Color.white;
	}
}
