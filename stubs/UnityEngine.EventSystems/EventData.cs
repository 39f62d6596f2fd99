// Stand-in for UnityEngine.EventSystems' BaseEventData and PointerEventData: what a handler is told.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		readonly EventSystem eventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
