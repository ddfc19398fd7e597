/*
 * Wraps one item as a read-only ICollection, with a static Build helper that lets the compiler
 * infer T from the argument. Reads report exactly that item, changes throw NotSupportedException,
 * and enumeration is handed to SingleEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorraLin.Common.Containers
{
    public static class SingleCollection
    {
        public static SingleCollection<T> Build<T>(T item) => new SingleCollection<T>(item);
    }

    /// <summary>
    /// A read-only collection of exactly one item; every change throws NotSupportedException.
    /// </summary>
    public class SingleCollection<T> : ICollection<T>
    {
        private readonly T _item;

        public SingleCollection(T item)
        {
            _item = item;
        }

        public int Count => 1;
        public bool IsReadOnly => true;
        /// <summary>
        /// Uses the type's default equality, so a null item matches a null argument. A collection
        /// built from "a" contains "a" but not "b".
        /// </summary>
        public bool Contains(T item) => EqualityComparer<T>.Default.Equals(_item, item);
        /// <summary>
        /// Writes only at arrayIndex, so the array needs one free slot there; otherwise the array's
        /// own bounds check throws.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex) => array[arrayIndex] = _item;
        public void Add(T item) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public bool Remove(T item) { throw new NotSupportedException(); }
        public IEnumerator<T> GetEnumerator() => new SingleEnumerator<T>(_item);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
