// Stand-in for UnityEngine.UI's Text: a Graphic holding a string.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		[SerializeField]
		string shown = "";

		public virtual string text
		{
			get { return shown; }
			set { shown = value; }
		}
	}
}
