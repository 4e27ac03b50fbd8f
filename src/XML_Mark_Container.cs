/*
 * Converts a collection of map marks to and from XML with XmlSerializer, using a MapMarkCollection
 * root and an XML_Marks list of XML_Mark items. Save writes the object to a file as UTF-8; Load
 * and LoadFromText read from a file or a string through the shared reader settings, which ignore
 * DTDs and set no resolver.
 */
using System.Text;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Xml;


public class XML_Mark
{
	/// <summary>
	/// Name maps to the name attribute while the lowercase name field becomes a child element, so
	/// the two are stored separately.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("name")]
	public string Name;
	public string name;
	public string coordinate_x;
	public string coordinate_y;
	public string locationName;
	public string normalSprite;
	public string hoverSprite;
	public string activeSprite;
	public int normalColor_r;  
	public int normalColor_g ;
	public int normalColor_b ;
	public int normalColor_a ;
	public float normalPixelInset_x;
	public float normalPixelInset_y;
	public float normalPixelInset_w;
	public float normalPixelInset_h;
	public bool textShow;
	public float textPixelInset_x;
	public float textPixelInset_y;
	public int textFontSize;
	public int textColor_r;
	public int textColor_g;
	public int textColor_b;
	public int textColor_a;
	public int textAlignment;
}



[System.Xml.Serialization.XmlRoot("MapMarkCollection")]
public class XML_Mark_Container
{
	[System.Xml.Serialization.XmlArray("XML_Marks")]
		[System.Xml.Serialization.XmlArrayItem("XML_Mark")]
			public XML_Mark[] XML_Marks;//标记数组

	public void Save(string path)
	{
		var serializer = new XmlSerializer(typeof(XML_Mark_Container));
		using (var stream = new XmlTextWriter(path, Encoding.UTF8))
		{
			serializer.Serialize(stream, this);
		}
	}

	private static XmlReaderSettings SafeReaderSettings()
	{
		var settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		return settings;
	}

	public static XML_Mark_Container Load(string path)
	{
		var serializer = new XmlSerializer(typeof(XML_Mark_Container));
		// FileMode.Open throws if the file is missing, and the as cast on return gives null
		// instead of throwing if the result is another type.
		using (var stream = new FileStream(path, FileMode.Open))
		using (var xmlReader = XmlReader.Create(stream, SafeReaderSettings()))
		{
			return serializer.Deserialize(xmlReader) as XML_Mark_Container;
		}
	}


	public static XML_Mark_Container LoadFromText(string text)
	{
		var serializer = new XmlSerializer(typeof(XML_Mark_Container));
		using (var xmlReader = XmlReader.Create(new StringReader(text), SafeReaderSettings()))
		{
			return serializer.Deserialize(xmlReader) as XML_Mark_Container;
		}
	}
}
