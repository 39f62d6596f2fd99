// Stand-in for UnityEngine.UI's CanvasScaler: holds the reference resolution the UI is laid out for.
namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		[SerializeField]
		Vector2 reference = new Vector2(800f, 600f);

		public Vector2 referenceResolution
		{
			get { return reference; }
			set { reference = value; }
		}
	}
}
