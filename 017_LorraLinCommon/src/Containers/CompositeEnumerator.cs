/*
 * Chains several enumerators into one sequence, draining each part before starting the next.
 * _index marks the part now being read, and Reset and Dispose pass through to every part.
 */
using System.Collections;
using System.Collections.Generic;

namespace LorraLin.Common.Containers
{
	/// <summary>
	/// Enumerates the items of several enumerators one after the other.
	/// </summary>
	public class CompositeEnumerator<T> : IEnumerator<T>
	{
		readonly IEnumerator<T>[] _parts;
		int _index;

		public CompositeEnumerator(params IEnumerator<T>[] parts)
		{
			_parts = parts;
		}

		public T Current { get { return _parts[_index].Current; } }
		object IEnumerator.Current { get { return Current; } }

		public bool MoveNext()
		{
			// An exhausted part advances _index and the next is tried, so empty parts are skipped.
			// Parts of 2, 0 and 1 items yield three items.
			for (; _index < _parts.Length; _index++)
				if (_parts[_index].MoveNext()) return true;
			return false;
		}

		public void Reset()
		{
			foreach (var part in _parts) part.Reset();
			_index = 0;
		}

		public void Dispose()
		{
			foreach (var part in _parts) part.Dispose();
		}
	}
}
