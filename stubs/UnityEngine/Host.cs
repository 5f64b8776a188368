// Stand-in for the Unity engine, not the engine: the engine's own part. It holds the scene builders
// by build index, runs frames of 0.02 s of game time (Start, FixedUpdate, plain box physics,
// Update, Invokes and coroutines, deferred Destroys, scene loads) and prints what a player would
// see or hear as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		public const float Step = 0.02f;

		internal class Invocation {
			internal MonoBehaviour target;
			internal string method;
			internal float at;
			internal float repeat;
			internal bool done;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static int activeScene;
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static int pendingScene = -1;
		static int frame;
		static bool building;

		/// <summary>What the stand-in printed, in order.</summary>
		public static readonly List<string> log = new List<string>();
		/// <summary>The device's internet reachability.</summary>
		public static bool online;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;

		public static void Register(int buildIndex, Action builder) { builders[buildIndex] = builder; }

		/// <summary>Every object of the world, active or not, in creation order.</summary>
		public static GameObject[] Objects() { return objects.ToArray(); }

		public static Component[] Components(GameObject go) { return go.components.ToArray(); }

		/// <summary>Clears the world, time, input and printed lines; progress is kept in prefsFile.</summary>
		public static void Boot(string prefsFile) {
			foreach (GameObject go in objects.ToArray()) {
				DestroyNow(go);
			}
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			contacts.Clear();
			log.Clear();
			Input.Clear(true);
			Time.time = Time.timeSinceLevelLoad = 0f;
			Time.timeScale = 1f;
			frame = 0;
			pendingScene = -1;
			online = quit = false;
			Advertisements.Advertisement.isInitialized = false;
			Advertisements.Advertisement.isSupported = true;
			PlayerPrefs.Open(prefsFile);
			Random.Seed();
		}

		public static void Print(string line) {
			log.Add(line);
			Console.WriteLine(line);
		}

		internal static string Format(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }

		public static void Press(string name) {
			Input.held.Add(name);
			Input.down.Add(name);
		}

		public static void Release(string name) {
			Input.held.Remove(name);
			Input.up.Add(name);
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		internal static void RequestScene(int buildIndex) { pendingScene = buildIndex; }

		/// <summary>Loads a scene now: every object not kept goes, then the builder runs and Awake.</summary>
		public static void LoadScene(int buildIndex) {
			pendingScene = -1;
			foreach (GameObject go in objects.ToArray()) {
				if (!Kept(go)) {
					DestroyNow(go);
				}
			}
			activeScene = buildIndex;
			Time.timeSinceLevelLoad = 0f;
			building = true;
			try {
				builders[buildIndex]();
			} finally {
				building = false;
			}
			AwakePending();
			RunDestroys();
		}

		static bool Kept(GameObject go) {
			return go.keep || ((object)go.transform.parent != null && Kept(go.transform.parent.gameObject));
		}

		/// <summary>Plays seconds of game time, 50 frames a second, until Application.Quit.</summary>
		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / Step); i > 0 && !quit; i--) {
				Frame();
			}
		}

		public static void Frame() {
			frame++;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour b && b.awoken && !b.started && Live(b)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			// FixedUpdate, physics and fixed-update coroutines run exactly once per frame whenever
			// timeScale is above zero. Unity instead runs FixedUpdate as many times as its fixed
			// step fits into the scaled time that passed, so a half timeScale there gives about
			// half as many calls.
			if (Time.timeScale > 0f) {
				Broadcast("FixedUpdate");
				Physics();
				Resume(true);
			}
			Broadcast("Update");
			foreach (Invocation i in invokes.ToArray()) {
				if (!i.done && !i.target.destroyed && Time.time >= i.at - 0.0001f) {
					i.done = i.repeat < 0f;
					i.at += i.repeat;
					Call(i.target, i.method);
				}
			}
			invokes.RemoveAll(i => i.done || i.target.destroyed);
			Resume(false);
			Input.Clear(false);
			RunDestroys();
			if (pendingScene >= 0) {
				LoadScene(pendingScene);
			}
		}

		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void Broadcast(string message) {
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour b && b.started && Live(b)) {
					Call(b, message);
				}
			}
		}

		/// <summary>Sends a message to the enabled scripts of an active object, as the event system does.</summary>
		public static void Send(GameObject go, string message, params object[] args) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour b && Live(b)) {
					Call(b, message, args);
				}
			}
		}

		/// <summary>Calls a method by name, private ones too; an exception is printed, as the engine logs it.</summary>
		internal static object Call(MonoBehaviour target, string name, params object[] args) {
			MethodInfo method = Find(target.GetType(), name, args.Length) ?? Find(target.GetType(), name, 0);
			if (method == null) {
				return null;
			}
			try {
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Print("exception: " + e.InnerException);
				return null;
			}
		}

		static MethodInfo Find(Type type, string name, int parameters) {
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo[] found)) {
				List<MethodInfo> all = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType) {
					all.AddRange(Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name));
				}
				methods[key] = found = all.ToArray();
			}
			return Array.Find(found, m => m.GetParameters().Length == parameters);
		}

		/// <summary>Awake, once, for each component whose object is now active, in creation order.</summary>
		internal static void AwakePending() {
			if (building) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) {
					c.awoken = true;
					c.EngineAwake();
					if (c is MonoBehaviour b) {
						Call(b, "Awake");
					}
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			Advance(c);
			if (!c.done) {
				coroutines.Add(c);
			}
			return c;
		}

		static void Advance(Coroutine c) {
			try {
				c.done = !c.routine.MoveNext();
			} catch (Exception e) {
				Print("exception: " + e);
				c.done = true;
			}
			c.frame = frame;
			if (!c.done && c.routine.Current is WaitForSeconds wait) {
				c.resumeAt = Time.time + wait.seconds;
			}
		}

		static void Resume(bool afterPhysics) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.frame >= frame || (c.routine.Current is WaitForFixedUpdate) != afterPhysics) {
					continue;
				}
				if (!(c.routine.Current is WaitForSeconds) || Time.time >= c.resumeAt - 0.0001f) {
					Advance(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopInactiveCoroutines() {
			foreach (Coroutine c in coroutines) {
				c.done |= !c.owner.gameObject.activeInHierarchy;
			}
		}

		internal static void Destroy(Object obj, float t) {
			if ((object)obj != null) {
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		static void RunDestroys() {
			foreach (KeyValuePair<Object, float> d in destroys.ToArray()) {
				if (Time.time >= d.Value - 0.0001f) {
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) {
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToArray()) {
					DestroyNow(c);
				}
				go.transform.parent = null;
				objects.Remove(go);
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
				components.Remove(c);
				foreach (Coroutine routine in coroutines) {
					routine.done |= routine.owner == c;
				}
			}
			obj.destroyed = true;
		}

		internal static T Instantiate<T>(T original, Vector3? position, Quaternion rotation) where T : Object {
			GameObject source = (original as GameObject) ?? (original as Component).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, copies);
			copy.name = source.name + "(Clone)";
			// The clone is always made active, even when the original is inactive; Unity's
			// Instantiate keeps the original's active state.
			copy.active = true;
			if (position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			// References inside the copied hierarchy point to the copies, as in Unity.
			foreach (Object o in copies.Values) {
				for (Type t = o.GetType(); o is Component && t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(o) is Object value && copies.TryGetValue(value, out Object mapped) && typeof(Object).IsAssignableFrom(f.FieldType)) {
							f.SetValue(o, mapped);
						}
					}
				}
			}
			AwakePending();
			return (T)copies[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> copies) {
			GameObject go = new GameObject(source.name) { tag = source.tag, active = source.active };
			go.transform.position = source.transform.position;
			go.transform.rotation = source.transform.rotation;
			go.transform.localScale = source.transform.localScale;
			copies[source] = go;
			copies[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					Component k = c.Copy();
					go.Attach(k);
					copies[c] = k;
				}
			}
			foreach (Transform child in source.transform.children) {
				Copy(child.gameObject, copies).transform.parent = go.transform;
			}
			return go;
		}

		// Plain physics: boxes around transform.position, forces, gravity, drag, a ground to stand
		// on, and contact messages.
		static void Physics() {
			float dt = Time.fixedDeltaTime;
			List<Collider> colliders = components.FindAll(c => c is Collider && c.gameObject.activeInHierarchy).ConvertAll(c => (Collider)c);
			foreach (Component c in components.ToArray()) {
				if (!(c is Rigidbody rb) || !rb.gameObject.activeInHierarchy) {
					continue;
				}
				rb.velocity += rb.force * dt;
				rb.force = Vector3.zero;
				if (rb.useGravity) {
					rb.velocity.y -= 9.81f * dt;
				}
				rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
				rb.lastVelocity = rb.velocity;
				Collider body = rb.GetComponent<Collider>();
				float bottomBefore = Bottom(body);
				rb.transform.position += rb.velocity * dt;
				if (body == null || body.isTrigger || rb.velocity.y >= 0f) {
					continue;
				}
				// The only blocking is that a falling body which started above the top of a
				// collider without a Rigidbody is snapped onto that top. Bodies pass through each
				// other and through anything from the side, and box sizes ignore rotation and
				// scale, whereas Unity's physics blocks and separates every solid contact.
				foreach (Collider ground in colliders) {
					if (!ground.isTrigger && ground.GetComponent<Rigidbody>() == null && Touch(body, ground) && bottomBefore >= Top(ground) - 0.001f) {
						rb.transform.position.y += Top(ground) - Bottom(body);
						rb.velocity.y = 0f;
					}
				}
			}
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Contact(colliders[i], colliders[j]);
				}
			}
			contacts.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
		}

		static void Contact(Collider a, Collider b) {
			Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
			if (ra == null && rb == null) {
				return;
			}
			Tuple<Collider, Collider> pair = Tuple.Create(a, b);
			bool touching = Touch(a, b), known = contacts.Contains(pair), trigger = a.isTrigger || b.isTrigger;
			string message = touching ? (known ? "Stay" : "Enter") : (known ? "Exit" : null);
			// Solid contacts send only Enter and Exit here; Unity also sends OnCollisionStay on
			// each physics step while the colliders touch.
			if (message == null || (message == "Stay" && !trigger)) {
				return;
			}
			if (touching) {
				contacts.Add(pair);
			} else {
				contacts.Remove(pair);
			}
			if (trigger) {
				Send(a.gameObject, "OnTrigger" + message, b);
				Send(b.gameObject, "OnTrigger" + message, a);
			} else {
				Vector3 va = (ra == null) ? Vector3.zero : ra.lastVelocity, vb = (rb == null) ? Vector3.zero : rb.lastVelocity;
				Send(a.gameObject, "OnCollision" + message, new Collision { collider = b, relativeVelocity = vb - va });
				Send(b.gameObject, "OnCollision" + message, new Collision { collider = a, relativeVelocity = va - vb });
			}
		}

		static bool Touch(Collider a, Collider b) {
			Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) / 2f;
			return Math.Abs(d.x) <= s.x + 0.0001f && Math.Abs(d.y) <= s.y + 0.0001f && Math.Abs(d.z) <= s.z + 0.0001f;
		}

		static float Top(Collider c) { return c.transform.position.y + c.size.y / 2f; }

		static float Bottom(Collider c) { return (c == null) ? 0f : c.transform.position.y - c.size.y / 2f; }

		internal static byte[] ReadResource(string name) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".png");
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}
	}
}
