/*
 * A filter whose item list is fetched from a callback, with manually added items merged in. The
 * second constructor also subscribes a handler to EnabledItemsChanged.
 */
using System.Collections.Generic;
using LorraLin.Common.Utils;

namespace LorraLin.App.Fix.UI
{
	public class CallbackFilterClass<T> : BaseFilterClass<T>
	{
		private RetDeleg<IEnumerable<tuple<T, string>>> _enumerateItemsCallback;

		/// <summary>
		/// The callback runs on every read, so each enumeration of Items can see a different list.
		/// </summary>
		public override IEnumerable<tuple<T, string>> Items => AddEnabledItems(_enumerateItemsCallback());

		public CallbackFilterClass(string internalName, string name, RetDeleg<IEnumerable<tuple<T, string>>> enumerateItemsCallback)
			: base(internalName, name)
		{
			_enumerateItemsCallback = enumerateItemsCallback;
		}

		public CallbackFilterClass(string internalName, string name, RetDeleg<IEnumerable<tuple<T, string>>> enumerateItemsCallback, Deleg<object, IEnumerable<T>> enabledItemsChangedCallback)
			: this(internalName, name, enumerateItemsCallback)
		{
			base.EnabledItemsChanged += enabledItemsChangedCallback;
		}
	}
}
