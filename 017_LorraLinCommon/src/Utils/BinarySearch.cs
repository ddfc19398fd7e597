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
	}
}
