/*
 * Tracks a set of symbols and a StrategyValue for each. Symbols are added or replaced, and
 * RequestStrategyValues asks for values. Events report either one updated value or all values at
 * once.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
    public interface IStrategyValueRequest
    {
        event DelegVoid AllStrategyValuesUpdated;
        event Deleg<object, StrategyValue> StrategyValueUpdated;
        string StatusDesc { get; }


        IEnumerable<string> GetSymbols();
        bool HasSymbol(string symbol);
        bool AddSymbol(string symbol);
        bool SetSymbols(IEnumerable<string> symbols);

        StrategyValue GetStrategyValue(string symbol);

        void RequestStrategyValues();
    }
}
