/*
 * Byte-sized kind of a market data entry, held in MdUpdateOrBatchUpdate.Type; Undefined (127) is
 * that class's default until a kind is assigned.
 */
namespace LorraLin.ClientServer.Binary.MD
{
    public enum EntryType : byte
    {
        Undefined = 127,
        Bid = 0,
        Ask = 1,
        Trade = 2,
        IndexValue = 3,
        OpeningPrice = 4,
        ClosingPrice = 5,
        SettlementPrice = 6,
        Imbalance = 10,
        TradeVolume = 11,
        InstrumentState = 38,
        PriceBand = 42,
        // Names 020 (LorraLin.Interface.Core) uses.
        Offer = Ask,
    }
}
