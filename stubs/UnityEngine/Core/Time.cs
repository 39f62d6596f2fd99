// Stand-in for UnityEngine.Time: fixed 1/60 s frames, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Frame = 1f / 60f;
		internal static double t, unscaled, sinceLoad;
		internal static int frames;

		public static float timeScale = 1f;
		public static float maximumDeltaTime = 1f / 3f;
		public static float fixedDeltaTime = Frame;

		/// <summary>
		/// Fixed here, unlike Unity's measured value; maximumDeltaTime never caps it.
		/// </summary>
		public static float deltaTime => Frame * timeScale;
		public static float unscaledDeltaTime => Frame;
		public static float time => (float)t;
		public static float unscaledTime => (float)unscaled;
		/// <summary>
		/// Frame-counted here, not real time.
		/// </summary>
		public static float realtimeSinceStartup => (float)unscaled;
		public static float timeSinceLevelLoad => (float)sinceLoad;
		public static int frameCount => frames;

		internal static void Advance()
		{
			frames++;
			t += deltaTime;
			sinceLoad += deltaTime;
			unscaled += Frame;
		}

		internal static void Reset()
		{
			t = unscaled = sinceLoad = 0;
			frames = 0;
			timeScale = 1f;
			maximumDeltaTime = 1f / 3f;
			fixedDeltaTime = Frame;
		}
	}
}
