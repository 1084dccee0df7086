/*
 * Loads every localized string from the strings XML asset in Resources into a table keyed by id; a
 * later node with the same id replaces an earlier one. It answers lookups in the language
 * CommonScript currently holds, so CommonScript.i must be set before GetText is called.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public enum CASE_TYPE {
	UPPER_FIRST,
	UPPER,
	LOWER,
	NONE
}

public class LocalizationManager : MonoBehaviour {
	public static LocalizationManager i;

	Dictionary<string, XMLLocalizedStringNode> strings;

	void Awake () {
		i = this;
		strings = new Dictionary<string, XMLLocalizedStringNode>();

		TextAsset textAsset = Resources.Load<TextAsset>("strings");
		XmlSerializer serializer = new XmlSerializer(typeof(XMLLocalizedStringContainer));
		XMLLocalizedStringContainer container = (XMLLocalizedStringContainer)serializer.Deserialize(new StringReader(textAsset.text));
		foreach (XMLLocalizedStringNode node in container.xmlLocalizedStringNodes) {
			strings[node.id] = node;
		}
	}

	/// <summary>
	/// An unknown id returns the id itself. An empty translation falls back to English and then to
	/// the id, so a node with no de text shows its en text while the prefix is de.
	/// </summary>
	public string GetText (string id) {
		XMLLocalizedStringNode node;
		if (!strings.TryGetValue(id, out node)) {
			return id;
		}

		string text;
		switch (CommonScript.i.LANG_PREFIX[CommonScript.i.language]) {
			case "de": text = node.de; break;
			case "es": text = node.es; break;
			case "fr": text = node.fr; break;
			case "it": text = node.it; break;
			case "pt": text = node.pt; break;
			default: text = node.en; break;
		}
		if (string.IsNullOrEmpty(text)) {
			text = node.en;
		}
		if (string.IsNullOrEmpty(text)) {
			text = id;
		}
		return text;
	}
}
