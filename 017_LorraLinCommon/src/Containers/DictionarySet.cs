/*
 * Keeps a set of keys in a dictionary whose stored values are always true, and uses a null
 * dictionary to mean a set that holds every possible value. SetAll enters that state, and Contains
 * and IsSetAll report it. Set, Remove, Clear and SetOnlyCheckingChanges leave that state by
 * allocating an empty dictionary before they act. Members that read the dictionary directly, such
 * as Count, Keys, CopyTo and ToString, need it to be allocated.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorraLin.Common.Containers
{
    public class DictionarySet<T> : ISet<T>, IReadonlySet<T>, ICollection<T>
    {
        /// <summary>
        /// Null means every value is a member; otherwise the keys are the members and each stored
        /// value is true.
        /// </summary>
        private Dictionary<T, bool> _dictionary;
        private readonly object _syncRoot = new object();
        public DictionarySet()
        {
            AllocateDictionary();
        }

        /// <summary>
        /// Duplicate values collapse into one key.
        /// </summary>
        public DictionarySet(IEnumerable<T> values)
        {
            AllocateDictionary();
            foreach (T v in values)
            {
                _dictionary[v] = true;
            }
        }

        #region IEnumerable<T>

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            if (_dictionary != null)
                return _dictionary.Keys.GetEnumerator();
            else
                return null;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            if (_dictionary != null)
                return _dictionary.Keys.GetEnumerator();
            else
                return null;
        }

        #endregion

        #region ICollection<T>

        bool ICollection<T>.IsReadOnly => false;

        void ICollection<T>.Add(T item)
        {
            Set(item);
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            _dictionary.Keys.CopyTo(array, arrayIndex);
        }

        #endregion

        /// <summary>
        /// Returned for callers to lock on; no member here takes this lock itself.
        /// </summary>
        public object SyncRoot { get { return _syncRoot; } }

        /// <summary>
        /// Exposes the live backing dictionary, which is null in the all state, so changes made
        /// through it change this set.
        /// </summary>
        public Dictionary<T, bool> Dictionary { get { return _dictionary; } }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public bool IsEmpty
        {
            get { return (_dictionary.Count == 0); }
        }

        public ICollection<T> Keys
        {
            get { return _dictionary.Keys; }
        }

        public bool IsSetAll
        {
            get => _dictionary is null;
        }

        /// <summary>
        /// From the all state this first allocates an empty dictionary, so Set(x) leaves a set
        /// holding only x.
        /// </summary>
        public void Set(T key)
        {
            AllocateDictionary();
            _dictionary[key] = true;
        }

        public void Set(params T[] keys)
        {
            // The cast selects the IEnumerable overload, so this call does not recurse into
            // itself.
            Set((IEnumerable<T>)keys);
        }

        public void Set(IEnumerable<T> keys)
        {
            AllocateDictionary();
            foreach (T pickID in keys)
                _dictionary[pickID] = true;
        }

        /// <summary>
        /// replaces contents of the Dictionary with the new set.
        /// </summary>
        /// <param name="keys"></param>
        /// <returns>true if the contents of the new enumeration differ from the old.</returns>
        public bool SetOnlyCheckingChanges(IEnumerable<T> keys)
        {
            // In the all state the old contents become empty here, so any non-empty keys count as
            // a change.
            AllocateDictionary();
            // Built first so that duplicates in keys collapse before the comparison.
            Dictionary<T, bool> newDictionary = new Dictionary<T, bool>();
            foreach (T key in keys)
                newDictionary[key] = true;

            // Checks both directions: first new keys missing from the old set, then old keys
            // missing from the new one. For old {1,2} and keys [2,1,1], neither pass finds a gap,
            // so the method returns false and keeps the old dictionary. For keys [1], the second
            // pass finds 2 and the set becomes {1}.
            bool foundDifference = false;
            foreach (T key in newDictionary.Keys)
            {
                if (!_dictionary.ContainsKey(key))
                {
                    foundDifference = true;
                    break;
                }
            }
            if (!foundDifference)
            {
                foreach (T key in _dictionary.Keys)
                {
                    if (!newDictionary.ContainsKey(key))
                    {
                        foundDifference = true;
                        break;
                    }
                }
            }
            // When nothing differs, the existing dictionary object is kept, so a reference
            // obtained through Dictionary still shows the contents.
            if (foundDifference)
                _dictionary = newDictionary;
            return foundDifference;
        }

        public bool Remove(T key)
        {
            AllocateDictionary();
            return _dictionary.Remove(key);
        }

        public bool Contains(T key)
        {
            // A null dictionary means all values, so any key is reported present.
            if (_dictionary == null)
                return true;
            else
                return _dictionary.ContainsKey(key);
        }

        public void Clear()
        {
            AllocateDictionary();
            _dictionary.Clear();
        }

        public void SetAll()
        {
            _dictionary = null;
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Keys are joined with a comma and space, in the dictionary's enumeration order.
            foreach (T key in _dictionary.Keys)
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(key.ToString());
            }
            return sb.ToString();
        }

        private void AllocateDictionary()
        {
            // Allocates only when the dictionary is null, so existing contents are kept.
            if (_dictionary == null)
                _dictionary = new Dictionary<T, bool>();
        }
    }
}
