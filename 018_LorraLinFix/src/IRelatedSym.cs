namespace LorraLin.Fix
{
    /// <summary>
    /// One instrument of a MarketDataRequest's NoRelatedSym group.
    /// </summary>
    public interface IRelatedSym : IInstrument
    {
    }
}
