// Stand-in for the Unity engine, not the engine: the objects, components and behaviours that the
// game's scripts use. Host runs them frame by frame; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return (aNull || bNull) ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return (other is Object o) ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>
		/// Returns only the name, where Unity also appends the type in brackets.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj, float t = 0f) { Host.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = (target as GameObject) ?? ((Component)target).gameObject;
			go.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object {
			return Host.Instantiate(original, null, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return Host.Instantiate(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type) {
			return Host.components.Find(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		internal bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
			if (value) {
				Host.AwakePending();
			} else {
				Host.StopInactiveCoroutines();
			}
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			Host.AwakePending();
			return c;
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			Host.components.Add(c);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag) {
			// Any tag string is accepted, and one that no object carries gives null; Unity throws
			// for a tag not defined in the project.
			return Host.objects.Find(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public static GameObject Find(string name) {
			return Host.objects.Find(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal virtual void EngineAwake() { }

		internal Component Copy() {
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) {
			return Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName), methodName);
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Host.coroutines) {
				if (c.owner == this && c.name == methodName) {
					c.done = true;
				}
			}
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Host.invokes.Add(new Host.Invocation { target = this, method = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke(string methodName) {
			foreach (Host.Invocation i in Host.invokes) {
				if (i.target == this && i.method == methodName) {
					i.done = true;
				}
			}
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal int frame;
		internal float resumeAt;
		internal bool done;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }

	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		/// <summary>
		/// Position is a plain world value here, so a child does not move with its parent. In
		/// Unity, setting the parent keeps the world position and later moves of the parent carry
		/// the child.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				if ((object)parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if ((object)value != null) {
					value.children.Add(this);
				}
			}
		}

		public Transform Find(string n) { return children.Find(c => c.gameObject.name == n); }

		public Transform GetChild(int index) { return children[index]; }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	// A plain rectangle on the screen, centred on anchoredPosition (pixels from the bottom left).
	public class RectTransform : Component {
		/// <summary>
		/// Not a Transform subclass here, unlike Unity; it sits beside the object's Transform and
		/// has no anchors or pivot.
		/// </summary>
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 anchoredPosition;

		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// Does nothing in this stub, whereas in Unity AddComponent also adds the required
		/// components.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) { }
	}
}
