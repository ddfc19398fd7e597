/*
 * Holds small enums for order validity, price codes, trading phases, trade origin and trade
 * registry kinds. Each is backed by short except TradeRegistryType, which uses int, and some add
 * alias members that reuse an existing value.
 */
namespace IxnoZa.Structures
{
    public enum TimeinForce : short
    {
        ValidForTheDay = 0,
        ValidUntilCancel = 1,
        RunOrCancel = 3,
        AllOrNothing = 4,
        ValidUntilDateSpecified = 6,
        AtTheClose = 7,
        GoodForAuction = 98,
        // Names 020 (LorraLin.Interface.Core) uses.
        Day = ValidForTheDay,
    }

    public enum WPriceCodes : short 
    {
        W = 0,
        L = 1,
        B = 2,
        S = 3,
        S2 = 4,
        S3 = 5,
        none = 9
    }

    public enum TradingPhase : short
    {
        StartOfDayConsultation = 1,
        InterventionBeforeOpening = 2,
        ContinuousTrading = 3,
        EndOfConsultation = 4,
        SurveillanceIntervention = 5,
        MarketClosing = 6,
        MiniBatch = 7,
        Undefined = 8,
        // Names 020 (LorraLin.Interface.Core) uses.
        Close = 9,
        Consultation = 10,
        InBatch = 11,
        Intervention = 12,
        PreOpening = 13,
        RequestOpen = 14,
    }


    public enum TradeOrigin : short
    {
        Electronic = 0,
        MegaBolsa = 1,
        Direct = 2,
        Termo = 3
    }

    public enum TradeRegistryType : int
    {
        Cancellation = 0,
        FirstTrade = 4,
        Creation = 7,
        Resend = 8,
        OPEN = 1,
        INTLAST = 2
    }
}
