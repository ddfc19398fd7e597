/*
 * Marks its field set as a market data request reject; no fields of its own.
 */
namespace LorraLin.Fix
{
    class MarketDataRequestRejectMapper : MessageMapper, IMarketDataRequestReject
    {
        public MarketDataRequestRejectMapper(IFieldSet fields)
            : base(fields, MsgType.MarketDataRequestReject)
        {
        }
    }
}
