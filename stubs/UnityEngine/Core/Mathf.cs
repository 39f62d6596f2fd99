// Stand-in for UnityEngine's Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180f;
		public const float Rad2Deg = 180f / (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;

		internal static string F(float v) => v.ToString("F2", CultureInfo.InvariantCulture);

		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int i) => Math.Abs(i);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1e-30f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Log10(float f) => (float)Math.Log10(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
	}

	/// <summary>Seeded afresh by Host.Reset, so runs repeat.</summary>
	public static class Random
	{
		/// <summary>
		/// The seed is fixed at 1, so every run gives the same numbers, whereas Unity seeds
		/// differently on each run.
		/// </summary>
		static System.Random rng = new System.Random(1);

		internal static void Reseed()
		{
			rng = new System.Random(1);
		}

		/// <summary>
		/// NextDouble stays below 1, so max is never returned here, though Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
	}
}
