// Stand-in for UnityEngine's Input (keys from the host, axes and buttons from ProjectSettings/InputManager.asset) and LayerMask (layers from ProjectSettings/TagManager.asset).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static List<string[]> axes;
		static readonly string[] fields = { "m_Name", "negativeButton", "positiveButton", "altNegativeButton", "altPositiveButton" };

		/// <summary>At the start of a frame: last frame's keys become "before", the held ones "now".</summary>
		internal static void Edges()
		{
			before = now;
			now = new HashSet<KeyCode>(held);
		}

		internal static void Reset()
		{
			held.Clear();
			now = new HashSet<KeyCode>();
			before = new HashSet<KeyCode>();
			axes = null;
		}

		public static Vector3 mousePosition => Host.MousePosition;
		public static bool GetKey(KeyCode key) => now.Contains(key);
		public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);

		/// <summary>Unsmoothed: the same as GetAxisRaw.</summary>
		public static float GetAxis(string axisName) => GetAxisRaw(axisName);

		public static float GetAxisRaw(string axisName)
		{
			float best = 0f;
			foreach (string[] a in Axes(axisName))
			{
				float v = (Held(a[2], now) || Held(a[4], now) ? 1f : 0f) - (Held(a[1], now) || Held(a[3], now) ? 1f : 0f);
				best = Math.Abs(v) > Math.Abs(best) ? v : best;
			}
			return best;
		}

		public static bool GetButton(string buttonName) => Button(buttonName, now);
		public static bool GetButtonDown(string buttonName) => Button(buttonName, now) && !Button(buttonName, before);
		public static bool GetButtonUp(string buttonName) => !Button(buttonName, now) && Button(buttonName, before);

		static bool Button(string name, HashSet<KeyCode> keys)
		{
			foreach (string[] a in Axes(name))
			{
				for (int i = 1; i <= 4; i++)
				{
					if (Held(a[i], keys))
					{
						return true;
					}
				}
			}
			return false;
		}

		static bool Held(string keyName, HashSet<KeyCode> keys) => !string.IsNullOrEmpty(keyName) && keys.Contains(Key(keyName));

		/// <summary>The axes of that name: m_Name and the four buttons, read from "- m_Name:" entries and their "field: value" lines.</summary>
		static List<string[]> Axes(string name)
		{
			if (axes == null)
			{
				axes = new List<string[]>();
				foreach (string line in ProjectSettingsFile.Lines("InputManager.asset"))
				{
					string l = line.Trim();
					if (l.StartsWith("- "))
					{
						axes.Add(new string[5]);
						l = l.Substring(2);
					}
					int colon = l.IndexOf(':');
					int f = colon > 0 ? Array.IndexOf(fields, l.Substring(0, colon)) : -1;
					if (f >= 0 && axes.Count > 0)
					{
						axes[axes.Count - 1][f] = l.Substring(colon + 1).Trim();
					}
				}
			}
			List<string[]> found = axes.FindAll(a => a[0] == name);
			// A name with no axis logs an error and reads as 0 or false here, whereas Unity throws
			// an ArgumentException.
			if (found.Count == 0)
			{
				Debug.LogError("Input Axis " + name + " is not setup.");
			}
			return found;
		}

		/// <summary>Unity's key names ("a", "1", "f1", "space", "return", "up", "left shift", "right ctrl") to KeyCodes.</summary>
		internal static KeyCode Key(string n)
		{
			n = n.Replace(" ", "").Replace("ctrl", "control");
			n = n.Length == 1 && char.IsDigit(n[0]) ? "alpha" + n : n;
			if (n.Length == 0 || char.IsDigit(n[0]))
			{
				return KeyCode.None;
			}
			return Enum.TryParse(n, true, out KeyCode k) || Enum.TryParse(n + "arrow", true, out k) ? k : KeyCode.None;
		}
	}

	public struct LayerMask
	{
		static string[] names;
		int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) => mask.m_Mask;
		public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };

		/// <summary>The layer's index in TagManager.asset's "layers:" list, or -1 when no layer has that name.</summary>
		public static int NameToLayer(string layerName)
		{
			if (names == null)
			{
				List<string> list = new List<string>();
				bool inLayers = false;
				foreach (string line in ProjectSettingsFile.Lines("TagManager.asset"))
				{
					string l = line.Trim();
					if (l.EndsWith(":"))
					{
						inLayers = l == "layers:";
					}
					else if (inLayers && l.StartsWith("-"))
					{
						list.Add(l.Substring(1).Trim());
					}
				}
				names = list.ToArray();
			}
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
		}
	}

	static class ProjectSettingsFile
	{
		internal static string[] Lines(string file)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", file);
			if (File.Exists(path))
			{
				return File.ReadAllLines(path);
			}
			Debug.LogError("Missing " + path);
			return new string[0];
		}
	}
}
