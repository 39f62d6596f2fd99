// Stand-in for UnityEngine.UI's Selectable: the base of Button and Slider, which can be made not interactable.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		[SerializeField]
		bool canInteract = true;

		public bool interactable
		{
			get { return canInteract; }
			set { canInteract = value; }
		}

		public virtual bool IsInteractable()
		{
			return interactable;
		}
	}
}
