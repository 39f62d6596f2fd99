// Stand-in for TMPro's TMP_Text and TextMeshProUGUI: UI text with visibility limits and counts laid out by ForceMeshUpdate.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : Graphic
	{
		[SerializeField]
		string shown = "";
		[SerializeField]
		TextAlignmentOptions align = TextAlignmentOptions.TopLeft;

		public virtual string text
		{
			get { return shown; }
			set { shown = value; }
		}

		public TextAlignmentOptions alignment
		{
			get { return align; }
			set { align = value; }
		}

		[field: SerializeField]
		public int maxVisibleCharacters { get; set; } = 99999;
		[field: SerializeField]
		public int maxVisibleWords { get; set; } = 99999;
		[field: SerializeField]
		public int maxVisibleLines { get; set; } = 99999;

		TMP_TextInfo info;

		public TMP_TextInfo textInfo
		{
			get { return info ?? (info = new TMP_TextInfo()); }
		}

		// Lays the text out again: characters, words split on white space, lines split on '\n' (none when empty).
		public virtual void ForceMeshUpdate()
		{
			string s = shown ?? "";
			info = new TMP_TextInfo();
			info.characterCount = s.Length;
			info.wordCount = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
			info.lineCount = s.Length == 0 ? 0 : s.Split('\n').Length;
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
