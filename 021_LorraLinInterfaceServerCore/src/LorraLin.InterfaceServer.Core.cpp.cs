/*
 * Static helpers that translate values between the IxnoZa.Structures enums and this server's own
 * types and strings. They map exchanges and order sides to LorraLin.Fix values, exchanges to
 * market codes, integer target strategy codes to StrategyAlgorithm, algorithms to display names
 * from Properties.Resources, and SubscriptionSource values to short codes and back. Every method
 * is a switch with no shared state, so the calls need no particular order. Input without a case
 * falls back to a neutral value such as NoExchange, Undefined, None, Unknown, an empty string or
 * the enum's own name; two of the methods also log that input. A separate Version class holds
 * revision numbers as enum members.
 */
using System;
using LorraLin.Logging;

namespace LorraLin.InterfaceServer.Core
{
    /// <summary>
    /// The class is static and holds only constants and static methods. That is what lets
    /// ToSubscriptionSourceCode be declared as an extension method on SubscriptionSource.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Both prefixes include the trailing '|' character, so a caller that compares text with
        /// StartsWith against them must also have the '|' in that text. Nothing in this class reads
        /// or builds such messages.
        /// </summary>
        public const string FORCE_LOGOUT_PREFIX = "Logout|";
        public const string FORCE_RECONNECT_PREFIX = "Reconnect|";
        /// <summary>
        /// The literal includes the angle brackets, so an exact comparison against it has to match
        /// the brackets and the case as well.
        /// </summary>
        public const string UNLIMITED = "<Unlimited>";
        public const string OrderHistReqMsg = "OrderHistReq";

        #region ToLorralin

        /// <summary>
        /// Only Bovespa and BMF have a Fix counterpart, with BMF becoming the differently cased
        /// Bmf. Every other exchange gives NoExchange rather than throwing, so callers must test
        /// for NoExchange themselves.
        /// </summary>
        public static LorraLin.Fix.Exchange ToLorralin(IxnoZa.Structures.Exchange exchange)
        {
            switch (exchange)
            {
                case IxnoZa.Structures.Exchange.Bovespa:
                    return Fix.Exchange.Bovespa;
                case IxnoZa.Structures.Exchange.BMF:
                    return Fix.Exchange.Bmf;
                default:
                    return Fix.Exchange.NoExchange;
            }
        }

        /// <summary>
        /// This overload is picked by parameter type. Buy and Sell map directly, and any other side
        /// value, including an undefined numeric one, yields Undefined.
        /// </summary>
        public static LorraLin.Fix.Side ToLorralin(IxnoZa.Structures.OrderSide side)
        {
            switch (side)
            {
                case IxnoZa.Structures.OrderSide.Buy:
                    return Fix.Side.Buy;
                case IxnoZa.Structures.OrderSide.Sell:
                    return Fix.Side.Sell;
                default:
                    return Fix.Side.Undefined;
            }
        }

        #endregion ToLorralin

        /// <summary>
        /// NYSE has a market code here but no platform exchange in ToLorralin. Values without a
        /// case fall back to the enum name, so the result is not always a four-letter code.
        /// </summary>
        public static string ToSecurityExchangeString(IxnoZa.Structures.Exchange exchange)
        {
            switch (exchange)
            {
                case IxnoZa.Structures.Exchange.BMF:
                    return "XBMF";
                case IxnoZa.Structures.Exchange.Bovespa:
                    return "XBSP";
                case IxnoZa.Structures.Exchange.NYSE:
                    return "XNYS";
                default:
                    // Enum.ToString returns the member name for a named value without a case, and
                    // the digits for a numeric value that names no member.
                    return exchange.ToString();
            }
        }

