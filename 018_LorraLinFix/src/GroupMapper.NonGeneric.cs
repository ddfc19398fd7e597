using System;
using System.Collections.Generic;

namespace LorraLin.Fix
{
    /// <summary>
    /// A repeating group: the count tag in the parent field set, the start tag that opens each
    /// item, a template field set that each new item is cloned from, and the items read or added.
    /// Adding or removing an item writes the new count into the parent field set.
    /// </summary>
    public class GroupMapper : IGroup
    {
        private readonly FieldTag _groupCountTag;
        private FieldTag _startTag;
        private readonly List<IFieldMapper> _items = new List<IFieldMapper>();

        public GroupMapper(FieldTag groupCountTag, FieldTag startTag)
        {
            _groupCountTag = groupCountTag;
            _startTag = startTag;
        }

        /// <summary>
        /// Takes the start tag and template of the group parentFieldSet already holds under
        /// groupCountTag; without one the start tag is the template's first field.
        /// </summary>
        public GroupMapper(FieldTag groupCountTag, IFieldSet parentFieldSet)
        {
            _groupCountTag = groupCountTag;
            ParentFieldSet = parentFieldSet;
            IGroup existing = parentFieldSet.GetGroup(groupCountTag);
            if (existing != null)
            {
                _startTag = existing.StartTag;
                TemplateFieldSet = existing.TemplateFieldSet;
            }
        }

        public IFieldSet TemplateFieldSet { get; set; }
        public IFieldSet ParentFieldSet { get; set; }
        public bool GroupCountTagRequired { get; set; }
        public FieldTag GroupCountTag { get { return _groupCountTag; } }

        public FieldTag StartTag
        {
            get
            {
                if (_startTag == FieldTag.Unknown && TemplateFieldSet != null)
                    _startTag = (FieldTag)TemplateFieldSet.FieldIndexMapper.FieldsInOrder[0];
                return _startTag;
            }
        }

        public IList<IFieldMapper> Items { get { return _items; } }
        public int Count { get { return _items.Count; } }
        public int NumLoadedGroupItems { get { return _items.Count; } }
        public int[] FieldsInOrder { get { return TemplateFieldSet.FieldIndexMapper.FieldsInOrder; } }

        /// <summary>
        /// A copy of the template, without values.
        /// </summary>
        public IFieldSet NewItemFieldSet()
        {
            return (IFieldSet)TemplateFieldSet.Clone(false);
        }

        public virtual IFieldMapper NewItemMapper()
        {
            return new FieldMapper(NewItemFieldSet());
        }

        public IFieldMapper GetGroupItem(int index)
        {
            return _items[index];
        }

        public void Add(IFieldMapper item)
        {
            _items.Add(item);
            UpdateParentCount();
        }

        /// <summary>
        /// Tags of the template, nested group count tags included.
        /// </summary>
        public bool ExplicitlyContainsField(FieldTag fieldTag)
        {
            return TemplateFieldSet != null && TemplateFieldSet.ExplicitlyContainsField(fieldTag);
        }

        public void ClearGroup()
        {
            _items.Clear();
            UpdateParentCount();
        }

        public void Clear()
        {
            ClearGroup();
        }

        public bool RemoveGroupItem(int index)
        {
            if (index < 0 || index >= _items.Count) return false;
            _items.RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            if (RemoveGroupItem(index)) UpdateParentCount();
        }

        public object Clone()
        {
            return Clone(GroupCloneOptions.All);
        }

        /// <summary>
        /// Same tags and template; the items are cloned (CloneChildren), shared
        /// (ReferenceChildren) or left out.
        /// </summary>
        public virtual object Clone(GroupCloneOptions options)
        {
            var group = new GroupMapper(_groupCountTag, _startTag);
            group.TemplateFieldSet = TemplateFieldSet;
            group.GroupCountTagRequired = GroupCountTagRequired;
            foreach (IFieldMapper item in _items)
            {
                if ((options & GroupCloneOptions.CloneChildren) != 0) group._items.Add((IFieldMapper)item.Clone());
                else if ((options & GroupCloneOptions.ReferenceChildren) != 0) group._items.Add(item);
            }
            return group;
        }

        /// <summary>
        /// Groups are equal with the same count tag and items of equal fields, in order.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as IGroup;
            if (other == null || other.GroupCountTag != _groupCountTag || other.NumLoadedGroupItems != _items.Count) return false;
            for (int i = 0; i < _items.Count; i++)
            {
                IFieldSet mine = _items[i].FieldSet, theirs = other.GetGroupItem(i).FieldSet;
                if (!mine.GetComplement(theirs).IsEmpty || !theirs.GetComplement(mine).IsEmpty) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return (int)_groupCountTag;
        }

        private void UpdateParentCount()
        {
            if (ParentFieldSet != null) ((IWriteableFieldSet)ParentFieldSet).SetInt(_groupCountTag, _items.Count);
        }
    }
}
