/*
 * Enumerates a mapped field set lazily, in wire order. Walk is an iterator, so fields are produced
 * one MoveNext at a time, and Reset starts a fresh Walk. Each base field is followed by the fields
 * of its group's loaded items, when that field's tag has a group.
 */
using System.Collections;
using System.Collections.Generic;

namespace LorraLin.Fix
{
    /// <summary>
    /// All fields of a field set in index order, as they go on the wire: after a group's count
    /// field come the fields of each of its items.
    /// </summary>
    internal class FieldSetEnumerator<FIELD_DICT, GROUP_DICT> : IEnumerator<KeyValuePair<FieldTag, IData>>
        where FIELD_DICT : IDictionary<int, IData>, new()
        where GROUP_DICT : IDictionary<FieldTag, IGroup>, new()
    {
        readonly MappedFieldSet<FIELD_DICT, GROUP_DICT> _fieldSet;
        IEnumerator<KeyValuePair<FieldTag, IData>> _current;

        public FieldSetEnumerator(MappedFieldSet<FIELD_DICT, GROUP_DICT> fieldSet)
        {
            _fieldSet = fieldSet;
            // Reset builds the first iterator; without it _current would be null and Current or
            // MoveNext would fail.
            Reset();
        }

        public KeyValuePair<FieldTag, IData> Current { get { return _current.Current; } }
        object IEnumerator.Current { get { return Current; } }

        public bool MoveNext()
        {
            return _current.MoveNext();
        }

        public void Reset()
        {
            _current = Walk().GetEnumerator();
        }

        public void Dispose()
        {
            _current.Dispose();
        }

        IEnumerable<KeyValuePair<FieldTag, IData>> Walk()
        {
            foreach (var field in _fieldSet.BaseFields)
            {
                yield return field;
                IGroup group = _fieldSet.GetGroup(field.Key);
                if (group == null) continue;
                // Only loaded items are walked, and each item's own AllFields supplies its fields.
                int count = group.NumLoadedGroupItems;
                for (int i = 0; i < count; i++)
                    foreach (var itemField in group.GetGroupItem(i).FieldSet.AllFields)
                        yield return itemField;
            }
        }
    }
}
