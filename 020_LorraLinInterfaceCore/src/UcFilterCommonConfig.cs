/*
 * Keeps, in one static map, a set of recent item strings per filter name, using dictionary keys as
 * the set and ignoring the bool values. AddRecentItem records items unless Supress is on, and
 * GetRecentItemDictionary hands out snapshots. SaveState and LoadState move the whole map to and
 * from one XML element under the document root. All access to the map goes through a lock on it.
 */
using System.Collections.Generic;
using System.Xml;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Items recently chosen in each filter class (by its internal name), shared by all filter
	/// bars and offered first in their menus. Saved with the window layout.
	/// </summary>
	internal static class UcFilterCommonConfig
	{
		private const string ELEMENT = "UcFilterCommonConfig";

		private static Dictionary<string, Dictionary<string, bool>> _recentItems = new Dictionary<string, Dictionary<string, bool>>();

		/// <summary>
		/// While set (during a layout load), choices made by restoring filters are not recorded.
		/// </summary>
		public static bool Supress { get; set; }

		public static void AddRecentItem(string filterName, string item)
		{
			if (Supress || item == null)
				return;

			// GetOrCreate takes no lock itself, so every caller must hold this one.
			lock (_recentItems)
				GetOrCreate(filterName)[item] = true;
		}

		public static IDictionary<string, bool> GetRecentItemDictionary(string filterName)
		{
			// Returns a copy, so callers can enumerate it without the lock and cannot change the
			// shared set. Asking for an unknown filter also adds an empty entry for it.
			lock (_recentItems)
				return new Dictionary<string, bool>(GetOrCreate(filterName));
		}

		public static void SaveState(XmlDocument doc)
		{
			if (doc.DocumentElement == null)
				return;
			XmlElement root = Xml.GetOrCreateElement(doc, doc.DocumentElement, ELEMENT);
			// Removes all earlier children and attributes, so filters no longer in memory do not
			// linger in the saved XML.
			root.RemoveAll();
			lock (_recentItems)
			{
				foreach (KeyValuePair<string, Dictionary<string, bool>> filter in _recentItems)
				{
					XmlElement filterElem = Xml.CreateNewElement(root, "Filter");
					filterElem.SetAttribute("Name", filter.Key);
					foreach (string item in filter.Value.Keys)
						Xml.CreateNewElement(filterElem, "Item", item);
				}
			}
		}

		public static void LoadState(XmlDocument doc)
		{
			if (doc.DocumentElement == null)
				return;
			XmlElement root = doc.DocumentElement[ELEMENT];
			if (root == null)
				return;

			lock (_recentItems)
			{
				// The map is cleared only when the element exists; a document without it keeps the
				// current items.
				_recentItems.Clear();
				foreach (XmlNode filterNode in root.ChildNodes)
				{
					XmlElement filterElem = filterNode as XmlElement;
					if (filterElem == null)
						continue;
					Dictionary<string, bool> items = GetOrCreate(filterElem.GetAttribute("Name"));
					// The inner text of every child node becomes an item; repeated items collapse
					// into one key.
					foreach (XmlNode itemNode in filterElem.ChildNodes)
						items[itemNode.InnerText] = true;
				}
			}
		}

		private static Dictionary<string, bool> GetOrCreate(string filterName)
		{
			Dictionary<string, bool> items;
			if (!_recentItems.TryGetValue(filterName, out items))
			{
				items = new Dictionary<string, bool>();
				_recentItems.Add(filterName, items);
			}
			return items;
		}
	}
}
