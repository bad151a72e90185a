// Stand-in for the game engine's value types (UnityEngine): vectors, Euler-angle rotations,
// maths helpers, random numbers, colours and layer masks.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 forward
		{
			get { return new Vector3(0, 0, 1); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		/// <summary>
		/// Compares the parts exactly in this stub, unlike Unity, where == treats vectors that
		/// differ by less than a tiny tolerance as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Vector3 && (Vector3)o == this;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp(t, 0, 1);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	// Holds Euler angles in degrees, each kept within 0 to 360.
	public struct Quaternion
	{
		private Vector3 _Euler;

		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}

		public Vector3 eulerAngles
		{
			get { return _Euler; }
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion q = new Quaternion();
			q._Euler = new Vector3(Wrap(x), Wrap(y), Wrap(z));
			return q;
		}

		public static Quaternion Euler(Vector3 e)
		{
			return Euler(e.x, e.y, e.z);
		}

		private static float Wrap(float a)
		{
			a %= 360;
			return a < 0 ? a + 360 : a;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		// Lerps along the shorter way round the circle.
		public static float LerpAngle(float a, float b, float t)
		{
			float d = (b - a) % 360;
			if(d > 180)
				d -= 360;
			if(d < -180)
				d += 360;
			return a + d * Clamp(t, 0, 1);
		}
	}

	public static class Random
	{
		internal static System.Random _Random = new System.Random();

		public static float value
		{
			get { return (float)_Random.NextDouble(); }
		}

		// Excludes max; returns min when min and max are equal.
		public static int Range(int min, int max)
		{
			return max <= min ? min : _Random.Next(min, max);
		}

		// Includes both ends.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)_Random.NextDouble();
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black
		{
			get { return new Color(0, 0, 0, 1); }
		}

		public static Color yellow
		{
			get { return new Color(1, 0.92f, 0.016f, 1); }
		}
	}

	/// <summary>
	/// Carries no value or members in this stub, unlike Unity's LayerMask, which wraps an int of
	/// layer bits and offers helpers such as NameToLayer.
	/// </summary>
	public struct LayerMask
	{
	}
}
