namespace LorraLin.Fix
{
    /// <summary>
    /// Flag that identifies a market data entry
    /// </summary>
    public enum OpenCloseSettlFlag : int
    {
        /// <summary>
        /// int.MinValue marks an unset flag because 0 is a valid code.
        /// </summary>
        Undefined = int.MinValue,
        DailyOpenClose = 0,
        SessionOpenClose = 1,
        DeliverySettlement = 2,
        Expected = 3,
        PreviousBusinessDay = 4,
        TheoreticalPx = 5,
        // Names 020 (LorraLin.Interface.Core) uses.
        DailyOpenPrice = 0,
        RestatementDayOpenPrice = 0,
    }
}
