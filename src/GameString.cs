using System;
using System.Collections.Generic;
using UnityEngine;
using Message;

/// <summary>
/// The game's on-screen messages, looked up by Common_msg member or by its name, in the language
/// of GameUI.languageID. The messages ship as the text resource "Message/Common_msg": tab-separated
/// rows in the order of the enum, whose header row is the member "id" ("id", then one column per
/// language code, such as "en" or "fr"), and each other row a member name followed by its text in
/// each language ("\n" in a cell stands for a line break). The first language column is the base
/// the layouts were made for. A message with no text, as when the resource is missing, reads as
/// its member name (the key itself for GetString(string)).
/// The component in the scene holds the font and material that text meshes use.
/// </summary>
public class GameString : Singleton<GameString>
{
	[Serializable]
	public class FontInfo
	{
		public Font FontFile;
		public float LineSpace;
	}

	private const string ResourcePath = "Message/Common_msg";

	// Texts by member name, in the current language and in the base language.
	private static Dictionary<string, string> s_texts = new Dictionary<string, string>();
	private static Dictionary<string, string> s_baseTexts = new Dictionary<string, string>();

	[SerializeField]
	private FontInfo m_fontInfo = null;

	public Material DefaultMaterial;

	/// <summary>
	/// Loads the messages of GameUI.languageID; called again after the language changes.
	/// </summary>
	public static void Apply()
	{
		var texts = new Dictionary<string, string>();
		var baseTexts = new Dictionary<string, string>();
		var asset = Resources.Load(ResourcePath, typeof(TextAsset)) as TextAsset;
		if (asset != null) {
			var rows = asset.text.Split('\n');
			var header = rows[0].TrimEnd('\r').Split('\t');
			int column = Array.IndexOf(header, GameUI.languageID);
			for (int i = 1; i < rows.Length; i++) {
				var cells = rows[i].TrimEnd('\r').Split('\t');
				if (cells.Length < 2) continue;
				baseTexts[cells[0]] = Unescape(cells[1]);
				if (column > 0 && column < cells.Length) {
					texts[cells[0]] = Unescape(cells[column]);
				}
			}
		}
		s_texts = texts;
		s_baseTexts = baseTexts;
	}

	public static string GetString(Common_msg msg)
	{
		return GetString(msg.ToString());
	}

	public static string GetString(string key)
	{
		return Lookup(s_texts, key);
	}

	public FontInfo GetFontInfomation()
	{
		return m_fontInfo;
	}

	/// <summary>
	/// Length of the message in the base language, against which TextMeshHelper shrinks longer
	/// translations.
	/// </summary>
	public int GetBaseCommonMessageStringLength(Common_msg msg)
	{
		return Lookup(s_baseTexts, msg.ToString()).Length;
	}

	private static string Lookup(Dictionary<string, string> texts, string key)
	{
		string text;
		return texts.TryGetValue(key, out text) && !string.IsNullOrEmpty(text) ? text : key;
	}

	private static string Unescape(string cell)
	{
		return cell.Replace("\\n", "\n");
	}
}
