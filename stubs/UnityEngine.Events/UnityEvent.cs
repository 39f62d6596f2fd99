// Stand-in for UnityEngine.Events' UnityEventBase, UnityEvent and UnityEvent<T0>: lists of listeners run in order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		List<Delegate> calls;

		List<Delegate> Calls
		{
			get
			{
				if (calls == null)
				{
					calls = new List<Delegate>();
				}
				return calls;
			}
		}

		protected void Add(Delegate call)
		{
			if (call != null)
			{
				Calls.Add(call);
			}
		}

		protected void Remove(Delegate call)
		{
			Calls.Remove(call);
		}

		public void RemoveAllListeners()
		{
			Calls.Clear();
		}

		// A copy, so a listener may add or remove listeners while the event runs.
		protected Delegate[] Snapshot()
		{
			return Calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			Remove(call);
		}

		public void Invoke()
		{
			foreach (Delegate call in Snapshot())
			{
				((UnityAction)call)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in Snapshot())
			{
				((UnityAction<T0>)call)(arg0);
			}
		}
	}
}
