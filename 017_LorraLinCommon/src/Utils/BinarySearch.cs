using System;
using System.Collections.Generic;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Binary searches over lists sorted by a key taken from each item.
	/// </summary>
	public static class BinarySearch
	{
		/// <summary>
		/// Index of the first item whose key equals key, or -1.
		/// </summary>
		public static int FindFirstEqual<T, K>(IList<T> list, K key, Func<T, K> keyOf) where K : IComparable<K>
		{
			return FindFirstEqual(list, key, 0, list.Count, keyOf);
		}

		/// <summary>
		/// Index of the first of count items from start whose key equals key, or -1.
		/// </summary>
		public static int FindFirstEqual<T, K>(IList<T> list, K key, int start, int count, Func<T, K> keyOf) where K : IComparable<K>
		{
			int low = start, high = start + count;
			while (low < high)
			{
				int mid = low + (high - low) / 2;
				if (keyOf(list[mid]).CompareTo(key) < 0) low = mid + 1;
				else high = mid;
			}
			return low < start + count && keyOf(list[low]).CompareTo(key) == 0 ? low : -1;
		}

		/// <summary>
		/// Index of the first item whose key is greater than key, or -1.
		/// </summary>
		public static int FindFirstGreater<T, K>(IList<T> list, K key, Func<T, K> keyOf) where K : IComparable<K>
		{
			return FindFirstGreater(list, key, 0, list.Count, keyOf);
		}

		/// <summary>
		/// Index of the first of count items from start whose key is greater than key, or -1.
		/// </summary>
		public static int FindFirstGreater<T, K>(IList<T> list, K key, int start, int count, Func<T, K> keyOf) where K : IComparable<K>
		{
			return Bound(list, key, start, count, keyOf, true);
		}

		/// <summary>
		/// Index of the first item whose key is equal to or greater than key, or -1.
		/// </summary>
		public static int FindFirstEqualOrGreater<T, K>(IList<T> list, K key, Func<T, K> keyOf) where K : IComparable<K>
		{
			return Bound(list, key, 0, list.Count, keyOf, false);
		}

		/// <summary>
		/// Index of the last item whose key is less than or equal to key, or -1.
		/// </summary>
		public static int FindLastEqualOrSmaller<T, K>(this IList<T> list, K key, Func<T, K> keyOf) where K : IComparable<K>
		{
			int firstGreater = Bound(list, key, 0, list.Count, keyOf, true);
			return (firstGreater < 0 ? list.Count : firstGreater) - 1;
		}

		private static int Bound<T, K>(IList<T> list, K key, int start, int count, Func<T, K> keyOf, bool greater) where K : IComparable<K>
		{
			int low = start, high = start + count;
			while (low < high)
			{
				int mid = low + (high - low) / 2;
				int cmp = keyOf(list[mid]).CompareTo(key);
				if (cmp < 0 || (greater && cmp == 0)) low = mid + 1;
				else high = mid;
			}
			return low < start + count ? low : -1;
		}
	}
}
