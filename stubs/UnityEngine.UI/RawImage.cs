// Stand-in for UnityEngine.UI's RawImage: a Graphic showing a Texture through a uv rectangle.
namespace UnityEngine.UI
{
	public class RawImage : Graphic
	{
		[SerializeField]
		Texture shown;
		[SerializeField]
		Rect uv = new Rect(0f, 0f, 1f, 1f);

		public Texture texture
		{
			get { return shown; }
			set { shown = value; }
		}

		public Rect uvRect
		{
			get { return uv; }
			set { uv = value; }
		}
	}
}
