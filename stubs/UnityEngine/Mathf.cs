// Stand-in for Unity (UnityEngine): Mathf and Random
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Cos (float f) { return (float)Math.Cos(f); }
		public static float Sqrt (float f) { return (float)Math.Sqrt(f); }
		public static float Abs (float f) { return Math.Abs(f); }
		public static int Abs (int i) { return Math.Abs(i); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }
		public static float Sign (float f) { return f >= 0f ? 1f : -1f; }
		public static float Round (float f) { return (float)Math.Round(f); }

		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp (int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01 (float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float SmoothStep (float from, float to, float t) {
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>
		/// The same seed gives a different sequence here than in Unity, because System.Random draws
		/// the numbers.
		/// </summary>
		public static void InitState (int seed) { rng = new System.Random(seed); }

		/// <summary>
		/// Lies in [0, 1) here, since NextDouble never returns 1; Unity's value can also be exactly
		/// 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }

		public static int Range (int min, int max) {
			if (min == max) return min;
			return min < max ? rng.Next(min, max) : max + 1 + rng.Next(min - max);
		}

		public static float Range (float min, float max) { return min + (max - min) * value; }
	}
}
