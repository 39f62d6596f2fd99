// Stand-in for UnityEngine.EventSystems' EventTrigger: runs the callbacks of its entries for the event that came.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerEnter,
		PointerExit,
		PointerDown,
		PointerUp,
		PointerClick,
		Drag,
		Drop,
		Scroll,
		UpdateSelected,
		Select,
		Deselect,
		Move,
		InitializePotentialDrag,
		BeginDrag,
		EndDrag,
		Submit,
		Cancel
	}

	/// <summary>
	/// Only pointer enter, pointer exit and submit entries ever run here; Unity's EventTrigger
	/// handles every listed type.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISubmitHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Run(EventTriggerType id, BaseEventData eventData)
		{
			if (triggers == null)
			{
				return;
			}
			foreach (Entry entry in triggers.ToArray())
			{
				if (entry != null && entry.eventID == id && entry.callback != null)
				{
					entry.callback.Invoke(eventData);
				}
			}
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			Run(EventTriggerType.PointerEnter, eventData);
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			Run(EventTriggerType.PointerExit, eventData);
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			Run(EventTriggerType.Submit, eventData);
		}
	}
}
