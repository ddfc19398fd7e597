/*
 * Implements a copy-on-write dictionary for data that is read often and written rarely. Every
 * write goes through ChangeList, which copies the current backing dictionary with the supplied
 * copy delegate, lets OnListCopyBeforeChange see the copy, applies the change to it and then
 * publishes it by swapping the _dictionary reference. Reads go straight to whichever instance is
 * published, without a lock. Since no write changes a published instance, a reader keeps a
 * consistent view. Enumeration works on a further copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LorraLin.Common.Utils;

namespace LorraLin.Common.Containers
{
    public class RareWriteDictionaryBase<T, TKey, TValue> : IDictionary<TKey, TValue>
        where T : IDictionary<TKey, TValue>, new()
    {
        /// <summary>
        /// The published instance. After construction ChangeList replaces it and never edits it.
        /// </summary>
        protected T _dictionary;
        protected NamedMutex _internalSyncRoot = new NamedMutex("RareWriteDictionaryBase._internalSyncRoot");
        NamedMutex _externalSyncRoot = new NamedMutex("RareWriteDictionaryBase._externalSyncRoot");
        private RetDeleg<IDictionary<TKey, TValue>, IDictionary<TKey, TValue>> _copyFunctor;

        public RareWriteDictionaryBase(RetDeleg<IDictionary<TKey, TValue>, IDictionary<TKey, TValue>> copyFunctor)
        {
            this._dictionary = new T();
            this._copyFunctor = copyFunctor;
        }

        /// <summary>
        /// Copies the given entries into a new T, so later changes to the source dictionary don't
        /// reach this one.
        /// </summary>
        public RareWriteDictionaryBase(IDictionary<TKey, TValue> dictionary, RetDeleg<IDictionary<TKey, TValue>, IDictionary<TKey, TValue>> copyFunctor)
        {
            this._dictionary = new T();
            foreach (var keyValue in dictionary)
                _dictionary.Add(keyValue);
            this._copyFunctor = copyFunctor;
        }

        #region IDictionary<TKey,TValue> Members

        public virtual void Add(TKey key, TValue value)
        {
            ChangeList(d => { d.Add(key, value); return value; });
        }

        public virtual bool ContainsKey(TKey key)
        {
            var ret = _dictionary.ContainsKey(key);
            return ret;
        }

        /// <summary>
        /// Keys and Values are views of the instance published at the time of the call. Later
        /// writes replace that instance, so they won't appear in a view already taken.
        /// </summary>
        public virtual ICollection<TKey> Keys
        {
            get { return _dictionary.Keys; }
        }

        public virtual bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public virtual ICollection<TValue> Values
        {
            get
            {
                return _dictionary.Values;
            }
        }

        public TValue this[TKey key]
        {
            get
            {
                return _dictionary[key];
            }
            set
            {
                ChangeList(d => { d[key] = value; return value; });
            }
        }

        /// <summary>
        /// Returns false when the key is absent, yet still copies and publishes an unchanged
        /// dictionary.
        /// </summary>
        public bool Remove(TKey key)
        {
            return ChangeList(d => d.Remove(key));
        }
        #endregion

        #region ICollection<KeyValuePair<TKey,TValue>> Members

        public virtual void Add(KeyValuePair<TKey, TValue> item)
        {
            ChangeList(d => { d.Add(item); return item; });
        }

        public virtual void Clear()
        {
            // The 0 is returned only to fit the RetDeleg shape. The copy is cleared and then
            // published.
            ChangeList(d => { d.Clear(); return 0; });
        }

        public virtual bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return _dictionary.Contains(item);
        }

        public virtual void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            _dictionary.CopyTo(array, arrayIndex);
        }

        public virtual int Count
        {
            get
            {
                var ret = _dictionary.Count;
                return ret;
            }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public virtual bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return ChangeList(d => d.Remove(item));
        }
        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        /// <summary>
        /// Snapshots the dictionary with the copy delegate before enumerating. The cast back to T
        /// requires the delegate to return a T.
        /// </summary>
        public virtual IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            var tmpDict = (T)_copyFunctor(_dictionary);
            return tmpDict.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            var tmpDict = (T)_copyFunctor(_dictionary);
            return tmpDict.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Hands out the published instance itself. Later writes publish a replacement instead of
        /// mutating it.
        /// </summary>
        public ICollection<KeyValuePair<TKey, TValue>> StaticDictionary
        {
            get
            {
                return _dictionary;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
        {
            get { return _externalSyncRoot; }
        }

        /// <summary>
        /// Order matters: the change is applied to the copy before the swap. If deleg throws, for
        /// example Add with an existing key, _dictionary keeps its old instance and no partial
        /// change is seen. Example: for {a:1}, Add(b,2) builds {a:1,b:2} in the copy and then swaps
        /// the reference. The whole sequence runs inside Safe.LockMultiInternal over
        /// _internalSyncRoot and SyncRoot.
        /// </summary>
        protected S ChangeList<S>(RetDeleg<S, T> deleg)
        {
            using (Safe.LockMultiInternal(_internalSyncRoot, SyncRoot))
            {
                var oldList = _dictionary;
                var newList = (T)_copyFunctor(oldList);
                OnListCopyBeforeChange(newList);
                var ret = deleg(newList);
                _dictionary = newList;
                return ret;
            }
        }

        /// <summary>
        /// Hook for subclasses to act on the fresh copy before the change is applied. It receives
        /// the copy, not the published instance.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063: Implement IDisposable Correctly", Justification = "GetEnumerator - returns what it should")]
        protected virtual void OnListCopyBeforeChange(T list)
        {
        }
    }
}
