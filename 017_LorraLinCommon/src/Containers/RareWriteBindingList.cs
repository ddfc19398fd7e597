using System.Collections.Generic;
using System.ComponentModel;

namespace LorraLin.Common.Containers
{
    /// <summary>
    /// Copy-on-write list (see RareWriteListBase) kept in BindingLists.
    /// </summary>
    public class RareWriteBindingList<TValue> : RareWriteListBase<BindingList<TValue>, TValue>
    {
        public RareWriteBindingList()
            : base(l => new BindingList<TValue>(new List<TValue>(l)))
        {
        }
    }
}
