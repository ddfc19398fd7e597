/*
 * Builds the title, body and label text that the online help control shows for each order field
 * and trading strategy, taking its text from the generated Resources class. Each public property
 * is expression-bodied, so every read of a help entry constructs a fresh UcOnlineHelp.HelpText and
 * reads its resources again; nothing is cached or shared between calls. Most field entries pass a
 * parenthesised label from the Mandatory or Optional properties at the bottom. Strategy entries
 * get their heading from AboutStrategy, which names the strategy through Utils.GetStrategyName.
 * Some later bodies go through ToRtf, which escapes backslashes and turns line breaks into RTF
 * line commands, and a few bodies use string.Format to quote another entry's title.
 */
using LorraLin.Interface.Core.Properties;
using System;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Do not use Resources directly in this class, use Interface.Core.Properties.Resources
    /// </summary>
    internal static class OnlineHelpTexts
    {
        #region Ordem

        /// <summary>
        /// PriceLimit, PriceLimitMandatory and PriceLimitOnSchedule share the same title and body
        /// resources and differ only in the third argument: Optional here, Mandatory on the next
        /// entry, and nothing at all on the schedule entry. A change to the title or body of one
        /// should be copied to the other two so the three panels stay identical apart from the
        /// label.
        /// </summary>
        public static UcOnlineHelp.HelpText PriceLimit => new UcOnlineHelp.HelpText(Resources.PriceLimitTitle, Resources.PriceLimitHelp, Optional);

        /// <summary>
        /// Deve ter sempre o mesmo titulo e corpo que 'PriceLimit'; porem deve ser melhor destacada a sua obrigatoriedade.
        /// </summary>
        public static UcOnlineHelp.HelpText PriceLimitMandatory => new UcOnlineHelp.HelpText(Resources.PriceLimitTitle, Resources.PriceLimitHelp, Mandatory);

        /// <summary>
        /// Deve ter sempre o mesmo título que PriceLimit
        /// </summary>
        public static UcOnlineHelp.HelpText PriceLimitOnSchedule => new UcOnlineHelp.HelpText(Resources.PriceLimitTitle, Resources.PriceLimitHelp);

        /// <summary>
        /// Keeps the plain PriceLimitTitle heading but swaps in the PriceLimitWithForceExecHelp
        /// body, so the heading matches the ordinary price limit entry while the explanation
        /// differs.
        /// </summary>
        public static UcOnlineHelp.HelpText PriceLimitWithForceExec => new UcOnlineHelp.HelpText(Resources.PriceLimitTitle, Resources.PriceLimitWithForceExecHelp, Optional);

        public static UcOnlineHelp.HelpText PriceLimitBestOffer => new UcOnlineHelp.HelpText(Resources.PriceLimitBestOfferTitle, Resources.PriceLimitBestOfferHelp, Optional);

        /// <summary>
        /// Labelled Mandatory, so the sniper price limit gets the same required-field label as
        /// PriceLimitMandatory, though with its own title and body pair.
        /// </summary>
        public static UcOnlineHelp.HelpText PriceLimitSniper => new UcOnlineHelp.HelpText(Resources.PriceLimitSniperTitle, Resources.PriceLimitSniperHelp, Mandatory);

        /// <summary>
        /// Four-argument form: the last argument, PriceLimitTypeWarning, goes in the same position
        /// that UseLargerLotMargin, NotCancelProclaimOffer and RunInterval use for their warning
        /// text.
        /// </summary>
        public static UcOnlineHelp.HelpText PriceLimitType => new UcOnlineHelp.HelpText(Resources.PriceLimitTypeTitle, Resources.PriceLimitTypeHelp, Optional, Resources.PriceLimitTypeWarning);

        /// <summary>
        /// The directional and spread variants share the MaintainPriceTitle heading; only the body
        /// resource changes between them.
        /// </summary>
        public static UcOnlineHelp.HelpText MaintainPriceDirectional => new UcOnlineHelp.HelpText(Resources.MaintainPriceTitle, Resources.MaintainPriceDirectionalHelp, Optional);

        public static UcOnlineHelp.HelpText MaintainPriceSpread => new UcOnlineHelp.HelpText(Resources.MaintainPriceTitle, Resources.MaintainPriceSpreadHelp, Optional);

        public static UcOnlineHelp.HelpText IgnoreTunnel => new UcOnlineHelp.HelpText(Resources.IgnoreTunnelTitle, Resources.IgnoreTunnelHelp, Optional);

        /// <summary>
        /// UseFraction and UseFractionPortfolioUpdate share the Fractionary heading, and the
        /// portfolio-update entry swaps in its own body.
        /// </summary>
        public static UcOnlineHelp.HelpText UseFraction => new UcOnlineHelp.HelpText(Resources.Fractionary, Resources.UseFractionHelp, Optional);

        public static UcOnlineHelp.HelpText UseFractionPortfolioUpdate => new UcOnlineHelp.HelpText(Resources.Fractionary, Resources.PortfolioUpdateUseFractionHelp, Optional);

        public static UcOnlineHelp.HelpText JumpLimPrices => new UcOnlineHelp.HelpText(Resources.JumpLimPrices, Resources.HelpJumpLimPrices, Optional);

        public static UcOnlineHelp.HelpText ExecOnlyOnPrice => new UcOnlineHelp.HelpText(Resources.ExecOnlyOnPriceTitle, Resources.ExecOnlyOnPriceHelp, Optional);

        public static UcOnlineHelp.HelpText AggressiveProclaim => new UcOnlineHelp.HelpText(Resources.AggressiveProclaimTitle, Resources.AggressiveProclaimHelp, Optional);

        public static UcOnlineHelp.HelpText LastPriceMaxPercentVar => new UcOnlineHelp.HelpText(Resources.LastPriceMaxPercentVarTitle, Resources.LastPriceMaxPercentVarHelp, Optional);

        public static UcOnlineHelp.HelpText LastPriceMaxIncVar => new UcOnlineHelp.HelpText(Resources.LastPriceMaxIncVarTitle, Resources.LastPriceMaxIncVarHelp, Optional);

        public static UcOnlineHelp.HelpText AskBidMaxPercentVar => new UcOnlineHelp.HelpText(Resources.AskBidMaxPercentVarTitle, Resources.AskBidMaxPercentVarHelp, Optional);

        public static UcOnlineHelp.HelpText FirstTradeAsLimPrice => new UcOnlineHelp.HelpText(Resources.FirstTradeAsLimPriceTitle, Resources.FirstTradeAsLimPriceHelp, Optional);

        /// <summary>
        /// The iceberg increment field uses the generic PriceIncrement title and PriceIncrementHelp
        /// body, so editing those resources also changes this panel.
        /// </summary>
        public static UcOnlineHelp.HelpText DifferenceTolIceberg => new UcOnlineHelp.HelpText(Resources.PriceIncrement, Resources.PriceIncrementHelp, Optional);

        /// <summary>
        /// PriceLimit2Iceberg keeps the shared PriceLimitTitle heading with an increment body,
        /// while PriceLimitIceberg on the next entry uses the initial-price title and is labelled
        /// Mandatory.
        /// </summary>
        public static UcOnlineHelp.HelpText PriceLimit2Iceberg => new UcOnlineHelp.HelpText(Resources.PriceLimitTitle, Resources.PriceLimitIncrementHelp, Optional);

        public static UcOnlineHelp.HelpText PriceLimitIceberg => new UcOnlineHelp.HelpText(Resources.InitialPriceInc, Resources.InitialPriceHelpOnIceberg, Mandatory);

        public static UcOnlineHelp.HelpText IntervalOnIceberg => new UcOnlineHelp.HelpText(Resources.IncrementInterval, Resources.IncrementIntervalHelp, Optional);

        /// <summary>
        /// The title is passed through Utils.FromControlText before it reaches HelpText, unlike the
        /// other titles in this region, which use the resource text as it is.
        /// </summary>
        public static UcOnlineHelp.HelpText PriceCrossMultiLeg => new UcOnlineHelp.HelpText(Utils.FromControlText(Resources.Price), Resources.PriceCrossMultiLegHelp, Optional);

        #endregion Ordem

        #region Ativo

        /// <summary>
        /// Symbol, OrderQty and ClientAccount each carry the Mandatory label. SymbolWithType,
        /// SingleClientAccount and SingleDirectOtherClientAccount further down reuse the same
        /// Symbol and Client titles with different bodies, so renaming either title resource
        /// changes both sets of panels.
        /// </summary>
        public static UcOnlineHelp.HelpText Symbol => new UcOnlineHelp.HelpText(Resources.Symbol, Resources.HelpSymbol, Mandatory);

        public static UcOnlineHelp.HelpText SymbolType => new UcOnlineHelp.HelpText(Resources.SymbolType, Resources.HelpSymbolType, Resources.Optional);

        public static UcOnlineHelp.HelpText FakeSymbol => new UcOnlineHelp.HelpText(Resources.WontExecute6, Resources.FakeSymbolHelp, Resources.Optional);

        public static UcOnlineHelp.HelpText HedgeSymbol => new UcOnlineHelp.HelpText(Resources.HedgeSymbolTitle, Resources.HedgeSymbolHelp, Optional);

        public static UcOnlineHelp.HelpText HedgeRatio => new UcOnlineHelp.HelpText(Resources.HedgeRatioTitle, Resources.HedgeRatioHelp, Optional);

        #endregion Ativo

        #region Quantidade

        public static UcOnlineHelp.HelpText MissLegQty => new UcOnlineHelp.HelpText(Resources.MissLegQty12, Resources.MissLegQty, Optional);

        public static UcOnlineHelp.HelpText OrderQty => new UcOnlineHelp.HelpText(Resources.Quantity, Resources.HelpQuantity, Mandatory);

        #endregion Quantidade

        #region Cliente

        public static UcOnlineHelp.HelpText ClientAccount => new UcOnlineHelp.HelpText(Resources.Client, Resources.HelpClient, Mandatory);

        #endregion Cliente

        #region Estratégia

        public static UcOnlineHelp.HelpText Rate => new UcOnlineHelp.HelpText(Resources.Rates, Resources.HelpRates, Resources.Mandatory);

        #endregion Estratégia

        #region Maxmize

        /// <summary>
        /// MaxReplacement is the only entry in this region labelled Mandatory; the partial quantity
        /// and cumulative quantity entries after it are Optional.
        /// </summary>
        public static UcOnlineHelp.HelpText MaxReplacement => new UcOnlineHelp.HelpText(Resources.MaxReplacementTitle, Resources.HelpMaxReplacement, Mandatory);

        public static UcOnlineHelp.HelpText IgnoreCumQuantity => new UcOnlineHelp.HelpText(Resources.IgnoreCumQuantity, Resources.IgnoreCumQuantityHelp, Optional);

        public static UcOnlineHelp.HelpText DirectionalPartialQty => new UcOnlineHelp.HelpText(Resources.PartialQty, Resources.PartialQtyDirectionalHelp, Optional);

        /// <summary>
        /// The title is composed at read time. For example, a PartialQty text of "Partial qty" and
        /// a SniperStrategy text of "Sniper" yield "Partial qty (Sniper)". The body resource
        /// differs from DirectionalPartialQty's.
        /// </summary>
        public static UcOnlineHelp.HelpText DirectionalSniperPartialQty => new UcOnlineHelp.HelpText(Resources.PartialQty + " (" + Resources.SniperStrategy + ")", Resources.PartialQtySniperDirectionalHelp, Optional);

        /// <summary>
        /// Four-argument form carrying HelpSpreadPartialQtyRemarks in the last position, while the
        /// title is the same PartialQty text as the directional entries.
        /// </summary>
        public static UcOnlineHelp.HelpText SpreadPartialQty => new UcOnlineHelp.HelpText(Resources.PartialQty, Resources.PartialQtySpreadHelp, Optional, Resources.HelpSpreadPartialQtyRemarks);

        #endregion Maxmize

        #region Scheduled

        public static UcOnlineHelp.HelpText WorkDays => new UcOnlineHelp.HelpText(Resources.WorkDaysAbrev8, Resources.HelpWorkDays, Optional);

        #endregion Scheduled

        #region Jump

        public static UcOnlineHelp.HelpText BookDepth => new UcOnlineHelp.HelpText(Resources.BookDepthAbrev12, Resources.HelpBookDepth, Optional);

        /// <summary>
        /// In this region the directional and spread jump quantity entries are Mandatory and the
        /// sniper and stop-loss ones Optional. The directional and stop-loss entries share
        /// JumpQtyTitle12 and differ only in body.
        /// </summary>
        public static UcOnlineHelp.HelpText JumpQtyDirectional => new UcOnlineHelp.HelpText(Resources.JumpQtyTitle12, Resources.JumpQtyHelp, Mandatory);

        public static UcOnlineHelp.HelpText JumpQtySniper => new UcOnlineHelp.HelpText(Resources.HelpJumQtySniperTitle, Resources.HelpJumQtySniper, Optional);

        public static UcOnlineHelp.HelpText JumpQtySpread => new UcOnlineHelp.HelpText(Resources.HelpJumpQtySpreadTitle, Resources.HelpJumpQtySpread, Mandatory);

        public static UcOnlineHelp.HelpText JumpQtyStopLoss => new UcOnlineHelp.HelpText(Resources.JumpQtyTitle12, Resources.HelpJumpQtyStopLoss, Optional);

        #endregion Jump

        #region Controle

        public static UcOnlineHelp.HelpText FinancialLim => new UcOnlineHelp.HelpText(Resources.HelpFinancialLimTitle, Resources.HelpFinancialLim, Optional);

        /// <summary>
        /// Another four-argument entry, passing UseLargerLotMarginHelpWarning after the Optional
        /// label.
        /// </summary>
        public static UcOnlineHelp.HelpText UseLargerLotMargin => new UcOnlineHelp.HelpText(Resources.HelpUseLargerLotMarginTitle, Resources.UseLargerLotMarginHelp, Optional, Resources.UseLargerLotMarginHelpWarning);

        #endregion Controle

        #region Bvmf

        public static UcOnlineHelp.HelpText FollowProclaim => new UcOnlineHelp.HelpText(Resources.FollowProclaim, Resources.FollowProclaimHelp, Optional);

        /// <summary>
        /// The body is a format string whose placeholder receives ProclaimExtraOrderTitle. This way
        /// the help names the extra-order option with the same text that ProclaimExtraOrder shows
        /// as its title. If the format string referred to an index above 0, string.Format would
        /// throw FormatException on every read of this property.
        /// </summary>
        public static UcOnlineHelp.HelpText NotCancelProclaimOffer => new UcOnlineHelp.HelpText(Resources.NotCancelProclaimOfferTitle, string.Format(Resources.NotCancelProclaimOfferHelp, Resources.ProclaimExtraOrderTitle), Optional, Resources.NotCancelProclaimOfferWarning);

        public static UcOnlineHelp.HelpText ProclaimExtraOrder => new UcOnlineHelp.HelpText(Resources.ProclaimExtraOrderTitle, Resources.ProclaimExtraOrderHelp, Optional);

        public static UcOnlineHelp.HelpText KeepExtraOrder => new UcOnlineHelp.HelpText(Resources.KeepExtraOrderTitle, Resources.KeepExtraOrderHelp, Optional);

        public static UcOnlineHelp.HelpText OnlyTopOffer => new UcOnlineHelp.HelpText(Resources.OnlyTopOfferTitle, Resources.OnlyTopOfferHelp, Optional);

        public static UcOnlineHelp.HelpText JumpLimQtyTrades => new UcOnlineHelp.HelpText(Resources.JumpLimQtyTradesTitle, Resources.JumpLimQtyTradesHelp, Optional);

        #endregion Bvmf

        #region StrategyDiferenca

        /// <summary>
        /// Strategy entries pass only a title and a body. The title comes from AboutStrategy, so
        /// each heading follows the name Utils.GetStrategyName returns for the given UiStrategy
        /// value, and no Mandatory or Optional label is given.
        /// </summary>
        public static UcOnlineHelp.HelpText StrategySpreadLongShort => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SpreadLongshort), Resources.SpreadLongShortHelp);

        public static UcOnlineHelp.HelpText StrategySpreadMultiLegStiff => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SpreadMultiLegStiff), Resources.SpreadMultiLegStiffHelp);

        public static UcOnlineHelp.HelpText StrategySpreadMakerStiff => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SpreadStiff), Resources.SpreadMultiLegStiffHelp);

        public static UcOnlineHelp.HelpText StrategySpreadDebitCredit => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SpreadDifference), Resources.SpreadDifHelp);

        public static UcOnlineHelp.HelpText StrategySpreadBuySellVol => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SpreadBuyVol), Resources.SpreadBuySellVolHelp);

        public static UcOnlineHelp.HelpText StrategySpreadSkew => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SpreadSkew), Resources.SpreadSkewHelp);

        public static UcOnlineHelp.HelpText StrategySpreadBuySellFutureVol => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SpreadBuyFutureVol), "");

        public static UcOnlineHelp.HelpText StrategySpreadSymbolIndexer => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SymbolIndexer), Resources.SymbolIndexerHelp);

        public static UcOnlineHelp.HelpText StrategyVwap => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.Vwap), Resources.VwapHelp);

        public static UcOnlineHelp.HelpText MarketBidAsk => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.MarketMakerBidAsk), Resources.MarketMakerBidAskStrategyHelp);

        public static UcOnlineHelp.HelpText MarketMakerTrade => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.MarketMakerTrade), Resources.MarketMakerTradeStrategyHelp);

        #endregion StrategyDiferenca

        #region StrategyTwap

        public static UcOnlineHelp.HelpText StrategyTwap => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.Twap), Resources.TwapHelp);

        #endregion StrategyTwap

        #region StrategyBestOffer

        public static UcOnlineHelp.HelpText StrategyBestOffer => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.BestOffer), Resources.BestOfferHelp);

        #endregion StrategyBestOffer

        #region StrategyBestOfferSniper

        public static UcOnlineHelp.HelpText StrategyBestOfferSniper => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.BestOfferSniper), Resources.BestOfferSniperHelp);

        #endregion StrategyBestOfferSniper

        #region StrategyIceberg

        public static UcOnlineHelp.HelpText StrategyIceberg => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.Iceberg), Resources.IcebergHelp);

        #endregion StrategyIceberg

        #region StrategyVolParticipation

        public static UcOnlineHelp.HelpText StrategyVolParticipation => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.VolumePartic), Resources.ParticipateHelp);

        /// <summary>
        /// A second volume participation entry, for the ParticipateOption strategy value, with its
        /// own body resource; its heading differs from the one above only through AboutStrategy.
        /// </summary>
        public static UcOnlineHelp.HelpText StrategyVolParticipationOption => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.ParticipateOption), Resources.VolumeParticipationOptionHelp);

        #endregion StrategyVolParticipation

        #region StrategyOco

        public static UcOnlineHelp.HelpText StrategyOco => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.Oco), Resources.OcoHelp);

        #endregion StrategyOco

        #region StrategySniper

        public static UcOnlineHelp.HelpText StrategySniper => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.Sniper), Resources.SniperHelp);

        #endregion StrategySniper

        #region StrategyDirectOrder

        public static UcOnlineHelp.HelpText StrategyDirectOrder => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.DirectOrder), Resources.StrategyDirectOrderHelp);

        #endregion StrategyDirectOrder

        #region StrategyMarketOnClose

        public static UcOnlineHelp.HelpText StrategyMarketOnClose => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.MarketOnClose), Resources.MarketOnCloseHelp);

        #endregion StrategyMarketOnClose

        #region StrategyMarketOnOpen

        public static UcOnlineHelp.HelpText StrategyMarketOnOpen => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.MarketOnOpen), Resources.MarketOnOpenHelp);

        #endregion StrategyMarketOnOpen

        #region StrategyMarketOnReserved

        public static UcOnlineHelp.HelpText StrategyMarketOnReserved => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.MarketOnReserved), Resources.MarketOnReservedHelp);

        #endregion StrategyMarketOnReserved

        #region StrategyOnSchedule

        public static UcOnlineHelp.HelpText StrategyOnSchedule => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.OnSchedule), Resources.OnScheduleHelp);

        #endregion StrategyOnSchedule

        #region StrategyMultiSniper

        public static UcOnlineHelp.HelpText StrategyMultiSniper => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.MultiSniper), Resources.MultiSniperHelp);

        #endregion StrategyMultiSniper

        #region Strategy OTD

        public static UcOnlineHelp.HelpText StrategyOtd => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.DirectOtd), Resources.DirectOtdHelp);

        /// <summary>
        /// Both OTD entries share DirectOtdHelp and differ only in the UiStrategy value that
        /// AboutStrategy turns into the heading.
        /// </summary>
        public static UcOnlineHelp.HelpText StrategyOtd2 => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.DirectOtd2), Resources.DirectOtdHelp);

        #endregion Strategy OTD

        #region Strategy Rollover

        /// <summary>
        /// Passes null for the label so that the fourth argument can carry
        /// ArbitrageRolloverHelpWarning, keeping the strategy panel without a Mandatory or Optional
        /// label like the other strategy entries.
        /// </summary>
        public static UcOnlineHelp.HelpText StrategyArbitrageRollover => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.ArbitrageRollover),
                                                                                                       Resources.ArbitrageRolloverHelp,
                                                                                                       null,
                                                                                                       Resources.ArbitrageRolloverHelpWarning);

        #endregion Strategy Rollover

        #region StrategyMultiLeg

        public static UcOnlineHelp.HelpText StrategyMultiLegCross => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.MultiLegCross), Resources.MultiLegCrossHelp);

        public static UcOnlineHelp.HelpText StrategyMultiLeg => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SpreadMultiLeg), Resources.SpreadMultiLegHelp);

        /// <summary>
        /// Uses the same AboutStrategy heading as StrategyMultiLeg but a different body resource,
        /// so two panels for SpreadMultiLeg can show different explanations under one title.
        /// </summary>
        public static UcOnlineHelp.HelpText MultilegAboutStrategy => new UcOnlineHelp.HelpText(AboutStrategy(UiStrategy.SpreadMultiLeg), Resources.MultilegAboutStrategy);
        #endregion StrategyMultiLeg

        /// <summary>
        /// ResetVolume and MaxShowExchange pass no label argument, unlike MaxVolumeParticipation
        /// right after them, which is marked Optional.
        /// </summary>
        public static UcOnlineHelp.HelpText ResetVolume => new UcOnlineHelp.HelpText(Resources.ResetVolumeTitle, Resources.ResetVolumeHelp);

        public static UcOnlineHelp.HelpText MaxShowExchange => new UcOnlineHelp.HelpText(Resources.MaxShowExchangeTitle, Resources.MaxShowExchangeHelp);

        public static UcOnlineHelp.HelpText MaxVolumeParticipation => new UcOnlineHelp.HelpText(Resources.MaxVolumeParticipationTitle, Resources.MaxVolumeParticipationHelp, Optional);

        public static UcOnlineHelp.HelpText IntervalVwap => new UcOnlineHelp.HelpText(Resources.VwapInterval, Resources.VwapIntervalHelp, Mandatory);

        public static UcOnlineHelp.HelpText SymbolWithType => new UcOnlineHelp.HelpText(Resources.Symbol, Resources.SymbolWithTypeHelp, Mandatory);

        public static UcOnlineHelp.HelpText SingleClientAccount => new UcOnlineHelp.HelpText(Resources.Client, Resources.SingleClientHelp, Mandatory);

        /// <summary>
        /// The title appends " 2" to the Client text, so a Client resource of "Client" becomes
        /// "Client 2". This keeps the second account field apart from SingleClientAccount, which
        /// shares the plain Client title.
        /// </summary>
        public static UcOnlineHelp.HelpText SingleDirectOtherClientAccount => new UcOnlineHelp.HelpText(Resources.Client + " 2", Resources.SingleDirectOtherClientAccountHelp, Mandatory);

        public static UcOnlineHelp.HelpText ForceCompletion => new UcOnlineHelp.HelpText(Resources.ForceCompletion, Resources.ForceCompletionHelp, Optional);

        public static UcOnlineHelp.HelpText TakeCounteroffer => new UcOnlineHelp.HelpText(Resources.TakeCounteroffer, Resources.TakeCounterofferHelp, Optional);

        public static UcOnlineHelp.HelpText Youtube => new UcOnlineHelp.HelpText(Resources.Youtube, Resources.YoutubeHelp);

        public static UcOnlineHelp.HelpText SpreadCloseInterval => new UcOnlineHelp.HelpText(Resources.SpreadCloseIntervalTitle16, Resources.SpreadCloseIntervalHelp, Optional);

        public static UcOnlineHelp.HelpText MaxMissLegPx => new UcOnlineHelp.HelpText(Resources.MaxMissLegPx, Resources.MaxMissLegPxHelp, Optional);

        public static UcOnlineHelp.HelpText SellMinQty => new UcOnlineHelp.HelpText(Resources.SellMinQtyTitle, Resources.SellMinQtyHelp, Optional);

        public static UcOnlineHelp.HelpText MinMaxVolumePartic => new UcOnlineHelp.HelpText(Resources.MinQtyPartic, Resources.MinMaxVolumeParticHelp);

        public static UcOnlineHelp.HelpText MinimumPlaceQuantityAbrev10 => new UcOnlineHelp.HelpText(Resources.MinimumPlaceQuantityAbrev10Title, Resources.MinimumPlaceQuantityAbrev10Help, Optional);

        public static UcOnlineHelp.HelpText BvspFee => new UcOnlineHelp.HelpText(Resources.BvspFeeTitle, Resources.BvspFeeHelp, Optional);

        public static UcOnlineHelp.HelpText BvspBrokerageDeduction => new UcOnlineHelp.HelpText(Resources.BvspBrokerageDeductionTitle, Resources.BvspBrokerageDeductionHelp, Optional);

        public static UcOnlineHelp.HelpText CalculateBvspBrokerage => new UcOnlineHelp.HelpText(Resources.CalculateBvspBrokerageTitle, Resources.CalculateBvspBrokerageHelp, Optional);

        public static UcOnlineHelp.HelpText InvertDifference => new UcOnlineHelp.HelpText(Resources.InvertDifferenceTitle, Resources.InvertSpreadHelp, Optional);

        public static UcOnlineHelp.HelpText ParticipateOwnVolume => new UcOnlineHelp.HelpText(Resources.ParticipateOwnVolumeTitle, Resources.ParticipateOwnVolumeHelp, Optional);

        public static UcOnlineHelp.HelpText SpreadTwapEffect => new UcOnlineHelp.HelpText(Resources.SpreadTwapEffect, Resources.SpreadTwapEffectHelp, Optional);

        public static UcOnlineHelp.HelpText ChangeInterval => new UcOnlineHelp.HelpText(Resources.ChangeIntervalTitle, Resources.ChangeIntervalHelp, Mandatory);

        public static UcOnlineHelp.HelpText AddDirects => new UcOnlineHelp.HelpText(Resources.AddDirectsTitle, Resources.AddDirectsHelp);

        public static UcOnlineHelp.HelpText Proclaim => new UcOnlineHelp.HelpText(Resources.ProclaimTitle, Resources.ProclaimHelp, Optional);

        /// <summary>
        /// StartTime and EndTime are labelled Mandatory, while EndDate and UseExecutionStartTime
        /// after them are Optional.
        /// </summary>
        public static UcOnlineHelp.HelpText StartTime => new UcOnlineHelp.HelpText(Resources.StartTimeTitle, Resources.StartTimeHelp, Mandatory);

        public static UcOnlineHelp.HelpText EndTime => new UcOnlineHelp.HelpText(Resources.EndTimeTitle, Resources.EndTimeHelp, Mandatory);

        public static UcOnlineHelp.HelpText EndDate => new UcOnlineHelp.HelpText(Resources.EndDateTitle, Resources.EndDateHelp, Optional);

        public static UcOnlineHelp.HelpText UseExecutionStartTime => new UcOnlineHelp.HelpText(Resources.UseAutomaticStartTimeTitle, Resources.UseExecutionStartTimeHelp, Optional);

        /// <summary>
        /// Passes RunIntervalWarning as a fourth argument after the Optional label, in the same way
        /// as PriceLimitType and UseLargerLotMargin.
        /// </summary>
        public static UcOnlineHelp.HelpText RunInterval => new UcOnlineHelp.HelpText(Resources.RunIntervalTitle, Resources.RunIntervalHelp, Optional, Resources.RunIntervalWarning);

        public static UcOnlineHelp.HelpText ProclaimOnlyBestOffer => new UcOnlineHelp.HelpText(Resources.ProclaimOnlyBestOfferTitle, Resources.ProclaimOnlyBestOfferHelp, Optional);

        public static UcOnlineHelp.HelpText OnlyGoodFor => new UcOnlineHelp.HelpText(Resources.OnlyGoodForTitle, Resources.OnlyGoodForHelp, Optional);

        /// <summary>
        /// Four-argument entry whose last argument is the CompensateCoefRemarks text.
        /// </summary>
        public static UcOnlineHelp.HelpText CompensateCoef => new UcOnlineHelp.HelpText(Resources.CompensateCoefTitle, Resources.CompensateCoefHelp, Optional, Resources.CompensateCoefRemarks);

        /// <summary>
        /// From here on, bodies go through ToRtf before reaching HelpText, so backslashes in the
        /// resource are doubled and its line breaks become \line commands; the title is left
        /// unconverted on these entries.
        /// </summary>
        public static UcOnlineHelp.HelpText UsePriorityCash => new UcOnlineHelp.HelpText(Resources.UsePriorityTitle, ToRtf(Resources.UsePriorityCashHelp), Optional);

        public static UcOnlineHelp.HelpText KeepAveragePriceCash => new UcOnlineHelp.HelpText(Resources.KeepAveragePriceCashTitle, ToRtf(Resources.KeepAveragePriceCashHelp), Optional);

        public static UcOnlineHelp.HelpText OnlyGoodForAuction => new UcOnlineHelp.HelpText(Resources.OnlyGoodForAuctionTitle, ToRtf(Resources.OnlyGoodForAuctionHelp), Optional);

        public static UcOnlineHelp.HelpText MaxLostPoints => new UcOnlineHelp.HelpText(Resources.MaxLostPointsTitle, ToRtf(Resources.MaxLostPointsHelp), Resources.MaxLostPointsRemarks);

        public static UcOnlineHelp.HelpText IntervalAdder => new UcOnlineHelp.HelpText(Resources.IntervalAdderTitle, ToRtf(Resources.IntervalAdderHelp), Optional);

        /// <summary>
        /// Title and body both go through ToRtf here. The body is formatted before escaping, so the
        /// inserted StartSniperQtyTitle and MaxQtyPartic texts are escaped together with the rest
        /// of the text. Escaping first would double backslashes only in the template.
        /// </summary>
        public static UcOnlineHelp.HelpText StartSniperPx => new UcOnlineHelp.HelpText(ToRtf(Resources.StartSniperPxTitle), ToRtf(string.Format(Resources.StartSniperPxHelp, Resources.StartSniperQtyTitle, Resources.MaxQtyPartic)));

        /// <summary>
        /// Mirrors StartSniperPx: its body quotes StartSniperPxTitle, so the two entries refer to
        /// each other by whatever titles the resources currently hold.
        /// </summary>
        public static UcOnlineHelp.HelpText StartSniperQty => new UcOnlineHelp.HelpText(ToRtf(Resources.StartSniperQtyTitle), ToRtf(string.Format(Resources.StartSniperQtyHelp, Resources.StartSniperPxTitle)));

        /// <summary>
        /// Both title and body are converted by ToRtf, and no label argument is passed.
        /// </summary>
        public static UcOnlineHelp.HelpText RandomPercent => new UcOnlineHelp.HelpText(ToRtf(Resources.RandomPercentTitle), ToRtf(Resources.RandomPercentHelp));

        /// <summary>
        /// Wraps the label resource in parentheses; for example, a Mandatory resource of "required"
        /// gives "(required)". Because it is computed on each read, entries built later pick up
        /// whatever Resources returns at that moment.
        /// </summary>
        public static string Mandatory => $"({Resources.Mandatory})";

        /// <summary>
        /// Same pattern as Mandatory for the optional label; most entries above pass this
        /// parenthesised value rather than the bare resource.
        /// </summary>
        public static string Optional => $"({Resources.Optional})";

        /// <summary>
        /// Fills the AboutTheStrategyX format string with the strategy's display name from
        /// Utils.GetStrategyName. Every strategy heading above goes through here, so changing this
        /// format changes all of them at once.
        /// </summary>
        internal static string AboutStrategy(UiStrategy strategy)
        {
            return string.Format(Resources.AboutTheStrategyX, Utils.GetStrategyName(strategy, false));
        }

        /// <summary>
        /// Prepares plain resource text for RTF output; the entries from UsePriorityCash onward
        /// call it on their bodies, and a few also call it on their titles.
        /// </summary>
        public static string ToRtf(string text)
        {
            // Backslashes are doubled first, then each Environment.NewLine becomes the RTF control
            // word \line followed by a space. The order matters: replacing newlines first would
            // let the next step double the backslash of \line. For example, "C:\x" + NewLine + "y"
            // becomes "C:\\x\line y". Only the exact Environment.NewLine sequence is replaced, and
            // a null text throws NullReferenceException.
            return text.Replace("\\", "\\\\").Replace(Environment.NewLine, "\\line ");
        }
    }
}
