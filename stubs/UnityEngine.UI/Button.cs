// Stand-in for UnityEngine.UI's Button: runs onClick when submitted.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Only submit fires onClick here; Unity's Button also fires it on click.
	/// </summary>
	public class Button : Selectable, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return clicked; }
			set { clicked = value; }
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (isActiveAndEnabled && IsInteractable())
			{
				onClick.Invoke();
			}
		}
	}
}
