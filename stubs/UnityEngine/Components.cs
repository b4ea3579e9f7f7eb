// Stand-in for the Unity engine's built-in components and assets. Drawing, sound output, physics and
// animation playback are not rebuilt: each value set is kept and read back. HingeJoint.angle is its
// transform's turn about the joint's axis, and an AudioSource's time runs while it plays.
using System;
using System.Linq;

namespace UnityEngine {

	public class Mesh : Object { }
	public class Sprite : Object { }

	public class Shader : Object {
		public bool isSupported = true;
		/// <summary>
		/// Unity returns null when no shader has that name; in this stub every name gives a new
		/// Shader carrying that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Renderer : Component {
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial {
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>
		/// Unity's material getter gives this renderer its own copy of the shared material on first
		/// use. This stub reads and writes the shared material itself, so a change shows on every
		/// renderer that shares it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshFilter : Component { public Mesh sharedMesh; }

	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }
	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }
	public class Light : Behaviour {
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public LightShadows shadows;
		public float shadowStrength = 1f;
		public LightRenderMode renderMode;
	}

	public class Camera : Behaviour {
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
	}

	public class AudioClip : Object {
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float) lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;
		public float time;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0; }
		internal override void engineUpdate() {
			if (!isPlaying || clip == null) return;
			time += Time.deltaTime;
			if (time >= clip.length) {
				if (loop) time -= clip.length; else Stop();
			}
		}
	}

	public class Animator : Behaviour {
		public float speed = 1f;
		public int stateHash;
		public float normalizedTime;
		readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
		public static int StringToHash(string name) { return (name ?? "").Aggregate(17, (h, c) => h * 31 + c); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { stateHash = stateNameHash; this.normalizedTime = normalizedTime; }
		public void Play(string stateName) { Play(StringToHash(stateName), 0, 0); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
	}

	public class ParticleSystem : Component {
		public int maxParticles = 1000;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class ConstantForce : Behaviour {
		public Vector3 force;
		public Vector3 relativeForce;
	}

	public class Collider : Component {
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	[Serializable] public struct JointSpring { public float spring, damper, targetPosition; }
	[Serializable] public struct JointLimits { public float min, max, bounciness; }

	public class Joint : Component {
		public Rigidbody connectedBody;
		public Vector3 axis = Vector3.right;
	}
	public class FixedJoint : Joint { }

	public class HingeJoint : Joint {
		public JointSpring spring;
		public JointLimits limits;
		public bool useLimits;
		Quaternion restRotation = Quaternion.identity;
		internal override void engineAwake() { restRotation = transform.localRotation; }

		/// <summary>The transform's local turn about the axis since the joint woke, in degrees.</summary>
		public float angle {
			get {
				Quaternion q = Quaternion.Inverse(restRotation) * transform.localRotation;
				float twist = 2 * Mathf.Atan2(Vector3.Dot(new Vector3(q.x, q.y, q.z), axis.normalized), q.w) * Mathf.Rad2Deg;
				return twist > 180 ? twist - 360 : twist <= -180 ? twist + 360 : twist;
			}
		}
	}
}

namespace UnityEngine {
	public class NavMeshAgent : Behaviour {
		public bool updateRotation = true;
		public float radius = 0.5f;
	}
	public class NavMeshObstacle : Behaviour {
		public float radius = 0.5f;
	}
}
