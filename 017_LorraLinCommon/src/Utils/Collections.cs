using System.Collections;
using System.Collections.Generic;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Small helpers over dictionaries, sets and sequences.
	/// </summary>
	public static class Collections
	{
		/// <summary>
		/// The value under key; a new V is added under key first when there is none.
		/// </summary>
		public static V GetOrCreate<K, V>(this IDictionary<K, V> dictionary, K key) where V : new()
		{
			V value;
			if (!dictionary.TryGetValue(key, out value))
			{
				value = new V();
				dictionary.Add(key, value);
			}
			return value;
		}

		public static V Get<K, V>(this IDictionary<K, V> dictionary, K key)
		{
			return Get(dictionary, key, default(V));
		}

		public static V Get<K, V>(this IDictionary<K, V> dictionary, K key, V defaultValue)
		{
			V value;
			return dictionary.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// The first element of items, or defaultValue when there is none.
		/// </summary>
		public static T First<T>(this IEnumerable<T> items, T defaultValue)
		{
			foreach (T item in items)
				return item;
			return defaultValue;
		}

		public static bool IsEmpty(IEnumerable items)
		{
			var enumerator = items.GetEnumerator();
			return !enumerator.MoveNext();
		}

		/// <summary>
		/// True, with the element in single, when items holds exactly one element.
		/// </summary>
		public static bool TryGetSingle<T>(IEnumerable<T> items, out T single)
		{
			single = default(T);
			using (var enumerator = items.GetEnumerator())
			{
				if (!enumerator.MoveNext())
					return false;
				single = enumerator.Current;
				return !enumerator.MoveNext();
			}
		}

		public static HashSet<T> BuildHashSet<T>(int capacity)
		{
			return new HashSet<T>(capacity);
		}

		public static void AddChars(ISet<char> set, string chars)
		{
			foreach (char c in chars)
				set.Add(c);
		}
	}
}
