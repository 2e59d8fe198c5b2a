using System;
using System.Globalization;
using System.Xml;

namespace Util
{
	/// <summary>
	/// Reads the game's table XML: a document of rows, each field a child element found by an XPath
	/// such as ".//Field". A missing field reads as null (or 0); a number that does not parse reads as 0.
	/// </summary>
	public static class Xml
	{
		public static XmlDocument LoadXmlText(string text)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(text);
			return document;
		}

		public static XmlNodeList GetXmlNodes(XmlDocument document, string path)
		{
			return document.SelectNodes(path);
		}

		public static string GetXmlNodeValue(XmlNode node, string path)
		{
			XmlNode field = node.SelectSingleNode(path);
			return field == null ? null : field.InnerText;
		}

		public static int GetXmlNodeValueInt(XmlNode node, string path)
		{
			int value;
			int.TryParse(GetXmlNodeValue(node, path), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static long GetXmlNodeValueLong(XmlNode node, string path)
		{
			long value;
			long.TryParse(GetXmlNodeValue(node, path), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static float GetXmlNodeValueFloat(XmlNode node, string path)
		{
			float value;
			float.TryParse(GetXmlNodeValue(node, path), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static T GetXmlNodeValueEnum<T>(XmlNode node, string path) where T : struct
		{
			return ParseEnum<T>(GetXmlNodeValue(node, path));
		}

		public static T LoadAttributeEnum<T>(XmlNode node, string name) where T : struct
		{
			return ParseEnum<T>(LoadAttributeString(node, name));
		}

		public static string LoadAttributeString(XmlNode node, string name)
		{
			XmlAttribute attribute = node.Attributes == null ? null : node.Attributes[name];
			return attribute == null ? null : attribute.Value;
		}

		static T ParseEnum<T>(string text) where T : struct
		{
			return (T)Enum.Parse(typeof(T), text.Trim());
		}
	}
}

namespace System.Xml
{
	/// <summary>
	/// Util.Xml's readers in the extension form that some descriptions call (they have `using System.Xml;`).
	/// </summary>
	public static class XmlNodeExtensions
	{
		public static XmlNodeList GetXmlNodes(this XmlDocument document, string path)
		{
			return Util.Xml.GetXmlNodes(document, path);
		}

		public static string GetXmlNodeValue(this XmlNode node, string path)
		{
			return Util.Xml.GetXmlNodeValue(node, path);
		}

		public static int GetXmlNodeValueInt(this XmlNode node, string path)
		{
			return Util.Xml.GetXmlNodeValueInt(node, path);
		}

		public static float GetXmlNodeValueFloat(this XmlNode node, string path)
		{
			return Util.Xml.GetXmlNodeValueFloat(node, path);
		}

		public static T GetXmlNodeValueEnum<T>(this XmlNode node, string path) where T : struct
		{
			return Util.Xml.GetXmlNodeValueEnum<T>(node, path);
		}
	}
}
