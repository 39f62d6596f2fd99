// Stand-in for UnityEngine.SceneManagement's SceneManager and Scene: scenes are builders registered with the host.
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_Name;

		public string name => m_Name ?? "";
	}

	public static class SceneManager
	{
		public static event Action<Scene, Scene> activeSceneChanged;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string sceneName)
		{
			Host.pendingScene = sceneName;
		}

		public static Scene GetActiveScene() => new Scene { m_Name = Host.activeScene };

		internal static void Raise(Scene oldScene, Scene newScene)
		{
			// Each handler runs on its own: one that throws is logged and the others still run.
			if (activeSceneChanged == null)
				return;
			foreach (Action<Scene, Scene> handler in activeSceneChanged.GetInvocationList())
			{
				try { handler(oldScene, newScene); }
				catch (Exception e) { Debug.LogError(e); }
			}
		}

		internal static void ClearListeners()
		{
			activeSceneChanged = null;
		}
	}
}
