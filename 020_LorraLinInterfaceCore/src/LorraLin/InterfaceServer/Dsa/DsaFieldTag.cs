/*
 * Maps strategy parameter names to the integer tag numbers used on orders; casting a member to int
 * gives its tag.
 */
namespace LorraLin.InterfaceServer.Dsa
{
    public enum DsaFieldTag
    {
        /// <summary>
        /// These two values lie far below the main block that starts at 20768.
        /// </summary>
        AggressorIndicator = 1057,
        UserMemo = 5149,

        /// <summary>
        /// Values mostly rise by one from here, but there are gaps at 20790–20797, 20799,
        /// 20808–20809 and 20838–20839. A tag therefore cannot be computed as an offset from
        /// CountCrossOrders.
        /// </summary>
        CountCrossOrders = 20768,
        BidAskOnTheBook = 20769,
        ForceCompletion = 20770,
        MaxReplaces = 20771,
        OfferInterval = 20772,
        ResetOrder = 20773,
        IgnoredQuantity = 20774,
        MaxParticipationRate = 20775,
        MinParticipationRate = 20776,
        LegMaxParticipationRate = 20777,
        LegIgnoredQuantity = 20778,
        LegBidAskOnTheBookDepth = 20779,
        LegCashOrdQty = 20780,
        SpreadMethod = 20781,
        TargetSpread = 20782,
        WaitLeg = 20783,
        CompensateCoefficient = 20784,
        CancelOffersOutsideDepth = 20785,
        BidAskOnTheBookWithMargin = 20786,
        MaxLostLegPriceDiff = 20787,
        StartLimit = 20788,
        StartPx = 20789,
        LegLastQty = 20798,
        LegCumQty = 20800,
        LegAvgPx = 20801,
        LegOpenQty = 20802,
        LegOpenPx = 20803,
        MultipleOffers = 20804,
        WaitLargerSide = 20805,
        OpenPx = 20806,
        OpenQty = 20807,
        /// <summary>
        /// EvvifenDsaFieldTag also has a ParticipateOwnVolume member, valued 11120. The two enums
        /// do not share numbers, so casting between them through int does not carry names across.
        /// </summary>
        ParticipateOwnVolume = 20810,
        AcumulateOutOfPriceLimit = 20811,
        NoParticipationRateLevels = 20812,
        ParticipationRateLevel = 20813,
        ParticipationPriceLevel = 20814,
        LastPriceMaxPercentVar = 20815,
        AskBidMaxPercentVar = 20816,
        PlacePxEstimation = 20817,
        LegPlacePxEstimation = 20818,
        LastPriceMaxIncVar = 20819,
        LegWorkDays = 20820,
        LegMaxMissQty = 20821,
        SuspendTime = 20822,
        LegRate = 20823,
        KeepMultipleOffer = 20824,
        PlaceOnlyTopOffer = 20825,
        AutoResolveInterval = 20826,
        LegPxMultiplier = 20827,
        PriceStopLoss = 20828,
        PriceSendOrderLoss = 20829,
        PriceStartGain = 20830,
        PriceSendOrderGain = 20831,
        PriceInitOrderLossInc = 20832,
        OrderLossIncMoney = 20833,
        OrderLossIncPerc = 20834,
        CountSameBrokerBuySellTrades = 20835,
        StopTriggerSpread = 20836,
        StopSendSpread = 20837,
        WouldPx = 20840,
        WouldQty = 20841,
        WouldBestOfferQty = 20842,
        WouldQtyReset = 20843,
        SpreadCloseInterval = 20844,
        TargetRevertSpread = 20845,
        BestOfferPxIncrement = 20846,
        PlaceBidOnAuction = 20847,
        ExecutedCoefficient = 20848,
        MarketCoefficient = 20849,
        WorkingCoefficient = 20850,
        LegIsShort = 20851,
        LegManualOpenPx = 20852,
        LegManualOpenQty = 20853,
        ActivateStatusMultileg = 20854, //maxEfTime parameter, in seconds
        SpreadCloseIncrement = 20855,
        ActivateErrorStatusStrategy = 20856, // ForceRejectStatustoStrategy parameter
        SpreadStopInterval = 20857,
        /// <summary>
        /// Out of numeric order among its neighbours. Enum.GetValues sorts by value and returns it
        /// after UserMemo and before CountCrossOrders, not where it is declared.
        /// </summary>
        BELVILORCedroTAG = 10264,
        RobotID = 20858,
        EnteringFirmName = 20859,
    }
}
