// Stand-in for UnityEngine.UI's Slider: a value kept between minValue and maxValue, telling onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// There is no wholeNumbers rounding and no fill or handle moves, unlike Unity's Slider.
	/// </summary>
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		float min = 0f;
		[SerializeField]
		float max = 1f;
		[SerializeField]
		float current = 0f;
		[SerializeField]
		SliderEvent changed = new SliderEvent();

		public SliderEvent onValueChanged
		{
			get { return changed; }
			set { changed = value; }
		}

		public float minValue
		{
			get { return min; }
			set { min = value; Set(current); }
		}

		public float maxValue
		{
			get { return max; }
			set { max = value; Set(current); }
		}

		public virtual float value
		{
			get { return current; }
			set { Set(value); }
		}

		void Set(float input)
		{
			float clamped = Mathf.Clamp(input, min, max);
			if (clamped == current)
			{
				return;
			}
			current = clamped;
			if (changed != null)
			{
				changed.Invoke(current);
			}
		}
	}
}
