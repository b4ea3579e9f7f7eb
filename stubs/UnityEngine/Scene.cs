// Stand-in for the Unity engine's player loop: messages, coroutines, destruction and the host's
// one entry (Host) that runs frames, feeds input and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { internal bool done; }
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForFixedUpdate : YieldInstruction { }

	class CoroutineRun {
		public MonoBehaviour owner;
		public IEnumerator routine;
		public Coroutine handle = new Coroutine();
		public int yieldFrame;
		public float resumeAt;
		public bool waitsForFixed;
		public Func<bool> ready;
	}

	static class Scene {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<CoroutineRun> coroutines = new List<CoroutineRun>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		internal static IEnumerable<Component> live() {
			foreach (GameObject go in objects.ToArray()) {
				if (!Object.alive(go) || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (Object.alive(c) && c.awoken && (!(c is Behaviour b) || b.enabled)) yield return c;
				}
			}
		}

		static MethodInfo method(Type type, string name) {
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			}
			return methods[(type, name)] = m;
		}

		/// <summary>Calls the message on the component, if it has it; returns whether it had.</summary>
		internal static bool send(Component c, string name, object arg = null) {
			MethodInfo m = method(c.GetType(), name);
			if (m == null) return false;
			try {
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine && c is MonoBehaviour mb) startCoroutine(mb, routine);
			} catch (TargetInvocationException e) {
				Host.exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		internal static void wake(Component c) {
			if (!Object.alive(c)) return;
			if (!c.awoken) {
				c.awoken = true;
				c.engineAwake();
				send(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && Object.alive(c) && c.gameObject.activeInHierarchy) send(c, "OnEnable");
		}

		internal static FieldInfo[] serializedFields(Type type) {
			if (fields.TryGetValue(type, out FieldInfo[] result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsNotSerialized) continue;
					Type ft = f.FieldType;
					if (typeof(Delegate).IsAssignableFrom(ft)) continue;
					if (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>) && !typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(ft)) continue;
					list.Add(f);
				}
			}
			return fields[type] = list.ToArray();
		}

		/// <summary>The engine fills serialized fields that hold nothing, as a scene file would.</summary>
		internal static void initSerializedFields(Component c) {
			foreach (FieldInfo f in serializedFields(c.GetType())) {
				if (f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(c, "");
				else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null
					&& (ft.IsGenericType || ft.IsSerializable || ft == typeof(AnimationCurve) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(ft))) {
					f.SetValue(c, Activator.CreateInstance(ft));
				}
			}
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine) {
			CoroutineRun run = new CoroutineRun { owner = owner, routine = routine };
			step(run);
			if (!run.handle.done) coroutines.Add(run);
			return run.handle;
		}

		static void step(CoroutineRun run) {
			bool more;
			try {
				more = run.routine.MoveNext();
			} catch (Exception e) {
				Host.exceptions.Add(e);
				Debug.LogError(e);
				more = false;
			}
			if (!more) {
				run.handle.done = true;
				return;
			}
			object current = run.routine.Current;
			run.yieldFrame = Time.frameCount;
			run.resumeAt = 0;
			run.waitsForFixed = false;
			run.ready = null;
			switch (current) {
				case WaitForSeconds w: run.resumeAt = Time.time + w.seconds; break;
				case WaitForFixedUpdate _: run.waitsForFixed = true; break;
				case Coroutine other: run.ready = () => other.done; break;
				case IEnumerator nested: Coroutine inner = startCoroutine(run.owner, nested); run.ready = () => inner.done; break;
				case WWW www: run.ready = () => www.isDone; break;
			}
		}

		internal static void runCoroutines(bool fixedStep) {
			foreach (CoroutineRun run in coroutines.ToArray()) {
				if (!coroutines.Contains(run)) continue;
				bool ready = fixedStep ? run.waitsForFixed
					: !run.waitsForFixed && Time.frameCount > run.yieldFrame && Time.time >= run.resumeAt && (run.ready == null || run.ready());
				if (!ready) continue;
				step(run);
				if (run.handle.done) coroutines.Remove(run);
			}
		}

		internal static void stopCoroutines(GameObject go) {
			coroutines.RemoveAll(r => r.owner.gameObject == (object) go);
		}

		internal static void destroyLater(Object obj) {
			if (obj.pendingDestroy) return;
			obj.pendingDestroy = true;
			toDestroy.Add(obj);
		}

		internal static void destroyPending() {
			while (toDestroy.Count > 0) {
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				destroyNow(obj);
			}
		}

		static void destroyNow(Object obj) {
			if (!Object.alive(obj)) return;
			if (obj is GameObject go) {
				bool wasActive = go.activeInHierarchy;
				foreach (Transform t in go.transform.selfAndDescendants().Reverse().ToList()) {
					foreach (Component c in t.gameObject.components.ToArray()) retire(c, wasActive && t.gameObject.activeInHierarchy);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
					stopCoroutines(t.gameObject);
				}
				go.transform.setParentRaw(null);
			} else if (obj is Component c && !(c is Transform)) {
				retire(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			} else if (!(obj is Component)) {
				obj.destroyed = true;
			}
		}

		static void retire(Component c, bool active) {
			if (!Object.alive(c)) return;
			if (c.awoken && active && (!(c is Behaviour b) || b.enabled)) send(c, "OnDisable");
			if (c.awoken) send(c, "OnDestroy");
			c.destroyed = true;
			coroutines.RemoveAll(r => r.owner == (object) c);
		}

		internal static void runStarts() {
			bool any = true;
			while (any) {
				any = false;
				foreach (Component c in live().ToList()) {
					if (c.started || !(c is MonoBehaviour) || !Object.alive(c)) continue;
					c.started = true;
					any = true;
					send(c, "Start");
				}
			}
		}

		internal static void broadcast(string message) {
			foreach (Component c in live().ToList()) {
				if (c.started && Object.alive(c) && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy) send(c, message);
			}
		}

		internal static void clear() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
		}
	}

	/// <summary>
	/// The host's part, which the engine does and the scripts never call: runs a frame in the
	/// engine's order, takes the input for the next frame and clears the scene.
	/// </summary>
	public static class Host {
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static event Action OnClear;

		/// <summary>Runs one frame of the given real length.</summary>
		public static void Frame(float seconds = 0.02f) {
			Time.beginFrame(seconds);
			Input.beginFrame();
			Scene.runStarts();
			// Fixed steps run until fixed time catches up with time, with no cap, unlike Unity,
			// which limits each frame's catch-up by Time.maximumDeltaTime; a single 1-second frame
			// here runs 50 FixedUpdate calls at the default 0.02.
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f) {
				Time.beginFixedStep();
				Scene.broadcast("FixedUpdate");
				Scene.runCoroutines(true);
				Time.endFixedStep();
			}
			Scene.runStarts();
			Scene.broadcast("Update");
			Scene.runCoroutines(false);
			foreach (Component c in Scene.live().ToList()) c.engineUpdate();
			Scene.broadcast("LateUpdate");
			// OnGUI is sent once per frame here, while Unity calls it at least twice per frame,
			// once for layout and once for repaint, and more for input events.
			Scene.broadcast("OnGUI");
			Scene.destroyPending();
		}

		/// <summary>Runs frames of frameSeconds until seconds have passed.</summary>
		public static void Run(float seconds, float frameSeconds = 0.02f) {
			for (int i = 0; i < Mathf.RoundToInt(seconds / frameSeconds); i++) Frame(frameSeconds);
		}

		/// <summary>Holds (or lets go of) an input button from the next frame on.</summary>
		public static void Button(string name, bool held) { Input.setButton(name, held); }
		public static void Key(KeyCode key, bool held) { Input.setButton("key:" + key, held); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }

		/// <summary>Removes every object, and resets time, input, PlayerPrefs and random numbers.</summary>
		public static void Clear() {
			Scene.clear();
			Time.reset();
			Input.reset();
			PlayerPrefs.DeleteAll();
			Random.InitState(1);
			exceptions.Clear();
			Application.reset();
			Social.reported.Clear();
			Screen.reset();
			SystemInfo.deviceModel = "Host device";
			UnityEngine.Analytics.Analytics.events.Clear();
			OnClear?.Invoke();
		}
	}
}
