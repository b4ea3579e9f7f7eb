// Stand-in for the Unity engine (not the engine itself): objects, components, GameObjects and the
// message lifecycle, with the engine's meaning for the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		[SerializeField] private string m_Name = "";
		internal bool destroyed;
		internal bool pendingDestroy;

		/// <summary>A component's name is its GameObject's.</summary>
		public string name {
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : m_Name; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else m_Name = value; }
		}

		internal static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return alive(o); }
		public static bool operator ==(Object a, Object b) {
			bool aliveA = alive(a), aliveB = alive(b);
			if (!aliveA || !aliveB) return aliveA == aliveB;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !alive(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		/// <summary>Marks obj for destruction at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (alive(obj)) Scene.destroyLater(obj);
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Unity acts only on a root GameObject, or a component on one, and warns otherwise.
			// Here a child object marks its whole root hierarchy to be kept.
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T) Cloner.clone(original); }
		public static Object Instantiate(Object original) { return Cloner.clone(original); }

		public static T FindObjectOfType<T>() where T : Object { return (T) FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return find(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return find(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = find(type).ToList();
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[]) result;
		}

		static IEnumerable<Object> find(Type type) {
			foreach (GameObject go in Scene.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components) {
					if (alive(c) && type.IsInstanceOfType(c)) yield return c;
				}
			}
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool dontDestroy;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			Component transform = (Component) Activator.CreateInstance(transformType);
			attach(transform);
			Scene.objects.Add(this);
			foreach (Type t in components.Where(t => t != transformType)) AddComponent(t);
		}

		internal GameObject(string name, bool noTransform) { this.name = name; Scene.objects.Add(this); }

		internal void attach(Component c) {
			c.gameObject = this;
			if (c is Transform t) {
				if (components.Count > 0 && components[0] is Transform) components[0] = t; else components.Insert(0, t);
			} else {
				components.Add(c);
			}
			Scene.initSerializedFields(c);
		}

		public Transform transform { get { return (Transform) components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active == value) return;
			List<GameObject> affected = transform.selfAndDescendants().Select(t => t.gameObject).ToList();
			bool[] before = affected.Select(g => g.activeInHierarchy).ToArray();
			active = value;
			for (int i = 0; i < affected.Count; i++) {
				GameObject go = affected[i];
				bool now = go.activeInHierarchy;
				if (before[i] == now) continue;
				if (now) {
					foreach (Component c in go.components.ToArray()) Scene.wake(c);
				} else {
					Scene.stopCoroutines(go);
					foreach (Component c in go.components.ToArray()) {
						if (c is Behaviour b && b.enabled && c.awoken) Scene.send(c, "OnDisable");
					}
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true)) {
				if (GetComponent(r.type) == null) AddComponent(r.type);
			}
			if (typeof(Transform).IsAssignableFrom(type)) {
				Transform old = transform;
				if (type.IsInstanceOfType(old)) return old;
				Transform replacement = (Transform) Activator.CreateInstance(type);
				attach(replacement);
				replacement.takeOver(old);
				return replacement;
			}
			Component c = (Component) Activator.CreateInstance(type);
			attach(c);
			if (activeInHierarchy) Scene.wake(c);
			return c;
		}

		public T GetComponent<T>() { return components.Where(alive).OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.Where(alive).FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.Where(alive).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>
		/// Unity sends no messages to inactive objects. Here every live MonoBehaviour is called
		/// whether or not its GameObject is active in the hierarchy.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && alive(c)) received |= Scene.send(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// Unity's Find also takes a path such as a/b through the hierarchy. Here only the whole
		/// name is compared, so a name with a slash matches only an object named exactly that.
		/// </summary>
		public static GameObject Find(string name) {
			return Scene.objects.FirstOrDefault(g => alive(g) && g.activeInHierarchy && g.name == name);
		}

		/// <summary>
		/// A tag that is not defined makes Unity throw; in this stub it just finds nothing.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Scene.objects.Where(g => alive(g) && g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		internal bool awoken;
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}
		public bool CompareTag(string t) { return gameObject.tag == t; }

		/// <summary>The engine's own work for a component each frame (audio time and the like).</summary>
		internal virtual void engineUpdate() { }
		internal virtual void engineAwake() { }
	}

	public class Behaviour : Component {
		[SerializeField] private bool m_Enabled = true;
		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (awoken && gameObject.activeInHierarchy && alive(this)) Scene.send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Scene.startCoroutine(this, routine); }
		public void StopAllCoroutines() { Scene.coroutines.RemoveAll(c => c.owner == this); }
		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Clones a GameObject hierarchy as Instantiate does.</summary>
	static class Cloner {
		public static Object clone(Object original) {
			// Only a GameObject or a component can be cloned here; any other Object, such as a
			// Material, fails this cast, whereas Unity copies it.
			GameObject source = original as GameObject ?? ((Component) original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = copyObjects(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
				if (pair.Key is Component) copyFields(pair.Key, pair.Value, map);
			}
			foreach (Transform t in copy.transform.selfAndDescendants().ToList()) {
				if (t.gameObject.activeInHierarchy) {
					foreach (Component c in t.gameObject.components.ToArray()) Scene.wake(c);
				}
			}
			return map[original];
		}

		static GameObject copyObjects(GameObject source, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name + "(Clone)", true);
			if (map.Count > 0) copy.name = source.name;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			map[source] = copy;
			foreach (Component c in source.components) {
				if (!Object.alive(c)) continue;
				Component cc = (Component) Activator.CreateInstance(c.GetType());
				copy.attach(cc);
				map[c] = cc;
			}
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Transform child in st.children) {
				if (!Object.alive(child)) continue;
				GameObject childCopy = copyObjects(child.gameObject, map);
				childCopy.transform.setParentRaw(ct);
			}
			return copy;
		}

		static void copyFields(Object from, Object to, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Scene.serializedFields(from.GetType())) {
				if (f.DeclaringType == typeof(Object)) continue;
				f.SetValue(to, remap(f.GetValue(from), map));
			}
		}

		static object remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is UnityEngine.Events.UnityEventBase e) return e.copy();
			if (value is Array a) {
				Array result = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) result.SetValue(remap(a.GetValue(i), map), i);
				return result;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList result = (IList) Activator.CreateInstance(value.GetType());
				foreach (object item in list) result.Add(remap(item, map));
				return result;
			}
			// Any other value is passed as it stands, so a field holding a serializable class
			// instance is shared by the original and the copy. Unity gives the copy its own
			// instance.
			return value;
		}
	}
}
