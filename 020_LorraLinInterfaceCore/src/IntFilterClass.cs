using System.Collections.Generic;
using System.Globalization;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Filter class of whole numbers the user types; its items are the numbers entered.
	/// </summary>
	public class IntFilterClass : BaseFilterClass<int>
	{
		public IntFilterClass(string internalName, string name)
			: base(internalName, name)
		{
			CustomToolstripItemType = CustomToolstripItemTypes.TextBox;
			StringParseCallback = IntParse;
		}

		public override IEnumerable<tuple<int, string>> Items
		{
			get { return AddEnabledItems(new tuple<int, string>[0]); }
		}

		private static bool IntParse(ref string str, out IEnumerable<int> value)
		{
			int i;
			if (int.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out i))
			{
				value = new SingleEnumerable<int>(i);
				return true;
			}
			value = null;
			return false;
		}
	}
}
