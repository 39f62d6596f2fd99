// Stand-in for UnityEngine.EventSystems' EventSystem: current is the first enabled one.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Sends no events itself; Unity's EventSystem runs its input modules each Update.
	/// </summary>
	public class EventSystem : MonoBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current
		{
			get
			{
				systems.RemoveAll(s => s == null);
				return systems.Count > 0 ? systems[0] : null;
			}
			set
			{
				systems.Remove(value);
				if (value != null)
				{
					systems.Insert(0, value);
				}
			}
		}

		protected virtual void OnEnable()
		{
			if (!systems.Contains(this))
			{
				systems.Add(this);
			}
		}

		protected virtual void OnDisable()
		{
			systems.Remove(this);
		}
	}
}
