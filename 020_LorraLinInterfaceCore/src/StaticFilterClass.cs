using System.Collections.Generic;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Filter class over a fixed list of items, given at construction or added with AddItem.
	/// </summary>
	public class StaticFilterClass<T> : BaseFilterClass<T>
	{
		private List<tuple<T, string>> _items = new List<tuple<T, string>>();

		public StaticFilterClass(string internalName, string name)
			: base(internalName, name)
		{
		}

		/// <summary>
		/// enabledItemsChanged receives the enabled items on every change (EnabledItemsChanged).
		/// </summary>
		public StaticFilterClass(string internalName, string name, Deleg<object, IEnumerable<T>> enabledItemsChanged, IEnumerable<tuple<T, string>> items)
			: base(internalName, name)
		{
			_items.AddRange(items);
			EnabledItemsChanged += enabledItemsChanged;
		}

		public override IEnumerable<tuple<T, string>> Items
		{
			get { return AddEnabledItems(_items); }
		}

		public void AddItem(T value, string representation)
		{
			_items.Add(tuple.Make(value, representation));
		}

		public void EraseAllItems()
		{
			_items.Clear();
		}
	}
}
