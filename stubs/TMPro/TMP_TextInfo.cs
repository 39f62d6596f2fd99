// Stand-in for TMPro's TMP_TextInfo: the character, word and line counts of the text last laid out.
namespace TMPro
{
	public class TMP_TextInfo
	{
		public int characterCount;
		public int wordCount;
		public int lineCount;
	}
}
