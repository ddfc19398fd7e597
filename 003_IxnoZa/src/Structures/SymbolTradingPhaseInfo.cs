using System;

namespace IxnoZa.Structures
{
    /// <summary>
    /// One symbol's trading phase as an EF15 (EFSymbolTradingPhaseMsg) carries it.
    /// </summary>
    public class SymbolTradingPhaseInfo
    {
        public string Symbol { get; set; }
        public TradingPhase TradingPhase { get; set; }
        public DateTime UpdateDateTime { get; set; }
    }
}