        /// <summary>
        /// Maps an integer strategy code to an algorithm through 18 fixed cases; each code appears
        /// once, so the order of the cases does not matter. Any other code, including 0 and
        /// negatives, returns None, which GetStrategyName turns into an empty string. Examples:
        /// 1000 gives TWAP, 1027 gives VwapHistory, 5 gives None. Only these 18 algorithms can come
        /// out, so for example TwapHistory or SpreadMaker never result from a code.
        /// </summary>
        public static IxnoZa.Structures.StrategyAlgorithm ConvertTargetStrategyFromDsa(int targetStrategy)
        {
            switch (targetStrategy)
            {
                case 1:
                    return IxnoZa.Structures.StrategyAlgorithm.VWAP;

                case 2:
                    return IxnoZa.Structures.StrategyAlgorithm.Participate;

                case 1000:
                    return IxnoZa.Structures.StrategyAlgorithm.TWAP;

                case 1009:
                    return IxnoZa.Structures.StrategyAlgorithm.BestOffer;

                case 1011:
                    return IxnoZa.Structures.StrategyAlgorithm.Sniper;

                case 1014:
                    return IxnoZa.Structures.StrategyAlgorithm.StopLossStartGain;

                case 1013:
                    return IxnoZa.Structures.StrategyAlgorithm.Shorfall;

                case 1026:
                    return IxnoZa.Structures.StrategyAlgorithm.Iceberg;

                case 1028:
                    return IxnoZa.Structures.StrategyAlgorithm.CrossTwap;

                case 1032:
                    return IxnoZa.Structures.StrategyAlgorithm.CrossSniper;

                case 1034:
                    return IxnoZa.Structures.StrategyAlgorithm.DirectOrderCross;

                case 1030:
                    return IxnoZa.Structures.StrategyAlgorithm.MarketOnReserved;

                case 1031:
                    return IxnoZa.Structures.StrategyAlgorithm.OnSchedule;

                case 1033:
                    return IxnoZa.Structures.StrategyAlgorithm.DirectOrder;

                case 1035:
                    return IxnoZa.Structures.StrategyAlgorithm.LinearGradient;

                case 1036:
                    return IxnoZa.Structures.StrategyAlgorithm.MultiLegCross;

                case 1027:
                    return IxnoZa.Structures.StrategyAlgorithm.VwapHistory;

                // 2009 is the only code outside the values 1 and 2 and the range 1000 to 1036.
                case 2009:
                    return IxnoZa.Structures.StrategyAlgorithm.BestOfferSniper;

                default:
                    return IxnoZa.Structures.StrategyAlgorithm.None;
            }
        }

