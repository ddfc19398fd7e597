/*
 * Wraps an existing collection by reference and serializes access by locking on the wrapped
 * collection object itself, which is also what SyncRoot returns. Other code that locks that same
 * object therefore joins the same exclusion. Every member that reads or changes contents takes the
 * lock, except Count and IsReadOnly. Enumerators are built from a List copied under the lock, so
 * later iteration sees a snapshot and isn't affected by concurrent changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;

namespace LorraLin.Common.Containers
{
    /// <summary>
    /// Represents a synchronized (thread safe) collection of objects.
    /// </summary>
    [SuppressMessage("Microsoft.Composite", "CA1063: Implement IDisposable Correctly", Justification = "This class doesn't own disposable resource")]
    public class RefSynchronizedCollection<T> : ICollection<T>, ICollection where T : new()
    {
        /// <summary>
        /// Not copied: changes made through this wrapper land in the caller's collection, and
        /// changes made there show up here.
        /// </summary>
        protected ICollection<T> _list;

        public RefSynchronizedCollection(ICollection<T> list)
        {
            _list = list;
        }

        [SuppressMessage("Microsoft.Composite", "CS0001-AvoidReturningReferenceToThisForMutables", Justification = "Ok, the rule is demanded by Sharepoint serialization subsystem")]
        public object SyncRoot
        {
            get
            {
                return _list;
            }
        }

        #region ICollection Members

        public int Count
        {
            get
            {
                // Count reads without the lock.
                return _list.Count;
            }
        }

        void ICollection<T>.Clear()
        {
            lock (SyncRoot)
                _list.Clear();
        }

        bool ICollection<T>.Contains(T item)
        {
            lock (SyncRoot)
                return _list.Contains(item);
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            lock (SyncRoot)
                _list.CopyTo(array, arrayIndex);
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return true; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            // Same as the public SyncRoot: the wrapped collection, which writes lock.
            get { return SyncRoot; }
        }

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            lock (SyncRoot)
                ((ICollection)_list).CopyTo(array, index);
        }

        #endregion

        #region ICollection<T> Members

        /// <summary>
        /// Takes the same lock as every other member. Duplicates and nulls follow the wrapped
        /// collection's own rules.
        /// </summary>
        public void Add(T item)
        {
            lock (SyncRoot)
                _list.Add(item);
        }

        bool ICollection<T>.Remove(T item)
        {
            lock (SyncRoot)
                return _list.Remove(item);
        }

        /// <summary>
        /// Read without the lock, straight from the wrapped collection.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _list.IsReadOnly; }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (SyncRoot)
                return new List<T>(_list).GetEnumerator();
        }

        #endregion

        #region IEnumerable<T> Members

        [SuppressMessage("Microsoft.Composite", "CS0001-AvoidReturningReferenceToThisForMutables", Justification = "Ok, the rule is demanded by Sharepoint serialization subsystem")]
        public IEnumerator<T> GetEnumerator()
        {
            // The lock covers only the copy. The returned enumerator runs over the private List
            // without holding it.
            lock (SyncRoot)
                return new List<T>(_list).GetEnumerator();
        }

        #endregion
    }
}
