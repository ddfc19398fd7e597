/*
 * A read-only membership view, plus a mutable set that adds setting, removing, clearing and
 * SetAll.
 */
using System.Collections.Generic;

namespace LorraLin.Common.Containers
{
	public interface IReadonlySet<T> : IEnumerable<T>
	{
		bool Contains(T key);
		int Count { get; }
	}


	public interface ISet<T> : IReadonlySet<T>
	{
		bool IsEmpty { get; }
		object SyncRoot { get; }
		void Set(T key);
		void Set(params T[] keys);
		bool Remove(T key);
		void Clear();
		void SetAll();
	}
}
