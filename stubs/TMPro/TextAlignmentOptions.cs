// Stand-in for TMPro's TextAlignmentOptions: where the text sits in its box.
namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}
}
