/*
 * Base for XML writers: a subclass hands in an XmlDocument, and these helpers create elements from
 * that document, optionally with text, and append them under a given node.
 */
using System.Xml;
namespace IxnoZa.Serialization
{
	public class XmlSerialization
	{
		protected XmlDocument _document;

		protected XmlSerialization (XmlDocument document)
		{
			_document = document;
		}

		/// <summary>
		/// AppendChild throws ArgumentException when the child comes from another XmlDocument, so
		/// the node passed here must be created from _document, for example by CreateElement.
		/// </summary>
		protected void AppendElement (XmlNode node, XmlNode nodeToAppent)
		{
			node.AppendChild (nodeToAppent);
		}

		protected XmlElement AppendElement (XmlNode node, string name)
		{
			XmlElement element = CreateElement (name);
			node.AppendChild (element);
			return element;
		}

		protected XmlElement AppendElement (XmlNode node, string name, string value)
		{
			XmlElement element = CreateElement (name, value);
			node.AppendChild (element);
			return element;
		}

		protected XmlElement CreateElement (string name)
		{
			return _document.CreateElement (name);
		}

		protected XmlElement CreateElement (string name, string value)
		{
			XmlElement element = CreateElement (name);
			element.InnerText = value;
			return element;
		}
	}
}
