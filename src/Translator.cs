/*
 * Holds one language's strings as a name-to-text table loaded from an XML resource. It reloads
 * only when a different language is requested. GetText falls back to returning the key itself.
 */
using System.Xml;
using System.Collections;
using UnityEngine;

public class Translator {
	private Hashtable textTable;
	private Lang loadedLang;
	
	public Translator() {
	}
	
	private void LoadLanguage(Lang lang) {
		textTable = new Hashtable();
		// Check Exist
		TextAsset xmlFile = Resources.Load<TextAsset>("lang/" + lang.ToString("G"));
		if (xmlFile == null) {
			// A missing language file falls back to the english resource.
			xmlFile = Resources.Load<TextAsset>("lang/" + Lang.english.ToString("G"));
		}

		XmlDocument doc = new XmlDocument();
		// With no resolver, the XML cannot pull in external resources.
		doc.XmlResolver = null;
		doc.LoadXml(xmlFile.text);

		XmlNodeList chl = doc.GetElementsByTagName("string");
		for (int i = 0; i < chl.Count; i++) {
			// Hashtable.Add throws if two string elements share a name.
			textTable.Add(((XmlElement)chl[i]).Attributes["name"].Value, chl[i].InnerText);
		}
	}
	
	public string GetText(string key) {
		object tmp = textTable[key];
		if (tmp == null) {
			return key;
		}
		else {
			return (string)tmp;
		}
	}

	public void Reload(Lang lang) {
		if (lang == loadedLang)
			return;
		LoadLanguage(lang);
		loadedLang = lang;
	}
}
