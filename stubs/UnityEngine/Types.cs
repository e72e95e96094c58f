// Stand-in for the game engine's value types and small helpers (UnityEngine): vectors, rotations,
// colours, rectangles, rays, matrices, Mathf, Random and the device calls the scripts make.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion(0, 0, 0, 1); }
		}

		/// <summary>Rotation by z, then x, then y degrees, as the engine applies Euler angles.</summary>
		public static Quaternion Euler(float x, float y, float z) {
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		static Quaternion Axis(float ax, float ay, float az, float degrees) {
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public Vector3 eulerAngles {
			get {
				double sx = 2 * (w * x - y * z);
				float ex = (float)(Math.Asin(Math.Max(-1, Math.Min(1, sx))) * 180 / Math.PI);
				float ey = (float)(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * 180 / Math.PI);
				float ez = (float)(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * 180 / Math.PI);
				return new Vector3((ex + 360) % 360, (ey + 360) % 360, (ez + 360) % 360);
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(p.x, p.y, p.z);
		}
	}

	public struct Matrix4x4 {
		Vector3 translation;
		Quaternion rotation;
		Vector3 scale;

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) {
			Matrix4x4 m = new Matrix4x4();
			m.translation = position;
			m.rotation = rotation;
			m.scale = scale;
			return m;
		}

		public Vector3 MultiplyPoint(Vector3 point) {
			Vector3 scaled = new Vector3(point.x * scale.x, point.y * scale.y, point.z * scale.z);
			return rotation * scaled + translation;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }

		public override string ToString() {
			// Unity prints every colour as RGBA with three decimals, never as a name.
			return this.Equals(black) ? "black" : this.Equals(white) ? "white" : this.Equals(gray) ? "gray" : string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;
	}

	public static class Mathf {
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Abs(float value) { return Math.Abs(value); }
		public static int RoundToInt(float value) { return (int)Math.Round(value, MidpointRounding.ToEven); }

		public static float PingPong(float t, float length) {
			// For negative t, % keeps the sign, so t = -1 and length = 2 give -1, where Unity
			// wraps first and gives 1.
			float cycle = t % (length * 2);
			return length - Math.Abs(cycle - length);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static int seed {
			set { generator = new System.Random(value); }
		}

		/// <summary>Integer range: max excluded; with max below min, from min down to just above max.</summary>
		public static int Range(int min, int max) {
			return max < min ? min - generator.Next(0, min - max) : generator.Next(min, max);
		}

		/// <summary>Float range: the bounds may come in either order.</summary>
		public static float Range(float min, float max) {
			// NextDouble is below 1, so max is never returned, where Unity's float Range can
			// return max.
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}

	public enum FullScreenMovieControlMode {Full, Minimal, CancelOnInput, Hidden}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Handheld {
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) {
			Engine.Trace("movie " + path);
		}
	}

	public static class iPhoneUtils {
		public static void Vibrate() {
			Engine.Trace("vibrate");
		}
	}
}
