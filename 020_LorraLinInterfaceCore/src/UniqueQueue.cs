using System.Collections;
using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A queue that holds each item once: enqueuing an item it already holds moves it to the end,
	/// as the most recent.
	/// </summary>
	internal class UniqueQueue<T> : IEnumerable<T>
	{
		private readonly List<T> _items = new List<T>();

		public void Enqueue(T item)
		{
			_items.Remove(item);
			_items.Add(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
