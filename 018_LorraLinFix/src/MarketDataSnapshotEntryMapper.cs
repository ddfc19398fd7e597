namespace LorraLin.Fix
{
    /// <summary>
    /// One entry of a market data snapshot, read through AllMapper with no message type. Clone
    /// copies it through the copy constructor.
    /// </summary>
    public class MarketDataSnapshotEntryMapper : AllMapper, IMarketDataSnapshotEntry
    {
        public MarketDataSnapshotEntryMapper()
            :base(MsgType.Unknown)
        {
        }

        public MarketDataSnapshotEntryMapper(MarketDataSnapshotEntryMapper other)
            : base(other)
        {
        }

        public override object Clone()
        {
            return new MarketDataSnapshotEntryMapper(this);
        }
    }
}
