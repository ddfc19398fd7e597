/*
 * Exposes a group of IUiSecurity objects and how many there are.
 */
using System.Collections.Generic;

namespace LorraLin.Interface.Core.Feeding
{
    internal interface IMultiUiSecurity
    {
        int SecurityCount { get; }

        ICollection<IUiSecurity> Securities { get; }
    }
}
