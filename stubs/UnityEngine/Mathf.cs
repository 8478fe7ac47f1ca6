// Stand-in for Unity's UnityEngine.Mathf: float maths with Unity's semantics.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float helpers. PerlinNoise hashes each integer lattice corner to one of four diagonal
	/// gradients, blends them with the fade curve and maps the result into 0..1.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Abs(t - length);
		}

		// Classic gradient noise in 0..1, smooth and deterministic (not Unity's exact values).
		public static float PerlinNoise(float x, float y)
		{
			int xi = FloorToInt(x), yi = FloorToInt(y);
			float xf = x - xi, yf = y - yi, u = Fade(xf), v = Fade(yf);
			float a = Lerp(Grad(xi, yi, xf, yf), Grad(xi + 1, yi, xf - 1f, yf), u);
			float b = Lerp(Grad(xi, yi + 1, xf, yf - 1f), Grad(xi + 1, yi + 1, xf - 1f, yf - 1f), u);
			return Clamp01((Lerp(a, b, v) + 1f) * 0.5f);
		}

		static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

		static float Grad(int xi, int yi, float dx, float dy)
		{
			uint h = (uint)(xi * 374761393 + yi * 668265263);
			h = (h ^ (h >> 13)) * 1274126177u;
			switch ((h >> 16) & 3)
			{
				case 0: return dx + dy;
				case 1: return -dx + dy;
				case 2: return dx - dy;
				default: return -dx - dy;
			}
		}
	}
}
