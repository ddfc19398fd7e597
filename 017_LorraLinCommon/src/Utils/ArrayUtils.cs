namespace LorraLin.Common.Utils;

using System;
using System.Collections;
using System.Collections.Generic;

public static class ArrayUtils {
	public static void Copy(this byte[] src, int srcStart, int srcLength, byte[] dst, int dstStart) {
		Buffer.BlockCopy(src, srcStart, dst, dstStart, srcLength);
	}

	public static void Copy<T>(this ICollection<T> src, int srcLength, T[] dst) {
		// Elements are written to dst in the collection's enumeration order, starting at index 0.
		var enumerator = src.GetEnumerator();
		for (var i = 0; i < srcLength; i++) {
			enumerator.MoveNext();
			dst[i] = enumerator.Current;
		}
	}

	/// <summary>
	///   Construct a list with a single element.
	/// </summary>
	///
	public static List<T?> ToList<T>(T? a) => new(1) { a };

	public static List<T> ToList<T>(this ICollection<T>? a) {
		if (a == null)
			return null!;
		var l = new List<T>(a.Count);
		l.AddRange(a);
		return l;
	}

	public static List<T> CastOrCovnertToList<T>(this ICollection<T>? a) {
		if (a == null)
			return null!;
		// An existing List is returned as is, not copied, so changes to the result also change the
		// input.
		return a is List<T> l ? l : a.ToList();
	}

	public static List<T> ToListNullReturnsEmpty<T>(this ICollection<T>? a) {
		if (a != null)
			return a.ToList();
		// A null input gives a new empty list; the other null-returning overloads return null.
		return [];
	}

	public static int IndexOf(byte[] array, byte[] value, int start, int count) {
		var vlen = value.Length;
		// end is the last start index at which value still fits inside the count bytes. For
		// example, with start 0, count 10 and a value of 3 bytes, end is 7.
		var end = start + count - vlen;

		for (var i = start; i <= end; i++) {
			if (array[i] != value[0])
				continue;
			var match = false;
			for (var j = 1; j < vlen; j++) {
				if (array[i + j] != value[j]) {
					match = true;
					break;
				}
			}

			if (!match)
				return i;
		}

		return -1;
	}

	/// <summary>
	///   Search array for the first one of 'values'
	/// </summary>
	///
	public static int IndexOfAny(byte[] array, int start, int count, params byte[] values) {
		// count gives the number of bytes searched from start, so end is one past the last index
		// checked.
		var end = start + count;
		var nvalues = values.Length;
		for (var i = start; i < end; i++) {
			var b = array[i];
			for (var v = 0; v < nvalues; v++) {
				if (b == values[v])
					return i;
			}
		}

		return -1;
	}

	/// <summary>
	///   Extract range from src
	/// </summary>
	///
	public static byte[] Extract(this byte[] src, int srcStart, int srcLength) {
		var dest = new byte[srcLength];
		Buffer.BlockCopy(src, srcStart, dest, 0, srcLength);
		return dest;
	}

	/// <summary>
	///   Extract range from src
	/// </summary>
	///
	public static T[] Extract<T>(this IList<T> src, int srcStart, int srcLength) {
		var dest = new T[srcLength];
		for (var i = 0; i < srcLength; i++)
			dest[i] = src[i + srcStart];
		return dest;
	}

	/// <summary>
	///   Extract range from src
	/// </summary>
	///
	public static T[] Extract<T>(this IEnumerable<T> src, int srcStart, int srcLength) {
		// The first srcStart elements are skipped. An ArgumentException is thrown if the sequence
		// ends before the requested range is complete.
		var e = src.GetEnumerator();

		for (var i = 0; i < srcStart; i++) {
			if (!e.MoveNext())
				throw new ArgumentException($"ArrayUtils.Extract() - IEnumerable src has less than srcStart={srcStart} (srcLength={srcLength}) elements");
		}

		var dest = new T[srcLength];

		for (var i = 0; i < srcLength; i++) {
			if (!e.MoveNext())
				throw new ArgumentException($"ArrayUtils.Extract() - IEnumerable src has less than srcLength={srcLength} elements");
			dest[i] = e.Current;
		}

		return dest;
	}

