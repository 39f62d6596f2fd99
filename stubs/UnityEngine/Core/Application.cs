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
		static readonly string[] levels = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

		public static string[] names => (string[])levels.Clone();
		public static int GetQualityLevel() => level;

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
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		static Store store = new Store();

		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static PlayerPrefs()
		{
			Load();
		}

		/// <summary>Reads the file of the working folder (at start and on Host.Reset).</summary>
		internal static void Load()
		{
			store = new Store();
			try
			{
				if (File.Exists(FileName))
				{
					store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FileName), options) ?? new Store();
				}
			}
			catch (System.Exception e)
			{
				Debug.LogWarning("PlayerPrefs not read: " + e.Message);
			}
		}

		public static void Save()
		{
			File.WriteAllText(FileName, JsonSerializer.Serialize(store, options));
		}

		public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
		public static void DeleteAll() => store = new Store();
		public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => store.floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Delete(key);
			store.ints[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Delete(key);
			store.floats[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Delete(key);
			store.strings[key] = value;
		}

		static void Delete(string key)
		{
			store.ints.Remove(key);
			store.floats.Remove(key);
			store.strings.Remove(key);
		}
	}
}
