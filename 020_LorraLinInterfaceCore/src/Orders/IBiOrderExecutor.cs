/*
 * Runs a two-sided order and returns text; it can be cloned.
 */
using System;

namespace LorraLin.Interface.Core.Orders
{
    interface IBiOrderExecutor : ICloneable
    {
        bool FirstInGroup { get; set; }

        string Execute(IUiOrder order);
    }
}