	/// <summary>
	///   Extract a List from a IEnumerable.
	/// </summary>
	///
	public static List<T> ExtractList<T>(this IEnumerable<T> src, int len) {
		var e = src.GetEnumerator();
		var l = new List<T>(len);

		// len counts down to zero; len must be zero or more for the loop to end.
		while (len-- != 0) {
			e.MoveNext();
			l.Add(e.Current);
		}

		return l;
	}

	/// <summary>
	///   Extract a List from a IEnumerable.
	/// </summary>
	///
	public static List<T> ExtractList<T>(this ICollection<T> src) {
		var l = new List<T>(src.Count);
		l.AddRange(src);
		return l;
	}

	/// <summary>
	///   Extract range from src
	/// </summary>
	///
	public static object[] ExtractObjectArray<T>(this IEnumerable<T> src, int srcStart, int srcLength) {
		var e = src.GetEnumerator();

		for (var i = 0; i < srcStart; i++) {
			if (!e.MoveNext())
				throw new ArgumentException($"ArrayUtils.Extract() - IEnumerable src has less than srcStart={srcStart} (srcLength={srcLength}) elements");
		}

		var dest = new object[srcLength];

		for (var i = 0; i < srcLength; i++) {
			if (!e.MoveNext())
				throw new ArgumentException($"ArrayUtils.Extract() - IEnumerable src has less than srcLength={srcLength} elements");
			dest[i] = e.Current;
		}

		return dest;
	}

	public static int Compare(this IList<string> a, IList<string> b) {
		var minLen = Math.Min(a.Count, b.Count);

		// compare one by one - element by element each
		for (var j = 0; j < minLen; j++) {
			var c = string.Compare(a[j], b[j]);
			if (c != 0)
				return c;
		}

		// if greater than minLen, but elementwise identical until minLen, then the total list is also identical
		var c1 = a.Count - b.Count;
		return c1;
	}

	public static int Compare(this IList<int> a, IList<int> b) {
		var minLen = Math.Min(a.Count, b.Count);

		// compare one by one - element by element each
		for (var j = 0; j < minLen; j++) {
			var c = a[j] - b[j];
			if (c != 0)
				return c;
		}

		// if greater than minLen, but elementwise identical until minLen, then the total list is also identical
		var c1 = a.Count - b.Count;
		return c1;
	}

	public static int CompareList(this IList a, IList b) {
		var minLen = Math.Min(a.Count, b.Count);

		// compare one by one - element by element each
		for (var j = 0; j < minLen; j++) {
			// Elements go through the object overload, so nested lists, mixed IComparable values
			// and nulls are handled recursively.
			var c = Compare(a[j], b[j]);
			if (c != 0)
				return c;
		}

		// if greater than minLen, but elementwise identical until minLen, then the total list is also identical
		var c1 = a.Count - b.Count;
		return c1;
	}

	// an alternative would be use IStructuralComparable
	// however, here are the problems: the method is non-generic; the interface does not have a type contraint like IComparable<T>;
	// thus, objects of any type (not) implement IStructuralComparable, including strings, numbers, etc... it's a mess
	//
	public static int Compare(this object? a, object? b) {
		if (a != null && b != null) {
			// cast to IComparable
			if (a is IComparable c)
				return c.CompareTo(b);
			// The sign is flipped because b is compared against a, so the result still reads as a
			// against b.
			if (b is IComparable bc1)
				return -bc1.CompareTo(a);

			// cast to IList
			var l1 = a as IList;
			var l2 = b as IList;
			if (l1 != null && l2 != null)
				return l1.CompareList(l2);

			// oops, cannot cast
			throw new InvalidCastException($"Could not cast {a.GetType().FullName} or {b.GetType().FullName} to IComparable in tuple.CompareTo()");
		}

		// null special cases - now only one of them is null
		// note: 2nd param order swap with multiple 'returns' looks confusing and confuses refactoring tools, so rather not
		if (a == null && b != null) // this qualifier is indeed redundant
			return -1;
		if (b == null)
			return 1;

		// both are null then
		return 0;
	}

	public static int Compare<T>(this IList<T>? a, IList<T>? b, Func<T, T, int> compare) {
		// A null list sorts before any non-null list, and two null lists are equal.
		if (a == null) {
			if (b == null)
				return 0;
			return -1;
		}

		if (b == null)
			return 1;

		var minLen = Math.Min(a.Count, b.Count);

		// compare one by one - element by element each
		for (var j = 0; j < minLen; j++) {
			var c = compare(a[j], b[j]);
			if (c != 0)
				return c;
		}

		// if greater than minLen, but elementwise identical until minLen, then the total list is also identical
		var c1 = a.Count - b.Count;
		return c1;
	}

