using System;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// A growable array whose storage is open to callers: Array holds the data, Length says how
	/// much of it is in use. Writers may fill Array directly after EnsureCapacity and then raise
	/// Length.
	/// </summary>
	public class ArrayBuilder<T>
	{
		public T[] Array;
		public int Length;

		public ArrayBuilder()
			: this(16)
		{
		}

		public ArrayBuilder(int capacity)
		{
			Array = new T[Math.Max(capacity, 1)];
		}

		/// <summary>
		/// Grows Array (at least doubling) so that it holds capacity items; the used part is kept.
		/// </summary>
		public void EnsureCapacity(int capacity)
		{
			if (capacity <= Array.Length)
				return;
			var newArray = new T[Math.Max(capacity, Array.Length * 2)];
			System.Array.Copy(Array, newArray, Length);
			Array = newArray;
		}

		public void Append(T item)
		{
			EnsureCapacity(Length + 1);
			Array[Length++] = item;
		}

		public void Append(T[] items)
		{
			Append(items, 0, items.Length);
		}

		public void Append(T[] items, int index, int count)
		{
			EnsureCapacity(Length + count);
			System.Array.Copy(items, index, Array, Length, count);
			Length += count;
		}

		/// <summary>
		/// Removes count items at index, moving the rest down.
		/// </summary>
		public void RemoveRange(int index, int count)
		{
			System.Array.Copy(Array, index + count, Array, index, Length - index - count);
			Length -= count;
		}

		public void Clear()
		{
			Length = 0;
		}

		/// <summary>
		/// The used part as an array of exactly Length items (Array itself when it is that long).
		/// </summary>
		public T[] ExtractArrayWithExactLength()
		{
			if (Array.Length == Length)
				return Array;
			var result = new T[Length];
			System.Array.Copy(Array, result, Length);
			return result;
		}
	}
}
