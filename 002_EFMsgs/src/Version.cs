using System;


namespace EFMsgs
{
    public class Version
    {
        /// <summary>
        /// The current protocol version. Every recorded Features value is at or below it; the
        /// testing-only entry and the unrecorded client names sit above.
        /// </summary>
        public static Int32 Number = 109;                                                                                            
        /// <summary>
        /// Indicates that IF the merlin version is 'off' then the small differences are ok, otherwise, meaning that the 
        /// variable is false, the version number HAS THE PREDOMINATE PROPERTY AND NO SMALL VARIATION IS OK
        /// </summary>
        public static Boolean FlexibleFormat = false;
    
        /// <summary>
        /// - Add version list above and change Version number in Version.cs  
        /// </summary>
        public enum Features
        {
            /// <summary>
            /// Each value is the first protocol version that supports that feature. Members with
            /// the same number are aliases of one another. Enum.ToString or a switch cannot tell
            /// them apart, so compare them only by their numbers.
            /// </summary>
            MultiHedgeOnDirectional            = 109,
            OnlyLastTradeForAuctionPrice       = 109,  // Only the last trade will be considered to set the stock's price during the continuous trading.
            SuspendSpreadClose                 = 109,  // this version indicates the changes made in the spin close and spin goal price behavior in relation to the commport message send on suspend and resume states
            MultilegPartialQty                 = 109,  // this version indicates the updated multileg behavior using ask/bid as aggressor and firing partially for one leg
            SniperOnMarket                     = 109,  // this version indicates the change made in the sniper function of the multileg implementation.
            NewProclaim5And6                   = 109,  //Fixings on Proclaim 5 and 6
            VeIsFake                           = 108,  //VE Capping, removal
            KeepFirstPriceLimit                = 108,  // this version indicates a change in the behavior of the keepFirstPriceLimit flag
            AutoSetPriceLimit                  = 107,  // this version indicates a change in the way the limit is set. There's a new flag called autoSetPriceLimit.
            MarketMakerFuture                  = 107,  // Added new property on RFQ Cancel
            IgnoreTunnelCrossSniper            = 107,  //Add the tunnel message don't evaluate when sniper and cross and sniper and all fictituos
            RFQMarketSegment                   = 107,  //Add a RFQ's policed.
            SpreadMultilegRatePriceDifMethod   = 106,  // Add a flag to the Spread Multileg set the ratio and price dif method of addition and difference
            PortfolioUpdateCashAndCarry        = 106,  // this version indicates the changes in the portfolio update message.
            PriceAvgLimits                     = 106,  //Spread PriceAvgLimits.
            TWAPXBEstOffer                     = 106,  //Inhibited the Cross Fictitious if TWAPXB.
            SpreadStopInterval                 = 106,  // this version indicates the change in the behavior of the spread stop 
            CashCarryOnClose                   = 106,  // this version indicates the change on the Client's cash and carry sent to commport when of the close message change.
            PriceLimit2OnIceberg               = 105,  // this version indicates the change in Iceberg Buy/Sell "differenceTol" is now enable and the "priceLimit2" is now mandatory and fixed.        
            DifferenceTolOnIceberg             = 105,  // this version indicates the change in Iceberg Buy/Sell "differenceTol" is now enable and the "priceLimit2" is now mandatory and fixed.        
            MinSymbolForDirectionalStrategies  = 105,  // this version indicates a verification related to a minimum stock needed for Directional strategies.
            WouldPartQtdOnVolumeParticipation  = 105,  // this version indicates the change on the "WouldPartQtd" calculation on "VolumeParticipation" mode.
            MissLegPartialOnMultiLegAndSpread  = 105,  // this version indicates the change in missLegPartial calculations
            FinancialRatio_OnCrossMultileg     = 104,  // this version indicates the release of new BF strategies related to Cross Multilegs whith financial ratio.
            SpreadMakerCross_Strategy          = 104,  // this version indicates the release of an updated Spread Stiff strategy.
            SniperSymbolIndexer_Strategy       = 104,  // this version indicates the release of an updated Sniper
            FinancialEnabledForCrossSniper     = 104,  // this version indicates the release of Sniper and Cross Sniper with financial.
            SpreadStiffBuySellVol              = 104,  // this version indicates the release of a spread with defined volume for buy and sell balance.
            SpreadMakerStiff2                  = 104,  // the second Spread Stiff release: interval and second coefficient.
            FracEnabledForVwapAndTwapHist      = 104,  // this version indicates the release Vwap and Twap set the difference between Rounding for Forwards or Backwards.
            SniperCrossAndCrossTwapFracQty     = 104,  // this version indicates the release of Tunnel of Sniper and Cross and Cross Twap pass the inteiro as true parameter "qtdInt".
            SpreadStiff_Strategy               = 103,  // this version indicates the release of a Spread Stiff strategy.
            SpreadCloseIncrement_OnSpread      = 103,  // this version indicates the release of an Spread Close also with increment at the end of the process.
            JumpPriceLim_OnSpread              = 103,  // this version indicates the release of an Spread with Jump in the Aggressor and Idle Sides when the PriceLimit is violated.
            JumpLimQtyTrades_OnSpread          = 103,  // this version indicates the release of an Spread with Jump in the Aggressor Side when the LimitOnQuant is violated.
            NewPriceLimit_OnSpread             = 103,  // this version indicates the release of an Spread Close with calculation of the new Price Limit after quantity enclosed.
            KeepAveragePrice_OnSpread          = 103,  // this version indicates the release of an Spread Strategy with "KeepAveragePrice" parameter.
            MinMaxParticipationOnMultilegTwap  = 102,  // this version indicates the release of the Multileg Twap with Volume Participation, limiting quantities among Net, Max and Min.
            StopCoefOnMultileg                 = 102,  // this version indicates the release of the Multileg Strategies with support to Stop Coeficient between Limits Prices.
            GainDivision_SpreadRatioAndDif     = 102,  // this version indicates the release of the Spread Gain Division mode when using Spread instruments as: Ratio (a/x) or Difference (a-x).
            FinancialEnabledStrategies         = 102,  // this version indicates the release of a set of new Multileg Strategies with Financial Ratio by Tick Size.
            BestOfferEnablePxWould             = 102,  // this version indicates the better way to check LastPriceWould Enable.
            ExpDI1MultiLeg_Strategy            = 102,  // this version indicates the release of a new Multileg Strategy with support to multiple exposed legs and Ratio instrument beeing DI1.
            MaxTimeSpanOnVwapTwapPortfolioUpdate     = 101,  // this version indicates the release of a new functionality on Portfolio Update with support to MaxTimeSpan on Curve legs.
            NegativeQtyOnPortfolioUpdate             = 101,  // this version indicates the release of a new functionality on Portfolio Update with support to negative and null quantities.
            NegativeMaxParticipationOnPortfolioUpdate= 101,  // this version indicates the release of a new functionality on Portfolio Update with support to negative and null quantities on maximum participation. 
            BlockGainSpreadOnFractionarySymbols      = 101,  // this version indicates the release of a new functionality to block Spread Gain on fractionary files.    
            v1_02                                    = 102,  // protocol 1.02.
            FixCommSpreadStopFields                  = 100,  // the last version whose robot does not block Spread Gain on fractionary symbols itself.
            OnPriceBreak_SwingTrade                  = 98,   // this version indicates the release of a new functionality called Swing Trading.
            PriceAtMarket_OnSchedule                 = 98,   // this version indicates the release of a new functionality on Schedule regarding a new PriceLimit in which it is possible to create a Market Strategy.
            // Names the client forms use for the members above.
            allowPriceTriggerBreak                   = OnPriceBreak_SwingTrade,
            Iceberg                                  = DifferenceTolOnIceberg,
            TWAPMultileg                             = MinMaxParticipationOnMultilegTwap,
            SuspendableSpreadFix                     = SuspendSpreadClose,
            pfPortfolioUpdateCashAndCarry107         = 107,
            Protocol107                              = 107,
            Protocol108                              = 108,
            // Protocol versions named by their numbers.
            Version61 = 61, Version64 = 64, Version66 = 66, Version67 = 67, Version71 = 71, Version76 = 76, Version93 = 93, Version101 = 101,
            // Features the client forms check whose first version is not recorded: each takes the
            // next free number, so the check stays off until the robot reports that version.
            SpreadGainCoefSet                        = 110,
            IgnoreTunnel                             = 111,
            Alpha26                                  = 112,
            Alpha28                                  = 113,
            Alpha29                                  = 114,
            Alpha32                                  = 115,
            SniperCrossOTD_Limit                     = 116,
            JumpVolLim                               = 117,
            BasketTwapBest                           = 118,
            PriceLimitOptional                       = 119,
            IDX_AFTER_MARKET_CANCEL_AND_CASH_QTY_PREFERENCE = 120,
            IDX_FIRST_TRADE_AS_LIM_PRICE             = 121,
            UsePortfolioTurnoverNegativesExceptLast  = 122,
            SidSpread_IgnoreOpenClose                = 123,
            TWAPMultilegMaxTimeSpanChanging          = 124,
            pvWithAggressiveProclaim                 = 125,
            pvWithFollowProclaim                     = 126,
            pvWith_CumQty_Execution_Params           = 127,
            pvWithJumpPerimeters                     = 128,
            pvWithCashCarryOnCloseBeforeUpgrade      = 129,
            pvCashTwapSuspendTime                    = 130,
            /// <summary>
            /// This number sits far above the current version, so a check of the form version at
            /// least feature value stays off until the version number reaches it.
            /// </summary>
            SwaptionsDI_Strategy                     = 999999, // this version indicates the release of a new Strategy in testing mode for Swaptions.
        };
    };
}                                                        
