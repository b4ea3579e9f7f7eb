// Stand-in for the Unity engine's runtime services: simulated time, input fed by the host,
// PlayerPrefs in memory, logging, screen, device, application, resources, raycasts and services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	/// <summary>Simulated time: it advances only as the host runs frames.</summary>
	public static class Time {
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float fixedTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		static float frameDelta;

		internal static void beginFrame(float seconds) {
			frameCount++;
			// Real time since startup is the sum of the frame lengths the host passes in, so it
			// never reads a wall clock as Unity's does; timeScale still leaves it unscaled.
			realtimeSinceStartup += seconds;
			frameDelta = deltaTime = seconds * timeScale;
			time += deltaTime;
		}
		internal static void beginFixedStep() { fixedTime += fixedDeltaTime; deltaTime = fixedDeltaTime; }
		internal static void endFixedStep() { deltaTime = frameDelta; }
		internal static void reset() {
			deltaTime = time = fixedTime = realtimeSinceStartup = frameDelta = 0;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum KeyCode { None, Escape, Return, Space, LeftArrow, RightArrow, UpArrow, DownArrow }

	/// <summary>What the host fed in for the frame.</summary>
	public static class Input {
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>(), next = new HashSet<string>();

		internal static void setButton(string name, bool isHeld) { if (isHeld) next.Add(name); else next.Remove(name); }
		internal static void beginFrame() {
			heldBefore.Clear();
			heldBefore.UnionWith(held);
			held.Clear();
			held.UnionWith(next);
		}
		internal static void reset() { axes.Clear(); held.Clear(); heldBefore.Clear(); next.Clear(); }

		public static bool GetButtonDown(string name) { return held.Contains(name) && !heldBefore.Contains(name); }
		public static bool GetButtonUp(string name) { return !held.Contains(name) && heldBefore.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return GetButtonUp("key:" + key); }
		/// <summary>
		/// An axis the host never set reads as 0 here, unlike Unity, which throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name ?? "", out float v) ? v : 0; }
		/// <summary>
		/// Same as GetAxis in this stub, while Unity's GetAxis smooths keyboard and joystick input
		/// and GetAxisRaw does not.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Nothing is written anywhere in this stub; values live only in the static dictionary, so
		/// unlike Unity's PlayerPrefs they are gone when the process ends or Host.Clear runs.
		/// </summary>
		public static void Save() { }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class Screen {
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static float dpi { get; set; } = 96;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
		internal static void reset() { width = 1920; height = 1080; dpi = 96; }
	}

	public static class SystemInfo {
		public static string deviceModel { get; set; } = "Host device";
	}

	public static class Application {
		/// <summary>The level the scripts last asked for.</summary>
		public static string loadedLevelName { get; private set; } = "";
		public static bool quitRequested { get; private set; }
		/// <summary>
		/// Only the name is recorded and logged: no scene is loaded and no object is destroyed,
		/// unlike Unity, which replaces the current scene.
		/// </summary>
		public static void LoadLevel(string name) { loadedLevelName = name; Debug.Log("Loading level " + name); }
		/// <summary>
		/// Unlike a Unity player, nothing shuts down here: the flag is set and OnApplicationQuit
		/// goes at once to each live component.
		/// </summary>
		public static void Quit() {
			quitRequested = true;
			foreach (Component c in Scene.live().ToList()) Scene.send(c, "OnApplicationQuit");
		}
		internal static void reset() { loadedLevelName = ""; quitRequested = false; }
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	/// <summary>Loads text assets from the Resources folder shipped beside the scripts.</summary>
	public static class Resources {
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static Object Load(string path) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
				.FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(folder, f), null).Replace('\\', '/') == path) : null;
			return file == null ? null : new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}
		public static void UnloadUnusedAssets() { }
	}

	public struct LayerMask {
		static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		/// <summary>Built-in layers, then each new name takes the next user layer.</summary>
		public static int NameToLayer(string name) {
			int i = layers.IndexOf(name);
			// An unknown name is added as a new layer and its index returned, unlike Unity, which
			// returns -1 for an undefined layer name; GetMask therefore also sets a bit for every
			// unknown name.
			if (i < 0) { layers.Add(name); i = layers.Count - 1; }
			return i;
		}
		public static int GetMask(params string[] names) { return names.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n)); }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		/// <summary>Casts against BoxColliders, each taken as an axis-aligned box.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = float.MaxValue;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>()) {
				if (!box.enabled || (layerMask & 1 << box.gameObject.layer) == 0) continue;
				Vector3 centre = box.transform.TransformPoint(box.center);
				Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
				// Starting near at 0 makes a ray whose origin lies inside a box hit it at distance
				// 0, unlike Unity, whose raycasts do not report colliders that contain the origin.
				float near = 0, far = maxDistance;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					float lo = centre[i] - Mathf.Abs(half[i]), hi = centre[i] + Mathf.Abs(half[i]);
					if (Mathf.Abs(dir[i]) < 1e-6f) {
						miss = origin[i] < lo || origin[i] > hi;
					} else {
						float t1 = (lo - origin[i]) / dir[i], t2 = (hi - origin[i]) / dir[i];
						near = Mathf.Max(near, Mathf.Min(t1, t2));
						far = Mathf.Min(far, Mathf.Max(t1, t2));
						miss = near > far;
					}
				}
				if (!miss && near < best) {
					best = near;
					hit = new RaycastHit { collider = box, distance = near, point = origin + dir * near };
				}
			}
			return hit.collider != null;
		}
	}

	public static class RenderSettings {
		public static Material skybox;
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class GUIStyleState { public Color textColor; }
	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Immediate-mode drawing: keeps what was drawn last.</summary>
	public static class GUI {
		public static string lastLabel;
		public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
	}

	/// <summary>A download: a file:// address is done at once, with an error when the file is missing.</summary>
	public class WWW : IDisposable {
		public string url;
		public string error;
		public bool isDone = true;
		public static WWW LoadFromCacheOrDownload(string url, int version) {
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			return new WWW { url = url, error = File.Exists(path) ? null : "Couldn't open file " + path };
		}
		public void Dispose() { }
	}

	/// <summary>The platform's achievements service, not rebuilt: logs what it is given.</summary>
	public static class Social {
		public static readonly List<string> reported = new List<string>();
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			reported.Add("progress " + achievementID + " " + progress);
			Debug.Log("Social: progress " + achievementID + " " + progress);
			callback?.Invoke(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback) {
			reported.Add("score " + board + " " + score);
			Debug.Log("Social: score " + board + " " + score);
			callback?.Invoke(true);
		}
	}
}

namespace UnityEngine.Analytics {
	/// <summary>The analytics service, not rebuilt: logs what it is given.</summary>
	public static class Analytics {
		public static readonly List<string> events = new List<string>();
		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) {
			events.Add("transaction " + productId);
			Debug.Log("Analytics: transaction " + productId + " " + amount + " " + currency);
		}
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			events.Add(customEventName + " " + string.Join(",", eventData.Select(p => p.Key + "=" + p.Value)));
			Debug.Log("Analytics: " + events[events.Count - 1]);
		}
	}
}