	public static byte[] Concatenate(byte[] a, byte[] b) {
		var combination = new byte[a.Length + b.Length];
		// The copy is skipped for empty arrays, and the combined array keeps a's bytes ahead of
		// b's.
		if (a.Length != 0)
			Buffer.BlockCopy(a, 0, combination, 0, a.Length);
		if (b.Length != 0)
			Buffer.BlockCopy(b, 0, combination, a.Length, b.Length);
		return combination;
	}

	public static List<T> ConcatenateToList<T>(this ICollection<T> a, ICollection<T> b) {
		var combination = new List<T>(a.Count + b.Count);
		combination.AddRange(a);
		combination.AddRange(b);
		return combination;
	}

	public static byte[] Concatenate(byte[] a, int startA, int lenA, byte[] b, int startB, int lenB) {
		// The result holds lenA bytes from a followed by lenB bytes from b.
		var combination = new byte[lenA + lenB];
		if (a.Length != 0)
			Buffer.BlockCopy(a, startA, combination, 0, lenA);
		if (b.Length != 0)
			Buffer.BlockCopy(b, startB, combination, lenA, lenB);
		return combination;
	}

	/// <summary>
	///   Compare the elements of an array for identical count and "equals" equality.
	/// </summary>
	///
	public static bool AreEqual<T>(T[] a, T[] b) {
		var l = a.Length;
		if (l != b.Length)
			return false;
		for (var i = 0; i < l; i++) {
			// Equals is called on a's element, so a null in a is handled separately.
			var vo = a[i];               // avoid null pointer exceptions
			if (vo == null) {
				if (b[i] != null)
					return false;
			} else if (!vo.Equals(b[i]))
				return false;
		}

		return true;
	}

	/// <summary>
	///   Compare the elements of an lists of strings for identical count and "equals" equality.
	/// </summary>
	///
	public static bool AreEqual(IList<string> a, IList<string> b, bool emptyAndNullStringsAreEqual) {
		var l = a.Count;
		if (l != b.Count)
			return false;
		for (var i = 0; i < l; i++) {
			var vo = a[i];               // avoid null pointer exceptions
			var vob = b[i];
			if (vo == null) {
				// A null in a matches a null in b, and with the flag set it also matches an empty
				// string in b.
				if (emptyAndNullStringsAreEqual) {
					if (string.IsNullOrEmpty(vob))
						continue;
				} else if (vob == null)
					continue;
				return false;
			}

			// With the flag set, an empty string in a matches both null and empty in b, in the
			// same way as a null in a.
			if (emptyAndNullStringsAreEqual && vo.Length == 0) {
				if (!string.IsNullOrEmpty(vob))
					return false;
			} else if (!vo.Equals(b[i]))
				return false;
		}

		return true;
	}

	/// <summary>
	///   Compare the elements of an list for identical count and "equals" equality.
	/// </summary>
	///
	public static bool AreEqual<T>(IList<T> a, IList<T> b) {
		var l = a.Count;
		if (l != b.Count)
			return false;
		for (var i = 0; i < l; i++) {
			var vo = a[i];               // avoid null pointer exceptions
			var vob = b[i];
			if (vo == null) {
				if (vob != null)
					return false;
			} else if (!vo.Equals(vob))
				return false;
		}

		return true;
	}

	/// <summary>
	///   Set the list elemement to a certain value. If the list is too short, enlarge it properly.
	/// </summary>
	///
	public static void SetElem<T>(this IList<T> list, int index, T value, T defaultValue = default(T)) {
		if (index < 0)
			throw new ArgumentException($"Can't set  value '{value}' of element #{index} of list on ArrayUtils.SetElem()");
		// Gaps before index are filled with defaultValue; an index equal to Count then appends
		// value. For example, with Count 2 and index 4, two defaults are added at 2 and 3 and
		// value goes to 4.
		while (list.Count < index)
			list.Add(defaultValue);
		if (list.Count > index)
			list[index] = value;
		else
			list.Add(value);
	}

