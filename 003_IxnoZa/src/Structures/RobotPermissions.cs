/*
 * Defines the string keys of the robot's permission scheme and the static helpers that work with
 * them. Most keys start with "Robot." and are dot-separated, and a few are fragments meant to be
 * completed with more text. AllPermissions, DefaultOnPermissions and ObsoletePermissions each
 * build a new list on every read, so a caller that changes its list does not affect later reads.
 * GetPermissionDescription gives Portuguese help text for some keys, and IsRestrictingPernission
 * picks out the keys that place limits on a user. The three GetPermissionFor overloads turn a
 * strategy, then a spread method, then the buy and sell market segments into the key that guards
 * it, and each more specific overload falls back to the less specific one.
 */
using System;
using System.Collections.Generic;

namespace IxnoZa.Structures
{
    /// <summary>
    /// Every member is a constant or a static member, so the class keeps no instance state and
    /// callers reach it through the type name. The strings are compile-time constants, and C#
    /// copies their values into any assembly that uses them. Changing a value therefore means
    /// rebuilding those callers as well. The switch statements below also need these values to be
    /// constants so they can use them as case labels.
    /// </summary>
    public class RobotPermissions
    {
        /// <summary>
        /// Keys follow a dotted path under "Robot.", and this class compares them only by exact,
        /// case-sensitive string equality, both in the switch statements and in
        /// IsRestrictingPernission. By its description text, this key lets users in a profile log
        /// in to the robot.
        /// </summary>
        public const string Enabled = "Robot.Enabled";
        /// <summary>
        /// By its description text, this key marks the user as an operator of the desk.
        /// DefaultOnPermissions does not include it, because that list names only OrdersPlace.
        /// </summary>
        public const string Broker = "Robot.Broker";
        public const string PushMandatory = "Robot.Push.PushMandatory";
        public const string EditPushOrders = "Robot.Push.EditPushOrder";

        /// <summary>
        /// Both exchange keys are listed in AllPermissions. None of the GetPermissionFor overloads
        /// returns them, and GetPermissionDescription has no case for them, so it returns null for
        /// both.
        /// </summary>
        public const string ExchangeXbsp = "Robot.Exchange.XBSP";
        public const string ExchangeXbmf = "Robot.Exchange.XBMF";
        public const string PlaceForOtherUsers = "Robot.Order.PlaceForOtherUsers";
        public const string PlaceForOtherUsersInGroup = "Robot.Order.PlaceForOtherUsersInGroup";
        /// <summary>
        /// This key and the two Inactive keys below are three of the five keys that
        /// IsRestrictingPernission reports as restricting. PlaceForOtherUsers and
        /// PlaceForOtherUsersInGroup are not among the five.
        /// </summary>
        public const string PlaceForOtherUsersMandatory = "Robot.Order.PlaceForOtherUsers.Mandatory";
        public const string PlaceForOtherUsersInactive = "Robot.Order.PlaceForOtherUsers.Inactive";
        public const string ReplaceForOtherUsersInactive = "Robot.Order.ReplaceOtherUsers.Inactive";
        /// <summary>
        /// This is the only key in DefaultOnPermissions. GetPermissionDescription has no case for
        /// it, so its description comes back as null.
        /// </summary>
        public const string OrdersPlace = "Robot.Orders.Place";
        public const string OrdersViewOtherUsers = "Robot.Orders.ViewOtherUsers";
        public const string OrdersViewOtherUsersInGroup = "Robot.Orders.ViewOtherUsersInGroup";
        public const string OrdersReplaceOtherUsersInGroup = "Robot.Orders.ReplaceOtherUsersInGroup";
        public const string OrdersReplaceOtherUsers = "Robot.Orders.ReplaceOtherUsers";
        public const string OrdersResumeOtherUsers = "Robot.Orders.ResumeOtherUsers";
        public const string OrdersSuspendOtherUsers = "Robot.Orders.SuspendOtherUsers";
        public const string OrdersCancelOtherUsers = "Robot.Orders.CancelOtherUsers";
        public const string OrdersApproveOtherUsers = "Robot.Orders.ApproveOtherUsers";
        public const string OrdersAutoRobotId = "Robot.Orders.RobotId.Auto";
        public const string OrderAutoQty = "Robot.Order.AutoQty";
        public const string GraphEnabled = "Robot.Graph.Enabled";
        public const string OperateOptionInExpireDay = "Robot.Order.OperateOptionInExpireDay";

        /// <summary>
        /// By its description, ApproveOrders lets a user approve orders sent by a FIX client with
        /// DSA. The two ApproveRequired keys mark users whose new or replaced orders must be
        /// approved by a supervisor who holds approval permission. IsRestrictingPernission counts
        /// both ApproveRequired keys as restricting, but not ApproveOrders.
        /// </summary>
        public const string ApproveOrders = "Robot.Order.Approve";
        public const string ApproveRequiredNew = "Robot.Order.ApproveRequired.New";
        public const string ApproveRequiredReplace = "Robot.Order.ApproveRequired.Replace";

