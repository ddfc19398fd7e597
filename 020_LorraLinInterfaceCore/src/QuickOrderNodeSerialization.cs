/*
 * Converts a quick order tree to and from XML. Serialize writes each node's values and recurses
 * into its children, while Deserialize matches child elements by name and rebuilds the children
 * through AddChild. Both hand the order template to a VirtualOrderXmlSerialization on the same
 * document. Element names that match no case are skipped when reading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using IxnoZa.Serialization;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Writes a quick order tree as a "QuickOrderNode" element (the node's values, its order
	/// template as a VirtualOrder element and its children under "Children") and reads it back.
	/// Lists of numbers or enum values are one element joined with ';'.
	/// </summary>
	internal class QuickOrderNodeSerialization : XmlSerialization
	{
		const string NodeName = "QuickOrderNode";

		public QuickOrderNodeSerialization(XmlDocument document) : base(document)
		{
		}

		/// <summary>
		/// Builds the element through the constructor's document; the caller attaches it.
		/// </summary>
		public XmlNode Serialize(VoQuickOrderNode node)
		{
			var element = CreateElement(NodeName);
			// Id is written and read with the invariant culture, so its digits parse back the same
			// way on any machine.
			AppendElement(element, "Id", node.Id.ToString(CultureInfo.InvariantCulture));
			if (node.Name != null) AppendElement(element, "Name", node.Name);
			AppendElement(element, "Visible", node.Visible.ToString());
			AppendElement(element, "FromFactory", node.FromFactory.ToString());
			AppendElement(element, "CategoryDefault", node.CategoryDefault.ToString());
			AppendElement(element, "UiStrategy", node.UiStrategy.ToString());
			// Both position lists are always written, even when empty. For example, [3, 7] gives
			// "3;7", and an empty list gives an empty element that Split reads back as an empty
			// list.
			AppendElement(element, "PositionAfterIds", string.Join(";", node.PositionAfterIds));
			AppendElement(element, "PositionBeforeIds", string.Join(";", node.PositionBeforeIds));
			// A null list is left out, so on reading it keeps what a new node starts with instead
			// of becoming an empty list.
			if (node.SymbolTypes != null) AppendElement(element, "SymbolTypes", string.Join(";", node.SymbolTypes));
			if (node.HiddenSpreadMethods != null) AppendElement(element, "HiddenSpreadMethods", string.Join(";", node.HiddenSpreadMethods));
			if (node.TicketParams != null)
			{
				var paramsNode = AppendElement(element, "TicketParams");
				// Each parameter becomes a Param element, with the key as an attribute and the
				// value as its text.
				foreach (var pair in node.TicketParams)
					AppendElement(paramsNode, "Param", pair.Value).SetAttribute("key", pair.Key);
			}
			if (node.VirtualOrder != null)
				AppendElement(element, new VirtualOrderXmlSerialization(_document).Serialize(node.VirtualOrder));
			if (node.Children.Count > 0)
			{
				var childrenNode = AppendElement(element, "Children");
				foreach (VoQuickOrderNode child in node.Children)
					AppendElement(childrenNode, Serialize(child));
			}
			return element;
		}

		/// <summary>
		/// Reads a "QuickOrderNode" element and its children; any other element gives null. Values
		/// missing from the element keep what a new VoQuickOrderNode starts with.
		/// </summary>
		public VoQuickOrderNode Deserialize(XmlNode xmlNode)
		{
			if (xmlNode == null || xmlNode.Name != NodeName)
				return null;
			var node = new VoQuickOrderNode();
			foreach (XmlNode child in xmlNode.ChildNodes)
			{
				string text = child.InnerText;
				switch (child.Name)
				{
					case "Id": node.Id = int.Parse(text, CultureInfo.InvariantCulture); break;
					case "Name": node.Name = text; break;
					case "Visible": node.Visible = bool.Parse(text); break;
					case "FromFactory": node.FromFactory = bool.Parse(text); break;
					case "CategoryDefault": node.CategoryDefault = bool.Parse(text); break;
					case "UiStrategy": node.UiStrategy = ParseEnum<UiStrategy>(text); break;
					case "PositionAfterIds": node.PositionAfterIds = Split(text, s => int.Parse(s, CultureInfo.InvariantCulture)); break;
					case "PositionBeforeIds": node.PositionBeforeIds = Split(text, s => int.Parse(s, CultureInfo.InvariantCulture)); break;
					case "SymbolTypes": node.SymbolTypes = Split(text, ParseEnum<SymbolType>); break;
					case "HiddenSpreadMethods": node.HiddenSpreadMethods = Split(text, ParseEnum<SpreadMethod>); break;
					case "TicketParams":
						foreach (XmlElement param in child.ChildNodes.OfType<XmlElement>())
							node.TicketParams[param.GetAttribute("key")] = param.InnerText;
						break;
					case "VirtualOrder": node.VirtualOrder = new VirtualOrderXmlSerialization(_document).Deserialize(child); break;
					case "Children":
						foreach (XmlNode childNode in child.ChildNodes)
						{
							// Child nodes that are not QuickOrderNode elements, such as whitespace
							// or comments, come back null and are dropped.
							var childQuickOrder = Deserialize(childNode);
							if (childQuickOrder != null)
								node.AddChild(childQuickOrder);
						}
						break;
				}
			}
			return node;
		}

		static T ParseEnum<T>(string text)
		{
			return (T)Enum.Parse(typeof(T), text);
		}

		static List<T> Split<T>(string text, Func<string, T> parse)
		{
			// With RemoveEmptyEntries, "3;;7" gives [3, 7] and an empty text gives an empty list.
			// An entry the parser rejects throws.
			return text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(parse).ToList();
		}
	}
}
