/*
 * Defines the XML shape for localized strings: a stringresources root holding a strings list of
 * string elements. Each element is keyed by an id attribute and has one child element per
 * language.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("stringresources")]
public class XMLLocalizedStringContainer
{
	[XmlArray("strings"), XmlArrayItem("string")]
	public List<XMLLocalizedStringNode>	xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();
}

public class XMLLocalizedStringNode
{
	[XmlAttribute("id")]
	public string		id;
	/// <summary>
	/// Fields without attributes map to child elements with the same names.
	/// </summary>
	public string 		en;
	public string 		sk;
	public string		es;
	public string		pt;
	public string 		it;
	public string 		de;
	public string 		fr;
	public string		chn;
	public string		chns;
}