        public const string OrderProclaimEnabled = "Robot.Order.Proclaim.Enabled";
        /// <summary>
        /// This is a shared prefix rather than a full key. OrderProclaimEnabled and every
        /// OrderProclaimPos constant begin with this exact text, including the final dot.
        /// </summary>
        public const string OrderProclaimBse = "Robot.Order.Proclaim.";
        /// <summary>
        /// Without an exchange suffix, the position keys run from Pos-1 (the minus sign is part of
        /// the text) up to Pos5. AllPermissions adds only the suffixed forms, which run from Pos-1
        /// to Pos6.
        /// </summary>
        public const string OrderProclaimPosLess1 = "Robot.Order.Proclaim.Pos-1";
        public const string OrderProclaimPos0 = "Robot.Order.Proclaim.Pos0";
        public const string OrderProclaimPos1 = "Robot.Order.Proclaim.Pos1";
        public const string OrderProclaimPos2 = "Robot.Order.Proclaim.Pos2";
        public const string OrderProclaimPos3 = "Robot.Order.Proclaim.Pos3";
        public const string OrderProclaimPos4 = "Robot.Order.Proclaim.Pos4";
        public const string OrderProclaimPos5 = "Robot.Order.Proclaim.Pos5";
        /// <summary>
        /// Each exchange group has eight keys, Pos-1 through Pos6. Each value is the position text
        /// followed by ".BVSP" or ".BMF", so Pos0 becomes "Robot.Order.Proclaim.Pos0.BVSP". Pos6
        /// exists only in these suffixed groups.
        /// </summary>
        public const string OrderProclaimPosLess1Bvsp = "Robot.Order.Proclaim.Pos-1.BVSP";
        public const string OrderProclaimPos0Bvsp = "Robot.Order.Proclaim.Pos0.BVSP";
        public const string OrderProclaimPos1Bvsp = "Robot.Order.Proclaim.Pos1.BVSP";
        public const string OrderProclaimPos2Bvsp = "Robot.Order.Proclaim.Pos2.BVSP";
        public const string OrderProclaimPos3Bvsp = "Robot.Order.Proclaim.Pos3.BVSP";
        public const string OrderProclaimPos4Bvsp = "Robot.Order.Proclaim.Pos4.BVSP";
        public const string OrderProclaimPos5Bvsp = "Robot.Order.Proclaim.Pos5.BVSP";
        public const string OrderProclaimPos6Bvsp = "Robot.Order.Proclaim.Pos6.BVSP";
        public const string OrderProclaimPosLess1Bmf = "Robot.Order.Proclaim.Pos-1.BMF";
        public const string OrderProclaimPos0Bmf = "Robot.Order.Proclaim.Pos0.BMF";
        public const string OrderProclaimPos1Bmf = "Robot.Order.Proclaim.Pos1.BMF";
        public const string OrderProclaimPos2Bmf = "Robot.Order.Proclaim.Pos2.BMF";
        public const string OrderProclaimPos3Bmf = "Robot.Order.Proclaim.Pos3.BMF";
        public const string OrderProclaimPos4Bmf = "Robot.Order.Proclaim.Pos4.BMF";
        public const string OrderProclaimPos5Bmf = "Robot.Order.Proclaim.Pos5.BMF";
        public const string OrderProclaimPos6Bmf = "Robot.Order.Proclaim.Pos6.BMF";

        public const string OrderCashQty = "Robot.Order.CashQty";
        public const string OrderFractionary = "Robot.Order.Fractionary";
        public const string StrategyFractionaryArbitrage = "Robot.Strategy.FractionaryArbitrage";

        public const string StrategyLinearGradient = "Robot.Strategy.LinearGradient";
        /// <summary>
        /// This prefix ends in a dot and is completed by a level number. AllPermissions appends "1"
        /// through "5", giving five keys such as "Robot.Strategy.LinearGradient.MaxLevelQty.3".
        /// </summary>
        public const string StrategyLinearGradientMaxLevelQty = "Robot.Strategy.LinearGradient.MaxLevelQty.";
        /// <summary>
        /// This is also a prefix ending in a dot. AllPermissions appends only "4", producing
        /// "Robot.Graph.MaxWindowLimit.4", which agrees with the limit of four open chart windows
        /// given in its description text.
        /// </summary>
        public const string RobotGraphMaxWindowLimit = "Robot.Graph.MaxWindowLimit.";

        /// <summary>
        /// This is another prefix ending in a dot, meant for a numbered suffix. No list or method
        /// in this class builds a full key from it.
        /// </summary>
        public const string StrategyLinearGradientMaxNumLevels = "Robot.Strategy.LinearGradient.MaxNumLevels.";

