/*
 * Compares two VirtualOrder values and yields one tuple per differing field: a
 * StrategyParameterType tag, then a's value, then b's value as text. Only OrderID, OrigClOrdID and
 * ExecutionOption are checked, in that order, and equal orders yield nothing. Being an iterator,
 * it does no work, and does not fail on a null order, until enumerated.
 */
using System.Collections.Generic;
using LorraLin.Common.Utils;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core.Utilities
{
    public static class VoDifference
    {
        public static IEnumerable<tuple<StrategyParameterType, string, string>> GetDifference(VirtualOrder a, VirtualOrder b)
        {
            if (a.OrderID != b.OrderID)
            {
                yield return tuple.Make<StrategyParameterType, string, string>(StrategyParameterType.OID, a.OrderID, b.OrderID);
            }
            if (a.OrigClOrdID != b.OrigClOrdID)
            {
                yield return tuple.Make<StrategyParameterType, string, string>(StrategyParameterType.RID, a.OrigClOrdID, b.OrigClOrdID);
            }
            if (a.ExecutionOption != b.ExecutionOption)
            {
                yield return tuple.Make<StrategyParameterType, string, string>(StrategyParameterType.ORE, a.ExecutionOption.ToString(), b.ExecutionOption.ToString());
            }
        }
    }
}
