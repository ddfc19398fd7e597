/*
 * Pairs and triples with value equality, a combined hash and element-by-element ordering, so they
 * can key hash and sorted collections; the four-element tuple, the array wrapper and the value
 * pair add no equality or ordering of their own. Equality uses each element type's default
 * comparer. Hashing folds the elements through the base class's Hash, starting from 0. Ordering
 * decides on First and moves to a later element only on a tie.
 */
using System;
using System.Collections.Generic;

namespace LorraLin.Common.Utils {
	/// <summary>
	/// Mutable reference pair. Equal when both elements are equal, so it can key dictionaries;
	/// ordered element by element (ArrayUtils.Compare), so it can key sorted containers.
	/// </summary>
	public class tuple<T1, T2> : tuple, IComparable, IComparable<tuple<T1, T2>>, IEquatable<tuple<T1, T2>> {
		/// <summary>
		/// The fields are public and writable, and Equals, GetHashCode and CompareTo read their
		/// current values, so changing one while the tuple keys a collection changes its equality
		/// and order there.
		/// </summary>
		public T1 First;
		public T2 Second;

		public tuple(T1 first, T2 second) {
			First = first;
			Second = second;
		}

		public override bool Equals(object obj) {
			// Any other type, or null, becomes null through as and so compares unequal.
			return Equals(obj as tuple<T1, T2>);
		}

		public bool Equals(tuple<T1, T2> other) {
			return other != null
				&& EqualityComparer<T1>.Default.Equals(First, other.First)
				&& EqualityComparer<T2>.Default.Equals(Second, other.Second);
		}

		public override int GetHashCode() {
			return Hash(Hash(0, First), Second);
		}

		public int CompareTo(tuple<T1, T2> other) {
			// A null other sorts first: any tuple compares greater than null.
			if (other == null)
				return 1;
			int c = ArrayUtils.Compare(First, other.First);
			return c != 0 ? c : ArrayUtils.Compare(Second, other.Second);
		}

		int IComparable.CompareTo(object obj) {
			// The cast throws InvalidCastException for an object of another type.
			return CompareTo((tuple<T1, T2>)obj);
		}

		public override string ToString() {
			// A null element prints as nothing, e.g. (null, 5) gives "(, 5)".
			return "(" + First + ", " + Second + ")";
		}
	}

	public class tuple<T1, T2, T3> : tuple, IComparable, IComparable<tuple<T1, T2, T3>>, IEquatable<tuple<T1, T2, T3>> {
		public T1 First;
		public T2 Second;
		public T3 Third;

		public tuple(T1 first, T2 second, T3 third) {
			First = first;
			Second = second;
			Third = third;
		}

		public override bool Equals(object obj) {
			return Equals(obj as tuple<T1, T2, T3>);
		}

		public bool Equals(tuple<T1, T2, T3> other) {
			return other != null
				&& EqualityComparer<T1>.Default.Equals(First, other.First)
				&& EqualityComparer<T2>.Default.Equals(Second, other.Second)
				&& EqualityComparer<T3>.Default.Equals(Third, other.Third);
		}

		public override int GetHashCode() {
			return Hash(Hash(Hash(0, First), Second), Third);
		}

		public int CompareTo(tuple<T1, T2, T3> other) {
			if (other == null)
				return 1;
			int c = ArrayUtils.Compare(First, other.First);
			if (c == 0)
				c = ArrayUtils.Compare(Second, other.Second);
			return c != 0 ? c : ArrayUtils.Compare(Third, other.Third);
		}

		int IComparable.CompareTo(object obj) {
			return CompareTo((tuple<T1, T2, T3>)obj);
		}

		public override string ToString() {
			return "(" + First + ", " + Second + ", " + Third + ")";
		}
	}

	public class tuple<T1, T2, T3, T4> : tuple {
		public T1 First;
		public T2 Second;
		public T3 Third;
		public T4 Fourth;

		public tuple(T1 first, T2 second, T3 third, T4 fourth) {
			First = first;
			Second = second;
			Third = third;
			Fourth = fourth;
		}
	}

	/// <summary>
	/// Wraps an array as given (no copy).
	/// </summary>
	public class tupleN<T> {
		public readonly T[] Items;

		public tupleN(T[] items) {
			Items = items;
		}
	}

	/// <summary>
	/// A struct: assignment copies both fields, so changing a copy leaves the original unchanged.
	/// </summary>
	public struct vtuple<T1, T2> {
		public T1 First;
		public T2 Second;

		public vtuple(T1 first, T2 second) {
			First = first;
			Second = second;
		}
	}
}
