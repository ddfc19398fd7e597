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
		/// The first item that is a TR and matches match (any TR when match is null), or null.
		/// </summary>
		public static TR FindFirst<TR, T>(this IEnumerable<T> items, System.Predicate<TR> match) where TR : class
		{
			foreach (T item in items)
			{
				var found = item as TR;
				if (found != null && (match == null || match(found)))
					return found;
			}
			return null;
		}

		/// <summary>
		/// Adds one to the count under key (starting from 0).
		/// </summary>
		public static void Increment<K>(this Dictionary<K, int> counts, K key)
		{
			int count;
			counts.TryGetValue(key, out count);
			counts[key] = count + 1;
		}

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
