/*
 * Holds a filter's set of accepted values, where a null dictionary means "all values accepted" and
 * an allocated one, even an empty one, lists exactly the accepted values. Values, SetValues, Set
 * and SetAll notify the owning container after changing the set; Remove and Clear change it
 * silently. Any method that adds, removes or clears first turns the "all" state into an explicit
 * empty set.
 */
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using Print = LorraLin.Common.Print;
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Implements a a filter based on a Dictionary for quick search.
    /// The set can be initialized to contain all values.
    /// requires a reference to a IFilterContainer object, to be notified when the values change.
    /// </summary>
    internal class DictionaryFilterItem<T> : LorraLin.Common.Containers.ISet<T>, IReadonlySet<T>
    {
        /// <summary>
        /// Keys are the accepted values; the bool is always true and only the keys are used.
        /// </summary>
        private Dictionary<T, bool> _values;
        private IFilterItemContainer _container; // parent object, called when the data values are changed.

        public DictionaryFilterItem(IFilterItemContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Returns -1 in the "all" state, so it cannot be used as a size without checking IsSetAll
        /// first.
        /// </summary>
        public int Count
        {
            get
            {
                if (_values != null)
                    return _values.Count;
                else
                    return -1;
            }
        }

        /// <summary>
        /// True only for an explicit empty set; the "all" state reports -1 and is not empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return Count == 0; }
        }

        public IEnumerable<T> Values
        {
            get
            {
                if (_values == null)
                    return null;

                return _values.Keys;
            }
            // Null switches to "all"; otherwise the contents are replaced in the same dictionary,
            // and duplicate input values collapse into one key.
            set
            {
                if (value != null)
                {
                    var values = GetOrCreateValues();
                    values.Clear();
                    foreach (T v in value)
                    {
                        if (object.Equals(v, null))
                            throw new ArgumentNullException("None of the values supplied to DictionaryFilterItem.Values can be null.");

                        values[v] = true;
                    }
                }
                else
                    _values = null;

                NotifyFilterUpdated();
            }
        }

        public bool IsSetAll
        {
            get { return _values == null; }
        }

        /// <summary>
        /// Returns the dictionary itself, so it is null in the "all" state and changes object after
        /// SetAll followed by a new set.
        /// </summary>
        public object SyncRoot { get { return _values; } }

        #region IEnumerable<T> Members

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            if (_values == null)
                throw new InvalidOperationException("Can't call GetEnumerator() on a DictionaryFilterItem with IsSetAll=true.");

            return _values.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _values.Keys.GetEnumerator();
        }

        #endregion

        #region ISet<T> Members

        /// <summary>
        /// Returns true for any key in the "all" state.
        /// </summary>
        public bool Contains(T key)
        {
            // Null values are not allowed.
            return _values == null || _values.ContainsKey(key);
        }

        public override string ToString()
        {
            if (_values == null)
                return "<all>";

            if (_values.Count == 0)
                return "<none>";

            return Print.PrintEnumerable(_values.Keys, ", ");
        }

        #endregion

        #region IReadonlySet<T> Members

        public bool IsSet(T value)
        {
            // The null check comes before ContainsKey because a Dictionary lookup throws on a null
            // key; a null value counts as set only in the "all" state.
            return _values == null || (!object.Equals(value, null) && _values.ContainsKey(value));
        }

        #endregion

        #region ISet<T> Members

        public void SetValues(object sender, IEnumerable<T> values)
        {
            Values = values;
        }

        /// <summary>
        /// Dictionary.Add throws if the value is already present. From the "all" state the filter
        /// narrows to just this value, for example Set(5) leaves only 5 accepted.
        /// </summary>
        public void Set(T value)
        {
            var values = GetOrCreateValues();
            values.Add(value, true);
            NotifyFilterUpdated();
        }

        public void Set(params T[] values)
        {
            foreach (var value in values)
                GetOrCreateValues().Add(value, true);

            NotifyFilterUpdated();
        }

        /// <summary>
        /// Does not notify the container. From the "all" state it leaves an empty set, as Clear does.
        /// </summary>
        public bool Remove(T value)
        {
            return GetOrCreateValues().Remove(value);
        }

        public void SetAll()
        {
            _values = null;
            NotifyFilterUpdated();
        }

        /// <summary>
        /// Keeps the same dictionary object, so SyncRoot is unchanged when the set was already
        /// explicit.
        /// </summary>
        public void Clear()
        {
            var values = GetOrCreateValues();
            values.Clear();
        }
        #endregion

        private void NotifyFilterUpdated()
        {
            _container.NotifyFilterUpdated();
        }

        /// <summary>
        /// Turns the "all" state into an explicit empty set on first use, which is why adding to an
        /// "all" filter narrows it.
        /// </summary>
        private Dictionary<T, bool> GetOrCreateValues()
        {
            if (_values == null)
                _values = new Dictionary<T, bool>();

            return _values;
        }
    }
}
