/*
 * Turns order-related enumeration values into display text and works out order summaries and
 * quantities from the shared order and execution stores. The Convert overloads map enum members to
 * localized resource strings or fixed literals, and fall back to the enum name for members they do
 * not list. The ExtendedOrdStatus overload and ConvertWithTag build on the OrdStatus and OrdType
 * overloads. The two quantity helpers take the lock of the DirOrdDataManager collection they scan
 * before enumerating it. The execution sum relies on IsManualTrade to decide which fills count,
 * while ConvertBiSide and IsCancellable are stateless mappings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LorraLin.Common.UI;
using LorraLin.Broker;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using LorraLin.Fix;
using LorraLin.Logging;
using System.Threading;
using Telerik.WinControls.UI;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.Orders
{
    /// <summary>
    /// Holds only static members and no state, so every method can be called from any thread; only
    /// the quantity helpers touch shared data, and they do it under that data's lock.
    /// </summary>
    internal class OrderUtils
    {
        /// <summary>
        /// Undefined gives null, not an empty string, so callers that concatenate or bind the
        /// result must handle null. Sides that are not listed, such as SellPlus, fall through to
        /// ToString and show the raw enum name.
        /// </summary>
        public static string Convert(Side a)
        {
            switch (a)
            {
                case Side.Undefined:
                    return null;
                case Side.Buy:
                    return Resources.Buy;
                case Side.Sell:
                    return Resources.Sell;
                case Side.SellShort:
                    return Resources.SideSellShort12;
                case Side.Cross:
                    return Resources.SideCross;
            }
            return a.ToString();
        }

        /// <summary>
        /// Unlike the Side overload, Undefined maps to an empty string here, so an order without a
        /// status shows a blank cell rather than null.
        /// </summary>
        public static string Convert(OrdStatus a)
        {
            switch (a)
            {
                case OrdStatus.Undefined:
                    return "";
                case OrdStatus.New:
                    return Resources.OrdStatusNew;
                case OrdStatus.PartiallyFilled:
                    return Resources.OrdStatusPartFilled;
                case OrdStatus.Filled:
                    return Resources.OrdStatusFilled;
                case OrdStatus.DoneForDay:
                    return Resources.OrdStatusDoneForDay;
                case OrdStatus.Cancelled:
                    return Resources.OrdStatusCanceled;
                case OrdStatus.Replaced:
                    return Resources.OrdStatusReplaced;
                case OrdStatus.PendingCancel:
                    return Resources.OrdStatusPendingCancel;
                case OrdStatus.Stopped:
                    return Resources.OrdStatusStopped;
                case OrdStatus.Rejected:
                    return Resources.OrdStatusRejected;
                case OrdStatus.Suspended:
                    return Resources.OrdStatusSuspended;
                case OrdStatus.PendingNew:
                    return Resources.OrdStatusPendingNew;
                case OrdStatus.Calculated:
                    return Resources.OrdStatusCalculated;
                case OrdStatus.Expired:
                    return Resources.OrdStatusExpired;
                case OrdStatus.AcceptedForBidding:
                    return Resources.OrdStatusAcceptedForBidding;
                case OrdStatus.PendingReplace:
                    return Resources.OrdStatusPendingReplace;
            }
            return a.ToString();
        }

        /// <summary>
        /// Only the two extended statuses have their own text. Every other value is cast to
        /// OrdStatus, which keeps the underlying number, so it is shown by the OrdStatus member
        /// with the same numeric value, or by ToString when no such member exists.
        /// </summary>
        public static string Convert(ExtendedOrdStatus a)
        {
            switch (a)
            {
                case ExtendedOrdStatus.NoResponseFromRouteReferenceService:
                    return Resources.NoResponseRefOrdStatus;
                case ExtendedOrdStatus.PendingAutoCancel:
                    return Resources.PendingAutoCancelOrdStatus;
                default:
                    return Convert((OrdStatus)a);
            }
        }

        /// <summary>
        /// Unlisted values first try Enum.GetName, which returns null when the number is not a
        /// declared OrdType member. Only in that case does the result come from
        /// CodedIntData.ToCoded, so a value received off the wire still gets some text instead of
        /// null.
        /// </summary>
        public static string Convert(OrdType a)
        {
            switch (a)
            {
                case OrdType.Undefined:
                    return null;
                case OrdType.FxSwap:
                    return Resources.OrdTypeForexSwap;
                case OrdType.Funari:
                    return Resources.OrdTypeFunari;
                case OrdType.Limit:
                    return Resources.OrdTypeLimit;
                case OrdType.MarketClose:
                    return Resources.OrdTypeMarketOnClose;
                case OrdType.LimitOrBetter:
                    return Resources.OrdTypeLimitOrBetter;
                case OrdType.Market:
                    return Resources.OrdTypeMarket;
                case OrdType.MIT:
                    return Resources.OrdTypeMarketIfTouched;
                case OrdType.Stop:
                    return Resources.OrdTypeStop;
                case OrdType.StopLimit:
                    return Resources.OrdTypeStopLimit;
                default:
                    string n = Enum.GetName(typeof(OrdType), a);
                    if (n != null) return n;
                    return CodedIntData.ToCoded((int)a);
            }
        }

        /// <summary>
        /// Builds a label that shows both the display name and the coded form of the value. When
        /// the two compare equal ignoring case, for instance when an undeclared value fell back to
        /// ToCoded inside Convert, the tag is shown once; otherwise the result is "name (tag)".
        /// </summary>
        public static string ConvertWithTag(OrdType a)
        {
            String tag = CodedIntData.ToCoded((int)a);
            String name = Convert(a);
            // Convert returns null for Undefined, and String.Compare ranks null below any string,
            // so that case takes the Format branch; Format writes a null argument as empty, giving
            // " (tag)".
            if (String.Compare(tag, name, ignoreCase: true) == 0)
                return name;
            else
                return String.Format("{0} ({1})", name, tag);
        }

        /// <summary>
        /// Several execution types reuse the OrdStatus resource strings, so changing one of those
        /// texts changes both the status and the execution-type columns.
        /// </summary>
        public static string Convert(ExecType a)
        {
            switch (a)
            {
                case ExecType.New:
                    return Resources.ExecTypeNew;
                case ExecType.PartialFill:
                    return Resources.ExecTypePartialFill;
                case ExecType.Fill:
                    return Resources.ExecTypeFill;
                case ExecType.DoneForDay:
                    return Resources.OrdStatusDoneForDay;
                case ExecType.Cancelled:
                    return Resources.ExecTypeCanceled;
                case ExecType.Replace:
                    return Resources.ExecTypeReplace;
                case ExecType.PendingCancel:
                    return Resources.OrdStatusPendingCancel;
                case ExecType.Stopped:
                    return Resources.OrdStatusStopped;
                case ExecType.Rejected:
                    return Resources.OrdStatusRejected;
                case ExecType.Suspended:
                    return Resources.OrdStatusSuspended;
                case ExecType.PendingNew:
                    return Resources.OrdStatusPendingNew;
                case ExecType.Calculated:
                    return Resources.OrdStatusCalculated;
                case ExecType.Expired:
                    return Resources.OrdStatusExpired;
                case ExecType.Restated:
                    return Resources.ExecTypeRestated;
                case ExecType.PendingReplace:
                    return Resources.OrdStatusPendingReplace;
                case ExecType.Trade:
                    return Resources.ExecTypeTrade;
                case ExecType.TradeCorrect:
                    return Resources.ExecTypeTradeCorrect;
                case ExecType.TradeCancel:
                    return Resources.ExecTypeTradeCancel;
                case ExecType.OrderStatus:
                    return Resources.ExecTypeOrderStatus;
            }
            return a.ToString();
        }

        /// <summary>
        /// These labels and the TimeInForce ones below are hard-coded literals rather than resource
        /// lookups, so they do not follow the interface's resource localization.
        /// </summary>
        public static string Convert(HandlInst a)
        {
            switch (a)
            {
                case HandlInst.AutoPrivate:
                    return "Aut. c/ Int";
                case HandlInst.AutoPublic:
                    return "Aut. s/ Int";
                case HandlInst.Manual:
                    return "Manual";
            }
            return a.ToString();
        }

        public static string Convert(TimeInForce a)
        {
            switch (a)
            {
                case TimeInForce.Day:
                    return "Dia (Sessão)";
                case TimeInForce.GoodTillCancel:
                    return "Válida até Cancelar";
                case TimeInForce.AtTheOpening:
                    return "Apenas Abertura";
                case TimeInForce.ImmediateOrCancel:
                    return "Imediata ou Cancelar";
                case TimeInForce.FillOrKill:
                    return "Completar ou Cancelar";
                case TimeInForce.GoodTillCrossing:
                    return "Válida até cruzar";
                case TimeInForce.GoodTillDate:
                    return "Válida até data";
                case TimeInForce.AtTheClose:
                    return "Apenas Fechamento";
                case TimeInForce.Undefined:
                    return "Indefinida";
            }
            return a.ToString();
        }

        /// <summary>
        /// Maps the interface's own row categories to short labels; Undefined gives an empty
        /// string.
        /// </summary>
        public static string Convert(UiOrderCategory a)
        {
            switch (a)
            {
                case UiOrderCategory.Bi:
                    return Resources.BiOrder4;
                case UiOrderCategory.ChildOrder:
                    return Resources.SentOrder8;
                case UiOrderCategory.Exec:
                    return Resources.ExecutionAbrev4;
                case UiOrderCategory.Group:
                    return Resources.Group;
                case UiOrderCategory.Basket:
                    return Resources.Basket;
                case UiOrderCategory.AlgoOrder:
                    return Resources.RobotOrderAbrev8;
                case UiOrderCategory.Undefined:
                    return "";
            }
            return a.ToString();
        }

        /// <summary>
        /// Unlisted instructions fall back to ToString, which shows the member name, or the number
        /// if the value is not a declared member.
        /// </summary>
        internal static string Convert(ExecInst inst)
        {
            switch (inst)
            {
                case ExecInst.NotHeld:
                    return "Not held";
                case ExecInst.Work:
                    return "Work";
                case ExecInst.GoAlong:
                    return "Go along";
                case ExecInst.OverTheDay:
                    return "Over the day";
                case ExecInst.Held:
                    return "Held";
                case ExecInst.ParticipateDontInitiate:
                    return "Participate don't initiate";
                case ExecInst.StrictLimit:
                    return "Strict limit";
                case ExecInst.StrictScale:
                    return "Strict scale";
                case ExecInst.TryToScale:
                    return "Try to scale";
                case ExecInst.StayOnBidSide:
                    return "Stay on bid side";
                case ExecInst.StayOnOfferSide:
                    return "Stay on offer side";
                case ExecInst.NoCross:
                    return "No cross";
                case ExecInst.OkToCross:
                    return "OK to cross";
                case ExecInst.CallFirst:
                    return "Call first";
                case ExecInst.PercentOfVolume:
                    return "Percent of volume";
                case ExecInst.DoNotIncrease:
                    return "Do not increase";
                case ExecInst.DoNotReduce:
                    return "Do not reduce";
                case ExecInst.AON:
                    return "All or none - AON";
                case ExecInst.ReinstateOnSystemFailure:
                    return "Reinstate on system failure";
                case ExecInst.InstitutionsOnly:
                    return "Institutions only";
                case ExecInst.ReinstateOnTradingHalt:
                    return "Reinstante on trading halt";
                case ExecInst.CancelOnTradingHalt:
                    return "Cancel on trading halt";
                case ExecInst.LastPeg:
                    return "Last peg";
                case ExecInst.MidPricePeg:
                    return "Mid price peg";
                case ExecInst.NonNegotiable:
                    return "Non negotiable";
                case ExecInst.OpeningPeg:
                    return "Opening peg";
                case ExecInst.MarketPeg:
                    return "Market peg";
                case ExecInst.CancelOnSystemFailure:
                    return "Cancel on system failure";
                case ExecInst.PrimaryPeg:
                    return "Primary peg";
                case ExecInst.Suspend:
                    return "Suspend";
                case ExecInst.CustomerDisplayInstruction:
                    return "Customer display instruction";
                case ExecInst.Netting:
                    return "Netting";
                case ExecInst.PegtoVWap:
                    return "Peg to VWap";
                case ExecInst.TradeAlong:
                    return "Trade along";
                case ExecInst.TryToStop:
                    return "Try to stop";
                case ExecInst.CancelIfNotBest:
                    return "Cancel if not best";
                case ExecInst.TrailingStopPeg:
                    return "Trailing stop peg";
                case ExecInst.IgnorePriceValidityChecks:
                    return "Ignore price validity checks";
                case ExecInst.PegToLimitPrice:
                    return "Peg to limit price";
                case ExecInst.WorkToTargetStrategy:
                    return "Work to target strategy";
                default:
                    return inst.ToString();
            }
        }


        /// <summary>
        /// Adds up how much of a parent order has already been handed out to manual child orders.
        /// If the parent is not found or is not an IUiOrderParent, it scans every known child order
        /// instead, and the BiParentOrderID test still keeps only that parent's children.
        /// </summary>
        internal static double GetChildOrderTotalQtyForParentOrderId(string parentOrderId)
        {
            double childOrderQty = 0;
            // The lock stays held for the lookup and the whole enumeration, so the child list
            // cannot change while it is being summed.
            using (Safe.Lock(DirOrdDataManager.OrderSyncRoot))
            {
                var parentOrder = DirOrdDataManager.GetParentOrder(parentOrderId) as IUiOrderParent;
                IEnumerable<IUiOrder> childOrders = parentOrder == null ? DirOrdDataManager.ChildOrderSync.Data : parentOrder.ChildOrders;
                foreach (var uiOrder in childOrders)
                {
                    var order = uiOrder.BrokerOrder as LorraLin.InterfaceServer.Core.IOrder;
                    // Only children whose original handling was Manual count; children that are
                    // not InterfaceServer IOrder instances are skipped.
                    if (order != null && order.BiParentOrderID == parentOrderId && order.OrigHandlInst == HandlInst.Manual)
                    {
                        // Terminal statuses add only what actually executed, and every other
                        // status adds the full ordered quantity. For example, a live child of 100
                        // plus a cancelled child that filled 30 gives 130.
                        switch (uiOrder.OrdStatusValue)
                        {
                            case ExtendedOrdStatus.Cancelled:
                            case ExtendedOrdStatus.Stopped:
                            case ExtendedOrdStatus.Rejected:
                            case ExtendedOrdStatus.Expired:
                                // Para ordens canceladas pega a exec qty.
                                childOrderQty += order.CumQty ?? 0;
                                break;
                            default:
                                // Assumes live children always carry an OrderQty, since
                                // Nullable.Value throws when it is empty.
                                childOrderQty += order.OrderQty.Value;
                                break;
                        }
                    }
                }
            }
            return childOrderQty;
        }

        /// <summary>
        /// Sums the LastQty of manual executions whose BrokerOrder.OrderID equals the given id. The
        /// match is on the order id itself, not on a parent-id field.
        /// </summary>
        internal static double GetManualExecutionQtyForParentOrderId(string orderId)
        {
            // Holds the execution store's lock for the whole scan so the total reflects one
            // consistent snapshot.
            using (Safe.Lock(DirOrdDataManager.ExecutionDataSync.SyncRoot))
            {
                double executionTtlQty = 0;
                foreach (var uiOrder in DirOrdDataManager.ExecutionDataSync.Data)
                {
                    var brkOrder = uiOrder.BrokerOrder;
                    if (brkOrder.OrderID != orderId)
                        continue;

                    // ignore canceled execs and trade busts
                    UiExec exec = uiOrder as UiExec;
                    // A UiExec flagged as cancelled and a TradeCancel entry are both left out, so
                    // a busted fill is neither added nor subtracted.
                    if ((exec != null && exec.IsCanceled) || uiOrder.ExecTypeValue == ExecType.TradeCancel)
                        continue;

                    // The manual filter runs only when Text is non-null. An execution with null
                    // Text that is neither cancelled nor a trade bust is always summed.
                    if (brkOrder.Text != null)
                    {
                        // An execution with text must pass IsManualTrade, and an InterfaceServer
                        // IOrder must also have a SystemExecID starting with "man ". For those
                        // orders the SystemExecID prefix decides, even when the ExecID or the text
                        // alone would pass IsManualTrade.
                        if (!IsManualTrade(brkOrder))
                            continue;

                        LorraLin.InterfaceServer.Core.IOrder orderExtended = brkOrder as LorraLin.InterfaceServer.Core.IOrder;
                        if (orderExtended != null)
                            if (orderExtended.SystemExecID == null || !orderExtended.SystemExecID.StartsWith("man ")) // filter manual trades
                                continue;
                    }

                    // Each BrokerOrder is assumed to be an IFixOrder; a missing LastQty counts as
                    // zero.
                    executionTtlQty += (brkOrder as IFixOrder).LastQty.GetValueOrDefault();
                }

                return executionTtlQty;

            }
        }
        /// <summary>
        /// Obtém a descrição textual de uma ordem.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string ToString(IUiOrder o)
        {
            // Builds text such as "XYZ - Compra de 1,000 a 12.50 p/ ACC1 (#42)", leaving out each
            // part whose value is missing. N0 and N2 use the current culture, so separators vary
            // by locale. The symbol is read from the interface order and everything else from
            // BrokerOrder, which must not be null.
            var sb = new StringBuilder(64);

            // Primeiro o símbolo
            if (!string.IsNullOrEmpty(o.Symbol))
            {
                sb.Append(o.Symbol);
                sb.Append(" - ");
            }

            // Lado
            if (o.BrokerOrder.Side == Side.Buy)
                sb.Append("Compra");
            else if (o.BrokerOrder.Side == Side.Sell)
                sb.Append("Venda");
            else
                sb.Append("Ordem");

            // Qty
            if (o.BrokerOrder.OrderQty != null)
            {
                sb.Append(" de ");
                sb.Append(o.BrokerOrder.OrderQty.Value.ToString("N0"));
            }

            // Preço
            if (o.BrokerOrder.Price != null)
            {
                sb.Append(" a ");
                sb.Append(o.BrokerOrder.Price.Value.ToString("N2"));
            }

            // Conta
            if (!string.IsNullOrEmpty(o.BrokerOrder.Account))
            {
                sb.Append(" p/ ");
                sb.Append(o.BrokerOrder.Account);
            }

            // Order ID
            if (o.BrokerOrder.OrderID != null)
            {
                sb.Append(" (#");
                sb.Append(o.BrokerOrder.OrderID);
                sb.Append(")");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Three tests in order: an ExecID starting with "man ", a SystemExecID starting with "man
        /// ", or text containing "Manual trade". The first one that matches returns true. The
        /// prefix includes the trailing space, so an id like "manual1" does not match, and the
        /// checks are case-sensitive.
        /// </summary>
        internal static bool IsManualTrade(LorraLin.Broker.IOrder brkOrder)
        {
            IFixOrder fOrd = brkOrder as IFixOrder;
            if (fOrd != null && fOrd.ExecID != null && fOrd.ExecID.StartsWith("man ")) // filter manual trades
                return true;
            LorraLin.InterfaceServer.Core.IOrder orderExtended = brkOrder as LorraLin.InterfaceServer.Core.IOrder;
            if (orderExtended != null && orderExtended.SystemExecID != null && orderExtended.SystemExecID.StartsWith("man ")) // filter manual trades
                return true;
            return brkOrder.Text != null && brkOrder.Text.Contains("Manual trade");
        }

        /// <summary>
        /// Collapses side variants to the two sides a bi order can have: BuyMinus becomes Buy;
        /// SellPlus, SellShort and SellShortExempt become Sell.
        /// </summary>
        internal static Side ConvertBiSide(Side side)
        {
            switch (side)
            {
                case Side.Buy:
                case Side.BuyMinus:
                    return Side.Buy;

                case Side.Sell:
                case Side.SellPlus:
                case Side.SellShort:
                case Side.SellShortExempt:
                    return Side.Sell;

                    // caso seja undefined a bi ordem deve manter como undefined
                case Side.Undefined:
                    return Side.Undefined;

                // Any other side, Cross for example, is logged as a critical error and turned into
                // Undefined instead of raising an exception, so callers must be ready for
                // Undefined.
                default:
                    Log.CriticalError("Unknown side '{0}' can't be converted to Buy or Sell", side);
                    return Side.Undefined;
            }
        }


        /// <summary>
        /// Checks if a status is a cancelable status
        /// </summary>
        /// <param name="status"></param>
        /// <returns>true if the order can be cancelled, false otherwise</returns>
        internal static bool IsCancellable(LorraLin.Fix.OrdStatus status)
        {
            // Expired, Replaced and DoneForDay count as cancellable here. Filled, Cancelled,
            // Rejected, Stopped, PendingCancel, PendingReplace, Undefined and any unlisted value
            // return false.
            switch (status)
            {
                case OrdStatus.New:
                case OrdStatus.PartiallyFilled:
                case OrdStatus.DoneForDay:
                case OrdStatus.Replaced:
                case OrdStatus.Suspended:
                case OrdStatus.PendingNew:
                case OrdStatus.Calculated:
                case OrdStatus.Expired:
                case OrdStatus.AcceptedForBidding:
                    return true;
                default:
                    return false;
            }
        }
    }
}
