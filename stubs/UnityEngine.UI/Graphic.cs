// Stand-in for UnityEngine.UI's Graphic: a tinted UI element on a RectTransform, drawn by the nearest parent Canvas.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField]
		Color tint = Color.white;
		[SerializeField]
		bool raycast = true;

		public virtual Color color
		{
			get { return tint; }
			set { tint = value; }
		}

		public virtual bool raycastTarget
		{
			get { return raycast; }
			set { raycast = value; }
		}

		public Canvas canvas
		{
			get { return GetComponentInParent<Canvas>(); }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		// A Graphic lives on a RectTransform: adding one swaps its object's Transform.
		internal override void Added()
		{
			base.Added();
			gameObject.AddComponent<RectTransform>();
		}
	}
}
