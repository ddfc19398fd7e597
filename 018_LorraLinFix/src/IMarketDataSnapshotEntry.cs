namespace LorraLin.Fix
{
    /// <summary>
    /// One entry of a MarketDataSnapshotFullRefresh's NoMDEntries group.
    /// </summary>
    public interface IMarketDataSnapshotEntry : IMarketDataEntry
    {
    }
}
