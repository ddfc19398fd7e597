using System;
using System.Collections.Generic;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Callback filter class of strings that can also take typed text (AllowTyping), split into
	/// several items at MultipleItemSeparators and, with ValidateTypedValue, kept only if listed.
	/// </summary>
	public class StringCallbackFilterClass : CallbackFilterClass<string>
	{
		private bool _validateTypedValue;
		private char[] _multipleItemSeparators;

		public StringCallbackFilterClass(string internalName, string name, RetDeleg<IEnumerable<tuple<string, string>>> enumerateItemsCallback)
			: base(internalName, name, enumerateItemsCallback)
		{
		}

		public StringCallbackFilterClass(string internalName, string name, RetDeleg<IEnumerable<tuple<string, string>>> enumerateItemsCallback, Deleg<object, IEnumerable<string>> enabledItemsChanged)
			: base(internalName, name, enumerateItemsCallback, enabledItemsChanged)
		{
		}

		public bool AllowTyping
		{
			get { return StringParseCallback != null; }
			set { StringParseCallback = value ? new StringParseCallbackDeleg(ParseTyped) : null; }
		}

		public bool ValidateTypedValue
		{
			get { return _validateTypedValue; }
			set { _validateTypedValue = value; }
		}

		public char[] MultipleItemSeparators
		{
			get { return _multipleItemSeparators; }
			set { _multipleItemSeparators = value; }
		}

		/// <summary>
		/// Fails when no typed item is left, e.g. every item was unknown under ValidateTypedValue.
		/// </summary>
		private bool ParseTyped(ref string str, out IEnumerable<string> value)
		{
			string[] parts = _multipleItemSeparators != null
				? str.Split(_multipleItemSeparators, StringSplitOptions.RemoveEmptyEntries)
				: new string[] { str };

			// Typed text is matched without case and replaced by the listed item.
			Dictionary<string, string> known = null;
			if (_validateTypedValue)
			{
				known = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (tuple<string, string> item in _enumerateItemsCallback())
					known[item.First] = item.First;
			}

			List<string> items = new List<string>();
			foreach (string part in parts)
			{
				string item = part.Trim();
				if (item.Length == 0)
					continue;
				if (known == null)
					items.Add(item);
				else if (known.TryGetValue(item, out item))
					items.Add(item);
			}
			value = items;
			return items.Count != 0;
		}

		/// <summary>
		/// True when val or any of its prefixes is enabled: "ABC" matches an enabled "AB" or "A".
		/// An empty val gives false, or true under inversion; no filter accepts all.
		/// </summary>
		public bool IsItemEnabledOrContained(string val)
		{
			if (_enabledItems == null)
				return !InvertBehaviour;
			bool found = false;
			for (string key = val; key.Length != 0 && !found; key = key.Substring(0, key.Length - 1))
				found = _enabledItems.Contains(key);
			return found != InvertBehaviour;
		}
	}
}
