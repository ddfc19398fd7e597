namespace LorraLin.Fix
{
    /// <summary>
    /// OrdType (40), stored as a coded int ('G' is 16). Undefined is 255.
    /// </summary>
    public enum OrdType : byte
    {
        Market = 1,
        Limit = 2,
        Stop = 3,
        StopLimit = 4,
        MarketClose = 5,
        LimitOrBetter = 7,
        FxSwap = 16,
        Funari = 18,
        MIT = 19,
        Undefined = 255,

        Limited = Limit,
        StopLimited = StopLimit,
    }
}
