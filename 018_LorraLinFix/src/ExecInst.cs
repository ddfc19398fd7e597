/*
 * Declares the ExecInst codes as byte values from 0 to 42, leaving 29 unassigned and giving one
 * value a second name.
 */
namespace LorraLin.Fix
{
    /// <summary>
    /// ExecInst (18): each value is one FIX code, stored as a coded int ('0'-'9' are 0-9, 'A' is
    /// 10, 'a' is 36). A field holds a list of them.
    /// </summary>
    public enum ExecInst : byte
    {
        /// <summary>
        /// Values here run upward in declaration order, so inserting a member means setting its
        /// value explicitly rather than relying on position.
        /// </summary>
        StayOnOfferSide = 0,
        NotHeld = 1,
        Work = 2,
        GoAlong = 3,
        OverTheDay = 4,
        Held = 5,
        ParticipateDontInitiate = 6,
        StrictScale = 7,
        TryToScale = 8,
        StayOnBidSide = 9,
        NoCross = 10,
        OkToCross = 11,
        CallFirst = 12,
        PercentOfVolume = 13,
        DoNotIncrease = 14,
        DoNotReduce = 15,
        AON = 16,
        ReinstateOnSystemFailure = 17,
        InstitutionsOnly = 18,
        ReinstateOnTradingHalt = 19,
        CancelOnTradingHalt = 20,
        LastPeg = 21,
        MidPricePeg = 22,
        NonNegotiable = 23,
        OpeningPeg = 24,
        MarketPeg = 25,
        CancelOnSystemFailure = 26,
        PrimaryPeg = 27,
        Suspend = 28,
        /// <summary>
        /// No member has the value 29, so a coded 29 casts to an unnamed ExecInst.
        /// </summary>
        CustomerDisplayInstruction = 30,
        Netting = 31,
        PegToVwap = 32,
        TradeAlong = 33,
        TryToStop = 34,
        CancelIfNotBest = 35,
        TrailingStopPeg = 36,
        StrictLimit = 37,
        IgnorePriceValidityChecks = 38,
        PegToLimitPrice = 39,
        WorkToTargetStrategy = 40,
        ExecuteCompleteAndOrKill = 41,
        SIInitiatedOrder = 42,

        /// <summary>
        /// Same value as PegToVwap (32), so both names parse to one value and ToString of 32 may
        /// give either name.
        /// </summary>
        PegtoVWap = PegToVwap,
    }
}
