/*
 * Checks an order against a time and returns a text result.
 */
using System;

namespace LorraLin.Interface.Core.Orders
{
    interface IUiOrderFilter
    {
        string Filter(IUiOrder order, DateTime time);
    }
}
