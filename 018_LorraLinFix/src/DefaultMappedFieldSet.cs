/*
 * Specializes the mapped field set with sorted dictionaries, so fields stay ordered by mapped
 * index and groups by count tag. Clone builds a new set that either holds cloned field data or
 * shares the same data objects. It then clones every group and makes the new set the parent of
 * each copy.
 */
using System.Collections.Generic;

namespace LorraLin.Fix
{
    public sealed class DefaultMappedFieldSet : MappedFieldSet<SortedDictionary<int,IData>,SortedDictionary<FieldTag,IGroup>>
    {
        public DefaultMappedFieldSet(IFieldIndexMapper fieldMapper)
            : base(fieldMapper)
        {
            _fields = new SortedDictionary<int, IData>();
            _groups = new SortedDictionary<FieldTag, IGroup>();
        }

        public DefaultMappedFieldSet(IFieldIndexMapper fieldMapper, SortedDictionary<int, IData> fields)
            : base(fieldMapper)
        {
            // Copies the entries into a new dictionary, so later adds or removes leave the
            // caller's dictionary untouched, while the IData objects themselves stay shared.
            _fields = new SortedDictionary<int, IData>(fields);
            _groups = new SortedDictionary<FieldTag, IGroup>();
        }
        public override object Clone(bool cloneFieldData)
        {
            DefaultMappedFieldSet result;

            if (cloneFieldData)
            {
                result = new DefaultMappedFieldSet(this._fieldIndexMapper);
                foreach (KeyValuePair<int, IData> kv in _fields)
                {
                    IData fd = kv.Value;
                    fd = (IData)fd.Clone();
                    result._fields.Add(kv.Key, fd);
                }
            }
            else result = new DefaultMappedFieldSet(this._fieldIndexMapper, this._fields);

            result._parentFieldSet = this._parentFieldSet;

            foreach (KeyValuePair<FieldTag, IGroup> kv in _groups)
            {
                IGroup mfg = (IGroup)kv.Value.Clone(cloneFieldData ? GroupCloneOptions.Data : GroupCloneOptions.Tags);
                result._groups.Add(kv.Key, mfg);
                // Reparents the group copy to the new set rather than leaving whatever parent the
                // group's Clone gave it.
                mfg.ParentFieldSet = result;
            }

            return result;
        }
    }
}
