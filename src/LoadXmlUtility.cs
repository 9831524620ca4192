/*
 * Loads the data XML from Resources once. Each setting's key and value goes into ActData.values,
 * and each book's text lines go into a table keyed by book and tag, which GetText reads; ILoad
 * must have run before GetText is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Resources/data の読み込み。セリフ (book と tag ごとに1行) と設定
/// </summary>
public static class LoadXmlUtility
{
	static Dictionary<string, string> texts;

	/// <summary>
	/// Reads the data file once; later calls return at once.
	/// </summary>
	public static IEnumerator ILoad()
	{
		if (texts != null) yield break;
		XElement root = XElement.Parse(Resources.Load<TextAsset>("data").text);
		foreach (XElement setting in root.Elements("setting"))
		{
			Act.ActData.values[(string)setting.Attribute("key")] = (string)setting.Attribute("value");
		}
		texts = new Dictionary<string, string>();
		foreach (XElement book in root.Elements("book"))
		{
			foreach (XElement line in book.Elements("text"))
			{
				// A repeated book and tag pair keeps the later line, as a repeated setting key
				// does above.
				texts[BookKey((string)book.Attribute("name"), (string)line.Attribute("tag"))] = line.Value;
			}
		}
	}

	public static string GetText(string book, string tag)
	{
		return texts[BookKey(book, tag)];
	}

	static string BookKey(string book, string tag)
	{
		return PublicMethod.StringBuild(book, "/", tag);
	}
}

namespace Act
{
	/// <summary>
	/// データファイルの設定値
	/// </summary>
	public static class ActData
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();

		public static string GetString(string key)
		{
			string value;
			// A key missing from the data gives an empty string instead of an exception.
			return values.TryGetValue(key, out value) ? value : string.Empty;
		}
	}
}
