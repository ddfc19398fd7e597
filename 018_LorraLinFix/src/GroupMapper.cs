/*
 * Gives a group of repeating fields a typed, list-like view. Each item is a MAPPER whose field set
 * comes from NewItemFieldSet. Reads, searches, copies and enumeration use the base Items list and
 * cast each entry to INTERFACE; Insert and Remove throw InvalidOperationException. Clone builds a
 * new group with the same tags and template, copying items only on request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LorraLin.Common;
using System.Linq;

namespace LorraLin.Fix {
    /// <summary>
    /// Creates a view of a list of fields inside a message field set as a group mapper.
    /// </summary>
    /// <typeparam name="MAPPER">Group mapper type.</typeparam>
    /// <typeparam name="INTERFACE">Field mapper type.</typeparam>
    public class GroupMapper<MAPPER, INTERFACE>
        : GroupMapper, IGroup<INTERFACE>
        where MAPPER : INTERFACE, IFieldMapper, new()
        where INTERFACE : IFieldMapper {
        public GroupMapper(FieldTag groupCountTag, FieldTag startTag)
            : base(groupCountTag, startTag) {
        }

        public GroupMapper(FieldTag groupCountTag, IFieldSet parentFieldSet)
            : base(groupCountTag, parentFieldSet) {
        }

        /// <summary>
        /// Base-level callers asking for an item mapper go through the typed NewItem, so they also
        /// get a MAPPER with its field set already attached.
        /// </summary>
        public override IFieldMapper NewItemMapper() {
            return NewItem();
        }

        INTERFACE IGroup<INTERFACE>.NewItem() {
            return NewItem();
        }

        /// <summary>
        /// The getter reads through GetGroupItem, while the setter writes straight into Items; the
        /// cast throws InvalidCastException if the stored item is not an INTERFACE.
        /// </summary>
        public new INTERFACE this[int index] {
            get {
                return (INTERFACE) GetGroupItem(index);
            }
            set {
                Items[index] = value;
            }
        }

        public int IndexOf(INTERFACE item) {
            return Items.IndexOf(item);
        }

        public void Insert(int index, INTERFACE item) {
            throw new InvalidOperationException("GroupMapper.Insert() is not supported");
        }

        public bool IsReadOnly {
            get {
                return false;
            }
        }

        public void Add(INTERFACE item) {
            base.Add(item);
        }

        public bool Contains(INTERFACE item) {
            return Items.Contains(item);
        }

        /// <summary>
        /// No bounds check is made: with 3 items and arrayIndex 2 the array needs length 5 or more,
        /// otherwise it fails after a partial copy.
        /// </summary>
        public void CopyTo(INTERFACE[] array, int arrayIndex) {
            int count = Items.Count;
            for (int i = 0; i < count; ++i, ++arrayIndex) {
                array[arrayIndex] = (INTERFACE) Items[i];
            }
        }

        public bool Remove(INTERFACE item) {
            throw new InvalidOperationException("GroupMapper.Remove() is not supported");
        }

        IEnumerator<INTERFACE> IEnumerable<INTERFACE>.GetEnumerator() {
            // Cast casts each item lazily, only as the enumerator reaches it.
            return Items.Cast<INTERFACE>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return Items.GetEnumerator();
        }

        public new MAPPER NewItem() {
            var mapper = new MAPPER();
            var fieldSet = NewItemFieldSet();
            mapper.FieldSet = fieldSet;
            return mapper;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// The copy always uses the start-tag constructor, whichever constructor built this group.
        /// </summary>
        public override object Clone(GroupCloneOptions options) {
            var group = new GroupMapper<MAPPER, INTERFACE>(GroupCountTag, StartTag);
            group.TemplateFieldSet = TemplateFieldSet;
            // Items are deep-copied, each through its own Clone, only when options shares a bit
            // with All; otherwise the copy has only the tags and template.
            if ((options & GroupCloneOptions.All) != 0) {
                foreach (IFieldMapper item in Items) {
                    group.Add((IFieldMapper) item.Clone());
                }
            }
            return group;
        }
    }
}
