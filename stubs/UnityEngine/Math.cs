// Stand-in for the Unity engine's math types: Vector2, Vector3, Quaternion, Color, Mathf and a
// seedable Random.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Seeding gives a repeatable sequence, as in Unity, but not Unity's numbers for the same seed,
	/// because the values come from System.Random.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y); }
		}

		public void Normalize()
		{
			float fMag = magnitude;
			if (fMag > 1E-05f)
			{
				x /= fMag;
				y /= fMag;
			}
			else
				x = y = 0;
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator *(Vector2 a, float f)
		{
			return new Vector2(a.x * f, a.y * f);
		}
	}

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

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity
		{
			get { return new Quaternion(); }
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

		public static Color green
		{
			get { return new Color(0, 1, 0, 1); }
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int Abs(int n)
		{
			return Math.Abs(n);
		}

		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();

		public static void InitState(int nSeed)
		{
			s_random = new System.Random(nSeed);
		}

		/// <summary>An int from min up to, but not including, max.</summary>
		public static int Range(int nMin, int nMax)
		{
			return nMax <= nMin ? nMin : s_random.Next(nMin, nMax);
		}
	}
}
