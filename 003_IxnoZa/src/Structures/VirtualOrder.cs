/*
 * Sets up the state of a VirtualOrder, an Order subtype that holds many strategy settings. The
 * parameterless constructor marks unset tolerances and trigger prices with NaN or -1. It gives
 * most list fields an empty list and sets a 09:00 to 19:00 local window for the current day. The
 * copy constructor applies the same defaults and then copies the source's scalars, putting each
 * list into a new List. Strategy parameters are rebuilt one by one. DifferenceTol keeps its field
 * and the parameters list in step, and InversibleDifferenceTol converts between that stored value
 * and a scaled, optionally negated form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ionic.Zlib;

namespace IxnoZa.Structures {
public partial class VirtualOrder : Order {

    /// <summary>
    /// Starting value of bVSPfee in both constructors. In the copy constructor the source's bVSPfee
    /// replaces it once the defaults have run.
    /// </summary>
    public const double BVSPFEE_DEFAULT = 0.01;
    public const int    WORKDAYS_DEFAULT = 0;
    /// <summary>
    /// SIGMA_TOL_DEFAULT and DIVISION_TOL_DEFAULT are floats. The constructors widen
    /// DIVISION_TOL_DEFAULT to double for divisionTol and divisionTol2. Since 0.5 and 1.0 are exact
    /// in binary, no rounding enters, and divisionTol starts at exactly 1.0.
    /// </summary>
    public const float  SIGMA_TOL_DEFAULT = 0.5f;
    public const float  DIVISION_TOL_DEFAULT = 1.0f;
    public const float  DIFFERENCE_TOL_DEFAULT = 0.0f;

    /// <summary>
    /// Starting value of maxReplacement. The copy constructor overwrites it with the source's
    /// maxReplacement.
    /// </summary>
    public const int    MAX_REPLACEMENT_DEFAULT = 100;
    public const string RESULT_SYMBOL = "_RESULT";
    public const SpreadMethod SPREAD_METHOD_DEFAULT = SpreadMethod.Difference;

    /// <summary>
    /// Gives every optional double and float setting NaN as its starting value. Reading code can
    /// therefore tell "unset" from an explicit zero with double.IsNaN or float.IsNaN. Any &lt;,
    /// &gt; or == test against NaN is false, so a plain comparison on an unset value never passes.
    /// </summary>
    public VirtualOrder() : base() {
        this.stopDivisionTol = (double)Double.NaN;
        this.lossDivisionTol = (double)Double.NaN;
        this.differenceTol2 = (double)Double.NaN;

        this.gainDivisionTol = (double)Double.NaN;
        this.LdivisionTols = new List<double>();
        this.divisionTol = (double)DIVISION_TOL_DEFAULT;
        this.divisionTol2 = (double)DIVISION_TOL_DEFAULT;
        this.sigmaTol = SIGMA_TOL_DEFAULT;
        this.revertDifferenceTol = (double)Double.NaN;
        this.revertDivisionTol = (double)Double.NaN;
        this.revertDivisionTolOnLoss = (double)Double.NaN;
        this.revertDifferenceTolOnLoss = (double)Double.NaN;
        this.revertDivisionTolOnStop = (double)Double.NaN;
        this.revertDifferenceTolOnStop = (double)Double.NaN;
        this.priceStopLoss = Single.NaN;
        this.priceSendOrderLoss = Single.NaN;
        this.priceStartReduction = Single.NaN;
        this.priceSendOrderReduction = Single.NaN;
        this.priceStartGain = Single.NaN;
        this.priceSendOrderGain = Single.NaN;
        this.priceInitOrderLossInc = Single.NaN;
        this.randomPercent = Single.NaN;
        this.firstTradeAsLimPrice = Single.NaN;
        // -1 rather than 0 keeps tickSizeDenominator distinguishable from an explicit zero.
        // protocolVersion and spreadStopInterval below get the same treatment.
        this.tickSizeDenominator = -1;
        this.priceStartSniper = Single.NaN;
        this.partQtdStartBOffer = Single.NaN;
        this.qtdStartSniper = Single.NaN;
        this.participateOwnVolume = true;
        this.LastPriceMaxIncVar = Single.NaN;
        this.addSameBuySellPs = true;

        // Creating the lists here lets callers call Add, Count or indexers without null checks.
        // The weights, lJumpLimQtyTrades, minQtys and missLegPartials fields are not created by
        // this constructor and stay null until assigned. That is why the copy constructor tests
        // them before copying.
        this.orderIDs = new List<string>();
        this.maxVolumeParticipations = new List<float>();
        this.minVolumeParticipations = new List<float>();
        this.aMult = new List<double>();
        this.bMult = new List<double>();
        this.adders = new List<double>();
        this.lotPrimes = new List<double>();
        this.orderSides = new List<OrderSide>();
        this.maxShows = new List<long>();
        this.keepProclaim = true;
        this.tQtys = new List<double>();
        this.orderQtys = new List<long>();
        this.underLyingIndices = new List<int>();
        this.symbols = new List<string>();
        this.hedgeSymbols = new List<string>();
        this.miniSymbols = new List<string>();
        this.fakeSymbols = new List<string>();
        this.legSides = new List<OrderSide>();
        this.excSymbols = new List<string>();
        this.legSymbols = new List<string>();
        this.bookDepths = new List<int>();
        this.workDays = new List<int>();
        this.jumpQtys = new List<int>();
        this.parameters = new List<StrategyParameter>();
        // Both status and ostatus start as OnHold. The copy constructor copies each of them from
        // the source.
        this.status = VirtualOrderStatus.OnHold;
        this.ostatus = VirtualOrderStatus.OnHold;
        // DateTime.MinValue serves as "no time recorded" for these DateTime fields, since a
        // DateTime cannot be null.
        this.errorDescriptionTime = DateTime.MinValue;
        this.PushExpireDateTime = DateTime.MinValue;
        this.financialLims = new List<float>();
        this.revertExec = true;
        this.useLargerLotMargin = true;
        this.bVSPfee = BVSPFEE_DEFAULT;
        this.jumpCorrectQty = true;

        this.bVSPAccounts = new List<string>();
        this.bMFAccounts = new List<string>();

        this.maxReplacement = MAX_REPLACEMENT_DEFAULT;
        this.addDirects = true;
        this.missLegQtys = new List<int>();
        this.priceAvgLimits = new List<double>();
        this.priceLimits = new List<double>();
        this.spreadCloseIncrement = Single.NaN;
        this.spreadStopInterval = -1;

        //Parte reduzida de verificação de hor<ários de execução.
        DateTime now = DateTime.Today;                      // Today's date
        // DateTime.Today already has Kind Local, so ToLocalTime returns it unchanged and the
        // window is anchored at local midnight. For example, if today is 00:00 on some date,
        // startTime becomes 09:00 and endTime 19:00 of that same date. The date is fixed when the
        // object is built, so an instance kept past midnight still holds the earlier day.
        now = now.ToLocalTime();		
        this.startTime = now.AddHours(9);                  // Today's date
        this.suspendTime = DateTime.MinValue;
        now = DateTime.Today;                      // Today's date
        now = now.ToLocalTime();		
        this.endTime = now.AddHours(19);            // Today's date
        this.endDayTime = DateTime.MinValue;
        //Parte reduzida de verificação de horários de execução.
        this.maxTimeSpan = new TimeSpan(0, 0, 0);

        // Both creation and change stamps start at DateTime.MinValue, so a caller can compare
        // against it to see whether either has been set.
        this.changeDateTime = DateTime.MinValue;
        this.createDateTime = DateTime.MinValue;
        // The financial gain settings start as NaN like the other optional tolerances. The copy
        // constructor replaces them with the source's values, NaN included.
        this.finPercentAdder = (double) Double.NaN ;
        this.finGain         = (double) Double.NaN ;
        this.finIncGain      = (double) Double.NaN ;
        this.crossMethod = CrossMethod.None;
        this.partialQtys = new List<int>();
        this.GainDifferenceTol = (double) Double.NaN ;
        this.protocolVersion = -1;

        // Both book depths default to 5 levels. The copy constructor overwrites them with the
        // source's values.
        this.bookDepth1 = 5;
        this.bookDepth2 = 5;

        this.compensateSigma = true;
        this.rates = new List<double>();

        // With a multiplier of 1, InversibleDifferenceTol returns DifferenceTol itself, or its
        // negation when invertOnInterface is set, until the multiplier changes.
        this.interfaceMultiplier = 1;
        this.interfaceQtyMultipliers = new List<double>();
    }

    /// <summary>
    /// Runs the same defaults as the parameterless constructor first. Any field not copied below
    /// therefore holds its default rather than whatever the base constructor left. The copy then
    /// overwrites the settings listed after the null check.
    /// </summary>
    public VirtualOrder(VirtualOrder other) : base(other) {
        this.stopDivisionTol = (double)Double.NaN;
        this.lossDivisionTol = (double)Double.NaN;
        this.differenceTol2 = (double)Double.NaN;

        this.gainDivisionTol = (double)Double.NaN;
        this.LdivisionTols = new List<double>();
        this.divisionTol = (double)DIVISION_TOL_DEFAULT;
        this.divisionTol2 = (double)DIVISION_TOL_DEFAULT;
        this.sigmaTol = SIGMA_TOL_DEFAULT;
        this.revertDifferenceTol = (double)Double.NaN;
        this.revertDivisionTol = (double)Double.NaN;
        this.revertDivisionTolOnLoss = (double)Double.NaN;
        this.revertDifferenceTolOnLoss = (double)Double.NaN;
        this.revertDivisionTolOnStop = (double)Double.NaN;
        this.revertDifferenceTolOnStop = (double)Double.NaN;
        this.priceStopLoss = Single.NaN;
        this.priceSendOrderLoss = Single.NaN;
        this.priceStartReduction = Single.NaN;
        this.priceSendOrderReduction = Single.NaN;
        this.priceStartGain = Single.NaN;
        this.priceSendOrderGain = Single.NaN;
        this.priceInitOrderLossInc = Single.NaN;
        this.randomPercent = Single.NaN;
        this.firstTradeAsLimPrice = Single.NaN;
        this.tickSizeDenominator = -1;
        this.priceStartSniper = Single.NaN;
        this.partQtdStartBOffer = Single.NaN;
        this.qtdStartSniper = Single.NaN;
        this.participateOwnVolume = true;
        this.LastPriceMaxIncVar = Single.NaN;
        this.addSameBuySellPs = true;

        this.orderIDs = new List<string>();
        this.maxVolumeParticipations = new List<float>();
        this.minVolumeParticipations = new List<float>();
        this.aMult = new List<double>();
        this.bMult = new List<double>();
        this.adders = new List<double>();
        this.lotPrimes = new List<double>();
        this.orderSides = new List<OrderSide>();
        this.maxShows = new List<long>();
        this.keepProclaim = true;
        this.tQtys = new List<double>();
        this.orderQtys = new List<long>();
        this.underLyingIndices = new List<int>();
        this.symbols = new List<string>();
        this.hedgeSymbols = new List<string>();
        this.miniSymbols = new List<string>();
        this.fakeSymbols = new List<string>();
        this.legSides = new List<OrderSide>();
        this.excSymbols = new List<string>();
        this.legSymbols = new List<string>();
        this.bookDepths = new List<int>();
        this.workDays = new List<int>();
        this.jumpQtys = new List<int>();
        this.parameters = new List<StrategyParameter>();
        this.status = VirtualOrderStatus.OnHold;
        this.ostatus = VirtualOrderStatus.OnHold;
        this.errorDescriptionTime = DateTime.MinValue;
        this.PushExpireDateTime = DateTime.MinValue;
        this.financialLims = new List<float>();
        this.revertExec = true;
        this.useLargerLotMargin = true;
        this.bVSPfee = BVSPFEE_DEFAULT;
        this.jumpCorrectQty = true;

        this.bVSPAccounts = new List<string>();
        this.bMFAccounts = new List<string>();

        this.maxReplacement = MAX_REPLACEMENT_DEFAULT;
        this.addDirects = true;
        this.missLegQtys = new List<int>();
        this.priceAvgLimits = new List<double>();
        this.priceLimits = new List<double>();
        this.spreadCloseIncrement = Single.NaN;
        this.spreadStopInterval = -1;

        //Parte reduzida de verificação de hor<ários de execução.
        DateTime now = DateTime.Today;                      // Today's date
        now = now.ToLocalTime();		
        this.startTime = now.AddHours(9);                  // Today's date
        this.suspendTime = DateTime.MinValue;
        now = DateTime.Today;                      // Today's date
        now = now.ToLocalTime();		
        this.endTime = now.AddHours(19);            // Today's date
        this.endDayTime = DateTime.MinValue;
        //Parte reduzida de verificação de horários de execução.
        this.maxTimeSpan = new TimeSpan(0, 0, 0);

        this.changeDateTime = DateTime.MinValue;
        this.createDateTime = DateTime.MinValue;
        this.finPercentAdder = (double) Double.NaN ;
        this.finGain         = (double) Double.NaN ;
        this.finIncGain      = (double) Double.NaN ;
        this.crossMethod = CrossMethod.None;
        this.partialQtys = new List<int>();
        this.GainDifferenceTol = (double) Double.NaN ;
        this.protocolVersion = -1;

        this.bookDepth1 = 5;
        this.bookDepth2 = 5;

        this.compensateSigma = true;
        this.rates = new List<double>();

        this.interfaceMultiplier = 1;
        this.interfaceQtyMultipliers = new List<double>();

        // The null test runs after base(other) and after the defaults. A null source reaches it
        // only if the base constructor lets null through, and the exception message then names
        // this constructor.
        if (other == null)
            throw new NullReferenceException("Invalid null other in VirtualOrder.VirtualOrder( VirtualOrder other )");

        this.userMemo = other.userMemo;
        this.IPClient = other.IPClient;
        this.PushID = other.PushID;
        this.PushExpireDateTime = other.PushExpireDateTime;
        this.traderRole = other.traderRole;

        this.DeskIDBVSP = other.DeskIDBVSP;
        this.DeskIDBMF = other.DeskIDBMF;
        this.DeskIDBVSP2 = other.DeskIDBVSP2;
        this.DeskIDBMF2 = other.DeskIDBMF2;
        this.protocolVersion = other.protocolVersion;
        this.IgnoreCumQuantity = other.ignoreCumQuantity;
        this.UsegainZeroF = other.UsegainZeroF;
        this.maxOrderFrequency = other.MaxOrderFrequency;
        this.tickSizeDenominator = other.TickSizeDenominator;


        // Each list is copied into a new List, so adding, removing or replacing elements on one
        // instance does not show on the other. The elements are numbers, enum values or strings,
        // none of which can be changed in place, so no element state is shared.
        this.aMult = new List<double>(other.aMult);
        this.LdivisionTols = new List<double>(other.LdivisionTols);
        this.bMult = new List<double>(other.bMult);
        this.adders = new List<double>(other.adders);
        this.lotPrimes = new List<double>(other.lotPrimes);
        this.orderSides = new List<OrderSide>(other.orderSides);
        this.LegSides = new List<OrderSide>(other.LegSides);
        this.orderQtys = new List<long>(other.orderQtys);
        this.symbols = new List<string>(other.symbols);
        this.UnderLyingIndices = new List<int>(other.UnderLyingIndices);
        this.bookDepths = new List<int>(other.bookDepths);
        this.workDays = new List<int>(other.workDays);
        this.jumpQtys = new List<int>(other.jumpQtys);
        this.financialLims = new List<float>(other.financialLims);
        this.excSymbols = new List<string>(other.excSymbols);
        this.LegSymbols = new List<string>(other.LegSymbols);
        this.hedgeSymbols = new List<string>(other.hedgeSymbols);
        this.MiniSymbols = new List<string>(other.MiniSymbols);
        this.FakeSymbols = new List<string>(other.FakeSymbols);
        this.maxShows = new List<long>(other.maxShows);
        this.crossMethod = other.crossMethod;
        this.maxVolumeParticipations = new List<float>(other.maxVolumeParticipations);
        this.minVolumeParticipations = new List<float>(other.minVolumeParticipations);
        this.priceLimits = new List<double>(other.priceLimits);
        this.priceAvgLimits = new List<double>(other.priceAvgLimits);
        this.tQtys = new List<double>(other.tQtys);
        // Weights is copied only when the source has at least one entry. For a null or empty
        // source list, this constructor never assigns Weights.
        if (other.Weights != null && other.Weights.Count > 0) {
            this.Weights = new List<double>(other.Weights);
        }

        this.rates = new List<double>(other.rates);
        this.missLegQtys = new List<int>(other.missLegQtys);
        this.orderIDs = new List<string>(other.orderIDs);
        this.LastPriceMaxPercentVar = other.LastPriceMaxPercentVar;
        this.LastPriceMaxIncVar = other.LastPriceMaxIncVar;
        this.AskBidMaxPercentVar = other.AskBidMaxPercentVar;
        this.addSameBuySellPs = other.addSameBuySellPs;
        this.NotCancelProclaimOffer = other.NotCancelProclaimOffer;
        this.useLotPrimes = other.useLotPrimes;
        this.askPQty = other.askPQty;
        this.bidPQty = other.bidPQty;
        this.finIncGain = other.finIncGain;
        this.FinPercentAdder = other.FinPercentAdder;
        this.finGain = other.finGain;
        this.proclaimExtraOrder = other.proclaimExtraOrder;
        this.KeepExtraOrder = other.KeepExtraOrder;
        this.KeepProclaim = other.KeepProclaim;
        this.keepAveragePrice = other.keepAveragePrice;
        this.distributeWeight = other.distributeWeight;
        this.useorderQtys = other.useorderQtys;
        this.useTQtys = other.useTQtys;

        this.TraderID = other.TraderID;
        this.BmfCode = other.BmfCode;
        this.MegaBolsaPortNumber = other.MegaBolsaPortNumber;
        this.IsBroker = other.IsBroker;
        this.MaxExposure = other.MaxExposure;
        this.VwapInterval = other.VwapInterval;
        this.SpreadCloseInterval = other.SpreadCloseInterval;
        this.SpreadStopInterval = other.SpreadStopInterval;
        this.useBVSPBrokerage = other.useBVSPBrokerage;
        this.bVSPBrokerageDeduction = other.bVSPBrokerageDeduction;
        this.bVSPfee = other.bVSPfee;
        this.useBVSPfee = other.useBVSPfee;
        this.useLargerLotMargin = other.useLargerLotMargin;
        this.revertExec = other.revertExec;

        // The account lists are read from the source's fields and written through this instance's
        // BMFAccounts and BVSPAccounts properties, each as a new List.
        this.BMFAccounts = new List<string>(other.bMFAccounts);
        this.BVSPAccounts = new List<string>(other.bVSPAccounts);

        this.targetStrategy = other.targetStrategy;
        this.status = other.status;
        this.ostatus = other.ostatus;
        this.errorDescription  = other.errorDescription;
        this.orderBuyDif  = other.orderBuyDif;
        this.orderSellDif  = other.orderSellDif;
        this.orderBuyPerc  = other.orderBuyPerc;
        this.orderSellPerc  = other.orderSellPerc;
        this.orderBuyPositioning  = other.orderBuyPositioning;
        this.orderSellPositioning  = other.orderSellPositioning;
        this.jumpCorrectQty = other.jumpCorrectQty;
        this.excludeSymbols = other.excludeSymbols;

        this.resetVolume = other.resetVolume;
        this.respectBookDepth = other.respectBookDepth;
        this.maxJumpPercent = other.maxJumpPercent;
        this.maxJumpPercent2 = other.maxJumpPercent2;
        this.maxLeftPercent = other.maxLeftPercent;

        this.priceStartReduction = other.priceStartReduction;
        this.priceSendOrderReduction = other.priceSendOrderReduction;
        this.lastPricePercentLimit  = other.lastPricePercentLimit;
        this.maxReplacement = other.maxReplacement;
        this.maxVolumeParticipation = other.maxVolumeParticipation;
        this.minVolumeParticipation = other.minVolumeParticipation;

        this.addDirects = other.addDirects;
        this.changeInterval = other.changeInterval;
        this.IntervalAdder = other.IntervalAdder;
        this.period = other.period;
        this.forceCompletion = other.forceCompletion;
        this.invertOnInterface = other.invertOnInterface;
        this.bestPriceTolerance = other.bestPriceTolerance;
        // The source's startTime and endTime replace today's 09:00 and 19:00 defaults. A copy made
        // from an order built on an earlier day keeps that day's dates.
        this.startTime = other.startTime;
        this.endTime = other.endTime;
        this.MaxTimeSpan = other.MaxTimeSpan;
        this.SuspendTime = other.suspendTime;

        this.EndDayTime = other.EndDayTime;
        this.changeDateTime = other.changeDateTime;
        this.createDateTime = other.createDateTime;

        this.priceStopLoss = other.priceStopLoss;
        this.priceSendOrderLoss = other.priceSendOrderLoss;
        this.priceStartGain = other.priceStartGain;
        this.priceSendOrderGain = other.priceSendOrderGain;
        this.priceInitOrderLossInc = other.priceInitOrderLossInc;
        this.orderLossIncMoney = other.orderLossIncMoney;
        this.orderLossIncPerc = other.orderLossIncPerc;
        this.spreadMethod = other.spreadMethod;
        this.partialQtys = new List<int>(other.partialQtys);
        // missLegPartials and minQtys are public fields that neither constructor creates, so the
        // source may hold null in either. A null source list leaves the copy's field null too.
        if (other.missLegPartials != null) {
            this.missLegPartials = new List<int>(other.missLegPartials);
        }
        if (other.minQtys != null) {
            this.minQtys = new List<int>(other.minQtys);
        }
        // Assigning the differenceTol field directly, not the DifferenceTol property, avoids
        // appending a DifferenceTol entry to parameters here. The parameter list is copied
        // separately at the end.
        this.differenceTol = other.differenceTol;
        this.divisionTol = other.divisionTol;
        this.divisionTol2 = other.divisionTol2;
        this.stopDifferenceTol = other.stopDifferenceTol;
        this.lossDifferenceTol = other.lossDifferenceTol;
        this.stopDivisionTol = other.stopDivisionTol;
        this.lossDivisionTol = other.lossDivisionTol;
        // sigmaTol2 is not set by the defaults, so a source that never assigned it carries 0 into
        // the copy.
        this.sigmaTol = other.sigmaTol;
        this.sigmaTol2 = other.sigmaTol2;
        this.proclaim = other.proclaim;
        this.bookDepth1 = other.bookDepth1;
        this.bookDepth2 = other.bookDepth2;
        this.compensateSigma = other.compensateSigma;
        this.execOnlyOnPrice = other.execOnlyOnPrice;
        this.payout = other.payout;
        this.evenDistribution = other.evenDistribution;
        this.clOrdID = other.clOrdID;
        this.origClOrdID = other.origClOrdID;
        this.parentOrderID = other.parentOrderID;
        this.AuthID = other.AuthID;
        this.executionOption = other.executionOption;
        this.buyPriceTol = other.buyPriceTol;
        this.SpreadCloseIncrement = other.SpreadCloseIncrement;
        this.sellPriceTol = other.sellPriceTol;
        this.interfaceMultiplier = other.interfaceMultiplier;
        // interfaceMultiplier and invertOnInterface are both copied. For the same DifferenceTol,
        // the copy's InversibleDifferenceTol therefore gives the same result as the source's.
        this.interfaceQtyMultipliers = new List<double>(other.interfaceQtyMultipliers);
        this.interfaceInvisibleControls = other.interfaceInvisibleControls;
        this.userText = other.userText;
        this.origHandlInst = other.origHandlInst;
        this.followProclaim = other.followProclaim;
        this.jumpLimPrices = other.jumpLimPrices;
        this.jumpLimQtyTrades = other.jumpLimQtyTrades;
        // lJumpLimQtyTrades gets a new list only when the source list exists and is non-empty.
        // Otherwise the copy's field keeps its null default.
        if (other.LJumpLimQtyTrades != null && other.LJumpLimQtyTrades.Count > 0) {
            this.lJumpLimQtyTrades = new List<long>(other.LJumpLimQtyTrades);
        }

        this.requiresAuthorizedUserApproval = other.requiresAuthorizedUserApproval;
        this.requiresApproval = other.requiresApproval;

        this.aggressiveProclaim = other.aggressiveProclaim;
        this.maintainPrice      = other.maintainPrice;
        this.proclaimOnlyBestOffer = other.proclaimOnlyBestOffer;

        this.EnteringFirm = other.EnteringFirm;
        this.EnteringFirmName = other.EnteringFirmName;
        this.ParticipateOwnVolume = other.ParticipateOwnVolume;
        this.AccessorCode = other.AccessorCode;
        this.usePriority = other.usePriority;
        this.OnlyTopOffer = other.OnlyTopOffer;
        this.SpreadTwapEffect = other.SpreadTwapEffect;
        this.OnlyGoodForAuction = other.OnlyGoodForAuction;
        this.SuspendSpreadClose = other.SuspendSpreadClose;
        this.IgnoreTunnel = other.IgnoreTunnel;
        this.OnlyGoodForCloseAuction = other.OnlyGoodForCloseAuction;
        this.OnlyLastTradeForAuctionPrice = other.OnlyLastTradeForAuctionPrice;
        this.KeepFirstlim_price = other.KeepFirstlim_price;
        this.ByPassXP = other.ByPassXP;
        this.AutoSetPriceLimit = other.AutoSetPriceLimit;
        this.ForceByPassXP = other.ForceByPassXP;
        this.OnPriceBreak = other.OnPriceBreak;
        this.RevertDifferenceTol = other.RevertDifferenceTol;
        this.RevertDivisionTol = other.RevertDivisionTol;
        this.RevertDivisionTolOnLoss = other.RevertDivisionTolOnLoss;
        this.RevertDifferenceTolOnLoss = other.RevertDifferenceTolOnLoss;
        this.GainDifferenceTol = other.GainDifferenceTol;
        this.GainDivisionTol = other.GainDivisionTol;
        this.RevertDivisionTolOnStop = other.RevertDivisionTolOnStop;
        this.RevertDifferenceTolOnStop = other.RevertDifferenceTolOnStop;
        this.FirstTradeAsLimPrice = other.FirstTradeAsLimPrice;
        this.RandomPercent = other.RandomPercent;
        this.MaxLostPoints = other.MaxLostPoints;
        this.UseFraction = other.UseFraction;
        this.differenceTol2 = other.differenceTol2;

        this.QtdStartSniper = other.QtdStartSniper;
        this.PriceStartSniper = other.PriceStartSniper;
        this.PartQtdStartBOffer = other.PartQtdStartBOffer;
        this.ResetQtdStartSniper = other.ResetQtdStartSniper;
        this.authText = other.authText;
        this.language = other.language;

        // Clear empties the list created by the defaults. Each StrategyParameter is then rebuilt
        // through its copy constructor, so the copy's parameters have the same count and order as
        // the source's.
        this.parameters.Clear();
        foreach (StrategyParameter t in other.parameters) {
            this.parameters.Add(new StrategyParameter(t));
        }
    }

    /// <summary>
    /// These tolerances start as NaN in both constructors, except divisionTol and divisionTol2,
    /// which start at DIVISION_TOL_DEFAULT. The copy constructor replaces them with the source's
    /// values.
    /// </summary>
    private double stopDivisionTol;
    private double gainDivisionTol;
    private double lossDivisionTol;
    private List<double> ldivisionTols;
    private double divisionTol;
    private double divisionTol2;
    private float sigmaTol;
    private float sigmaTol2;
    private double revertDifferenceTol;
    private double revertDivisionTol;
    private double revertDivisionTolOnLoss;
    private double revertDifferenceTolOnLoss;
    private double revertDivisionTolOnStop;
    private double revertDifferenceTolOnStop;
    /// <summary>
    /// Trigger prices are floats that start as NaN. A comparison between a market price and an
    /// unset trigger is therefore always false.
    /// </summary>
    private float priceStopLoss;
    private float priceSendOrderLoss;
    private float priceStartReduction;
    private float priceSendOrderReduction;
    private float priceStartGain;
    private float priceSendOrderGain;
    private float priceInitOrderLossInc;
    private float orderLossIncMoney;
    private float orderLossIncPerc;
    private bool hasTestSymbol;
    private bool onPriceBreak;
    private bool forceByPassXP;
    private bool byPassXP;
    private bool autoSetPriceLimit;
    private string pushID;
    private string iPClient;
    private float randomPercent;
    private float firstTradeAsLimPrice;
    private bool keepFirstlim_price;
    private bool onlyLastTradeForAuctionPrice;
    private bool onlyGoodForCloseAuction;
    /// <summary>
    /// A short holding -1 until set; the copy constructor takes the source's TickSizeDenominator.
    /// </summary>
    private short tickSizeDenominator;
    private bool ignoreTunnel;
    private bool suspendSpreadClose;
    private bool onlyGoodForAuction;
    private bool spreadTwapEffect;
    private bool onlyTopOffer;
    private bool useFraction;
    private float priceStartSniper;
    private float partQtdStartBOffer;
    private float qtdStartSniper;
    private float maxLostPoints;
    private bool usePriority;
    private bool ignoreCumQuantity;
    private bool usegainZeroF;
    private string userMemo;
    private bool participateOwnVolume;
    private float askBidMaxPercentVar;
    private float lastPriceMaxIncVar;
    private float lastPriceMaxPercentVar;
    private bool notCancelProclaimOffer;
    private bool addSameBuySellPs;
    private bool proclaimOnlyBestOffer;
    private bool maintainPrice;
    /// <summary>
    /// Protected, unlike most fields here, so subclasses can read and write aggressiveProclaim
    /// directly.
    /// </summary>
    protected bool aggressiveProclaim;
    private List<long> lJumpLimQtyTrades;
    private long jumpLimQtyTrades;
    private bool jumpLimPrices;
    private bool followProclaim;
    private int maxOrderFrequency;
    private List<string> orderIDs;
    private string deskIDBVSP;
    private string deskIDBVSP2;
    private string deskIDBMF;
    private string deskIDBMF2;
    private string clOrdID;
    private string origClOrdID;
    private string language;
    private ExecutionOption executionOption;
    private List<float> maxVolumeParticipations;
    private List<float> minVolumeParticipations;
    private bool useLotPrimes;
    private List<double> aMult;
    private List<double> bMult;
    private List<double> adders;
    private List<double> lotPrimes;
    private List<OrderSide> orderSides;
    private List<long> maxShows;
    private bool useTQtys;
    private bool keepAveragePrice;
    private bool keepProclaim;
    private bool keepExtraOrder;
    private bool proclaimExtraOrder;
    private List<double> weights;
    private List<double> tQtys;
    private bool useorderQtys;
    private List<long> orderQtys;
    private List<int> underLyingIndices;
    private List<string> symbols;
    private List<string> hedgeSymbols;
    private List<string> miniSymbols;
    private List<string> fakeSymbols;
    private List<OrderSide> legSides;
    private List<string> excSymbols;
    private List<string> legSymbols;
    private List<int> bookDepths;
    private List<int> workDays;
    private List<int> jumpQtys;
    private StrategyAlgorithm targetStrategy;
    private List<StrategyParameter> parameters;
    private VirtualOrderStatus status;
    private VirtualOrderStatus ostatus;
    private string errorDescription;
    private string parentOrderID;
    private string authText;
    private DateTime errorDescriptionTime;
    private DateTime _pushExpireDateTime;
    private int orderSellPositioning;
    private List<float> financialLims;
    private float lastPricePercentLimit;
    private float maxLeftPercent;
    private float maxJumpPercent;
    private float maxJumpPercent2;
    private bool revertExec;
    private bool useLargerLotMargin;
    private bool useBVSPfee;
    private double bVSPfee;
    private bool useBVSPBrokerage;
    private double bVSPBrokerageDeduction;
    private float askPQty;
    private float bidPQty;
    private bool distributeWeight;
    private bool excludeSymbols;
    private bool respectBookDepth;
    private bool resetQtdStartSniper;
    private bool resetVolume;
    private bool jumpCorrectQty;
    private List<string> bVSPAccounts;
    private List<string> bMFAccounts;
    protected string traderRole;
    private int maxExposure;
    private int maxReplacement;
    private int orderBuyPositioning;
    private float orderSellDif;
    private float orderBuyDif;
    private float orderSellPerc;
    private float orderBuyPerc;
    private float maxVolumeParticipation;
    private float minVolumeParticipation;
    private bool addDirects;
    private List<int> missLegQtys;
    private List<double> priceAvgLimits;
    private List<double> priceLimits;
    private float spreadCloseIncrement;
    private int spreadCloseInterval;
    private int spreadStopInterval;
    private int vwapInterval;
    private int intervalAdder;
    private int changeInterval;
    private StrategyPeriod period;
    private bool forceCompletion;
    private bool invertOnInterface;
    private float bestPriceTolerance;
    private DateTime startTime;
    private DateTime suspendTime;
    private DateTime endTime;
    private DateTime endDayTime;
    private TimeSpan maxTimeSpan;
    private DateTime changeDateTime;
    private DateTime createDateTime;
    private HandlInst origHandlInst;
    private double finPercentAdder;
    private double finGain;
    private double finIncGain;
    private CrossMethod crossMethod;
    private SpreadMethod spreadMethod;

    /// <summary>
    /// Unlike the other tolerances, stopDifferenceTol is a nullable double. Its unset state is null
    /// rather than NaN, and neither constructor assigns it before the copy.
    /// </summary>
    private double? stopDifferenceTol;
    /// <summary>
    /// Set to NaN through the GainDifferenceTol property in both constructors, then copied from the
    /// source's property in the copy constructor.
    /// </summary>
    private double gainDifferenceTol;
    private double lossDifferenceTol;
    private int protocolVersion;
    private bool proclaim;
    private int bookDepth1;
    private int bookDepth2;
    private bool compensateSigma;
    private float buyPriceTol;
    private float sellPriceTol;
    private bool execOnlyOnPrice;
    private List<double> rates;
    private float payout;
    private bool evenDistribution;

    protected double interfaceMultiplier;
    private List<double> interfaceQtyMultipliers;
    private string interfaceInvisibleControls;

    private string userText;
    private bool requiresApproval;
    private bool requiresAuthorizedUserApproval;

    ///<summary>Flag que indica se algum teste esta sendo executado</summary>
    private bool _isSimulation;

    /// <summary>
    /// Only partialQtys is created by the constructors. minQtys and missLegPartials stay null until
    /// a caller assigns them.
    /// </summary>
    public List<int>    partialQtys;
    public List<int>    minQtys;
    public List<int>    missLegPartials;
    
    /// <summary>
    /// The getter returns the field as stored. Neither constructor sets it before any copy, so a
    /// new order reads 0.0 until DifferenceTol or InversibleDifferenceTol assigns it.
    /// </summary>
    public double DifferenceTol {
        get {
            return this.differenceTol;
        }
        // Each assignment calls RemoveParameter for the DifferenceTol type and then appends a new
        // entry carrying the value. The value is formatted with the invariant culture, so 0.25
        // becomes "0.25" even where the current culture writes "0,25". Parsing it back with the
        // same culture recovers the number.
        set {
            this.differenceTol = value;
            this.RemoveParameter(StrategyParameterType.DifferenceTol);
            StrategyParameter par = default(StrategyParameter);
            par.parameterType = StrategyParameterType.DifferenceTol;
            par.parameterValue = value.ToString(CultureInfo.InvariantCulture);
            this.parameters.Add(par);
        }
    }
    private double differenceTol;

    /// <summary>
    /// Unlike DifferenceTol, this setter only stores the value and adds nothing to the parameters
    /// list.
    /// </summary>
    public double DifferenceTol2 {
        get {
            return this.differenceTol2;
        }
        set {
            this.differenceTol2 = value;
        }
    }
    private double differenceTol2;

    /// <summary>
    /// The getter scales DifferenceTol by InterfaceMultiplier and flips the sign when
    /// invertOnInterface is set. For example, DifferenceTol 0.25 with multiplier 100 reads as 25,
    /// or -25 when inverted.
    /// </summary>
    public double InversibleDifferenceTol {
        get {
            if (this.invertOnInterface)   // Flag usada para NDF para indicar que mostra offer no lugar de bid
                return -this.DifferenceTol * this.InterfaceMultiplier;
            else
                return this.DifferenceTol * this.InterfaceMultiplier;
        }
        set {
            // The setter undoes the getter's scaling. With multiplier 100 and inversion on, a
            // value of -25 stores DifferenceTol = 25 / 100 = 0.25, which reads back as -25. A
            // multiplier of zero would make the division give infinity, or NaN for a zero value.
            // Because the result goes through the DifferenceTol property, the parameters list is
            // refreshed as well.
            if( value != Double.MinValue) {
                if (this.invertOnInterface)   // Flag usada para NDF para indicar que mostra offer no lugar de bid
                    this.DifferenceTol = -value / this.InterfaceMultiplier;
                else
                    this.DifferenceTol = value / this.InterfaceMultiplier;
            }
            else {
                // Double.MinValue is stored unscaled and unnegated. Dividing it by a multiplier
                // below 1, such as 0.5, would overflow to negative infinity, and negating it would
                // give Double.MaxValue.
                this.DifferenceTol = Double.MinValue;
            }
        }
    }
}

}
