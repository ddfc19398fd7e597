using System; using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
    /// Undefined is 255 because 0 is used by Bid.
    /// </summary>
    public enum MDEntryType : byte
    {
        /// <summary>
        /// The gaps between codes are deliberate; only the listed codes are defined.
        /// </summary>
        Undefined = 255,
        Bid = 0,
        Offer = 1,
        Trade = 2,
        IndexValue = 3,
        OpeningPrice = 4,
        ClosingPrice = 5,
        SettlementPrice = 6,
        TradingSessionHighPrice = 7,
        TradingSessionLowPrice = 8,
        TradingSessionVwapPrice = 9,
        Imbalance = 10,
        TradeVolume = 11,
        OpenInterest = 12,
        CompositeUnderlyingPrice = 13,
        EmptyBook = 19,
        SessionHighBid = 23,
        SessionLowAsk = 24,
        TopOfBookOffer = 33,
        TopOfBookBid = 35,
        ReferentialPrices = 36,
        InstrumentTradingPhase = 37,
        InstrumentState = 38,
        AggregatedBid = 40,
        AggregatedOffer = 41,
        PriceBand = 42,
        QuantityBand = 43,
    }
}
