// Stand-in for UnityEngine.Camera: viewport and clear settings kept as data; main and the list of enabled cameras.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox,
		SolidColor,
		Depth,
		Nothing
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask = -1;
		public float farClipPlane = 1000f;
		public bool useOcclusionCulling = true;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Enabled())
				{
					if (c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		public static int allCamerasCount => Enabled().Count;

		/// <summary>Fills the array with the enabled cameras, as many as fit, and returns how many it wrote.</summary>
		public static int GetAllCameras(Camera[] cameras)
		{
			List<Camera> list = Enabled();
			int n = System.Math.Min(list.Count, cameras.Length);
			for (int i = 0; i < n; i++)
			{
				cameras[i] = list[i];
			}
			return n;
		}

		internal static List<Camera> Enabled() => Host.Live<Camera>().FindAll(c => c.enabled);
	}
}
