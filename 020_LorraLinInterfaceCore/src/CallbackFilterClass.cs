/*
 * Provides a filter whose item list comes from a caller-supplied callback that runs again on every
 * read of Items. Its only state beyond the base filter is that callback.
 */
using System.Collections.Generic;
using LorraLin.Common;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	public class CallbackFilterClass<T> : BaseFilterClass<T>
	{
		protected RetDeleg<IEnumerable<tuple<T, string>>> _enumerateItemsCallback;

		public CallbackFilterClass(string internalName, string name, RetDeleg<IEnumerable<tuple<T,string>>> enumerateItemsCallback)
			: base(internalName, name)
		{
			_enumerateItemsCallback = enumerateItemsCallback;
		}

		/// <summary>
		/// enabledItemsChanged receives the enabled items on every change (EnabledItemsChanged).
		/// </summary>
		public CallbackFilterClass(string internalName, string name, RetDeleg<IEnumerable<tuple<T,string>>> enumerateItemsCallback, Deleg<object, IEnumerable<T>> enabledItemsChanged)
			: this(internalName, name, enumerateItemsCallback)
		{
			EnabledItemsChanged += enabledItemsChanged;
		}

		public override IEnumerable<tuple<T, string>> Items
		{
			// AddEnabledItems merges in the enabled and manually added items, so a selection stays
			// listed even when the callback stops returning it.
			get { return AddEnabledItems(_enumerateItemsCallback()); }
		}
	}
}