        /// <summary>
        /// Every strategy key in this class begins with this root text. No GetPermissionFor
        /// overload returns the bare value.
        /// </summary>
        public const string Strategy = "Robot.Strategy";
        public const string StrategyDirectional = "Robot.Strategy.Directional";
        public const string StrategyVWAP = "Robot.Strategy.VWAP";
        public const string StrategyTWAP = "Robot.Strategy.TWAP";
        public const string StrategyVWAPDynamic = "Robot.Strategy.VWAP.Dynamic";
        public const string StrategyVolParticipation = "Robot.Strategy.VolParticipation";
        public const string StrategyBestOffer = "Robot.Strategy.BestOffer";
        public const string StrategyBestOfferSniper = "Robot.Strategy.BestOfferSniper";
        public const string StrategyTWAPBestOffer = "Robot.Strategy.TWAPBestOffer";
        public const string StrategySniper = "Robot.Strategy.Sniper";
        public const string StrategySniperOnMarket = "Robot.Strategy.SniperOnMarket";
        public const string StrategyIceberg = "Robot.Strategy.Iceberg";
        public const string StrategyOco = "Robot.Strategy.OCO";
        public const string StrategyStopLossStartGain = "Robot.Strategy.StopLossStartGain";
        public const string StrategyOnSchedule = "Robot.Strategy.OnSchedule";
        public const string StrategyOnScheduleAtMarket = "Robot.Strategy.OnSchedule.AtMarket";
        public const string StrategyMarketOnOpen = "Robot.Strategy.MarketOnOpen";
        public const string StrategyMarketOnReserved = "Robot.Strategy.MarketOnReserved";
        public const string StrategyMarketOnReservedParticipate = "Robot.Strategy.MarketOnReservedParticipate";
        public const string StrategyDirectOrder = "Robot.Strategy.DirectOder";
        public const string StrategyCashCarryIndex = "Robot.Strategy.CashAndCarry.Index";
        public const string StrategyCashCarryTwap = "Robot.Strategy.CashAndCarry.Twap";
        /// <summary>
        /// The value sits under the CashAndCarry path. The one-argument GetPermissionFor returns it
        /// for StrategyAlgorithm.PortfolioUpdateCashCarry, and its description text names the
        /// strategy "Carteira Segura".
        /// </summary>
        public const string StrategyPortfolioUpdateCashCarry = "Robot.Strategy.CashAndCarry.PortfolioUpdate";
        public const string StrategyCashCarryOnClose = "Robot.Strategy.CashAndCarry.OnClose";
        public const string StrategyVolParticipationOption = "Robot.Strategy.VolParticipationOption";
        public const string StrategyMarketMaker = "Robot.Strategy.MarketMaker";
        public const string StrategyMarketMakerBidAsk = "Robot.Strategy.MarketMakerBidAsk";
        public const string StrategyMultiSniper = "Robot.Strategy.MultiSniper";
        public const string StrategyMarketMakerFuture= "Robot.Strategy.MarketMakerFuture";
        public const string StrategyDirectOtd = "Robot.Strategy.DirectOtd";
        public const string StrategyShortfall = "Robot.Strategy.StrategyShortfall";
        public const string StrategySymbolIndexer = "Robot.Strategy.SymbolIndexer";
        public const string StrategySniperSymbolIndexer = "Robot.Strategy.SniperSymbolIndexer";
        public const string StrategyFixVWAP = "Robot.Strategy.Fix.VWAP";
        public const string StrategyFixTWAP = "Robot.Strategy.Fix.TWAP";
        public const string StrategyFixVolumePart = "Robot.Strategy.Fix.VolumeParticipation";
        public const string StrategyRollover = "Robot.Strategy.Rollover";
        public const string StrategyMultiLegCross = "Robot.Strategy.MultiLegCross";
        public const string StrategyTwapMultileg = "Robot.Strategy.TwapMultileg";
        public const string StrategyTwapMultilegCross = "Robot.Strategy.TwapMultilegCross";
        public const string StrategyStiffSpreadMultiLeg = "Robot.Strategy.StiffSpreadMultiLeg";
        public const string StrategySwaptionsDI = "Robot.Strategy.SwaptionsDI";
        public const string StrategyDirectOrderCross = "Robot.Strategy.DirectOrderCross";
        public const string StrategySniperCrossOTD = "Robot.Strategy.SniperCrossOTD";
        public const string StrategyInvisibleOrder = "Robot.Strategy.InvisibleOrder";
        /// <summary>
        /// The value uses the PortfolioTurnover path. GetPermissionFor returns it for
        /// StrategyAlgorithm.PortfolioUpdate, and the NegativeTarget and NegativeCurQty keys below
        /// extend the same path.
        /// </summary>
        public const string StrategyPortfolioUpdate = "Robot.Strategy.PortfolioTurnover";
        public const string StrategySwingTrade = "Robot.Strategy.SwingTrade";
        public const string StrategyExpDI1MultiLeg = "Robot.Strategy.Spread.Multileg.ExpDI1";
        public const string StrategyPortfolioTurnoverNegativeTarget = "Robot.Strategy.PortfolioTurnover.NegativeTarget";
        public const string StrategyPortfolioTurnoverNegativeCurQty = "Robot.Strategy.PortfolioTurnover.NegativeCurQty";

        /// <summary>
        /// The one-argument GetPermissionFor returns this generic spread key for
        /// StrategyAlgorithm.SpreadMaker. It is therefore also the fallback when the two-argument
        /// overload gets SpreadMaker with a method it does not list. Every key below refines it by
        /// spread method or leg type and starts with this text.
        /// </summary>
        public const string StrategySpread = "Robot.Strategy.Spread";
        public const string StrategySpreadRevertCoef = "Robot.Strategy.Spread.RevertCoefficient";
        public const string StrategySpreadLongshort = "Robot.Strategy.Spread.Longshort";
        public const string StrategySpreadDebitCredit = "Robot.Strategy.Spread.DebitCredit";
        public const string StrategySpreadBuyVol = "Robot.Strategy.Spread.BuyVol";
        public const string StrategySpreadSellVol = "Robot.Strategy.Spread.SellVol";
        public const string StrategySpreadCashDif = "Robot.Strategy.Spread.CashDif";
        public const string StrategySpreadBuyFutureVol = "Robot.Strategy.Spread.BuyFutureVol";
        public const string StrategySpreadSellFutureVol = "Robot.Strategy.Spread.SellFutureVol";
        public const string StrategySpreadSkew = "Robot.Strategy.Spread.Skew";
        /// <summary>
        /// Although the constant name puts Stiff first, the value sits under the Spread path as
        /// "Robot.Strategy.Spread.Stiff". The one-argument GetPermissionFor returns it for
        /// StiffSpreadMaker.
        /// </summary>
        public const string StrategyStiffSpread = "Robot.Strategy.Spread.Stiff";
        public const string StrategySpreadCross = "Robot.Strategy.Spread.Cross";
        public const string StrategySpreadStiffBuySellVol = "Robot.Strategy.Spread.BuySellVol.Stiff";
        public const string StrategySpreadTaxRatio = "Robot.Strategy.Spread.TaxRatio";
        public const string StrategySpreadTaxDifference = "Robot.Strategy.Spread.TaxDifference";
        public const string StrategySpreadDifferenceFuture = "Robot.Strategy.Spread.DifferenceFuture";
        public const string StrategySpreadWeightedDifferenceFuture = "Robot.Strategy.Spread.WeightedDifferenceFuture";
        public const string StrategySpreadRateDifference = "Robot.Strategy.Spread.RateDifference";
        public const string StrategySpreadRollover = "Robot.Strategy.Spread.Rollover";
        public const string StrategySpreadFinancialRatio = "Robot.Strategy.Spread.FinancialRatio";
        public const string StrategySpreadDifferenceDelta = "Robot.Strategy.Spread.DifferenceDelta";
        /// <summary>
        /// The one-argument overload returns this bare MultiLeg key for SpreadMultiLeg, so the
        /// two-argument overload falls back to it for any method it does not list. The two-argument
        /// overload returns the MultiLeg keys that follow for the methods it does list.
        /// </summary>
        public const string StrategySpreadMultiLeg = "Robot.Strategy.Spread.MultiLeg";
        public const string StrategySpreadMultiLegDif = "Robot.Strategy.Spread.MultiLeg.Dif";
        public const string StrategySpreadMultiLegVol = "Robot.Strategy.Spread.MultiLeg.Vol";
        public const string StrategySpreadMultiLegManualDif = "Robot.Strategy.Spread.MultiLeg.ManualDif";
        public const string StrategySpreadMultiLegCashDif = "Robot.Strategy.Spread.MultiLeg.CashDif";
        public const string StrategySpreadMultiLegCashRatio = "Robot.Strategy.Spread.MultiLeg.CashRatio";
        public const string StrategySpreadMultiLegFraDif = "Robot.Strategy.Spread.MultiLeg.FraDif";
        /// <summary>
        /// The value sits under the MultiLeg path even though the constant name leaves it out. The
        /// two-argument overload returns it for SpreadMultiLeg with
        /// SpreadMethod.RateLpriceDifference.
        /// </summary>
        public const string StrategySpreadRatePriceDifference = "Robot.Strategy.Spread.MultiLeg.RatePriceDif";


