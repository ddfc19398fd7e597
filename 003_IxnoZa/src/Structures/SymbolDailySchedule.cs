using System;

namespace IxnoZa.Structures
{
    /// <summary>
    /// A symbol's trading day (start, effective end, end) sent with the logon response.
    /// </summary>
    public class SymbolDailySchedule
    {
        public SymbolDailySchedule(string symbol, DateTime startOfTradingDay, DateTime effectiveEndOfTradingDay, DateTime endOfTradingDay)
        {
            Symbol = symbol;
            StartOfTradingDay = startOfTradingDay;
            EffectiveEndOfTradingDay = effectiveEndOfTradingDay;
            EndOfTradingDay = endOfTradingDay;
        }

        public string Symbol { get; private set; }
        public DateTime StartOfTradingDay { get; private set; }
        public DateTime EffectiveEndOfTradingDay { get; private set; }
        public DateTime EndOfTradingDay { get; private set; }
    }
}
