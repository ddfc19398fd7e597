using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// BindingList that a grid can sort by clicking a column header. Rows compare by the value of
	/// the sort property (IComparable, else their text); CompareCallback may decide a pair first.
	/// LastItem (a totals row) always stays at the end. FindPosition and Compare let a data sync
	/// insert new rows where the current sort puts them.
	/// </summary>
	public class SortableBindingList<T> : BindingList<T>
	{
		/// <summary>
		/// Arguments of CompareCallback; leaving UseDefaultSorting true makes the default
		/// comparison decide the pair.
		/// </summary>
		public class CompareArgs
		{
			public T ItemA { get; set; }
			public T ItemB { get; set; }
			public PropertyDescriptor SortProperty { get; set; }
			public ListSortDirection SortDirection { get; set; }
			public bool UseDefaultSorting { get; set; }
		}

		bool _isSorted;
		PropertyDescriptor _sortProperty;
		ListSortDirection _sortDirection = ListSortDirection.Ascending;

		public SortableBindingList()
		{
		}

		/// <summary>
		/// Raised before the rows are sorted; handlers may change the property and direction.
		/// </summary>
		public event DelegRef12<object, PropertyDescriptor, ListSortDirection> BeforeItemsOrderChanged;

		public RetDeleg<int, object, CompareArgs> CompareCallback { get; set; }

		/// <summary>
		/// Row kept at the end whatever the sort (null for none).
		/// </summary>
		public T LastItem { get; set; }

		protected override bool SupportsSortingCore
		{
			get { return true; }
		}

		protected override bool IsSortedCore
		{
			get { return _isSorted; }
		}

		protected override PropertyDescriptor SortPropertyCore
		{
			get { return _sortProperty; }
		}

		protected override ListSortDirection SortDirectionCore
		{
			get { return _sortDirection; }
		}

		protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
		{
			var before = BeforeItemsOrderChanged;
			if (before != null)
				before(this, ref prop, ref direction);
			_sortProperty = prop;
			_sortDirection = direction;
			_isSorted = true;
			SortItems(Compare);
		}

		protected override void RemoveSortCore()
		{
			_isSorted = false;
			_sortProperty = null;
		}

		/// <summary>
		/// Sorts the rows once by the given comparison (LastItem still ends last).
		/// </summary>
		public void Sort(Comparison<T> comparison)
		{
			SortItems((a, b) =>
			{
				int last = CompareLastItem(a, b);
				return last != 0 ? last : comparison(a, b);
			});
		}

		/// <summary>
		/// Compares two rows as the current sort orders them; 0 when the list is not sorted.
		/// </summary>
		public int Compare(T a, T b)
		{
			int last = CompareLastItem(a, b);
			if (last != 0 || !_isSorted || _sortProperty == null)
				return last;
			int sign = _sortDirection == ListSortDirection.Ascending ? 1 : -1;
			var callback = CompareCallback;
			if (callback != null)
			{
				var args = new CompareArgs { ItemA = a, ItemB = b, SortProperty = _sortProperty, SortDirection = _sortDirection, UseDefaultSorting = true };
				int result = callback(this, args);
				if (!args.UseDefaultSorting)
					return result;
			}
			return sign * CompareValues(_sortProperty.GetValue(a), _sortProperty.GetValue(b));
		}

		/// <summary>
		/// Index where item goes under the current sort, or -1 to append it.
		/// </summary>
		public int FindPosition(object sender, IList<T> list, T item)
		{
			bool hasLast = LastItem != null && list.Count != 0 && ReferenceEquals(list[list.Count - 1], LastItem);
			if (!_isSorted || _sortProperty == null)
				return hasLast ? list.Count - 1 : -1;
			int end = hasLast ? list.Count - 1 : list.Count;
			for (int i = 0; i < end; ++i)
			{
				if (Compare(item, list[i]) < 0)
					return i;
			}
			return hasLast ? end : -1;
		}

		int CompareLastItem(T a, T b)
		{
			if (LastItem == null || ReferenceEquals(a, b))
				return 0;
			if (ReferenceEquals(a, LastItem))
				return 1;
			if (ReferenceEquals(b, LastItem))
				return -1;
			return 0;
		}

		static int CompareValues(object a, object b)
		{
			if (a == null)
				return b == null ? 0 : -1;
			if (b == null)
				return 1;
			var comparable = a as IComparable;
			if (comparable != null && a.GetType() == b.GetType())
				return comparable.CompareTo(b);
			return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
		}

		void SortItems(Comparison<T> comparison)
		{
			var items = new List<T>(Items);
			// A stable sort keeps equal rows in their current order.
			var indexed = new List<KeyValuePair<int, T>>(items.Count);
			for (int i = 0; i < items.Count; ++i)
				indexed.Add(new KeyValuePair<int, T>(i, items[i]));
			indexed.Sort((x, y) =>
			{
				int c = comparison(x.Value, y.Value);
				return c != 0 ? c : x.Key.CompareTo(y.Key);
			});
			bool raise = RaiseListChangedEvents;
			RaiseListChangedEvents = false;
			try
			{
				for (int i = 0; i < indexed.Count; ++i)
					Items[i] = indexed[i].Value;
			}
			finally
			{
				RaiseListChangedEvents = raise;
			}
			ResetBindings();
		}
	}
}
