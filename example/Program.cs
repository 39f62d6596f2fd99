// The start: loads the demo scene, then runs one frame per line of standard input, holding the
// keys that line names (KeyCode names, space-separated), and prints a status line a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		DemoScene.Start();
		Console.WriteLine(DemoScene.Status());
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			List<KeyCode> keys = new List<KeyCode>();
			foreach (string name in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				// A number would parse as a raw enum value, so only names count.
				if (!int.TryParse(name, out _) && Enum.TryParse(name, true, out KeyCode key))
				{
					keys.Add(key);
				}
				else
				{
					Console.WriteLine("(unknown key " + name + ", ignored)");
				}
			}
			Host.SetKeys(keys);
			Host.Step();
			Console.WriteLine(DemoScene.Status());
		}
	}
}
