// Stand-in for UnityEngine's Application, Screen, QualitySettings and PlayerPrefs (kept in PlayerPrefs.json in the working folder).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Sends OnApplicationQuit to every active object, writes PlayerPrefs and tells the host to stop.</summary>
		public static void Quit()
		{
			foreach (Component c in Host.Live<Component>())
			{
				Host.Call(c, "OnApplicationQuit");
			}
			PlayerPrefs.Save();
			Host.quit = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Starts at a fixed 1280 by 720 here; Unity reports the real screen size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static bool fullScreen;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

	}

	public static class QualitySettings
	{
		const int Default = 5;
		static int level = Default;
		/// <summary>
		/// Fixed names here; Unity's come from the project's quality levels.
		/// </summary>
		static readonly string[] levels = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

		public static string[] names => (string[])levels.Clone();
		public static int GetQualityLevel() => level;

		/// <summary>
		/// applyExpensiveChanges is ignored here; in Unity it decides whether costly changes such
		/// as anti-aliasing apply.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			level = Mathf.Clamp(index, 0, levels.Length - 1);
		}

		internal static void Reset()
		{
			level = Default;
		}
	}

	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";
		static Dictionary<string, int> store = new Dictionary<string, int>();

		static PlayerPrefs()
		{
			Load();
		}

		/// <summary>Reads the file of the working folder (at start and on Host.Reset).</summary>
		internal static void Load()
		{
			store = new Dictionary<string, int>();
			try
			{
				if (File.Exists(FileName))
				{
					store = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FileName)) ?? store;
				}
			}
			catch (System.Exception e)
			{
				Debug.LogWarning("PlayerPrefs not read: " + e.Message);
			}
		}

		public static void Save()
		{
			File.WriteAllText(FileName, JsonSerializer.Serialize(store));
		}

		public static void DeleteAll() => store = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => store.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => store[key] = value;
	}
}
