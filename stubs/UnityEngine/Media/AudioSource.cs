// Stand-in for UnityEngine's AudioSource: plays nothing, but keeps its clip's play position on unscaled time.
namespace UnityEngine
{
	public partial class AudioSource
	{
		public AudioClip clip;
		public bool loop;
		float vol = 1f;
		bool playing;
		double position;
		// Seconds left of the last one-shot.
		float oneShot;

		public float volume
		{
			get { return vol; }
			set { vol = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get { return playing || oneShot > 0f; }
		}

		public int timeSamples
		{
			get { return (int)position; }
			set { position = Limit(value); }
		}

		public float time
		{
			get { return clip == null || clip.frequency <= 0 ? 0f : (float)(position / clip.frequency); }
			set { position = clip == null ? 0 : Limit((double)value * clip.frequency); }
		}

		double Limit(double samples)
		{
			return clip == null || samples < 0 ? 0 : System.Math.Min(samples, clip.samples);
		}

		// A playing source starts over; a disabled one or one without a clip doesn't play.
		public void Play()
		{
			if (clip == null || !isActiveAndEnabled)
			{
				return;
			}
			if (playing)
			{
				position = 0;
			}
			playing = true;
		}

		public void Stop()
		{
			playing = false;
			position = 0;
			oneShot = 0f;
		}

		// Plays over whatever plays; clip stays as it is.
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null && isActiveAndEnabled)
			{
				oneShot = Mathf.Max(oneShot, clip.length);
			}
		}

		static partial void OnStepAll()
		{
			foreach (AudioSource s in Host.Live<AudioSource>())
			{
				if (s.enabled)
				{
					s.Advance(Time.unscaledDeltaTime);
				}
			}
		}

		void Advance(float dt)
		{
			oneShot -= dt;
			if (!playing)
			{
				return;
			}
			if (clip == null)
			{
				Stop();
				return;
			}
			position += (double)dt * clip.frequency;
			if (position >= clip.samples)
			{
				if (loop && clip.samples > 0)
				{
					position %= clip.samples;
				}
				else
				{
					Stop();
				}
			}
		}
	}
}
