/*
 * Adds an IList<BASE> view to a typed group through explicit interface members that forward to the
 * typed list and its Items. Reads cast an item up to BASE. Writes through Insert or Remove cast
 * BASE down to INTERFACE, so a BASE item that is not an INTERFACE throws InvalidCastException
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LorraLin.Fix
{
    /// <summary>
    /// A typed group that can also be seen as a group of a base interface of its items, e.g.
    /// snapshot entries as IGroup&lt;IMarketDataEntry&gt;.
    /// </summary>
    public class GroupMapper<MAPPER, INTERFACE, BASE>
        : GroupMapper<MAPPER, INTERFACE>, IGroup<BASE>
        where MAPPER : INTERFACE, IFieldMapper, new()
        where INTERFACE : BASE
        where BASE : IFieldMapper
    {
        public GroupMapper(FieldTag groupCountTag, FieldTag startTag)
            : base(groupCountTag, startTag)
        {
        }

        public GroupMapper(FieldTag groupCountTag, IFieldSet parentFieldSet)
            : base(groupCountTag, parentFieldSet)
        {
        }

        BASE IGroup<BASE>.NewItem() { return NewItem(); }

        BASE IList<BASE>.this[int index]
        {
            get { return this[index]; }
            set { Items[index] = value; }
        }

        int IList<BASE>.IndexOf(BASE item) { return Items.IndexOf(item); }
        void IList<BASE>.Insert(int index, BASE item) { Insert(index, (INTERFACE)item); }
        /// <summary>
        /// Add takes an IFieldMapper, which BASE already is, so no down cast is made here.
        /// </summary>
        void ICollection<BASE>.Add(BASE item) { Add((IFieldMapper)item); }
        bool ICollection<BASE>.Contains(BASE item) { return Items.Contains(item); }
        bool ICollection<BASE>.Remove(BASE item) { return Remove((INTERFACE)item); }

        void ICollection<BASE>.CopyTo(BASE[] array, int arrayIndex)
        {
            // Each item is cast to BASE and written from arrayIndex on.
            foreach (IFieldMapper item in Items) array[arrayIndex++] = (BASE)item;
        }

        IEnumerator<BASE> IEnumerable<BASE>.GetEnumerator() { return Items.Cast<BASE>().GetEnumerator(); }
    }
}