        /// <summary>
        /// Returns a Properties.Resources string for each algorithm, so the display text comes from
        /// the resource set rather than from the enum names. shortName only changes the result for
        /// StiffSpreadMultiLeg and SpreadMultiLeg; every other case ignores it.
        /// </summary>
        public static string GetStrategyName(IxnoZa.Structures.StrategyAlgorithm strategy, bool shortName)
        {
            switch (strategy)
            {
                case IxnoZa.Structures.StrategyAlgorithm.TWAP:
                    return Properties.Resources.TwapStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.VWAP:
                    return Properties.Resources.VwapStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.TwapHistory:
                    return Properties.Resources.TwapHistoryStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.VwapHistory:
                    return Properties.Resources.VwapHistoryStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.VwapPeriod:
                    return Properties.Resources.VwapPeriodStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.Participate:
                    return Properties.Resources.VolParticStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.ParticipateOption:
                    return Properties.Resources.VolParticOptionsStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.BestPrice:
                    return Properties.Resources.BestPriceStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.Sniper:
                    return Properties.Resources.SniperStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.BestOfferSniper:
                    return Properties.Resources.BestOfferSniperStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.OnSchedule:
                    return Properties.Resources.OnScheduleStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.BestOffer:
                    return Properties.Resources.BestOfferStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.TWAPXBEstOffer:
                    return Properties.Resources.TwapBestOfferStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.SniperOnMarket:
                    return Properties.Resources.SniperOnMarketStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.StopLossStartGain:
                    return Properties.Resources.StopLossStartGainStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.Iceberg:
                    return Properties.Resources.IcebergStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.OCO:
                    return Properties.Resources.OcoStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.IntradayAvg:
                    return Properties.Resources.IntradayAvgStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.CashCarry:
                    return Properties.Resources.CashCarryStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.PortfolioUpdateCashCarry:
                    return Properties.Resources.PortfolioUpdateCashCarryTitle;

                case IxnoZa.Structures.StrategyAlgorithm.CashCarryOnClose:
                    return Properties.Resources.CashCarryOnCloseTitle;

                case IxnoZa.Structures.StrategyAlgorithm.MarketOnReserved:
                    return Properties.Resources.MarketOnReservedStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.MarketOnReservedParticipate:
                    return Properties.Resources.MarketOnReservedVolPartStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.MarketOnOpen:
                    return Properties.Resources.MarketOnOpenStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.DirectOrder:
                    return Properties.Resources.DirectOrderStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.InvisibleOrder:
                    return Properties.Resources.InvisibleOrderStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.SymbolIndexer:
                    return Properties.Resources.SymbolIndexerStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.SniperSymbolIndexer:
                    return Properties.Resources.SniperSymbolIndexerStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.MarketMaker:
                    return Properties.Resources.MarketMakerStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.LinearGradient:
                    return Properties.Resources.LinearGradientStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.MarketMaker_BidAsk:
                    return Properties.Resources.MarketMakerBidAskStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.MarketMakerFutures:
                    return Properties.Resources.MarketMakerFutureStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.MultiSniper:
                    return Properties.Resources.MultiSniperStrategy;

                // OTD and OTD2 fall through to one label, so the two cannot be told apart by their
                // display name.
                case IxnoZa.Structures.StrategyAlgorithm.OTD:
                case IxnoZa.Structures.StrategyAlgorithm.OTD2:
                    return Properties.Resources.DirectOtdStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.CrossTwap:
                    return Properties.Resources.CrossTwapStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.CrossTwapHistory:
                    return Properties.Resources.CrossTwapHistoryStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.CrossSniper:
                    return Properties.Resources.CrossSniperStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.Shorfall:
                    return Properties.Resources.ShortfallStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.DirectOrderCross:
                    return Properties.Resources.DirectOrderCrossStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.TWAPCashCarry:
                    return Properties.Resources.CashTwapStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.RejectStrategy:
                    return Properties.Resources.RejectStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.PortfolioUpdate:
                    return Properties.Resources.PortfolioUpdateStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.SwingTrade:
                    return Properties.Resources.SwingTradeStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.SwaptionsDI:
                    return Properties.Resources.SwaptionsDIStrategy;
                case IxnoZa.Structures.StrategyAlgorithm.ExpDI1MultiLeg:
                    return Properties.Resources.ExpDI1MultiLegStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.SpreadMakerCross:
                    return Properties.Resources.SpreadMakerCrossStrategy;

                // None yields an empty string instead of a resource, so an unset algorithm shows
                // as blank, for example after ConvertTargetStrategyFromDsa returns None for a code
                // it does not know.
                case IxnoZa.Structures.StrategyAlgorithm.None:
                    return "";

                case IxnoZa.Structures.StrategyAlgorithm.SpreadMaker:
                    return Properties.Resources.SpreadStrategy;
                case IxnoZa.Structures.StrategyAlgorithm.StiffSpreadMaker:
                    return Properties.Resources.StiffSpreadMakerStrategy;
                case IxnoZa.Structures.StrategyAlgorithm.StiffSpreadMultiLeg:
                    // The long form joins two resources with " - ": the Spread text, then " - ",
                    // then the StiffSpreadMultiLeg text. The short form is the second part alone.
                    if (shortName)
                        return Properties.Resources.StiffSpreadMultiLegStrategy;
                    else
                        return Properties.Resources.Spread + " - " + Properties.Resources.StiffSpreadMultiLegStrategy;
                case IxnoZa.Structures.StrategyAlgorithm.TWAPMultileg:
                    return Properties.Resources.TwapMultilegStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.MultiLegCross:
                    return Properties.Resources.MultiLegCrossStrategy;

                case IxnoZa.Structures.StrategyAlgorithm.TWAPMultilegCross:
                    return Properties.Resources.TwapMultilegCrossStrategy;

                // Unlike the case above, the long and short forms here are two separate resources,
                // not a concatenation.
                case IxnoZa.Structures.StrategyAlgorithm.SpreadMultiLeg:
                    if (shortName)
                        return Properties.Resources.MultiLegStrategy_Short;
                    else
                        return Properties.Resources.MultiLegStrategy;

                // A value without a case is logged as an error on every call and then shown by its
                // enum name, so the method still returns text. A missing case therefore appears as
                // a raw identifier on screen plus a log entry.
                default:
                    Log.Error("GetStrategyName() not implemented for: " + strategy.ToString());
                    return strategy.ToString();
            }
        }