        /// <summary>
        /// Unlike the other constants, these two begin and end with a dot and do not start with
        /// "Robot.". Neither is a complete key on its own, and nothing in this class joins them
        /// with other text.
        /// </summary>
        public const string MaxActive = ".MaxActive.";
        public const string BlockAsset = ".BlockAsset.";

        /// <summary>
        /// Each read builds a new list of 124 entries in a fixed order: 118 constants added
        /// directly, then six keys built from prefixes at the end. The 124 entries fit within the
        /// preset capacity of 128, and the list simply grows if more are added. Not every constant
        /// appears here, and the list does not check for duplicates.
        /// </summary>
        public static List<string> AllPermissions
        {
            get
            {
                //update the number when new permissions are included in the list for controled initial capacity
                List<string> ret = new List<string>(128);
                
                ret.Add(Broker);
                ret.Add(PushMandatory);
                ret.Add(EditPushOrders);
                ret.Add(PlaceForOtherUsers);
                ret.Add(PlaceForOtherUsersInGroup);
                ret.Add(PlaceForOtherUsersMandatory);
                ret.Add(PlaceForOtherUsersInactive);
                ret.Add(ReplaceForOtherUsersInactive);
                ret.Add(Enabled);
                ret.Add(OrdersPlace);
                ret.Add(OrdersViewOtherUsers);
                ret.Add(OrdersReplaceOtherUsers);
                ret.Add(OrdersSuspendOtherUsers);
                ret.Add(OrdersCancelOtherUsers);
                ret.Add(OrdersResumeOtherUsers);
                ret.Add(OrdersReplaceOtherUsersInGroup);
                ret.Add(OrdersViewOtherUsersInGroup);
                ret.Add(GraphEnabled);
                ret.Add(OperateOptionInExpireDay);
                ret.Add(OrderProclaimEnabled);
                ret.Add(OrdersAutoRobotId);
                ret.Add(OrderCashQty);
                ret.Add(OrderAutoQty);
                ret.Add(StrategyVWAP);
                ret.Add(StrategyTWAP);
                ret.Add(StrategyVWAPDynamic);
                ret.Add(StrategyVolParticipation);
                ret.Add(StrategyVolParticipationOption);
                ret.Add(StrategyBestOffer);
                ret.Add(StrategyTWAPBestOffer);
                ret.Add(StrategySniper);
                ret.Add(StrategySniperOnMarket);
                ret.Add(StrategyBestOfferSniper);
                ret.Add(StrategyIceberg);
                ret.Add(StrategyOco);
                ret.Add(StrategyStopLossStartGain);
                ret.Add(StrategyMarketOnOpen);
                ret.Add(StrategyMarketOnReserved);
                ret.Add(StrategyMarketOnReservedParticipate);
                ret.Add(StrategyDirectOrder);
                ret.Add(StrategyInvisibleOrder);
                ret.Add(StrategyOnSchedule);
                ret.Add(StrategyOnScheduleAtMarket);
                ret.Add(StrategyMultiSniper);
                ret.Add(StrategyDirectOtd);
                ret.Add(StrategyShortfall);
                ret.Add(StrategySniperCrossOTD);
                ret.Add(StrategyPortfolioTurnoverNegativeTarget);
                ret.Add(StrategyPortfolioTurnoverNegativeCurQty);
                ret.Add(StrategyCashCarryIndex);
                ret.Add(StrategyCashCarryTwap);
                ret.Add(StrategyPortfolioUpdateCashCarry);
                ret.Add(StrategyCashCarryOnClose);
                ret.Add(StrategySpreadRevertCoef);
                ret.Add(StrategySpreadLongshort);
                ret.Add(StrategySpreadDebitCredit);
                ret.Add(StrategySpreadBuyVol);
                ret.Add(StrategySpreadSellVol);
                ret.Add(StrategySpreadBuyFutureVol);
                ret.Add(StrategySpreadSellFutureVol);
                ret.Add(StrategySpreadSkew);
                ret.Add(StrategySpreadCashDif);
                ret.Add(StrategyStiffSpread);
                ret.Add(StrategySpreadCross);
                ret.Add(StrategySpreadStiffBuySellVol);
                ret.Add(StrategySpreadTaxRatio);
                ret.Add(StrategySpreadTaxDifference);
                ret.Add(StrategySpreadDifferenceFuture);
                ret.Add(StrategySpreadWeightedDifferenceFuture);
                ret.Add(StrategySpreadRateDifference);
                ret.Add(StrategySpreadRollover);
                ret.Add(StrategySpreadDifferenceDelta);
                ret.Add(StrategySpreadMultiLeg);
                ret.Add(StrategySpreadMultiLegDif);
                ret.Add(StrategySpreadMultiLegVol);
                ret.Add(StrategySpreadMultiLegManualDif);
                ret.Add(StrategySpreadMultiLegCashDif);
                ret.Add(StrategySpreadMultiLegCashRatio);
                ret.Add(StrategySpreadMultiLegFraDif);
                ret.Add(StrategyExpDI1MultiLeg);
                ret.Add(StrategySpreadRatePriceDifference);
                ret.Add(StrategySymbolIndexer);
                ret.Add(StrategySniperSymbolIndexer);
                ret.Add(StrategyMarketMaker);
                ret.Add(StrategyLinearGradient);
                ret.Add(StrategyMarketMakerBidAsk);
                ret.Add(StrategySwingTrade);
                ret.Add(StrategyMarketMakerFuture);
                ret.Add(ExchangeXbsp);
                ret.Add(ExchangeXbmf);
                ret.Add(StrategyRollover);
                ret.Add(StrategyMultiLegCross);
                ret.Add(StrategyTwapMultileg);
                ret.Add(StrategyTwapMultilegCross);
                ret.Add(StrategyDirectOrderCross);
                ret.Add(StrategyFractionaryArbitrage);
                ret.Add(StrategyPortfolioUpdate);
                ret.Add(StrategyStiffSpreadMultiLeg);
                ret.Add(OrderProclaimPosLess1Bvsp);
                ret.Add(OrderProclaimPos0Bvsp);
                ret.Add(OrderProclaimPos1Bvsp);
                ret.Add(OrderProclaimPos2Bvsp);
                ret.Add(OrderProclaimPos3Bvsp);
                ret.Add(OrderProclaimPos4Bvsp);
                ret.Add(OrderProclaimPos5Bvsp);
                ret.Add(OrderProclaimPos6Bvsp);
                ret.Add(OrderProclaimPosLess1Bmf);
                ret.Add(OrderProclaimPos0Bmf);
                ret.Add(OrderProclaimPos1Bmf);
                ret.Add(OrderProclaimPos2Bmf);
                ret.Add(OrderProclaimPos3Bmf);
                ret.Add(OrderProclaimPos4Bmf);
                ret.Add(OrderProclaimPos5Bmf);
                ret.Add(OrderProclaimPos6Bmf);
                ret.Add(OrderFractionary);
                ret.Add(ApproveOrders);
                ret.Add(ApproveRequiredNew);
                ret.Add(ApproveRequiredReplace);
                // Using string.Format with "{0}{1}" only concatenates the prefix and the digit, so
                // this line yields "Robot.Strategy.LinearGradient.MaxLevelQty.1". The next four
                // lines do the same for 2 through 5.
                ret.Add(string.Format("{0}{1}", StrategyLinearGradientMaxLevelQty, "1"));
                ret.Add(string.Format("{0}{1}", StrategyLinearGradientMaxLevelQty, "2"));
                ret.Add(string.Format("{0}{1}", StrategyLinearGradientMaxLevelQty, "3"));
                ret.Add(string.Format("{0}{1}", StrategyLinearGradientMaxLevelQty, "4"));
                ret.Add(string.Format("{0}{1}", StrategyLinearGradientMaxLevelQty, "5"));
                // Only the window limit of 4 is offered, giving "Robot.Graph.MaxWindowLimit.4".
                ret.Add(string.Format("{0}{1}", RobotGraphMaxWindowLimit, "4"));
                return ret;
            }
        }


