// Stand-in for UnityEngine's AnimationCurve and Keyframe: straight lines between keys, held flat outside them.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] k = new Keyframe[0];
		// EaseInOut curves ease each segment with smoothstep instead of a straight line.
		bool eased;

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])k.Clone(); }
			// The eased flag survives a new set of keys, so an EaseInOut curve smoothsteps every
			// later segment too, while Unity would shape new keys by their own tangents.
			set
			{
				k = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length
		{
			get { return k.Length; }
		}

		public float Evaluate(float time)
		{
			if (k.Length == 0)
			{
				return 0f;
			}
			if (time <= k[0].time)
			{
				return k[0].value;
			}
			for (int i = 0; i + 1 < k.Length; i++)
			{
				Keyframe a = k[i], b = k[i + 1];
				if (time >= a.time && time < b.time)
				{
					float f = (time - a.time) / (b.time - a.time);
					if (eased)
					{
						f = f * f * (3f - 2f * f);
					}
					return a.value + (b.value - a.value) * f;
				}
			}
			return k[k.Length - 1].value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			AnimationCurve c = Linear(timeStart, valueStart, timeEnd, valueEnd);
			c.eased = true;
			return c;
		}
	}
}
