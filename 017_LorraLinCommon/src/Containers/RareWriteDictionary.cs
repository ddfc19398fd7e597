/*
 * Adds value-oriented collection views and concrete copy-on-write dictionaries on top of
 * RareWriteDictionaryBase. RareWriteDictionaryCollectionOfValuesBase lets the same dictionary also
 * act as an ICollection of its values. Adding a value needs a key-retriever delegate to derive its
 * key, while lookups and removals use that delegate when present and otherwise scan the values.
 * The three concrete classes only choose the backing type, Dictionary or SortedDictionary, and
 * pass a copy delegate that clones into that same type, so every write in the base works on a
 * fresh copy of that type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using LorraLin.Common.Utils;

namespace LorraLin.Common.Containers
{
    public class RareWriteDictionaryCollectionOfValuesBase<T, TKey, TValue> : RareWriteDictionaryBase<T, TKey, TValue>, ICollection<TValue>
        where T : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, new()
    {
        /// <summary>
        /// Set only by the constructor that takes it. When null, Add(TValue) throws and
        /// Contains/Remove fall back to a linear scan of the values.
        /// </summary>
        Func<TValue, TKey> _keyRetriever;

        public RareWriteDictionaryCollectionOfValuesBase(RetDeleg<IDictionary<TKey, TValue>, IDictionary<TKey, TValue>> copyFunctor)
            : base(copyFunctor)
        {
        }

        public RareWriteDictionaryCollectionOfValuesBase(RetDeleg<IDictionary<TKey, TValue>, IDictionary<TKey, TValue>> copyFunctor, Func<TValue, TKey> keyRetriever)
            : base(copyFunctor)
        {
            this._keyRetriever = keyRetriever;
        }

        public RareWriteDictionaryCollectionOfValuesBase(IDictionary<TKey, TValue> dictionary, RetDeleg<IDictionary<TKey, TValue>, IDictionary<TKey, TValue>> copyFunctor)
            : base(dictionary, copyFunctor)
        {
        }

        /// <summary>
        /// Derives the key from the value and goes through the keyed Add. A value whose key is
        /// already present throws from the backing dictionary, and nothing is published.
        /// </summary>
        public virtual void Add(TValue item)
        {
            var keyRetriever = _keyRetriever;
            if (keyRetriever == null)
            {
                throw new InvalidOperationException("Can't call RareWriteDictionaryCollectionOfValuesBase.Add() for value type if no keyRetriever was supplied");
            }
            var key = keyRetriever(item);
            this.Add(key, item);
        }

        /// <summary>
        /// With a key retriever this answers whether the derived key is present, not whether the
        /// stored value equals item. For example, with v =&gt; v.Id, any stored value sharing
        /// item's Id counts. Without a retriever it walks every value, which is O(n).
        /// </summary>
        public virtual bool Contains(TValue item)
        {
            var keyRetriever = _keyRetriever;

            if (keyRetriever != null)
            {
                var key = keyRetriever(item);
                return this.ContainsKey(key);
            }

            // Null is tested with == because calling Equals on a null item would throw.
            if (item != null)
            {
                foreach (var keyValue in _dictionary)
                    if (item.Equals(keyValue.Value))
                        return true;
            }
            else
            {
                foreach (var keyValue in _dictionary)
                    if (keyValue.Value == null)
                        return true;
            }
            return false;
        }

        public virtual void CopyTo(TValue[] array, int arrayIndex)
        {
            Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes at most one entry: the one under the derived key, or the first value equal to
        /// item in enumeration order. base.Remove publishes a new copy, so the loop is still
        /// running over the old instance, and it returns at once.
        /// </summary>
        public virtual bool Remove(TValue item)
        {
            var keyRetriever = _keyRetriever;

            if (keyRetriever != null)
            {
                var key = keyRetriever(item);
                return base.Remove(key);
            }

            if (item != null)
            {
                foreach (var keyValue in _dictionary)
                    if (item.Equals(keyValue.Value))
                    {
                        base.Remove(keyValue.Key);
                        return true;
                    }
            }
            else
            {
                foreach (var keyValue in _dictionary)
                    if (keyValue.Value == null)
                    {
                        base.Remove(keyValue.Key);
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Enumerates the Values view of the currently published instance rather than a copy, as
        /// the base enumerator does. Writes publish a new instance instead of changing this one.
        /// </summary>
        IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator()
        {
            return Values.GetEnumerator();
        }
    }

    /// <summary>
    /// Copies go through new Dictionary(d), which uses the default key comparer; the delegate
    /// returns a Dictionary, so the base's cast to T holds.
    /// </summary>
    public class RareWriteDictionary<TKey, TValue> : RareWriteDictionaryBase<Dictionary<TKey, TValue>, TKey, TValue>
    {
        public RareWriteDictionary()
            : base(d => new Dictionary<TKey, TValue>(d))
        {
        }

        public RareWriteDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary, d => new Dictionary<TKey, TValue>(d))
        {
        }
    }

    public class RareWriteDictionaryCollectionOfValues<TKey, TValue> : RareWriteDictionaryCollectionOfValuesBase<Dictionary<TKey, TValue>, TKey, TValue>
    {
        public RareWriteDictionaryCollectionOfValues()
            : base(d => new Dictionary<TKey, TValue>(d))
        {
        }

        public RareWriteDictionaryCollectionOfValues(Func<TValue, TKey> keyRetriever)
            : base(d => new Dictionary<TKey, TValue>(d), keyRetriever)
        {
        }

        public RareWriteDictionaryCollectionOfValues(IDictionary<TKey, TValue> dictionary)
            : base(dictionary, d => new Dictionary<TKey, TValue>(d))
        {
        }
    }

    /// <summary>
    /// Same pattern with SortedDictionary, so enumeration follows key order under the default
    /// comparer. Each write copies every entry into a new SortedDictionary.
    /// </summary>
    public class RareWriteSortedDictionary<TKey, TValue> : RareWriteDictionaryBase<SortedDictionary<TKey, TValue>, TKey, TValue>
    {
        public RareWriteSortedDictionary()
            : base(d => new SortedDictionary<TKey, TValue>(d))
        {
        }

        public RareWriteSortedDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary, d => new SortedDictionary<TKey, TValue>(d))
        {
        }
    }
}
