/*
 * Supplies a list and an enumerator that never hold anything. Every read answers as an empty list
 * would, and every change throws NotSupportedException. Neither type keeps any state, so one
 * instance can be shared by any number of callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorraLin.Common.Containers
{
    /// <summary>
    /// Enumerator over nothing: MoveNext is always false.
    /// </summary>
    public class EmptyEnumerator<T> : IEnumerator<T>
    {
        public T Current => default(T);
        object IEnumerator.Current => default(T);
        public bool MoveNext() => false;
        public void Reset() { }
        public void Dispose() { }
    }

    /// <summary>
    /// A read-only list that is always empty; every change throws NotSupportedException.
    /// </summary>
    public class EmptyList<T> : IList<T>
    {
        public T this[int index]
        {
            // No index is valid on an empty list, so reads throw as an out-of-range read would.
            // Writes throw because the list is read-only.
            get { throw new ArgumentOutOfRangeException(nameof(index)); }
            set { throw new NotSupportedException(); }
        }

        public int Count => 0;
        public bool IsReadOnly => true;
        public int IndexOf(T item) => -1;
        public bool Contains(T item) => false;
        /// <summary>
        /// Copies nothing, so array and arrayIndex are never checked.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex) { }
        public void Insert(int index, T item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        public void Add(T item) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public bool Remove(T item) { throw new NotSupportedException(); }
        /// <summary>
        /// A fresh enumerator on each call. It holds no state, so concurrent enumerations do not
        /// interfere.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => new EmptyEnumerator<T>();
        IEnumerator IEnumerable.GetEnumerator() => new EmptyEnumerator<T>();
    }
}
