/*
 * Reads and writes typed settings as text in an XML document. Each typed get does a locked lookup
 * of an element or attribute, then parses the text outside the lock. Each set formats its value
 * and writes it to an element, creating the element if needed. Every config over one document
 * locks on that document and shares the root config's pending-save flag, so child configs built
 * from paths act as views of one store. A list is stored as repeated child elements and replaced
 * whole on each write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using LorraLin.Common.Utils;

namespace LorraLin.Common.Config
{
	/// <summary>
	/// IConfig over an XML document. A path is a list of element names split by '/'; one that
	/// starts with '/' (e.g. "//Configuration/Orders") is taken from the document root, any other
	/// from this config's BaseNode, and a null or empty path means BaseNode itself. A value is the
	/// element's text or, when an attribute name is given, that attribute. Numbers and dates are
	/// written in the invariant culture. A read of a missing value returns the default and is
	/// logged at LogWhenNodeNotFound; a value that does not parse is logged as a warning and also
	/// gives the default. Every write sets PendingSave (on the root config) and raises
	/// ValueUpdated.
	/// </summary>
	public class XmlConfig : IConfig
	{
		private readonly XmlNode _baseNode;
		/// <summary>
		/// The config the chain of BuildConfigForKey calls started from; a root config points to
		/// itself. Only the root's _pendingSave is ever read or written.
		/// </summary>
		private readonly XmlConfig _root;
		private bool _pendingSave;

		/// <summary>
		/// Root config over a whole document (or any node of it).
		/// </summary>
		public XmlConfig(XmlNode baseNode)
			: this(baseNode, null)
		{
		}

		private XmlConfig(XmlNode baseNode, XmlConfig root)
		{
			_baseNode = baseNode;
			_root = root ?? this;
			// A child copies the root's level once, when it is built. Changing the root's level
			// later does not reach children that already exist.
			LogWhenNodeNotFound = _root == this ? LogLevel.Trace : root.LogWhenNodeNotFound;
		}

		public event Deleg<object, string, string> ValueUpdated;

		public LogLevel LogWhenNodeNotFound { get; set; }
		public IConfig ChainedConfig { get; set; }

		public XmlNode BaseNode
		{
			get { return _baseNode; }
		}

		public XmlDocument XmlDocument
		{
			// A document has no OwnerDocument, so the cast covers a config whose base node is the
			// document itself.
			get { return _baseNode as XmlDocument ?? _baseNode.OwnerDocument; }
		}

		public string KeyName
		{
			get { return _baseNode.Name; }
		}

		public string Path
		{
			get
			{
				string path = "";
				// Walks up to, but not including, the document. For an Orders element under
				// Configuration this gives "/Configuration/Orders". For the document itself it
				// gives "".
				for (XmlNode node = _baseNode; node != null && !(node is XmlDocument); node = node.ParentNode)
					path = "/" + node.Name + path;
				return path;
			}
		}

		public bool PendingSave
		{
			get { return _root._pendingSave; }
			// Delegates to the root, so a write through any child marks the whole document for
			// saving. Only the setter clears the flag.
			set { _root._pendingSave = value; }
		}

		/// <summary>
		/// The document: shared by every config over it.
		/// </summary>
		public object SyncRoot
		{
			// Locking on the document rather than on this object makes every config over the same
			// document exclude the others.
			get { return XmlDocument; }
		}

		public void NotifyValueUpdated(object sender, string path, string value)
		{
			// Raises only this config's event. A value written through a child config notifies the
			// child's subscribers, not the root's.
			ValueUpdated?.Invoke(sender, path, value);
		}

		#region Elements

		private XmlNode Find(string path)
		{
			if (string.IsNullOrEmpty(path))
				return _baseNode;
			if (path.StartsWith("/"))
				return Xml.GetElement(XmlDocument, XmlDocument, path);
			return Xml.GetElement(XmlDocument, _baseNode, path);
		}

		private XmlNode FindOrCreate(string path)
		{
			if (string.IsNullOrEmpty(path))
				return _baseNode;
			if (path.StartsWith("/"))
				return Xml.GetOrCreateElement(XmlDocument, XmlDocument, path);
			return Xml.GetOrCreateElement(XmlDocument, _baseNode, path);
		}

		public XmlElement GetXmlElement(string path, bool printContent)
		{
			lock (SyncRoot)
			{
				// Find can return a non-element, such as the document for an empty path on a root
				// config. The cast then yields null, and that case is logged as not found.
				var element = Find(path) as XmlElement;
				if (element == null)
					NodeNotFound(path, null);
				else if (printContent)
					CommonLogger.Logger.Trace("XmlConfig: {0} = {1}", path, element.OuterXml);
				return element;
			}
		}

		public XmlNode GetXmlNode(string path, bool printContent)
		{
			// Goes through the element lookup, so a non-element node is never returned.
			return GetXmlElement(path, printContent);
		}

		public XmlElement GetOrCreateXmlElement(string path)
		{
			lock (SyncRoot)
				return FindOrCreate(path) as XmlElement;
		}

		public bool ContainsKey(string path)
		{
			lock (SyncRoot)
				return Find(path) != null;
		}

		public bool RemoveFromParent()
		{
			lock (SyncRoot)
			{
				var parent = _baseNode.ParentNode;
				if (parent == null)
					return false;
				// The node is detached from the document but this config keeps referring to it.
				parent.RemoveChild(_baseNode);
				PendingSave = true;
				return true;
			}
		}

		public bool Remove(IConfig child)
		{
			var xmlChild = child as XmlConfig;
			lock (SyncRoot)
			{
				// Only direct children built as XmlConfig qualify; deeper descendants or other
				// IConfig types give false.
				if (xmlChild == null || xmlChild._baseNode.ParentNode != _baseNode)
					return false;
				_baseNode.RemoveChild(xmlChild._baseNode);
				PendingSave = true;
				return true;
			}
		}

		public bool RemoveKey(string path)
		{
			lock (SyncRoot)
			{
				var node = Find(path);
				// A node with no parent, such as the document itself, cannot be removed.
				if (node == null || node.ParentNode == null)
					return false;
				node.ParentNode.RemoveChild(node);
				PendingSave = true;
				return true;
			}
		}

		/// <summary>
		/// Empties the element at path (children and text), keeping the element.
		/// </summary>
		public void ClearKey(string path)
		{
			lock (SyncRoot)
			{
				var node = Find(path);
				if (node == null)
					return;
				while (node.HasChildNodes)
					node.RemoveChild(node.FirstChild);
				// Set even when the element was already empty. ClearChildren() below instead
				// returns false and leaves the flag alone in that case.
				PendingSave = true;
			}
		}

		/// <summary>
		/// Removes node's children.
		/// </summary>
		public void ClearChildren(XmlNode node)
		{
			lock (SyncRoot)
			{
				// The node need not belong to this config, and PendingSave is set even when
				// nothing was removed.
				while (node.HasChildNodes)
					node.RemoveChild(node.FirstChild);
				PendingSave = true;
			}
		}

		public bool ClearChildren()
		{
			lock (SyncRoot)
			{
				if (!_baseNode.HasChildNodes)
					return false;
				while (_baseNode.HasChildNodes)
					_baseNode.RemoveChild(_baseNode.FirstChild);
				PendingSave = true;
				return true;
			}
		}

		public IConfig BuildConfigForKey(string path, bool printContent)
		{
			return BuildConfigForKey(path, false, false, printContent);
		}

		public IConfig BuildConfigForKey(string path, bool createNodeIfNotExists, bool printContent)
		{
			return BuildConfigForKey(path, createNodeIfNotExists, false, printContent);
		}

		public IConfig BuildConfigForKey(string path, bool createNodeIfNotExists, bool alwaysCreateNode, bool printContent)
		{
			lock (SyncRoot)
			{
				XmlNode node;
				if (alwaysCreateNode)
				{
					// A new element for the last name, even when one exists; the ones before it are
					// reused or created.
					string trimmed = path.TrimEnd('/', '\\');
					// Either slash separates names. For "Orders/Order/" the trimmed path is
					// "Orders/Order" and split is 6. The parent "Orders/" is found or created, and
					// a new "Order" is appended after any existing ones. A path with no separator
					// adds directly under BaseNode, and path must not be null here.
					int split = Math.Max(trimmed.LastIndexOf('/'), trimmed.LastIndexOf('\\'));
					var parent = split < 0 ? _baseNode : FindOrCreate(trimmed.Substring(0, split + 1));
					node = Xml.CreateNewElement(XmlDocument, parent, trimmed.Substring(split + 1));
					PendingSave = true;
				}
				else if (createNodeIfNotExists)
				{
					// Missing elements along the path are created, so this branch never logs not
					// found.
					node = FindOrCreate(path);
				}
				else
				{
					node = Find(path);
					if (node == null)
					{
						NodeNotFound(path, null);
						return null;
					}
				}
				if (printContent)
					CommonLogger.Logger.Trace("XmlConfig: {0} = {1}", path, node.OuterXml);
				// Sharing _root keeps the pending-save flag and locking common to the new view and
				// this one.
				return new XmlConfig(node, _root);
			}
		}

		/// <summary>
		/// A config for each child element of the element at path (none when it is missing).
		/// </summary>
		public IEnumerable<IConfig> BuildConfigsForKeysIn(string path, bool printContent)
		{
			var result = new List<IConfig>();
			lock (SyncRoot)
			{
				var node = Find(path);
				if (node == null)
				{
					NodeNotFound(path, null);
					return result;
				}
				if (printContent)
					CommonLogger.Logger.Trace("XmlConfig: {0} = {1}", path, node.OuterXml);
				// Only element children count, so text and comments are skipped. Same-named
				// siblings each get their own config, in document order.
				foreach (XmlNode child in node.ChildNodes)
					if (child is XmlElement)
						result.Add(new XmlConfig(child, _root));
			}
			return result;
		}

		#endregion

		#region Reading and writing text

		private void NodeNotFound(string path, string attributeName)
		{
			var logger = CommonLogger.Logger;
			// Checked first so the message is not formatted when the level is off. For path
			// "Orders/Max" and attribute "limit" it reads "'Orders/Max@limit' not found under
			// '/Configuration'".
			if (logger.HasLevel(LogWhenNodeNotFound))
				logger.Log(LogWhenNodeNotFound, "XmlConfig: '{0}{1}' not found under '{2}'", path, attributeName == null ? "" : "@" + attributeName, Path);
		}

		private string GetText(string path, string attributeName)
		{
			var node = Find(path);
			if (node == null)
				return null;
			if (attributeName == null)
				return node.InnerText;
			// Non-elements have no attribute collection, and a missing attribute is reported as
			// missing like a missing element.
			return node.Attributes?[attributeName]?.Value;
		}

		private T Read<T>(string path, string attributeName, T defaultVal, Func<string, T> parse)
		{
			string text;
			lock (SyncRoot)
				text = GetText(path, attributeName);
			// Only a missing node or attribute takes this branch. Empty text reaches the parser:
			// GetInt on "<Max/>" fails in int.Parse and returns the default with a warning, while
			// the nullable getters map "" to null.
			if (text == null)
			{
				NodeNotFound(path, attributeName);
				return defaultVal;
			}
			try
			{
				return parse(text);
			}
			catch (Exception ex)
			{
				CommonLogger.Logger.Warning("XmlConfig: invalid value '{0}' at '{1}{2}': {3}", text, path, attributeName == null ? "" : "@" + attributeName, ex.Message);
				return defaultVal;
			}
		}

		private void Write(string path, string attributeName, string text)
		{
			lock (SyncRoot)
			{
				var node = FindOrCreate(path);
				if (attributeName == null)
					node.InnerText = text ?? "";
				else
					Xml.SetAttributeText(node, attributeName, text);
				PendingSave = true;
			}
			// Raised after the lock is released, so subscribers run without holding the document
			// lock. They receive the text as passed, null included.
			NotifyValueUpdated(this, path, text);
		}

		private static string Format(IFormattable value, string format = null)
		{
			// Invariant culture keeps stored numbers independent of the machine's locale, e.g. 1.5
			// is always written "1.5", never "1,5".
			return value.ToString(format, CultureInfo.InvariantCulture);
		}

		#endregion

		#region Typed values

		public bool GetBool(string path)
		{
			return GetBool(path, false);
		}

		public bool GetBool(string path, bool defaultVal)
		{
			return GetBool(path, null, defaultVal);
		}

		public bool GetBool(string path, string propertyName, bool defaultVal)
		{
			// bool.Parse ignores case, so "True" and "true" both read as true.
			return Read(path, propertyName, defaultVal, bool.Parse);
		}

		public bool? GetNullableBool(string path)
		{
			return Read<bool?>(path, null, null, text => text.Length == 0 ? (bool?)null : bool.Parse(text));
		}

		public void SetBool(string path, bool defaultVal)
		{
			SetBool(path, null, defaultVal);
		}

		public void SetBool(string path, string propertyName, bool defaultVal)
		{
			// defaultVal is the value written, always in lower case.
			Write(path, propertyName, defaultVal ? "true" : "false");
		}

		public T GetEnum<T>(string path, T defaultVal)
		{
			return GetEnum(path, null, defaultVal);
		}

		public T GetEnum<T>(string path, string propertyName, T defaultVal)
		{
			// Enum.Parse ignores case here, so "red" matches Red. It also accepts numeric text and
			// comma-joined flag names.
			return Read(path, propertyName, defaultVal, text => (T)Enum.Parse(typeof(T), text, true));
		}

		public T? GetEnumOrNull<T>(string path) where T : struct
		{
			return Read<T?>(path, null, null, text => text.Length == 0 ? (T?)null : (T)Enum.Parse(typeof(T), text, true));
		}

		public IList<T> GetEnumList<T>(string path, string fieldName)
		{
			var result = new List<T>();
			// A missing element gives an empty list rather than null. An item that is not a member
			// name throws here instead of falling back to a default.
			var texts = GetStringList(path, fieldName);
			if (texts != null)
				foreach (var text in texts)
					result.Add((T)Enum.Parse(typeof(T), text, true));
			return result;
		}

		public void SetEnumList<T>(string path, string fieldName, ICollection<T> values)
		{
			var texts = new List<string>();
			foreach (var value in values)
				texts.Add(value.ToString());
			SetStringList(path, fieldName, texts);
		}

		public void SetEnum<T>(string path, T value)
		{
			SetEnum(path, null, value);
		}

		public void SetEnum<T>(string path, string propertyName, T value)
		{
			// Writes the member name, which GetEnum reads back; a value with no named member is
			// written as its number.
			Write(path, propertyName, value.ToString());
		}

		/// <summary>
		/// Colours are written as "#RRGGBB" (or "A,R,G,B" when not opaque); names are read too.
		/// </summary>
		public Color GetColor(string path, Color defaultVal)
		{
			return Read(path, null, defaultVal, ParseColor);
		}

		public void SetColor(string path, Color value)
		{
			Write(path, null, FormatColor(value));
		}

		private static Color ParseColor(string text)
		{
			if (text.IndexOf(',') >= 0)
			{
				var parts = text.Split(',');
				// Four parts are A,R,G,B and three are R,G,B. "128,255,0,0" gives half-transparent
				// red, and "255,0,0" gives opaque red.
				var n = Array.ConvertAll(parts, p => int.Parse(p.Trim(), CultureInfo.InvariantCulture));
				return n.Length == 4 ? Color.FromArgb(n[0], n[1], n[2], n[3]) : Color.FromArgb(n[0], n[1], n[2]);
			}
			// Handles "#RRGGBB" and colour names such as "Red".
			return ColorTranslator.FromHtml(text);
		}

		private static string FormatColor(Color value)
		{
			// Only non-opaque colours use the comma form, e.g. alpha 128 red becomes
			// "128,255,0,0", which ParseColor reads back as four parts.
			if (value.A != 255)
				return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", value.A, value.R, value.G, value.B);
			return ColorUtils.ToRgbHex(value);
		}

		public IList<Color> GetColorList(string path, string fieldName, bool printContent)
		{
			// Null when the element is missing. Unlike the single-value getters, a bad entry
			// throws instead of giving a default.
			var texts = GetStringList(path, fieldName);
			if (texts == null)
				return null;
			var result = new List<Color>();
			foreach (var text in texts)
				result.Add(ParseColor(text));
			if (printContent)
				CommonLogger.Logger.Trace("XmlConfig: {0} = {1}", path, string.Join("; ", texts));
			return result;
		}

		public void SetColorList(string path, string fieldName, IList<Color> values)
		{
			var texts = new List<string>();
			foreach (var value in values)
				texts.Add(FormatColor(value));
			SetStringList(path, fieldName, texts);
		}

		public int GetInt(string path, int defaultVal)
		{
			return GetInt(path, null, defaultVal);
		}

		public int GetInt(string path, string attributedName, int defaultVal)
		{
			return Read(path, attributedName, defaultVal, text => int.Parse(text, CultureInfo.InvariantCulture));
		}

		public void SetInt(string path, int value)
		{
			SetInt(path, null, value);
		}

		public void SetInt(string path, string fieldName, int value)
		{
			Write(path, fieldName, Format(value));
		}

		public int? GetNullableInt(string path, int? defaultVal)
		{
			// A missing node returns defaultVal, while an empty element returns null, so the two
			// cases stay distinct.
			return Read(path, null, defaultVal, text => text.Length == 0 ? (int?)null : int.Parse(text, CultureInfo.InvariantCulture));
		}

		public void SetNullableInt(string path, int? value)
		{
			// Null is stored as an empty element, which GetNullableInt reads back as null.
			Write(path, null, value.HasValue ? Format(value.Value) : "");
		}

		public uint GetUInt(string path, uint defaultVal)
		{
			return Read(path, null, defaultVal, text => uint.Parse(text, CultureInfo.InvariantCulture));
		}

		public void SetUInt(string path, uint value)
		{
			Write(path, null, Format(value));
		}

		public IList<int> GetIntList(string path, string fieldName, IList<int> defaultVal)
		{
			// defaultVal is used only when the element is missing; a present element with a bad
			// item throws.
			var texts = GetStringList(path, fieldName);
			if (texts == null)
				return defaultVal;
			var result = new List<int>();
			foreach (var text in texts)
				result.Add(int.Parse(text, CultureInfo.InvariantCulture));
			return result;
		}

		public void SetIntList(string path, string fieldName, IEnumerable<int> value)
		{
			var texts = new List<string>();
			foreach (var v in value)
				texts.Add(Format(v));
			SetStringList(path, fieldName, texts);
		}

		public double GetDouble(string path, double defaultVal)
		{
			return GetDouble(path, null, defaultVal);
		}

		public double? GetDouble(string path, double? defaultVal)
		{
			// Passing null or a double? chooses this overload; a plain double literal chooses the
			// non-nullable one.
			return Read(path, null, defaultVal, text => text.Length == 0 ? (double?)null : double.Parse(text, CultureInfo.InvariantCulture));
		}

		public double GetDouble(string path, string fieldName, double defaultVal)
		{
			return Read(path, fieldName, defaultVal, text => double.Parse(text, CultureInfo.InvariantCulture));
		}

		public void SetDouble(string path, double value)
		{
			SetDouble(path, null, value);
		}

		public void SetDouble(string path, double? value)
		{
			// The "R" format round-trips, so the value read back equals the one written.
			Write(path, null, value.HasValue ? Format(value.Value, "R") : "");
		}

		public void SetDouble(string path, string fieldName, double value)
		{
			Write(path, fieldName, Format(value, "R"));
		}

		/// <summary>
		/// The stored time, as local time.
		/// </summary>
		public DateTime GetLocalTime(string path, DateTime defaultVal)
		{
			return Read(path, null, defaultVal, text =>
			{
				// RoundtripKind keeps the kind the text carries. A trailing "Z" yields Utc, which
				// is converted, and an offset yields Local. Text with no suffix is Unspecified and
				// is returned as stored.
				var value = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				return value.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value;
			});
		}

		public DateTime GetDateTime(string path, DateTime defaultVal)
		{
			return Read(path, null, defaultVal, text => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
		}

		public void SetDateTime(string path, DateTime value)
		{
			// The "o" format keeps the kind: a Utc value ends in "Z" and an Unspecified one has no
			// suffix.
			Write(path, null, Format(value, "o"));
		}

		public void SetLocalTime(string path, DateTime value)
		{
			// Utc values are stored as local time with their offset, so GetLocalTime reads them
			// back unchanged.
			Write(path, null, Format(value.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value, "o"));
		}

		public TimeSpan? GetNullableTime(string path, TimeSpan? defaultVal)
		{
			return Read(path, null, defaultVal, text => text.Length == 0 ? (TimeSpan?)null : TimeSpan.Parse(text, CultureInfo.InvariantCulture));
		}

		public void SetNullableTime(string path, TimeSpan? defaultVal)
		{
			// "c" is the invariant TimeSpan form, e.g. 90 minutes is "01:30:00". Null is stored as
			// empty text.
			Write(path, null, defaultVal.HasValue ? Format(defaultVal.Value, "c") : "");
		}

		public TimeSpan GetTime(string path, TimeSpan defaultVal)
		{
			return GetTime(path, null, defaultVal);
		}

		public TimeSpan GetTime(string path, string attributedName, TimeSpan defaultVal)
		{
			return Read(path, attributedName, defaultVal, text => TimeSpan.Parse(text, CultureInfo.InvariantCulture));
		}

		public void SetTime(string path, TimeSpan value)
		{
			SetTime(path, null, value);
		}

		public void SetTime(string path, string attributedName, TimeSpan value)
		{
			Write(path, attributedName, Format(value, "c"));
		}

		public string GetString(string path, string defaultVal)
		{
			return GetString(path, null, defaultVal);
		}

		public string GetString(string path, string attributedName, string defaultVal)
		{
			return Read(path, attributedName, defaultVal, text => text);
		}

		public void SetString(string path, string value)
		{
			SetString(path, null, value);
		}

		public void SetString(string path, string attributedName, string value)
		{
			Write(path, attributedName, value);
		}

		public void SetStrings(string path, string name, string value, params string[] additionalNamesAndValues)
		{
			SetString(path, name, value);
			// Names and values alternate, and a trailing name with no value is ignored. Each pair
			// is a separate Write, so ValueUpdated fires once per pair.
			for (int i = 0; i + 1 < additionalNamesAndValues.Length; i += 2)
				SetString(path, additionalNamesAndValues[i], additionalNamesAndValues[i + 1]);
		}

		public decimal GetDecimal(string path, decimal defaultVal)
		{
			return GetDecimal(path, null, defaultVal);
		}

		public decimal GetDecimal(string path, string attributedName, decimal defaultVal)
		{
			return Read(path, attributedName, defaultVal, text => decimal.Parse(text, CultureInfo.InvariantCulture));
		}

		public void SetDecimal(string path, decimal value)
		{
			SetDecimal(path, null, value);
		}

		public void SetDecimal(string path, string attributedName, decimal value)
		{
			Write(path, attributedName, Format(value));
		}

		public long GetLong(string path, long defaultVal)
		{
			return Read(path, null, defaultVal, text => long.Parse(text, CultureInfo.InvariantCulture));
		}

		public void SetLong(string path, long value)
		{
			Write(path, null, Format(value));
		}

		#endregion

		#region Lists

		/// <summary>
		/// The texts of the fieldName children of the element at path; null when it is missing.
		/// </summary>
		public IList<string> GetStringList(string path, string fieldName)
		{
			lock (SyncRoot)
			{
				var node = Find(path);
				if (node == null)
				{
					NodeNotFound(path, null);
					return null;
				}
				var result = new List<string>();
				// Only direct children named fieldName count. An element that exists but has none
				// gives an empty list, not null.
				foreach (XmlNode child in node.ChildNodes)
					if (child is XmlElement && child.Name == fieldName)
						result.Add(child.InnerText);
				return result;
			}
		}

		/// <summary>
		/// Replaces the fieldName children of the element at path with one per value.
		/// </summary>
		public void SetStringList(string path, string fieldName, IEnumerable<string> value)
		{
			lock (SyncRoot)
			{
				var node = FindOrCreate(path);
				// Same-named children are removed first, so a write replaces the list rather than
				// appending to it; other children are kept.
				RemoveChildren(node, fieldName);
				foreach (var text in value)
					Xml.CreateNewElement(XmlDocument, node, fieldName, text);
				PendingSave = true;
			}
			// Notified with a null value because a list has no single text.
			NotifyValueUpdated(this, path, null);
		}

		/// <summary>
		/// One pair per child element of the element at path: the texts of its field1Name and
		/// field2Name children. An empty list when the element is missing.
		/// </summary>
		public List<tuple<string, string>> GetStringStringPairList(string path, string field1Name, string field2Name)
		{
			var result = new List<tuple<string, string>>();
			lock (SyncRoot)
			{
				var node = Find(path);
				if (node == null)
				{
					NodeNotFound(path, null);
					return result;
				}
				foreach (XmlNode item in node.ChildNodes)
					if (item is XmlElement)
						result.Add(tuple.Make(item[field1Name]?.InnerText, item[field2Name]?.InnerText));
			}
			return result;
		}

		public void SetStringStringPairList(string path, string itemName, string field1Name, string field2Name, IEnumerable<tuple<string, string>> list)
		{
			lock (SyncRoot)
			{
				var node = FindOrCreate(path);
				// Only children named itemName are replaced; the pairs are read back from every
				// element child.
				RemoveChildren(node, itemName);
				foreach (var pair in list)
				{
					var item = Xml.CreateNewElement(XmlDocument, node, itemName);
					Xml.CreateNewElement(XmlDocument, item, field1Name, pair.First);
					Xml.CreateNewElement(XmlDocument, item, field2Name, pair.Second);
				}
				PendingSave = true;
			}
			NotifyValueUpdated(this, path, null);
		}

		private static void RemoveChildren(XmlNode node, string name)
		{
			// Nodes are gathered first because removing while enumerating ChildNodes would change
			// the live list mid-loop.
			var toRemove = new List<XmlNode>();
			foreach (XmlNode child in node.ChildNodes)
				if (child.Name == name)
					toRemove.Add(child);
			foreach (var child in toRemove)
				node.RemoveChild(child);
		}

		#endregion
	}
}