        /// <summary>
        /// Call it as source.ToSubscriptionSourceCode(). Every listed code is turned back into the
        /// same value by FromSubscriptionSourceCode, for example QuotePanel to "qu" and back to
        /// QuotePanel. A value without a case falls back to its enum name, which the reverse
        /// mapping does not recognise and turns into Unknown.
        /// </summary>
        public static string ToSubscriptionSourceCode(this SubscriptionSource source)
        {
            switch (source)
            {
                case SubscriptionSource.BrokerRanking:
                    return "brank";

                case SubscriptionSource.TradeList:
                    return "tra";

                case SubscriptionSource.AuctionPriceList:
                    return "apl";

                case SubscriptionSource.AuctionSecuritiesList:
                    return "al";

                case SubscriptionSource.QuotePanel:
                    return "qu";

                case SubscriptionSource.BookByPx:
                    return "bpx";

                case SubscriptionSource.BookSplit:
                    return "bs";

                case SubscriptionSource.Dde:
                    return "dde";

                case SubscriptionSource.DdeUnderlying:
                    return "ddeUnd";

                case SubscriptionSource.FormulaSecurity:
                    return "for";

                case SubscriptionSource.Reconnect:
                    return "rec";

                case SubscriptionSource.Unknown:
                    return "un";

                default:
                    return source.ToString();
            }
        }

        /// <summary>
        /// A string switch compares ordinally and case-sensitively, so "QU" or " qu" gives Unknown.
        /// A null string matches no case and gives Unknown too, as does any enum name produced by
        /// the fallback branch of ToSubscriptionSourceCode.
        /// </summary>
        public static SubscriptionSource FromSubscriptionSourceCode(string str)
        {
            switch (str)
            {
                case "brank":
                    return SubscriptionSource.BrokerRanking;

                case "tra":
                    return SubscriptionSource.TradeList;

                case "apl":
                    return SubscriptionSource.AuctionPriceList;

                case "al":
                    return SubscriptionSource.AuctionSecuritiesList;

                case "qu":
                    return SubscriptionSource.QuotePanel;

                case "bpx":
                    return SubscriptionSource.BookByPx;

                case "bs":
                    return SubscriptionSource.BookSplit;

                case "dde":
                    return SubscriptionSource.Dde;

                case "ddeUnd":
                    return SubscriptionSource.DdeUnderlying;

                case "for":
                    return SubscriptionSource.FormulaSecurity;

                case "rec":
                    return SubscriptionSource.Reconnect;

                // The explicit "un" case and the default give the same result, so callers cannot
                // tell an unknown code from the code for Unknown.
                case "un":
                    return SubscriptionSource.Unknown;

                default:
                    return SubscriptionSource.Unknown;
            }
        }

