// Stand-in for UnityEngine.EventSystems' ExecuteEvents: sends an event to the enabled handlers on one object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler
		{
			get { return (h, d) => h.OnPointerEnter((PointerEventData)d); }
		}

		public static EventFunction<IPointerExitHandler> pointerExitHandler
		{
			get { return (h, d) => h.OnPointerExit((PointerEventData)d); }
		}

		public static EventFunction<ISubmitHandler> submitHandler
		{
			get { return (h, d) => h.OnSubmit(d); }
		}

		// Calls functor on every component of target that is a T (a Behaviour only when active and enabled); false when none was.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null)
			{
				return false;
			}
			List<T> handlers = new List<T>();
			foreach (Component c in target.GetComponents<Component>())
			{
				if (c is T handler && !(c is Behaviour b && !b.isActiveAndEnabled))
				{
					handlers.Add(handler);
				}
			}
			foreach (T handler in handlers)
			{
				functor(handler, eventData);
			}
			return handlers.Count > 0;
		}
	}
}
