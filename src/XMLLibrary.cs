/*
 * Plain containers for XmlSerializer: an array of save entries, each mapped to three named XML
 * elements.
 */
using System.Xml.Serialization;
using UnityEngine;

public class XMLLibrary
{
	public SaveFile[] savefiles;
}

public class SaveFile
{
	[XmlElement("playername")]
	public string playername;
	[XmlElement("playerclass")]
	public string playerclass;
	[XmlElement("location")]
	public string location;
}
