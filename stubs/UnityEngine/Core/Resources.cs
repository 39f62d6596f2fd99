// Stand-in for UnityEngine's Resources, TextAsset, JsonUtility, Debug and GUI (GUI draws nothing).
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset(string text)
		{
			m_Text = text;
		}

		public string text => m_Text;
	}

	public static class Resources
	{
		/// <summary>Resources/path.json beside the program, as a TextAsset; null when missing.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}

		/// <summary>
		/// Does nothing in this stub; Unity frees the asset's loaded data, and it is reloaded from
		/// disk the next time the object is used.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}

	/// <summary>System.Text.Json over public and [SerializeField] fields; properties are ignored.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = Options();

		static JsonSerializerOptions Options()
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(Fields);
			return new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
		}

		static void Fields(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
			{
				return;
			}
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				if (!(info.Properties[i].AttributeProvider is FieldInfo))
				{
					info.Properties.RemoveAt(i);
				}
			}
			if (info.CreateObject == null && !info.Type.IsAbstract)
			{
				info.CreateObject = () => Activator.CreateInstance(info.Type, true);
			}
			for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(SerializeField)) && !f.IsDefined(typeof(NonSerializedAttribute)))
					{
						JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
						p.Get = f.GetValue;
						p.Set = f.SetValue;
						info.Properties.Add(p);
					}
				}
			}
		}

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

	}

	/// <summary>Logs go to the console; drawing draws nothing.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;

		/// <summary>Draws nothing; takes any Object so that a Texture fits.</summary>
		public static void DrawTexture(Rect position, Object image)
		{
		}
	}
}
