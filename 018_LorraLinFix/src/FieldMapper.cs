using System;
using System.Collections.Generic;
using System.Linq;

namespace LorraLin.Fix
{
    /// <summary>
    /// Typed view over a field set. Subclasses map properties to tags and set up their repeating
    /// groups in InitGroups, which the field-set constructor calls (so it runs before the
    /// subclass constructor body).
    /// </summary>
    public class FieldMapper : IFieldMapper
    {
        protected IFieldSet _fields;

        /// <summary>
        /// No field set until FieldSet is assigned (group items get theirs from the group).
        /// </summary>
        public FieldMapper()
        {
        }

        public FieldMapper(IFieldSet fields)
        {
            _fields = fields;
            InitGroups(fields);
        }

        /// <summary>
        /// Copy over a deep clone of other's field set.
        /// </summary>
        public FieldMapper(FieldMapper other)
            : this((IFieldSet)other._fields.Clone())
        {
        }

        public virtual IFieldSet FieldSet
        {
            get { return _fields; }
            set { _fields = value; }
        }

        public IEnumerator<KeyValuePair<FieldTag, IData>> AllFields
        {
            get { return _fields.GetEnumerator(); }
        }

        /// <summary>
        /// Nothing to set up here; mappers with groups override it.
        /// </summary>
        protected virtual void InitGroups(IFieldSet fields)
        {
        }

        /// <summary>
        /// Puts group into fields under its count tag, with the template of the group already
        /// there (else createTemplate's). A group of the same class already there (a cloned
        /// message) is kept and returned instead; items of another kind of group move over.
        /// </summary>
        protected IGroup InitGroup(FieldTag groupCountTag, IFieldSet fields, IGroup group, Func<IFieldSet> createTemplate)
        {
            if (group == null) return null;
            IGroup existing = fields.GetGroup(groupCountTag);
            if (existing != null && existing != group && existing.GetType() == group.GetType()) return existing;
            if (existing != null && existing != group && existing.TemplateFieldSet != null)
                group.TemplateFieldSet = existing.TemplateFieldSet;
            if (group.TemplateFieldSet == null && createTemplate != null)
                group.TemplateFieldSet = createTemplate();
            fields.AddGroup(group);
            if (existing != null && existing != group) MoveItems(existing, group);
            return group;
        }

        protected IGroup<T> InitGroup<T>(FieldTag groupCountTag, IFieldSet fields, IGroup<T> group, Func<IFieldSet> createTemplate)
            where T : IFieldMapper
        {
            return (IGroup<T>)InitGroup(groupCountTag, fields, (IGroup)group, createTemplate);
        }

        /// <summary>
        /// Puts group into this mapper's field set under its count tag, taking over the items of
        /// a group that was there.
        /// </summary>
        protected void TryAddGroup(IGroup group)
        {
            if (_fields == null || group == null) return;
            IGroup existing = _fields.GetGroup(group.GroupCountTag);
            if (existing == group) return;
            _fields.AddGroup(group);
            if (existing != null) MoveItems(existing, group);
        }

        private static void MoveItems(IGroup from, IGroup to)
        {
            int count = from.NumLoadedGroupItems;
            for (int i = 0; i < count; i++)
            {
                IFieldMapper item = to.NewItemMapper();
                item.FieldSet = from.GetGroupItem(i).FieldSet;
                to.Add(item);
            }
        }

        /// <summary>
        /// Copies other's fields and group items into this one; with onlyValidFields only the
        /// tags this field set lists.
        /// </summary>
        public void CopyFields(IFieldMapper other, bool onlyValidFields)
        {
            IFieldSet from = other.FieldSet;
            foreach (var field in from.BaseFields.ToList())
            {
                if (!onlyValidFields || _fields.FieldIndexMapper.ExplicitlyContainsField(field.Key))
                    _fields.SetData(field.Key, (IData)field.Value.Clone());
            }
            foreach (var pair in from.Groups.ToList())
            {
                IGroup group = _fields.GetGroup(pair.Key);
                if (group == null)
                {
                    if (!onlyValidFields) _fields.AddGroup((IGroup)pair.Value.Clone());
                    continue;
                }
                group.ClearGroup();
                int count = pair.Value.NumLoadedGroupItems;
                for (int i = 0; i < count; i++)
                {
                    IFieldMapper item = group.NewItemMapper();
                    item.CopyFields(pair.Value.GetGroupItem(i), onlyValidFields);
                    group.Add(item);
                }
            }
        }

        /// <summary>
        /// True when every field of other is here with the same value.
        /// </summary>
        public bool HasAllfields(IFieldMapper other)
        {
            return other.FieldSet.GetComplement(_fields).IsEmpty;
        }

        /// <summary>
        /// The fields of this mapper that other lacks or holds with another value.
        /// </summary>
        public virtual IFieldMapper GetComplement(IFieldMapper other)
        {
            return new FieldMapper(_fields.GetComplement(other.FieldSet));
        }

        public virtual object Clone()
        {
            return Clone(true);
        }

        /// <summary>
        /// With cloneFields false the field values are shared with this mapper.
        /// </summary>
        public object Clone(bool cloneFields)
        {
            return Clone((IFieldSet)_fields.Clone(cloneFields));
        }

        /// <summary>
        /// A mapper of this kind over fieldSet; subclasses return their own type.
        /// </summary>
        public virtual object Clone(IFieldSet fieldSet)
        {
            return new FieldMapper(fieldSet);
        }

        public string ToStringSuppressingFields(params FieldTag[] tags)
        {
            return _fields.ToStringSuppressingFields(tags);
        }

        public override string ToString()
        {
            return _fields == null ? base.ToString() : _fields.ToString();
        }
    }
}
