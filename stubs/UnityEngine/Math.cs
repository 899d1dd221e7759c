// Stand-in for the Unity engine (UnityEngine): vectors, colours, maths, random numbers and the
// game clock.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward
		{
			get { return new Vector3(0, 0, 1); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public Vector3 normalized
		{
			get { float m = magnitude; return m > 1e-5f ? this / m : new Vector3(0, 0, 0); }
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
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

		public static Vector3 operator *(float d, Vector3 a)
		{
			return a * d;
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color grey
		{
			get { return new Color(0.5f, 0.5f, 0.5f, 1); }
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}
	}

	public static class Random
	{
		private static System.Random rng = new System.Random();

		/// <summary>
		/// Setting the seed makes the draws that follow repeat.
		/// </summary>
		public static int seed
		{
			// A seed makes this stub replay the sequence of System.Random, which is not the
			// sequence Unity's own generator yields for that seed, so seeded draws differ from
			// Unity's.
			set { rng = new System.Random(value); }
		}

		/// <summary>
		/// The upper bound is excluded; an empty range gives min.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		/// <summary>
		/// Both bounds are included.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)rng.NextDouble() * (max - min);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (v.magnitude > 1f);
				return v;
			}
		}
	}

	/// <summary>
	/// Game time advances by a fixed step each frame, not by the wall clock.
	/// </summary>
	public static class Time
	{
		internal const float frameStep = 1f / 60f;
		internal const float fixedStep = 0.02f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
