using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

// Strings of one language, read from a Resources xml file:
// <languages><English><string name="KEY">text</string>...</English></languages>
public class Lang
{
	private Dictionary<string, string> m_Strings = new Dictionary<string, string>();

	public Lang(string path, string language)
	{
		TextAsset asset = Resources.Load(path) as TextAsset;
		XDocument doc = XDocument.Parse(asset.text);

		// the file may not hold every language: fall back on English
		XElement languageElement = doc.Root.Element(language) ?? doc.Root.Element("English");

		foreach (XElement element in languageElement.Elements("string"))
		{
			m_Strings[element.Attribute("name").Value] = element.Value;
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException on an unknown key (LangComponent catches it).
	/// </summary>
	public string GetString(string key)
	{
		return m_Strings[key];
	}
}
