using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Chat emoticons: a message holds an emoticon as a tag &lt;emoticon name=NAME/&gt;. For the text
/// mesh that shows emoticons, each tag becomes a rich-text quad drawn with the mesh's second
/// material (the emoticon picture), as high as the text times scale.
/// </summary>
public static class EmoticonManager
{
	private static readonly Regex s_tag = new Regex(@"<emoticon name=([^/>]*)/>");

	/// <summary>
	/// The text for the emoticon mesh; included tells whether it had any emoticon (and so must be
	/// shown with that mesh).
	/// </summary>
	public static string ConvertEmoticonText(TextMesh emoticonMesh, string text, out bool included, float scale)
	{
		included = false;
		if (string.IsNullOrEmpty(text) || emoticonMesh == null || !s_tag.IsMatch(text)) return text;

		included = true;
		var size = Mathf.RoundToInt((emoticonMesh.fontSize > 0 ? emoticonMesh.fontSize : 16) * scale);
		return s_tag.Replace(text, "<quad material=1 size=" + size + " x=0 y=0 width=1 height=1/>");
	}
}
