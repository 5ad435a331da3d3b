// Stand-in for Unity's Quaternion: rotations with Unity's Euler order (z, then x, then y) and degrees.
using System;

namespace UnityEngine {
	public struct Quaternion : IEquatable<Quaternion> {
		public const float kEpsilon = 1e-6f;
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public float this[int index] {
			get {
				switch (index) {
					case 0: return x;
					case 1: return y;
					case 2: return z;
					case 3: return w;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
			set {
				switch (index) {
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					case 3: w = value; break;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Euler angles in degrees, each in [0, 360), read back from the rotation matrix (no negative zero).
		public Vector3 eulerAngles {
			get {
				float m12 = 2f * (y * z - w * x);
				float sx = Mathf.Clamp(-m12, -1f, 1f);
				float ex = (float)Math.Asin(sx);
				float ey, ez;
				if (Math.Abs(sx) < 0.9999f) {
					ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				} else {
					// Gimbal lock: the z angle is folded into y.
					ey = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0f;
				}
				return new Vector3(WrapDegrees(ex * Mathf.Rad2Deg), WrapDegrees(ey * Mathf.Rad2Deg), WrapDegrees(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		static float WrapDegrees(float angle) {
			angle %= 360f;
			if (angle < 0f) angle += 360f;
			if (angle >= 360f) angle -= 360f;
			return angle + 0f;
		}

		// Rotation by z degrees around z, then x around x, then y around y.
		public static Quaternion Euler(float x, float y, float z) {
			Quaternion qx = AngleAxisUnit(x, 1f, 0f, 0f);
			Quaternion qy = AngleAxisUnit(y, 0f, 1f, 0f);
			Quaternion qz = AngleAxisUnit(z, 0f, 0f, 1f);
			return qy * qx * qz;
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude == 0f) return identity;
			return AngleAxisUnit(angle, n.x, n.y, n.z);
		}

		static Quaternion AngleAxisUnit(float angle, float ax, float ay, float az) {
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		// Angle in degrees between two rotations.
		public static float Angle(Quaternion a, Quaternion b) {
			float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return dot > 1f - kEpsilon ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Inverse(Quaternion rotation) {
			float n = Dot(rotation, rotation);
			if (n == 0f) return rotation;
			return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		public static Quaternion Normalize(Quaternion q) {
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon) return identity;
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		// Normalised linear blend along the shorter arc, t clamped to [0, 1].
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
		}

		// Spherical blend along the shorter arc, t clamped to [0, 1].
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			a = Normalize(a);
			b = Normalize(b);
			float cos = Dot(a, b);
			if (cos < 0f) {
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				cos = -cos;
			}
			if (cos > 0.9995f) return Lerp(a, b, t);
			double theta = Math.Acos(cos);
			double sin = Math.Sin(theta);
			float wa = (float)(Math.Sin((1 - t) * theta) / sin);
			float wb = (float)(Math.Sin(t * theta) / sin);
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}

		// Applies rhs first, then lhs.
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs) {
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		// Rotates a point.
		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			float tx = 2f * (rotation.y * point.z - rotation.z * point.y);
			float ty = 2f * (rotation.z * point.x - rotation.x * point.z);
			float tz = 2f * (rotation.x * point.y - rotation.y * point.x);
			return new Vector3(
				point.x + rotation.w * tx + rotation.y * tz - rotation.z * ty,
				point.y + rotation.w * ty + rotation.z * tx - rotation.x * tz,
				point.z + rotation.w * tz + rotation.x * ty - rotation.y * tx);
		}

		// Same rotation when the dot product is (almost) one, as in Unity.
		public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) > 1f - kEpsilon; }
		public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

		public bool Equals(Quaternion other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
		public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString() { return string.Format("({0}, {1}, {2}, {3})", Mathf.Fmt(x, "F1"), Mathf.Fmt(y, "F1"), Mathf.Fmt(z, "F1"), Mathf.Fmt(w, "F1")); }
	}
}
