// Stand-in for the Unity engine's math types: Vector2, Vector3, Quaternion, Mathf, Random, Rect, Ray
// and Plane, with Unity's conventions (left-handed axes, Euler angles applied Z, then X, then Y,
// "(1.0, 2.0, 3.0)" strings). Only the members the game and the stand-ins use.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public override bool Equals(object o) { return o is Vector2 v && x.Equals(v.x) && y.Equals(v.y); }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
		public override string ToString() { return "(" + Vector3.fmt(x, "F1") + ", " + Vector3.fmt(y, "F1") + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		// Degrees between the two directions (0 when either has no length): the cross product's length
		// and the dot product are the sine and cosine of the angle, times both lengths.
		public static float Angle(Vector3 from, Vector3 to) {
			return (float)Math.Atan2(Cross(from, to).magnitude, Dot(from, to)) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override bool Equals(object o) { return o is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return "(" + fmt(x, "F1") + ", " + fmt(y, "F1") + ", " + fmt(z, "F1") + ")"; }

		// Invariant digits, and no "-0.0" for a value that rounds to zero.
		internal static string fmt(float v, string format) {
			string s = v.ToString(format, CultureInfo.InvariantCulture);
			return s.StartsWith("-") && s.Trim('-', '0', '.') == "" ? s.Substring(1) : s;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity applies Z, then X, then Y: q = qY * qX * qZ.
		public static Quaternion Euler(float ex, float ey, float ez) {
			double hx = ex * Math.PI / 360.0, hy = ey * Math.PI / 360.0, hz = ez * Math.PI / 360.0;
			double sx = Math.Sin(hx), cx = Math.Cos(hx), sy = Math.Sin(hy), cy = Math.Cos(hy), sz = Math.Sin(hz), cz = Math.Cos(hz);
			return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

		// Degrees in 0..360, the inverse of Euler (R = Ry * Rx * Rz).
		public Vector3 eulerAngles {
			get {
				double m10 = 2.0 * ((double)x * y + (double)w * z), m11 = 1.0 - 2.0 * ((double)x * x + (double)z * z);
				double m12 = 2.0 * ((double)y * z - (double)w * x), cosX = Math.Sqrt(m10 * m10 + m11 * m11);
				float ex = normalizeAngle(Math.Atan2(-m12, cosX));
				// Gimbal lock (x at +-90): all of the turn goes to y.
				float ey = cosX > 1e-6 ? normalizeAngle(Math.Atan2(2.0 * ((double)x * z + (double)w * y), 1.0 - 2.0 * ((double)x * x + (double)y * y)))
					: normalizeAngle(Math.Atan2(-2.0 * ((double)x * z - (double)w * y), 1.0 - 2.0 * ((double)y * y + (double)z * z)));
				// z is what is left after undoing y and x, so the three always rebuild this rotation.
				Quaternion rest = Inverse(Euler(ex, ey, 0f)) * this;
				return new Vector3(ex, ey, normalizeAngle(2.0 * Math.Atan2(rest.z, rest.w)));
			}
		}

		static float normalizeAngle(double radians) {
			double d = radians * 180.0 / Math.PI % 360.0 + 0.0;
			if (d < 0)
				d += 360.0;
			return d > 360.0 - 1e-4 ? 0f : (float)d;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			axis = axis.normalized;
			if (axis.sqrMagnitude == 0f)
				return identity;
			double h = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 f = forward.normalized;
			// A zero forward vector gives identity without a message here. Unity also returns
			// identity but logs "Look rotation viewing vector is zero".
			if (f.sqrMagnitude == 0f)
				return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-10f)
				r = Math.Abs(f.x) < 0.9f ? Vector3.right - f * f.x : Vector3.forward - f * f.z;
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// Rotation matrix with columns r, u, f.
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float t = m00 + m11 + m22;
			if (t > 0f) {
				float s = (float)Math.Sqrt(t + 1f) * 2f;
				return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			if (m00 > m11 && m00 > m22) {
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			if (m11 > m22) {
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			float s2 = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
			return new Quaternion((m02 + m20) / s2, (m12 + m21) / s2, 0.25f * s2, (m10 - m01) / s2);
		}

		public static Quaternion Inverse(Quaternion q) {
			float n = Dot(q, q);
			return n > 0f ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : identity;
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		// Degrees of the turn from a to b: twice the half-angle of the rotation that takes a to b.
		public static float Angle(Quaternion a, Quaternion b) {
			Quaternion d = Inverse(a) * b;
			double sin = Math.Sqrt((double)d.x * d.x + (double)d.y * d.y + (double)d.z * d.z);
			return (float)(2.0 * Math.Atan2(sin, Math.Abs(d.w)) * 180.0 / Math.PI);
		}

		static Quaternion normalize(Quaternion q) {
			float m = (float)Math.Sqrt(Dot(q, q));
			return m == 0f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		// Normalised linear blend along the shorter way.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f)
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			return normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return SlerpUnclamped(a, b, Mathf.Clamp01(t)); }
		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
			a = normalize(a);
			b = normalize(b);
			double d = Dot(a, b);
			if (d < 0) {
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				d = -d;
			}
			double wa = 1 - t, wb = t;
			if (d < 0.9995) {
				double th = Math.Acos(d), s = Math.Sin(th);
				wa = Math.Sin((1 - t) * th) / s;
				wb = Math.Sin(t * th) / s;
			}
			return normalize(new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb)));
		}

		// Turns from toward to by at most maxDegreesDelta.
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = Angle(from, to);
			return angle <= maxDegreesDelta ? to : SlerpUnclamped(from, to, maxDegreesDelta / angle);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// Turns p by the (unit) rotation: q p q^-1 written with cross products of q's axis part.
		public static Vector3 operator *(Quaternion q, Vector3 p) {
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 twice = Vector3.Cross(axis, p) * 2f;
			return p + twice * q.w + Vector3.Cross(axis, twice);
		}

		public override bool Equals(object o) { return o is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
		public override string ToString() { return "(" + Vector3.fmt(x, "F1") + ", " + Vector3.fmt(y, "F1") + ", " + Vector3.fmt(z, "F1") + ", " + Vector3.fmt(w, "F1") + ")"; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random {
		static System.Random rng = new System.Random();

		/// <summary>
		/// This stub uses System.Random, so a given seed produces a different sequence of numbers
		/// than the same seed gives in Unity, which uses its own generator.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }
		// Max excluded; min when the range is empty.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct Plane {
		Vector3 normal, point;

		public Plane(Vector3 normal, Vector3 point) { this.normal = normal.normalized; this.point = point; }

		// enter: how far along the ray it meets the plane. False when the ray runs along the plane or
		// meets it behind its origin.
		public bool Raycast(Ray ray, out float enter) {
			float closing = Vector3.Dot(ray.direction, normal);
			enter = Math.Abs(closing) < 1e-5f ? 0f : Vector3.Dot(point - ray.origin, normal) / closing;
			return enter > 0f;
		}
	}
}
