/*
 * Holds one trade as plain auto-properties with no checks or logic. Any value a reader sets passes
 * through unchanged, including null strings and default dates. An unset field keeps its type's
 * default, such as zero prices or DateTime.MinValue.
 */
using System;

namespace IxnoZa.Structures
{
    /// <summary>
    /// One trade as an EF06 (EFTradeMsg) carries it.
    /// </summary>
    public class Trade
    {
        public string Symbol { get; set; }
        public float Price { get; set; }
        public float MaxPrice { get; set; }
        public float MinPrice { get; set; }
        public long Volume { get; set; }
        public long VolumeDay { get; set; }
        public DateTime TransectTime { get; set; }
        public DateTime MsgDateTime { get; set; }
        public string BuyingParty { get; set; }
        public string SellingParty { get; set; }
        public TradeOrigin Origin { get; set; }
        public MarketSegmentEF MarketSegment { get; set; }
        public int TradeNumber { get; set; }
    }
}