	/// <summary>
	///   Set the first len(<c>values</c>) list elemements to given values.
	///   Enlarge the list if it is too short. Delete last elements if too long.
	/// </summary>
	///
	public static void SetElems<T>(IList<T> list, params T[] values) {
		// Surplus elements are dropped from the tail first, so the overwrite loop below never
		// reaches past values.Length.
		for (var i = list.Count - 1; i >= values.Length; i--)
			list.RemoveAt(i);
		var nValues = values.Length;
		var nSimpleSets = Math.Min(list.Count, values.Length);
		for (var i = 0; i < nSimpleSets; i++)
			list[i] = values[i];
		for (var i = nSimpleSets; i < nValues; i++)
			list.Add(values[i]);
	}

	/// <summary>
	///   "In place" removing of all elements of a list satisfying a certain remove function.
	/// </summary>
	///
	/// <param name="list"> list to remove elements from. </param>
	/// <param name="f"> remove function </param>
	/// <returns> number of items removed. </returns>
	///
	public static int RemoveIf<T>(IList<T> list, Func<T, bool> f) {
		var j = 0;
		var origCount = list.Count;

		// Kept elements are shifted down to index j in their original order, which avoids repeated
		// RemoveAt calls in the middle of the list.
		for (var i = 0; i < origCount; i++) {
			if (!f(list[i])) {
				list[j] = list[i];
				j++;
			}
		}

		// Trimming runs from the end so that each RemoveAt removes the last element and no
		// remaining indices move.
		for (var i = origCount - 1; i >= j; --i)
			list.RemoveAt(i);

		// For example, with 5 elements of which 2 match f, j ends at 3 and the result is 2.
		return origCount - j;
	}

	/// <summary>
	///   Set all elements to 'value'.
	/// </summary>
	///
	public static void ClearWithValue<T>(T[] array, int start, int end, T value) {
		// end is exclusive.
		for (var j = start; j < end; j++)
			array[j] = value;
	}

	/// <summary>
	///   Insert an element at the certain position of the array. Throw an exception if position is out of bounds. The array is resized.
	/// </summary>
	///
	public static void InsertAt<T>(ref T[] array, int position, T value) {
		// position may range from 0 to array.Length; a value equal to Length appends at the end.
		var newArray = new T[array.Length + 1];
		for (var j = 0; j < position; j++)
			newArray[j] = array[j];
		newArray[position] = value;
		// Elements from position onward move up by one slot.
		for (var j = position + 1; j < newArray.Length; j++)
			newArray[j] = array[j - 1];
		// The caller's reference is replaced, so other references still point to the old array.
		array = newArray;
	}

	/// <summary>
	///   Resize array.
	/// </summary>
	///
	public static void Resize<T>(ref T[]? array, int size) {
		int? minSizes;
		if (array != null)
			minSizes = Math.Min(array.Length, size);
		else
			minSizes = size;

		var temp = new T[size];
		// The copy keeps the first min(old length, size) elements; any slots past the old length
		// keep the default of T.
		if (minSizes != 0 && array != null)
			System.Array.Copy(array, 0, temp, 0, minSizes.Value);
		// A new array is always assigned, even when size equals the old length.
		array = temp;
	}

	/// <summary>
	///   Resize array.
	/// </summary>
	///
	public static void Resize<T>(ref T[]? array, long size) {
		long? minSizes;
		if (array != null)
			minSizes = Math.Min(array.Length, size);
		else
			minSizes = size;

		var temp = new T[size];
		if (minSizes != 0 && array != null)
			System.Array.Copy(array, 0, temp, 0, minSizes.Value);
		array = temp;
	}

	/// <summary>
	///   Construct from two ordered lists a list with all elements of both of the input list, ordered.
	/// </summary>
	/// <param name="a"> ordered list of some elements </param>
	/// <param name="b"> another ordered list of some elements </param>
	///
	public static List<T> Merge<T>(IList<T> a, ICollection<T> b) where T : IComparable<T> {
		// j is the read position in a and only moves forward, so each input is walked once.
		var j = 0;
		var alen = a.Count;
		var all = new List<T>(alen + b.Count);
		foreach (var v in b) {
			// Elements of a that compare equal to v are taken before v, so for ties the entries
			// from a come first and the merge stays stable across the two inputs.
			while (j < alen && a[j].CompareTo(v) <= 0) {
				all.Add(a[j]);
				j++;
			}

			all.Add(v);
		}

		// Whatever remains in a is greater than every element of b and is appended in its existing
		// order.
		for (; j < alen; j++)
			all.Add(a[j]);
		return all;
	}
}
