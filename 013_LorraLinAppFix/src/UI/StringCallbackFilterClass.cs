/*
 * A string filter with a prefix test: a value passes if it, or any leading part of it, is a
 * selected key. For example, with "AB" selected, "ABC" passes. Inverted mode negates the result.
 */
using System.Collections.Generic;
using LorraLin.Common.Utils;

namespace LorraLin.App.Fix.UI
{
	public class StringCallbackFilterClass : CallbackFilterClass<string>
	{
		public StringCallbackFilterClass(string internalName, string name, RetDeleg<IEnumerable<tuple<string, string>>> enumerateItemsCallback)
			: base(internalName, name, enumerateItemsCallback)
		{
		}

		public bool IsItemEnabledOrContained(string val)
		{
			if (_enabledItems == null)
			{
				if (!InvertBehaviour)
				{
					return true;
				}
				return false;
			}
			string key = val;
			bool enabled = false;
			// An empty value tests no prefix, so it is not enabled in normal mode.
			while (key.Length != 0)
			{
				enabled = _enabledItems.ContainsKey(key);
				if (enabled)
				{
					break;
				}
				key = key.Substring(0, key.Length - 1);
			}
			if (InvertBehaviour)
			{
				enabled = !enabled;
			}
			return enabled;
		}
	}
}