        /// <summary>
        /// The spread-or-multileg check runs first and decides before the switch. Listed
        /// directional algorithms return true and the listed non-directional ones return false.
        /// Anything else, for example CashCarry or RejectStrategy, logs a warning and returns
        /// false, so an unclassified algorithm is treated as not directional.
        /// </summary>
        public static bool IsDirectional(IxnoZa.Structures.StrategyAlgorithm strategy)
        {
            if (IsSpreadOrMultileg(strategy)) return false;

            switch (strategy)
            {
                case IxnoZa.Structures.StrategyAlgorithm.VWAP:
                case IxnoZa.Structures.StrategyAlgorithm.Participate:
                case IxnoZa.Structures.StrategyAlgorithm.VwapHistory:
                case IxnoZa.Structures.StrategyAlgorithm.VwapPeriod:
                case IxnoZa.Structures.StrategyAlgorithm.TwapHistory:
                case IxnoZa.Structures.StrategyAlgorithm.Shorfall:
                case IxnoZa.Structures.StrategyAlgorithm.TWAP:
                case IxnoZa.Structures.StrategyAlgorithm.BestPrice:
                case IxnoZa.Structures.StrategyAlgorithm.IntradayAvg:
                case IxnoZa.Structures.StrategyAlgorithm.Iceberg:
                case IxnoZa.Structures.StrategyAlgorithm.BestOffer:
                case IxnoZa.Structures.StrategyAlgorithm.Sniper:
                case IxnoZa.Structures.StrategyAlgorithm.StopLossStartGain:
                case IxnoZa.Structures.StrategyAlgorithm.MarketOnReserved:
                case IxnoZa.Structures.StrategyAlgorithm.DirectOrder:
                case IxnoZa.Structures.StrategyAlgorithm.SymbolIndexer:
                case IxnoZa.Structures.StrategyAlgorithm.MarketOnOpen:
                case IxnoZa.Structures.StrategyAlgorithm.OnSchedule:
                case IxnoZa.Structures.StrategyAlgorithm.SniperOnMarket:
                case IxnoZa.Structures.StrategyAlgorithm.ParticipateOption:
                case IxnoZa.Structures.StrategyAlgorithm.BestOfferSniper:
                case IxnoZa.Structures.StrategyAlgorithm.InvisibleOrder:
                case IxnoZa.Structures.StrategyAlgorithm.TWAPXBEstOffer:
                    return true;
                case IxnoZa.Structures.StrategyAlgorithm.SpreadMaker:
                case IxnoZa.Structures.StrategyAlgorithm.SpreadMultiLeg:
                case IxnoZa.Structures.StrategyAlgorithm.OCO:
                case IxnoZa.Structures.StrategyAlgorithm.MarketMaker:
                case IxnoZa.Structures.StrategyAlgorithm.MultiSniper:
                case IxnoZa.Structures.StrategyAlgorithm.CrossTwap:
                case IxnoZa.Structures.StrategyAlgorithm.CrossSniper:
                case IxnoZa.Structures.StrategyAlgorithm.MultiLegCross:
                case IxnoZa.Structures.StrategyAlgorithm.DirectOrderCross:
                case IxnoZa.Structures.StrategyAlgorithm.CrossTwapHistory:
                case IxnoZa.Structures.StrategyAlgorithm.TWAPMultileg:
                case IxnoZa.Structures.StrategyAlgorithm.MarketMaker_BidAsk:
                case IxnoZa.Structures.StrategyAlgorithm.PortfolioUpdate:
                case IxnoZa.Structures.StrategyAlgorithm.TWAPMultilegCross:
                case IxnoZa.Structures.StrategyAlgorithm.StiffSpreadMultiLeg:
                case IxnoZa.Structures.StrategyAlgorithm.MarketMakerFutures:
                    return false;
                default:
                    // The current thread's stack trace goes into the warning as a format argument
                    // so the log shows the calling path. This happens on every call made with such
                    // a value.
                    Log.Warning("Don't know how to classify '{0}' as Directional or NOT: {1}", new object[] { strategy, LorraLin.Common.Utils.ThreadTracker.GetCurThreadStackTraceString() });
                    return false;
            }
        }

        /// <summary>
        /// Only SpreadMaker and SpreadMultiLeg count. StiffSpreadMultiLeg, TWAPMultileg and
        /// MultiLegCross return false here even though their names mention spread or multileg.
        /// </summary>
        public static bool IsSpreadOrMultileg(IxnoZa.Structures.StrategyAlgorithm strategy)
        {
            if (strategy == IxnoZa.Structures.StrategyAlgorithm.SpreadMaker || strategy == IxnoZa.Structures.StrategyAlgorithm.SpreadMultiLeg) return true;
            return false;
        }
    }

    #region Version

    /// <summary>
    /// The class holds nothing but the nested enum. It shares its name with System.Version, so code
    /// that imports both System and this namespace must qualify which one it means.
    /// </summary>
    public class Version
    {
        /// <summary>
        /// The members are revision numbers, and the aliases share their value. Enum.ToString on
        /// 25203 may therefore return any of the three names that hold it, while parsing any of
        /// those names gives the same value.
        /// </summary>
        public enum Revisions
        {
            HistoryRequestsWithStructuredText = 25203,
            ResendLogonDataWithStructuredText = 26652,

            /// <summary>
            /// The same revision as the interface code names it.
            /// </summary>
            v25203 = HistoryRequestsWithStructuredText,
            R25203 = HistoryRequestsWithStructuredText,
        }
    }

    #endregion Version
}
