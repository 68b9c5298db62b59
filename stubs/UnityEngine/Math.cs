// Stand-in for the Unity engine's value types and math, with only the members that the scripts call.
using System;

namespace UnityEngine {

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static readonly Vector3 zero = new Vector3(0.0f, 0.0f, 0.0f);
		public static readonly Vector3 one = new Vector3(1.0f, 1.0f, 1.0f);
		public static readonly Vector3 up = new Vector3(0.0f, 1.0f, 0.0f);
		public static readonly Vector3 right = new Vector3(1.0f, 0.0f, 0.0f);
		public static readonly Vector3 forward = new Vector3(0.0f, 0.0f, 1.0f);

		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, while Unity throws for an index
		/// outside 0 to 2.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { var m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public void Normalize() { this = normalized; }

		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return a * f; }
		public static Vector3 operator /(Vector3 a, float f) { return a * (1.0f / f); }

		public override string ToString() {
			return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	public struct Quaternion {

		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static readonly Quaternion identity = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2.0f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static Quaternion Inverse(Quaternion q) {
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		private static Quaternion AngleAxis(float degrees, Vector3 axis) {
			var h = degrees * (float)Math.PI / 360.0f;
			var s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		// Unity's order: z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion LookRotation(Vector3 forward) {
			var f = forward.normalized;
			var deg = 180.0f / (float)Math.PI;
			return Euler(-(float)Math.Asin(f.y) * deg, (float)Math.Atan2(f.x, f.z) * deg, 0.0f);
		}

		// Turns by at most maxDegrees along the shorter arc.
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegrees) {
			var dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
			if (dot < 0.0f) {
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
				dot = -dot;
			}
			var half = (float)Math.Acos(Math.Min(dot, 1.0f));
			var angle = half * 360.0f / (float)Math.PI;
			if (angle <= maxDegrees) {
				return to;
			}
			var t = maxDegrees / angle;
			var a = (float)(Math.Sin((1.0f - t) * half) / Math.Sin(half));
			var b = (float)(Math.Sin(t * half) / Math.Sin(half));
			return new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
		}
	}

	public static class Mathf {

		public static float MoveTowards(float current, float target, float maxDelta) {
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}

		/// <summary>
		/// When min exceeds max this always gives min, whereas Unity gives min or max depending on
		/// the value.
		/// </summary>
		public static float Clamp(float value, float min, float max) {
			return Math.Max(min, Math.Min(max, value));
		}

		public static int RoundToInt(float f) {
			return (int)Math.Round(f);
		}
	}

	public static class Random {

		/// <summary>
		/// Seed 0 repeats the same sequence each run, and Host.Clear resets it, unlike Unity, whose
		/// seed differs between runs.
		/// </summary>
		internal static System.Random m_random = new System.Random(0);

		public static float Range(float min, float max) {
			return min + (max - min) * (float)m_random.NextDouble();
		}

		public static int Range(int min, int max) {
			return max > min ? m_random.Next(min, max) : min;
		}

		public static Quaternion rotation { get { return Quaternion.Euler(Range(0.0f, 360.0f), Range(0.0f, 360.0f), Range(0.0f, 360.0f)); } }

		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					var v = new Vector3(Range(-1.0f, 1.0f), Range(-1.0f, 1.0f), Range(-1.0f, 1.0f));
					if (v.magnitude <= 1.0f) {
						return v;
					}
				}
			}
		}
	}

	public struct Color {

		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static readonly Color white = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		public static readonly Color red = new Color(1.0f, 0.0f, 0.0f, 1.0f);
		public static readonly Color yellow = new Color(1.0f, 0.92f, 0.016f, 1.0f);
	}

	public struct Rect {

		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds {

		public Vector3 min, max;

		public Bounds(Vector3 center, Vector3 size) {
			min = center - size / 2.0f;
			max = center + size / 2.0f;
		}

		public bool Intersects(Bounds b) {
			return min.x <= b.max.x && b.min.x <= max.x && min.y <= b.max.y && b.min.y <= max.y && min.z <= b.max.z && b.min.z <= max.z;
		}
	}

	public struct Ray {

		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}
}
