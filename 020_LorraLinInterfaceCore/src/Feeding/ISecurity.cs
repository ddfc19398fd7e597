using LorraLin.Common.Utils;
using LorraLin.Fix;
using System;
using System.Collections.Generic;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// A security. Can be an instrument or a market structure or a contingency order for instance
    /// </summary>
    public interface ISecurity
    {
        /// <summary>
        /// The handler receives two securities.
        /// </summary>
        event Deleg<ISecurity, ISecurity> Updated;

        int Id { get; set; }
        string Symbol { get; set; }
        string ShortDesc { get; }
        string InternalRepresentation { get; }

        string SecurityID { get; }
        string SecurityIDSource { get; }
        string SecurityIDSourceFixCode { get; }
        string ISIN { get; }
        string Asset { get; }
        string UnderlyingSymbol { get; }
        string UnderlyingIndex { get; }
        string GroupId { get; }
        string SignalSource { get; }

        bool IsOption { get; }
        bool IsFuture { get; }
        bool IsDi { get; }
        bool IsFrc { get; }
        bool IsPxInPoints { get; }
        bool IsBvsp { get; }
        bool IsBmf { get; }

        bool NoMarketData { get; }

        /// <summary>
        /// Null means no value is set.
        /// </summary>
        int? RoundLot { get; }
        /// <summary>
        /// Settable, unlike the other descriptive fields, so a caller can override the number of
        /// digits.
        /// </summary>
        int? DecimalDigits { get; set; }

        double ContractMultiplier { get; }
        double StrikePrice { get; }
        double MinPriceIncrement { get; }
        SecurityType SecurityType { get; }
        DateTime MaturityDate { get; }
        Exchange Exchange { get; }
        string ExchangeString { get; }

        /// <summary>
        /// Times of day kept as offsets, not full dates.
        /// </summary>
        TimeSpan StartOfTradingDay { get; }
        TimeSpan EndOfTradingDay { get; }
        /// <summary>
        /// Used as safe periods to update BT1010 and avoid CROSS issues across both sessions
        /// </summary>
        TimeSpan SafeEndOfTradingDay { get; }
        /// <summary>
        /// Used as safe periods to update BT1010 and avoid CROSS issues across both sessions
        /// </summary>
        TimeSpan SafeStartOfTradingDay { get; }

        /// <summary>
        /// Text kept alongside each safe time.
        /// </summary>
        string SafeStartOfTradingDaySource { get; }
        string SafeEndOfTradingDaySource { get; }

        IEnumerable<string> UnderlyingSymbols { get;}

        double PricePercentLimit { get; }
        long Position { get; }
        bool AllowNegativePx { get; }

        /// <summary>
        /// Returns object, so callers must cast the result back.
        /// </summary>
        object Clone();
    }

    /// <summary>
    /// Values are explicit and not contiguous, so they can be stored or exchanged as numbers;
    /// Unknown is 0 and is the default.
    /// </summary>
    public enum SecurityType
    {
        Unknown = 0,
        Cash = 9,
        Index = 18,
        Corp = 6,
        /// <summary>
        /// Values from 1001 upward sit apart from the small codes above them.
        /// </summary>
        Option = 1001,
        OptionExc = 1002,
        Fractional = 1003,
        Forward = 1004,
        Future = 1005,
        FutureOption = 1006,
    }
}
