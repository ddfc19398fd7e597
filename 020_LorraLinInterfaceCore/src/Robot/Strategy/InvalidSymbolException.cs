using System;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    /// <summary>
    /// A strategy leg names a symbol the program has no information about; Symbol names it.
    /// </summary>
    internal class InvalidSymbolException : Exception
    {
        public InvalidSymbolException(string symbol)
            : base("Invalid symbol: " + symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; private set; }
    }
}