        /// <summary>
        /// Each read returns a new one-element list holding only OrdersPlace, so a caller that adds
        /// to it cannot change what the next caller receives.
        /// </summary>
        public static List<string> DefaultOnPermissions
        {
            get { return new List<string>() { OrdersPlace }; }
        }

        /// <summary>
        /// Each read returns a new list of three literal keys. None of them equals a constant
        /// declared in this class, so these literal strings are the only place they appear.
        /// </summary>
        public static List<string> ObsoletePermissions
        {
            get {
                return new List<string>() {
                    "Robot.Strategy.Spread.IntradayAvg",
                    "Robot.Strategy.Spread.CashAndCarry",
                    "Robot.Strategy.Spread.MarketOnReserved"
                };
            }
        }

        /// <summary>
        /// Returns Portuguese help text for a key, matched exactly and case-sensitively against the
        /// constants. Any other string, including null, falls to the default case and returns null,
        /// so callers must handle a null result. Only some keys have text here; OrdersPlace, the
        /// exchange keys and the proclaim position keys, for example, all return null.
        /// </summary>
        public static string GetPermissionDescription(string name)
        {
            switch (name)
            {
                case Broker: return "Define se é operador da mesa";
                case Enabled: return "Permite que usuários neste perfil façam login no Robo";
                case PlaceForOtherUsers: return "Permite ao usuário colocar uma ordem em nome de outro usuário";
                case OrdersViewOtherUsers: return "Modo de supervisão: permite visualizar ordens de outros usuários";
                case OrdersViewOtherUsersInGroup: return "Modo de supervisão para grupos: permite visualizar ordens de todos os grupos a que esse usuário pertença";
                case OrdersReplaceOtherUsersInGroup: return "Modo de edição para ordens do grupo: permite alterar ordens de todos os grupos a que esse usuário pertença";
                case GraphEnabled: return "Permite acesso ao gráfico";
                case RobotGraphMaxWindowLimit: return "Limite máximo de quatro janelas abertas do gráfico";
                case OperateOptionInExpireDay: return "Permite ao usuário operar opções no dia do vencimento";
                case OrderProclaimEnabled: return "Permite ativar a apregoação.";
                case StrategyOnScheduleAtMarket: return "Permite 'Ordens Agendadas' com preço a mercado";
                case StrategyDirectOrder: return "Habilita a estratégia 'Ordem Simples'";
                case StrategyDirectOrderCross: return "Habilita a estratégia 'Ordem Direta'";
                // This text covers two spread methods. Under SpreadMaker, the two-argument
                // GetPermissionFor maps both SpreadMethod.Difference and SpreadMethod.ODifference
                // to this key, and the text names two difference methods.
                case StrategySpreadDebitCredit:
                    return "Permite aceso aos métodos Diferença ($) e Diferença Ponderada";
                case StrategyVWAP: return "permite colocar ordens com a estratégia VWAP.";
                case StrategyTWAP: return "permite colocar ordens com a estratégia TWAP.";
                case StrategyVWAPDynamic: return "permite colocar ordens com a estratégia VWAP (Dinâmico).";
                case StrategyVolParticipation: return "permite colocar ordens com a estratégia Volume Participation.";
                case StrategyVolParticipationOption: return "permite colocar ordens com a estratégia Volume Participation (Opções).";
                case StrategyBestOffer: return "permite colocar ordens com a estratégia Best Offer.";
                case StrategyBestOfferSniper: return "permite colocar ordens com a estratégia Best Offer / Sniper.";
                case StrategyTWAPBestOffer: return "permite colocar ordens com a estratégia TWAP Best Offer.";
                case StrategyIceberg: return "permite colocar ordens com a estratégia Iceberg.";
                case StrategyOco: return "permite colocar ordens com a estratégia Condicional - Cancelamento (OCO).";
                
                case StrategySniper: return "permite colocar ordens com a estratégia Sniper.";
                case StrategySniperOnMarket: return "permite colocar ordens com a estratégia Sniper a Mercado.";
                case StrategyStopLossStartGain: return "permite colocar ordens com a estratégia StopLoss / StartGain.";
                
                case StrategySpreadLongshort: return "permite colocar ordens com a estratégia Spread - LongShort.";
                case StrategySpreadCashDif: return "permite colocar ordens com a estratégia Spread - Dif Financeira ($).";
                case StrategySpreadBuyVol: return "permite colocar ordens com a estratégia Spread - Compra de VOL.";
                case StrategySpreadSellVol: return "permite colocar ordens com a estratégia Spread - Venda de VOL.";
                case StrategySpreadSkew: return "permite colocar ordens com a estratégia Spread - Skew.";
                case StrategySpreadDifferenceDelta: return "permite colocar ordens com a estratégia Spread - Diferença ($) - comp. delta.";
                case StrategySpreadMultiLeg: return "permite colocar ordens com a estratégia Spread - Multileg.";
                case StrategySymbolIndexer: return "permite colocar ordens com a estratégia Spread - Indexado.";
                case StrategyOnSchedule: return "permite colocar ordens com a estratégia Ordem Agendada.";
                case StrategyCashCarryIndex: return "permite colocar ordens com a estratégia Cash'n'Carry.";
                case StrategyCashCarryOnClose: return "permite colocar ordens com a estratégia Cash'n'Carry no Fechamento.";
                case StrategyPortfolioUpdateCashCarry: return "permite colocar ordens com a estratégia Carteira Segura.";
                case StrategySpreadRatePriceDifference: return "permite colocar ordens com a estratégia Multileg Dif pontos (taxa FRA).";
                case StrategyMarketOnReserved: return "permite colocar ordens com a estratégia 'Ordem a Leilão'.";
                case StrategyRollover: return "permite colocar ordens com a estratégia 'Rolagem'.";
                case StrategyMultiLegCross: return "permite colocar ordens com a estratégia 'Multileg - Cross'.";
                case StrategyTwapMultileg: return "permite colocar ordens com a estratégia 'Multileg - TWAP'.";
                case StrategyMarketMaker: return "permite colocar ordens com a estratégia 'MarketMaker'.";
                case StrategyMarketMakerFuture: return "permite colocar ordens com a estratégia 'MarketMaker - Futuro'.";
                case StrategyMultiSniper: return "permite colocar ordens com a estratégia 'Multi-Sniper'.";
                case ApproveOrders: return "permite que o usuário aprove ordens enviadas por um clinte FIX com DSA.";
                case StrategySniperCrossOTD: return "permite colocar ordens com a estratégia 'Cross Sniper'.";                
                case ApproveRequiredNew: return "Ordens criadas por este usuário precisam ser aprovadas por um supervisor com permissão de aprovação";
                case ApproveRequiredReplace: return "Ordens alteradas por este usuário precisam ser aprovadas por um supervisor com permissão de aprovação";
                // Any key without a case ends here, and the method returns null instead of an
                // empty string or an exception.
                default: return null;
            }
        }
        /// <summary>
        /// Returns true for exactly five keys: the two ApproveRequired keys,
        /// PlaceForOtherUsersMandatory and the two Inactive keys. Every other value, including null
        /// or an unknown string, returns false. The == operator on strings compares contents, so a
        /// key built at runtime still matches. By their descriptions, holding either
        /// ApproveRequired key places an approval requirement on the user's orders.
        /// </summary>
        public static bool IsRestrictingPernission(string permission)
        {
            if (permission == ApproveRequiredNew || permission == ApproveRequiredReplace ||
                permission == PlaceForOtherUsersMandatory || permission == PlaceForOtherUsersInactive || permission == ReplaceForOtherUsersInactive)
                return true;
            return false;
        }   
        /// <summary>
        /// Maps an algorithm to the single key that guards it. Several algorithms share a key, and
        /// an algorithm with no case returns null, which callers must handle. The two longer
        /// overloads refine this result and fall back to it.
        /// </summary>
        public static string GetPermissionFor(StrategyAlgorithm strat)
        {
            switch (strat)
            {
                case StrategyAlgorithm.VWAP: return StrategyVWAP;
                case StrategyAlgorithm.TWAP: return StrategyTWAP;
                // VWAP and VWAP2 share StrategyVWAP, and TWAP and TWAP2 share StrategyTWAP, so one
                // grant covers both members of each pair. VWAP3 instead needs the separate dynamic
                // VWAP key.
                case StrategyAlgorithm.VWAP2: return StrategyVWAP;
                case StrategyAlgorithm.VWAP3: return StrategyVWAPDynamic;
                case StrategyAlgorithm.TWAP2: return StrategyTWAP;
                case StrategyAlgorithm.Participate: return StrategyVolParticipation;
                case StrategyAlgorithm.ParticipateOption: return StrategyVolParticipationOption;
                case StrategyAlgorithm.Iceberg: return StrategyIceberg;
                case StrategyAlgorithm.OCO: return StrategyOco;
                case StrategyAlgorithm.BestOffer: return StrategyBestOffer;
                case StrategyAlgorithm.TWAPXBEstOffer: return StrategyTWAPBestOffer;
                case StrategyAlgorithm.BestOfferSniper: return StrategyBestOfferSniper;                
                case StrategyAlgorithm.Sniper: return StrategySniper;
                case StrategyAlgorithm.SniperOnMarket: return StrategySniperOnMarket;
                case StrategyAlgorithm.StopLossStartGain: return StrategyStopLossStartGain;                
                // CashCarry maps to the index variant of the cash and carry keys. No algorithm
                // case in this switch returns the TWAP variant.
                case StrategyAlgorithm.CashCarry: return StrategyCashCarryIndex;
                case StrategyAlgorithm.MarketOnReserved: return StrategyMarketOnReserved;
                case StrategyAlgorithm.MarketOnReservedParticipate: return StrategyMarketOnReservedParticipate;
                case StrategyAlgorithm.DirectOrder: return StrategyDirectOrder;
                case StrategyAlgorithm.InvisibleOrder: return StrategyInvisibleOrder;
                // SpreadMaker gets the generic spread key here. The two-argument overload replaces
                // it with a method-specific key where it has one.
                case StrategyAlgorithm.SpreadMaker: return StrategySpread;
                case StrategyAlgorithm.SpreadMultiLeg: return StrategySpreadMultiLeg;
                case StrategyAlgorithm.SymbolIndexer: return StrategySymbolIndexer;
                case StrategyAlgorithm.SniperSymbolIndexer: return StrategySniperSymbolIndexer;
                case StrategyAlgorithm.OnSchedule: return StrategyOnSchedule;
                case StrategyAlgorithm.MarketMaker: return StrategyMarketMaker;
                // The numbered market-maker algorithms do not map to keys with matching names.
                // MarketMakerII needs the linear gradient key, MarketMakerIII the bid/ask key, and
                // MarketMakerIVS further down the swing trade key.
                case StrategyAlgorithm.MarketMakerII: return StrategyLinearGradient;
                case StrategyAlgorithm.MarketMakerIII: return StrategyMarketMakerBidAsk;
                case StrategyAlgorithm.MultiSniper: return StrategyMultiSniper;
                case StrategyAlgorithm.OTD: return StrategyDirectOtd;
                // OTD and OTD2 both resolve to StrategyDirectOtd.
                case StrategyAlgorithm.OTD2: return StrategyDirectOtd;
                case StrategyAlgorithm.Shorfall: return StrategyShortfall;
                case StrategyAlgorithm.MultiLegCross: return StrategyMultiLegCross;
                case StrategyAlgorithm.TWAPMultileg: return StrategyTwapMultileg;
                case StrategyAlgorithm.DirectOrderCross: return StrategyDirectOrderCross;
                case StrategyAlgorithm.SniperCrossOTD: return StrategySniperCrossOTD;
                case StrategyAlgorithm.MarketOnOpen: return StrategyMarketOnOpen;
                case StrategyAlgorithm.PortfolioUpdate: return StrategyPortfolioUpdate;
                case StrategyAlgorithm.MarketMakerIVS: return StrategySwingTrade;
                case StrategyAlgorithm.ExpDI1MultiLeg: return StrategyExpDI1MultiLeg;
                case StrategyAlgorithm.StiffSpreadMaker: return StrategyStiffSpread;
                case StrategyAlgorithm.PortfolioUpdateCashCarry: return StrategyPortfolioUpdateCashCarry;
                case StrategyAlgorithm.CashCarryOnClose: return StrategyCashCarryOnClose;
                case StrategyAlgorithm.MarketMakerFutures: return  StrategyMarketMakerFuture;


                // Any algorithm not listed, including a value outside the enum's named members,
                // returns null.
                default: return null;
            }
        }
        /// <summary>
        /// Refines the key by spread method only for SpreadMaker and SpreadMultiLeg. For any other
        /// algorithm the method is ignored and the one-argument result is returned. Within those
        /// two algorithms, a method with no case also falls back to the one-argument overload,
        /// which returns the generic spread or multileg key.
        /// </summary>
        public static string GetPermissionFor(StrategyAlgorithm strat, SpreadMethod method)
        {
   
            switch (strat)
            {
                case StrategyAlgorithm.SpreadMaker:
                    switch (method)
                    {                        
                        case SpreadMethod.Ratio: return StrategySpreadLongshort;
                        // Difference and ODifference share the debit/credit key, whose description
                        // names two difference methods.
                        case SpreadMethod.Difference: return StrategySpreadDebitCredit;
                        case SpreadMethod.ODifference: return StrategySpreadDebitCredit;
                        case SpreadMethod.FinDifference: return StrategySpreadCashDif;
                        case SpreadMethod.DAP: return StrategySpreadTaxRatio;
                        case SpreadMethod.DAPdif: return StrategySpreadTaxDifference;
                        // The names cross over here. DifferenceFuture needs the weighted
                        // difference-future key, while ODifferenceFuture needs the plain
                        // difference-future key.
                        case SpreadMethod.DifferenceFuture: return StrategySpreadWeightedDifferenceFuture;
                        case SpreadMethod.ODifferenceFuture: return StrategySpreadDifferenceFuture;
                        case SpreadMethod.FinancialRatio: return StrategySpreadFinancialRatio;
                        case SpreadMethod.DifferenceDelta: return StrategySpreadDifferenceDelta;
                        case SpreadMethod.RateDifference: return StrategySpreadRateDifference;
                        case SpreadMethod.Rollover: return StrategySpreadRollover;                        
                        // For example, SpreadMaker with SpreadMethod.Vol has no case in this inner
                        // switch. It calls GetPermissionFor(SpreadMaker) and gets
                        // "Robot.Strategy.Spread".
                        default: return GetPermissionFor(strat);
                    }
                case StrategyAlgorithm.SpreadMultiLeg:
                    switch (method)
                    {
                        // Difference and PriceDifference both lead to the multileg difference key.
                        case SpreadMethod.Difference: return StrategySpreadMultiLegDif;
                        case SpreadMethod.PriceDifference: return StrategySpreadMultiLegDif;
                        case SpreadMethod.FinDifference: return StrategySpreadMultiLegCashDif;
                        case SpreadMethod.FinancialRatio: return StrategySpreadMultiLegCashRatio;
                        case SpreadMethod.RateDifference: return StrategySpreadMultiLegFraDif;
                        case SpreadMethod.ManualDifference:return StrategySpreadMultiLegManualDif;
                        case SpreadMethod.Vol:return StrategySpreadMultiLegVol;
                        case SpreadMethod.RateLpriceDifference:return StrategySpreadRatePriceDifference;
                        // For example, SpreadMultiLeg with SpreadMethod.Ratio has no case here. It
                        // resolves through the one-argument overload to StrategySpreadMultiLeg.
                        default: return GetPermissionFor(strat);
                    }
                // Every other algorithm ignores the method entirely.
                default: return GetPermissionFor(strat);
            }
        }
        /// <summary>
        /// Adds the buy and sell market segments, which only matter for the two volatility methods.
        /// The switch tests the method before the algorithm, so for Vol and StiffVol the algorithm
        /// is ignored. For example, SpreadMultiLeg with Vol gets a segment-based key here, not the
        /// StrategySpreadMultiLegVol key the two-argument overload would return. Every other method
        /// is passed on unchanged to the two-argument overload.
        /// </summary>
        public static string GetPermissionFor(StrategyAlgorithm strat, SpreadMethod method, MarketSegmentEF buySeg, MarketSegmentEF sellSeg)
        {
            switch (method)
            {
                // For Vol, the key depends on which side, if any, trades an options segment
                // (Options or FOptions). When both sides are in those segments, the spread counts
                // as skew.
                case SpreadMethod.Vol:
                    switch (buySeg)
                    {
                        // When buying Options, a sell side in Options or FOptions gives skew, and
                        // any other sell side gives the plain buy-volatility key.
                        case MarketSegmentEF.Options:
                            if (sellSeg == MarketSegmentEF.Options || sellSeg == MarketSegmentEF.FOptions)
                                return StrategySpreadSkew;
                            else
                                return StrategySpreadBuyVol;
                        // Buying FOptions works like the case above, except that a sell side
                        // outside the options segments selects the future buy-volatility key. For
                        // example, buying FOptions and selling any other segment gives
                        // StrategySpreadBuyFutureVol.
                        case MarketSegmentEF.FOptions:
                            if (sellSeg == MarketSegmentEF.Options || sellSeg == MarketSegmentEF.FOptions)
                                return StrategySpreadSkew;
                            else
                                return StrategySpreadBuyFutureVol;
                        // When the buy side is in neither options segment, the sell side alone
                        // decides: Options gives sell volatility, FOptions gives sell future
                        // volatility, and any other segment gives skew. Two non-option sides
                        // therefore also end at StrategySpreadSkew.
                        default:
                            switch (sellSeg)
                            {
                                case MarketSegmentEF.Options: return StrategySpreadSellVol;
                                case MarketSegmentEF.FOptions: return StrategySpreadSellFutureVol;                                
                                default: return StrategySpreadSkew;
                            }
                    }
                // StiffVol maps to one key regardless of the segments or the algorithm.
                case SpreadMethod.StiffVol:
                    return StrategySpreadStiffBuySellVol;
                // Every other method goes through the two-argument overload, so the segments play
                // no part in the result.
                default: return GetPermissionFor(strat, method);
            }
        }
    }
}
