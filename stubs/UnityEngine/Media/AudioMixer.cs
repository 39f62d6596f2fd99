// Stand-in for UnityEngine.Audio's AudioMixer: a bag of named floats (exposed parameters).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> floats = new();

		public bool SetFloat(string name, float value)
		{
			floats[name] = value;
			return true;
		}

		// False until the parameter was set.
		public bool GetFloat(string name, out float value)
		{
			return floats.TryGetValue(name, out value);
		}
	}
}
