/*
 * Implements a copy-on-write list the same way the rare-write dictionaries do. Each write goes
 * through a ChangeList overload that copies the current list with the supplied delegate, runs
 * OnListCopyBeforeChange, applies the change to the copy and publishes it by swapping _list.
 * Reads, indexing and enumeration use the published list directly without locking, relying on
 * writes never editing it. Clear takes a different path: it publishes a brand-new empty TList.
 * Both the generic and non-generic list interfaces are implemented, mostly by forwarding to the
 * same ChangeList calls. RareWriteList fixes the backing type and copy delegate to List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using LorraLin.Common.Utils;

namespace LorraLin.Common.Containers
{
    public class RareWriteListBase<TList, TValue> : IList<TValue>, IList
        where TList : IList<TValue>, new()
    {
        /// <summary>
        /// Declared as IList rather than TList because the list-taking constructor stores whatever
        /// list the caller passes.
        /// </summary>
        protected IList<TValue> _list;
        NamedMutex _externalSyncRoot = new NamedMutex("RareWriteListBase._externalSyncRoot");
        protected NamedMutex _internalSyncRoot = new NamedMutex("RareWriteListBase._internalSyncRoot");
        private RetDeleg<IList<TValue>, IList<TValue>> _copyFunctor;

        public RareWriteListBase(RetDeleg<IList<TValue>, IList<TValue>> copyFunctor)
        {
            _list = new TList();
            this._copyFunctor = copyFunctor;
        }

        /// <summary>
        /// Stores the caller's list by reference, not a copy. The first write copies it, so from
        /// then on this wrapper and that list are separate.
        /// </summary>
        public RareWriteListBase(IList<TValue> list, RetDeleg<IList<TValue>, IList<TValue>> copyFunctor)
        {
            _list = list;
            this._copyFunctor = copyFunctor;
        }

        #region IList<TValue> Members

        /// <summary>
        /// Set when StaticList hands out the published list. Every ChangeList publish clears it;
        /// Clear leaves it as it is.
        /// </summary>
        bool _listCopyExported;

        public virtual TValue this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                // An out-of-range index throws from the copy inside ChangeList, so nothing is
                // published.
                ChangeList(l => { l[index] = value; return value; });
            }
        }

        object IList.this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                // The cast throws for a value that can't be cast or unboxed to TValue, before the
                // copy is published.
                ChangeList(l => { l[index] = (TValue)value; return (TValue)value; });
            }
        }

        [SuppressMessage("Microsoft.Composite", "CS0001-AvoidReturningReferenceToThisForMutables", Justification = "Ok, we've done best that we can - returning copy of the list")]
        int IList<TValue>.IndexOf(TValue item)
        {
            return _list.IndexOf(item);
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        void IList.Remove(object item)
        {
            ChangeList(l => ((IList)l).Remove(item));
        }
        #endregion

        #region ICollection<TValue> Members

        public int Count
        {
            get { return _list.Count; }
        }

        public void Clear()
        {
            // Publishes a new empty TList without copying or running OnListCopyBeforeChange. The
            // old list stays intact for readers still holding it.
            using (Safe.LockMultiInternal(_internalSyncRoot, SyncRoot))
                _list = new TList();
        }

        bool ICollection<TValue>.Contains(TValue item)
        {
            return _list.Contains(item);
        }

        void ICollection<TValue>.CopyTo(TValue[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        bool ICollection.IsSynchronized
        {
            get { return true; }
        }

        [SuppressMessage("Microsoft.Composite", "CS0001-AvoidReturningReferenceToThisForMutables", Justification = "Ok, the rule is demanded by Sharepoint serialization subsystem")]
        object ICollection.SyncRoot
        {
            // Unlike the public SyncRoot, which is the external mutex, the non-generic interface
            // reports this object itself.
            get { return this; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_list).CopyTo(array, index);
        }

        #endregion

        #region IEnumerable<TValue> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        [SuppressMessage("Microsoft.Composite", "CS0001-AvoidReturningReferenceToThisForMutables", Justification = "Ok, the rule is demanded by Sharepoint serialization subsystem")]
        public IEnumerator<TValue> GetEnumerator()
        {
            // Enumerates the published list directly, with no copy. A write through this class
            // publishes a new list, so an enumeration in progress neither sees it nor fails.
            return _list.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// If list has been read from StaticList, it won't be changed under you
        /// </summary>
        public IList<TValue> StaticList
        {
            // Also marks the list as exported. The returned instance stays as it is while later
            // writes publish replacements.
            get { _listCopyExported = true; return _list; }
        }

        public object SyncRoot
        {
            get { return _externalSyncRoot; }
        }

        void ICollection<TValue>.Add(TValue item)
        {
            Add(item);
        }

        public virtual int Add(TValue item)
        {
            // Returns the new item's index in the copy: a list of 3 grows to 4 items and 3 is
            // returned.
            return ChangeList(l => { l.Add(item); return l.Count - 1; });
        }

        public virtual int Add(object item)
        {
            return ChangeList(l => ((IList)l).Add(item));
        }

        /// <summary>
        /// All items go into one copy, so the whole range is published at once. An empty collection
        /// still causes a copy and a publish.
        /// </summary>
        public void AddRange(ICollection<TValue> items)
        {
            ChangeList(l =>
            {
                foreach (var i in items)
                    l.Add(i);
            });
        }

        public virtual void Insert(int index, TValue item)
        {
            ChangeList(l => l.Insert(index, item));
        }

        public virtual bool Remove(TValue item)
        {
            return ChangeList(l => l.Remove(item));
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public virtual void RemoveAt(int index)
        {
            ChangeList(l => l.RemoveAt(index));
        }

        void System.Collections.IList.Insert(int index, object item)
        {
            ChangeList(l => ((IList)l).Insert(index, item));
        }

        public int IndexOf(object item)
        {
            return ((IList)_list).IndexOf(item);
        }

        void System.Collections.IList.Clear()
        {
            using (Safe.LockMultiInternal(_internalSyncRoot, SyncRoot))
                _list = new TList();
        }

        bool System.Collections.IList.Contains(object item)
        {
            return ((IList)_list).Contains(item);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // Joins the items with ", ". For example, items 1, 2, 3 give "1, 2, 3".
            foreach (var o in _list)
            {
                if (sb.Length != 0)
                    sb.Append(", ");
                sb.Append(o.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Overload for changes with no result, following the same copy, hook, apply, publish order
        /// as the returning overload. If deleg throws, _list and the exported flag stay unchanged.
        /// </summary>
        protected void ChangeList(Deleg<IList<TValue>> deleg)
        {
            using (Safe.LockMultiInternal(_internalSyncRoot, SyncRoot))
            {
                var oldList = _list;
                var newList = _copyFunctor(oldList);
                OnListCopyBeforeChange(newList);
                deleg(newList);
                _list = newList;
                _listCopyExported = false;
            }
        }

        /// <summary>
        /// Used by Add, Remove and the indexers. The delegate's result comes from the copy; for
        /// example, Remove's bool tells whether the item was found there.
        /// </summary>
        protected T ChangeList<T>(RetDeleg<T, IList<TValue>> deleg)
        {
            using (Safe.LockMultiInternal(_internalSyncRoot, SyncRoot))
            {
                var oldList = _list;
                var newList = _copyFunctor(oldList);
                OnListCopyBeforeChange(newList);
                var ret = deleg(newList);
                _list = newList;
                _listCopyExported = false;
                return ret;
            }
        }

        /// <summary>
        /// Hook for subclasses to act on the fresh copy before the change. Clear bypasses it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063: Implement IDisposable Correctly", Justification = "GetEnumerator - returns what it should")]
        protected virtual void OnListCopyBeforeChange(IList<TValue> list)
        {
        }
    }

    /// <summary>
    /// Copies with new List(l), which matches TList. After the first write or Clear, the published
    /// list is therefore always a List.
    /// </summary>
    public class RareWriteList<TValue> : RareWriteListBase<List<TValue>, TValue>
    {
        public RareWriteList()
            : base(l => new List<TValue>(l))
        {
        }

        public RareWriteList(IList<TValue> list)
            : base(list, l => new List<TValue>(l))
        {
        }
    }
}
