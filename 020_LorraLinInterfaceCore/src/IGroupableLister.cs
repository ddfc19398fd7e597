/*
 * Exposes a collection of groupable items of type T through one property.
 */
using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
    public interface IGroupableLister<T> where T : class
    {
        ICollection<IGroupable<T>> List { get; }
    }

}
