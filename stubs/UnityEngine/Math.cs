// Stand-in for the Unity engine's maths: vectors, quaternions (Euler order Z, then X, then Y),
// colours, Mathf, Random and AnimationCurve, with the engine's meanings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	[Serializable]
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : i == 2 ? z : throw new IndexOutOfRangeException(); }
			set { if (i == 0) x = value; else if (i == 1) y = value; else if (i == 2) z = value; else throw new IndexOutOfRangeException(); }
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float) Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v.x == x && v.y == y && v.z == z; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	}

	[Serializable]
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	[Serializable]
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		/// <summary>
		/// Unity compares the raw dot product. The Abs here makes a quaternion equal to its
		/// negation, which turns the same way, and Equals follows this operator.
		/// </summary>
		public static bool operator ==(Quaternion a, Quaternion b) { return Mathf.Abs(Dot(a, b)) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion q && this == q; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			float half = angle * Mathf.Deg2Rad / 2f, s = Mathf.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(half));
		}

		/// <summary>Turns about Z, then X, then Y, as the engine does.</summary>
		public static Quaternion Euler(Vector3 e) {
			return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);
		}
		public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }

		public Vector3 eulerAngles {
			get {
				float m02 = 2 * (x * z + w * y), m12 = 2 * (y * z - w * x), m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m20 = 2 * (x * z - w * y), m00 = 1 - 2 * (y * y + z * z);
				float ex = Mathf.Asin(Mathf.Clamp(-m12, -1, 1));
				float ey, ez;
				if (Mathf.Abs(m12) < 0.99999f) {
					ey = Mathf.Atan2(m02, m22);
					ez = Mathf.Atan2(m10, m11);
				} else {
					ey = Mathf.Atan2(-m20, m00);
					ez = 0;
				}
				return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
			}
		}

		public static float Angle(Quaternion a, Quaternion b) {
			float d = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
			return d > 0.999999f ? 0 : Mathf.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			Quaternion r = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float m = Mathf.Sqrt(Dot(r, r));
			return new Quaternion(r.x / m, r.y / m, r.z / m, r.w / m);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(up, f).normalized;
			if (r.sqrMagnitude < 1e-6f) r = Vector3.Cross(Vector3.forward, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			float trace = r.x + u.y + f.z;
			Quaternion q;
			if (trace > 0) {
				float s = Mathf.Sqrt(trace + 1) * 2;
				q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			} else if (r.x > u.y && r.x > f.z) {
				float s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
				q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			} else if (u.y > f.z) {
				float s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
				q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			} else {
				float s = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
				q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
			return q;
		}
	}

	[Serializable]
	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.921568632f, 0.0156862754f); } }
		public static Color Lerp(Color x, Color y, float t) {
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color c && c == this; }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf {
		public const float PI = (float) Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Epsilon = float.Epsilon;
		public static float Sign(float f) { return f >= 0 ? 1f : -1f; }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Sin(float f) { return (float) Math.Sin(f); }
		public static float Cos(float f) { return (float) Math.Cos(f); }
		public static float Asin(float f) { return (float) Math.Asin(f); }
		public static float Acos(float f) { return (float) Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float) Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float) Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float) Math.Pow(f, p); }
		public static float Floor(float f) { return (float) Math.Floor(f); }
		public static int RoundToInt(float f) { return (int) Math.Round(f, MidpointRounding.ToEven); }
		public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0, length); }
		public static float MoveTowards(float current, float target, float maxDelta) {
			return Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
		}
		public static bool Approximately(float a, float b) {
			return Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), Epsilon * 8);
		}
	}

	public static class Random {
		/// <summary>
		/// The seed is 1, so each run draws the same numbers until InitState is called. Unity seeds
		/// with an arbitrary value at start.
		/// </summary>
		static System.Random random = new System.Random(1);
		public static void InitState(int seed) { random = new System.Random(seed); }
		/// <summary>Between min and max, the max excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>Between min and max, both included.</summary>
		public static float Range(float min, float max) { return min + (float) random.NextDouble() * (max - min); }
		/// <summary>
		/// Both value and the float Range draw from NextDouble, which stays below 1, so 1 and max
		/// are never returned. Unity's versions can return either end.
		/// </summary>
		public static float value { get { return (float) random.NextDouble(); } }
	}

	[Serializable]
	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Keys joined by straight lines, held at the ends.</summary>
	[Serializable]
	public class AnimationCurve {
		readonly List<Keyframe> keyList = new List<Keyframe>();
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe k in keys) AddKey(k.time, k.value); }
		/// <summary>
		/// Unity refuses a key at a time already taken and returns -1. Here the duplicate is added
		/// and the index of the first key at that time comes back. Each add re-sorts the keys by
		/// time.
		/// </summary>
		public int AddKey(float time, float value) {
			keyList.Add(new Keyframe(time, value));
			keyList.Sort((a, b) => a.time.CompareTo(b.time));
			return keyList.FindIndex(k => k.time == time);
		}
		public float Evaluate(float time) {
			if (keyList.Count == 0) return 0;
			if (time <= keyList[0].time) return keyList[0].value;
			Keyframe last = keyList[keyList.Count - 1];
			if (time >= last.time) return last.value;
			int i = keyList.FindIndex(k => k.time > time);
			Keyframe a = keyList[i - 1], b = keyList[i];
			return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Resolution {
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height; }
	}
}
