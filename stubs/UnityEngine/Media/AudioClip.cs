// Stand-in for UnityEngine's AudioClip: a blank clip that only knows its size.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int sampleCount;
		int channelCount;
		int rate;

		AudioClip()
		{
		}

		/// <summary>
		/// Keeps no sample data, and stream is ignored.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, sampleCount = lengthSamples, channelCount = channels, rate = frequency };
		}

		public int samples { get { return sampleCount; } }
		public int channels { get { return channelCount; } }
		public int frequency { get { return rate; } }
		public float length { get { return rate > 0 ? (float)sampleCount / rate : 0f; } }
	}
}
