/*
 * Walks a MappedFieldSet's fields, which are stored under int keys, and yields each one as a
 * FieldTag/IData pair. The key is mapped through the set's FieldIndexMapper each time Current is
 * read. The enumerator is also its own enumerable: both GetEnumerator methods return this same
 * instance, so one foreach consumes it and a later one sees only what is left unless Reset runs
 * first.
 */
using System.Collections.Generic;

namespace LorraLin.Fix
{
    internal class BaseFieldSetEnumerator<FIELD_DICT, GROUP_DICT> : IEnumerator<KeyValuePair<FieldTag, IData>>, IEnumerable<KeyValuePair<FieldTag, IData>>
        where FIELD_DICT : IDictionary<int, IData>, new()
        where GROUP_DICT : IDictionary<FieldTag, IGroup>, new()
    {
        MappedFieldSet<FIELD_DICT, GROUP_DICT> _originalFieldSet;
        IEnumerator<KeyValuePair<int, IData>> _enumerator;

        public BaseFieldSetEnumerator(MappedFieldSet<FIELD_DICT, GROUP_DICT> fields)
        {
            _originalFieldSet = fields;
            Reset();
        }
        public KeyValuePair<FieldTag, IData> Current
        {
            get
            {
                KeyValuePair<int, IData> currItem = _enumerator.Current;
                return new KeyValuePair<FieldTag, IData>(_originalFieldSet.FieldIndexMapper.ToField(currItem.Key), currItem.Value);
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return this.Current; }
        }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            // Takes a fresh enumerator from the set's Fields dictionary, so enumeration restarts
            // from its first entry.
            _enumerator = _originalFieldSet.Fields.GetEnumerator();
        }

        public void Dispose()
        {
            _enumerator.Dispose();
        }

        IEnumerator<KeyValuePair<FieldTag, IData>> IEnumerable<KeyValuePair<FieldTag, IData>>.GetEnumerator()
        {
            return this;
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this;
        }
    }
}
