// Stand-in for UnityEngine.UI's Image: a Graphic showing a Sprite.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		[SerializeField]
		Sprite shown;

		public Sprite sprite
		{
			get { return shown; }
			set { shown = value; }
		}

		// Sizes the RectTransform to the sprite's rect; nothing without a sprite.
		public virtual void SetNativeSize()
		{
			if (shown == null)
			{
				return;
			}
			Rect r = shown.rect;
			rectTransform.sizeDelta = new Vector2(r.width, r.height);
		}
	}
}
