/*
 * Wraps a broker order so UI grids can show its fields as display-ready properties. Most getters
 * read the wrapped order directly, and many first test whether it is an IFixOrder or an
 * InterfaceServer.Core.Order, returning null, NaN, Undefined or a fixed marker value when it is
 * not. Derived figures such as EstimatedCashQty, ExecCashQty, OpenQty and Progress combine these
 * properties with symbol data from FeedDataMngr and DataManager. The class also tracks which
 * controls currently show the order, caches a numeric order key, and keeps per-field background
 * colours; the key lookup and the colour map's creation both run under
 * DirOrdDataManager.OrderSyncRoot. Static helpers derive the long keys that index orders.
 */
using IxnoZa.Structures;
using LorraLin.Broker;
using LorraLin.Common.Containers;
using LorraLin.Common.Interfaces;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.ClientServer.Binary.MD;
using Exchange = LorraLin.Fix.Exchange;
using IOrder = LorraLin.Broker.IOrder;

namespace LorraLin.Interface.Core.Orders
{
    // ReSharper disable once InconsistentNaming
    public class UiOrder : IUiOrder, IVisibleInControl
    {
        public const string ORDER_KEY_CLORDID_PREFIX = "ClOrdID:";
        /// <summary>
        /// The wrapped order. IsOpen, OrdType, OrdTypeString and TimeInForceString test it for
        /// null, while most other members dereference it directly.
        /// </summary>
        protected LorraLin.Broker.IOrder _order;

        public UiOrder(LorraLin.Broker.IOrder order)
        {
            _order = order;
        }

        #region IVisibleInControl Members
        /// <summary>
        /// Controls currently displaying this order. Because it is a HashSet, registering the same
        /// control twice counts once. Every access locks the set itself through Safe.LockInternal.
        /// </summary>
        private readonly HashSet<Control> _visibleInControl = new HashSet<Control>();

        public bool IsVisibleInAnyControl
        {
            get
            {
                using (Safe.LockInternal(_visibleInControl))
                {
                    return _visibleInControl.Count != 0;
                }
            }
        }

        /// <summary>
        /// Returns true only when the call changes membership. Add returns false for a control that
        /// is already present, and Remove returns false for one that is absent.
        /// </summary>
        public bool SetVisibleInControl(Control control, bool visible)
        {
            using (Safe.LockInternal(_visibleInControl))
            {
                if (visible)
                {
                    return _visibleInControl.Add(control);
                }
                return _visibleInControl.Remove(control);
            }
        }
        #endregion

        #region DynamicColumns
        /// <summary>
        /// The replace action pairs a display label with the static handler
        /// OnReplaceMultipleAction. The cancel and hide ids are plain object instances, so they
        /// carry nothing beyond reference identity.
        /// </summary>
        private static readonly IAction s_replaceActionId = new StaticAction("&Alterar", OnReplaceMultipleAction);
        private static readonly object s_cancelActionId = new object();
        private static readonly object s_hideActionId = new object();

        private void OnReplaceAction(object sender, object context)
        {

        }
        static private void OnReplaceMultipleAction(object sender, object context)
        {

        }
        private void OnCancelAction(object sender, object context)
        {

        }

        private void OnHideAction(object sender, object context)
        {

        }
        #endregion

        #region Order members Members

        public virtual double? OrderQty
        {
            get { return _order.OrderQty; }
        }

        public double? LeavesQty
        {
#pragma warning disable 612
            get { return (_order as IFixOrder)?.LeavesQty; }
#pragma warning restore 612
        }

        public virtual double? CumQty
        {
            get { return _order.CumQty; }
        }

        public virtual double? Price
        {
            get { return _order.Price; }
        }

        /// <summary>
        /// Treats a price within 1e-10 of zero as missing unless the symbol allows negative prices.
        /// For example, a null price gives NaN, 12.5 gives 12.5, and 0 gives 0 only for a known
        /// security with AllowNegativePx; otherwise 0 gives NaN. Nonzero negative prices pass
        /// through unchanged.
        /// </summary>
        public double PriceZeroAsNaN
        {
            get
            {
                double? px = Price;
                if (!px.HasValue)
                {
                    return Double.NaN;
                }

                if (Math.Abs(px.Value) > 0.0000000001)
                {
                    return px.Value;
                }

                // Reached only for an effectively zero price. An unknown symbol is handled the
                // same way as one that disallows negative prices.
                var nfSym = FeedDataMngr.GetSecurityBySymbolOrDefault(Symbol);
                if (nfSym == null || !nfSym.AllowNegativePx)
                {
                    return Double.NaN;
                }

                return px.Value;
            }
        }

        public virtual double? AvgPx
        {
            get { return _order.AvgPx; }
        }

        /// <summary>
        /// Set from outside. NaN means the market price is unknown, and EstimatedCashQty then uses
        /// only the order's own price, or returns NaN when the order has none.
        /// </summary>
        private double _marketPrice = Double.NaN;
        public double MarketPrice
        {
            get { return _marketPrice; }
            set { _marketPrice = value; }
        }

        public virtual double? CashQty
        {
            // The hard cast requires the wrapped order to implement IFixOrder.
            get { return ((IFixOrder)_order).CashOrderQty; }
        }

        /// <summary>
        /// Resolves a cash figure in this order. An explicit CashOrderQty wins. Without OrderQty
        /// the result is NaN. With no price, the result is CalcVolume at the market price, or NaN
        /// when that is unknown. With a price, the market price is used when Utils.IsAggressive
        /// says the price crosses it, and the order price is used otherwise. Example: no cash qty,
        /// 100 shares, price 10, MarketPrice NaN gives CalcVolume(Symbol, 10, 100).
        /// </summary>
        public double EstimatedCashQty
        {
            get
            {
                double? cashQty = ((IFixOrder)_order).CashOrderQty;
                if (cashQty.HasValue)
                {
                    return cashQty.Value;
                }

                double? shares = OrderQty;
                if (!shares.HasValue)
                {
                    return Double.NaN;
                }

                double marketPx = _marketPrice;

                double? px = Price;
                if (px == null)
                {
                    if (!Double.IsNaN(marketPx))
                    {
                        return Utils.CalcVolume(Symbol, marketPx, shares.Value);
                    }
                }
                else
                {
                    if (!Double.IsNaN(marketPx) && Utils.IsAggressive(px.Value, marketPx, SideValue))
                    {

                        return Utils.CalcVolume(Symbol, marketPx, shares.Value);
                    }
                    else
                    {

                        return Utils.CalcVolume(Symbol, px.Value, shares.Value);
                    }
                }

                return Double.NaN;
            }
        }

        /// <summary>
        /// Returns executed notional as AvgPx × CumQty × ContractMultiplier / QuotationForm, or
        /// null when either quantity is missing. Example: AvgPx 20, CumQty 300, multiplier 10,
        /// QuotationForm 100 gives 20 × 300 × 10 / 100 = 600.
        /// </summary>
        public virtual double? ExecCashQty
        {
            get
            {
                var cumQty = CumQty;
                var avgPx = AvgPx;

                if (!cumQty.HasValue || !avgPx.HasValue)
                {
                    return null;
                }

                var info = DataManager.GetInfoOrDefault(Symbol);

                return avgPx.Value * cumQty.Value * info.ContractMultiplier / info.QuotationForm;
            }
        }

        /// <summary>
        /// Remaining quantity, computed only for open orders that have an OrderQty; a missing
        /// CumQty counts as 0. Example: 1000 ordered and 400 filled gives 600, while any closed or
        /// non-FIX order gives 0. The setter always throws, so the property can only be read.
        /// </summary>
        public virtual double OpenQty
        {
            get
            {
                if (IsReplaceable)
                {
                    if (_order.OrderQty.HasValue)
                    {
                        return _order.OrderQty.GetValueOrDefault() - _order.CumQty.GetValueOrDefault();
                    }
                }
                return 0;
            }
            set
            {
                throw new InvalidOperationException("Can't assign UiOrder.OpenQty.set");
            }

        }

        #endregion

        public LorraLin.Broker.IOrder BrokerOrder { get { return _order; } }

        /// <summary>
        /// An optional second order held next to the wrapped one. When it is set, ToString appends
        /// it and locks both orders.
        /// </summary>
        private InterfaceServer.Core.IOrder _pendingOrder;
        public InterfaceServer.Core.IOrder PendingOrder
        {
            get { return _pendingOrder; }
            set { _pendingOrder = value; }
        }

        public virtual bool IsGroup
        {
            get { return false; }
        }

        /// <summary>
        /// Same as IsOpen: any open order counts as replaceable.
        /// </summary>
        public bool IsReplaceable
        {
            get { return IsOpen; }
        }
        /// <summary>
        /// True only for an IFixOrder whose status is New, PartiallyFilled, Replaced, PendingNew or
        /// PendingReplace. A null order or one that is not a FIX order is never open, so its
        /// OpenQty is 0.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                if (_order == null)
                {
                    return false;
                }

                var fixOrder = _order as IFixOrder;
                if (fixOrder != null)
                {
                    LorraLin.Fix.OrdStatus status = fixOrder.OrdStatus;
                    if (status == LorraLin.Fix.OrdStatus.New ||
                        status == LorraLin.Fix.OrdStatus.PartiallyFilled ||
                        status == LorraLin.Fix.OrdStatus.Replaced ||
                        status == LorraLin.Fix.OrdStatus.PendingNew ||
                        status == LorraLin.Fix.OrdStatus.PendingReplace)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Leading zeros are removed, so "000123" becomes "123". An ID made only of zeros, such as
        /// "000", becomes the empty string rather than null.
        /// </summary>
        public string OrderID
        {
            get
            {
                if (_order.OrderID == null)
                {
                    return null;
                }
                return _order.OrderID.TrimStart(NUMBER_TRIM_CHARS);
            }
        }

        /// <summary>
        /// Int64.MinValue marks the key as not yet computed. The first computed value is kept for
        /// the life of this wrapper. If the lookup itself returns Int64.MinValue, it simply repeats
        /// on every call.
        /// </summary>
        private long _orderId = Int64.MinValue;
        public long LongOrderID
        {
            get
            {
                if (_orderId != Int64.MinValue)
                {
                    return _orderId;
                }

                // The lookup takes OrderSyncRoot through Safe.Lock, whereas the static GetOrderKey
                // uses Safe.LockInternal on the same root.
                using (Safe.Lock(DirOrdDataManager.OrderSyncRoot))
                {
                    long id = DirOrdDataManager.GetLongOrderId(OrderID);
                    _orderId = id;
                    return id;
                }
            }
        }

        /// <summary>
        /// Shared by every ID getter in this class to strip leading zeros.
        /// </summary>
        public static readonly char[] NUMBER_TRIM_CHARS = new char[] { '0' };
        /// <summary>
        /// The two order types are checked in sequence, so when both casts succeed the
        /// RobotBrokerOrder value is the one returned. The setter writes to whichever type matches
        /// and does nothing for any other order type.
        /// </summary>
        public string ParentOrderID
        {
            get
            {
                string parentOrderId = null;

                var order = _order as InterfaceServer.Core.Order;
                if (order != null)
                {
                    parentOrderId = order.ParentOrderID;
                }

                var brokerOrder = _order as RobotBrokerOrder;
                if (brokerOrder != null)
                {
                    parentOrderId = brokerOrder.ParentOrderID;
                }

                if (parentOrderId != null)
                {
                    return parentOrderId.TrimStart(NUMBER_TRIM_CHARS);
                }

                return null;
            }
            set
            {
                var order = _order as InterfaceServer.Core.Order;
                if (order != null)
                {
                    order.ParentOrderID = value;
                }

                var brokerOrder = _order as RobotBrokerOrder;
                if (brokerOrder != null)
                {
                    brokerOrder.ParentOrderID = value;
                }
            }
        }

        public string PossibleOrderIds
        {
            get
            {
                var order = _order as InterfaceServer.Core.Order;
                if (order == null)
                {
                    return null;
                }
                return order.PossibleOrderIDs;
            }
        }

        /// <summary>
        /// Wraps the single, possibly null, ParentOrderID so callers can treat parent IDs as a
        /// sequence.
        /// </summary>
        public IEnumerable<string> ParentOrderIDs
        {
            get
            {
                return new SingleEnumerable<string>(ParentOrderID);
            }
        }

        /// <summary>
        /// The getter trims leading zeros and returns null for orders that are not FIX orders. The
        /// setter casts directly, so it requires an IFixOrder and stores the value untrimmed.
        /// </summary>
        public string ExecID
        {
            get
            {
                var order = _order as IFixOrder;
                if (order != null && order.ExecID != null)
                {
                    return order.ExecID.TrimStart(NUMBER_TRIM_CHARS);
                }
                return null;
            }
            set
            {
                ((IFixOrder)_order).ExecID = value;
            }
        }

        public string SecondaryExecID
        {
            get
            {
                var order = _order as IFixOrder;
                if (order != null && order.SecondaryExecID != null)
                {
                    return order.SecondaryExecID.TrimStart(NUMBER_TRIM_CHARS);
                }
                return null;
            }
            set
            {
                ((IFixOrder)_order).SecondaryExecID = value;
            }
        }

        /// <summary>
        /// Only InterfaceServer.Core.Order carries this ID. For any other order type the getter
        /// returns null and the setter is ignored.
        /// </summary>
        public string SystemExecID
        {
            get
            {
                var order = _order as InterfaceServer.Core.Order;
                return order == null ? null : order.SystemExecID;
            }
            set
            {
                var order = _order as InterfaceServer.Core.Order;
                if (order != null)
                {
                    order.SystemExecID = value;
                }
            }
        }


        public string ClOrdID
        {
            get { return _order.ClOrdID; }
        }

        public string Symbol
        {
            get { return _order.Symbol; }
        }

        /// <summary>
        /// Side gives the abbreviated text, and SideValue gives the raw enum used in calculations
        /// such as Utils.IsAggressive.
        /// </summary>
        public string Side
        {
            get { return Utils.GetSideAbreviation(_order.Side); }
        }

        public Side SideValue
        {
            get { return _order.Side; }
        }

        public string ClientAccount
        {
            get { return _order.Account; }
        }

        /// <summary>
        /// Client lookups are keyed by both account number and symbol, not by account alone.
        /// </summary>
        public int ClientAccountId
        {
            get
            {
                return DataManager.GetClientAccountIdByAccountNumber(ClientAccount, Symbol);
            }
        }

        /// <summary>
        /// Falls back to the raw account number when no client record matches.
        /// </summary>
        public string ClientName
        {
            get
            {
                var client = DataManager.GetClientByAccountNumber(_order.Account, _order.Symbol);
                return client != null ?
                    client.Name : _order.Account;
            }
        }

        public ITradingClient Client
        {
            get { return DataManager.GetOrCreateClientByAccountNumber(ClientAccount, Symbol); }
        }

        /// <summary>
        /// Resolves the exchange in stages. An order that is not a FIX order gives Undefined.
        /// Otherwise the order's own SecurityExchange is used when defined. If it is not, the
        /// exchange is looked up by symbol, and an empty symbol gives Undefined.
        /// </summary>
        public LorraLin.Fix.Exchange ExchangeCode
        {
            get
            {
                var order = _order as IFixOrder;
                if (order == null)
                {
                    return LorraLin.Fix.Exchange.Undefined;
                }

                LorraLin.Fix.Exchange exc = order.SecurityExchange;
                if (exc != LorraLin.Fix.Exchange.Undefined)
                {
                    return exc;
                }

                string sym = Symbol;
                if (string.IsNullOrEmpty(sym))
                {
                    return LorraLin.Fix.Exchange.Undefined;
                }

                return FeedDataMngr.GetExchangeBySymbol(sym);
            }
        }

        #region IUiOrder Members

        public virtual string CategoryString
        {
            get { return OrderUtils.Convert(Category); }
        }

        /// <summary>
        /// A RobotBrokerOrder that is not an InterfaceServer.Core.Order is always a ChildOrder.
        /// Otherwise the report type is mapped, and any type other than Bi, ChildOrder or Exec
        /// gives Undefined.
        /// </summary>
        public virtual UiOrderCategory Category
        {
            get
            {
                var iOrder = _order as InterfaceServer.Core.Order;
                if (iOrder == null && _order is RobotBrokerOrder)
                {
                    return UiOrderCategory.ChildOrder;
                }

                // ReSharper disable once PossibleNullReferenceException
                switch (iOrder.ReportType)
                {
                    case InterfaceServer.Core.ReportType.Bi:
                        return UiOrderCategory.Bi;
                    case InterfaceServer.Core.ReportType.ChildOrder:
                        return UiOrderCategory.ChildOrder;
                    case InterfaceServer.Core.ReportType.Exec:
                        return UiOrderCategory.Exec;
                    default:
                        return UiOrderCategory.Undefined;
                }
            }
        }


        public OrdType OrdType
        {
            get { return _order != null ? _order.OrdType : OrdType.Undefined; }
        }

        public string OrdTypeString
        {
            get { return _order != null ? OrderUtils.Convert(_order.OrdType) : null; }
        }

        public string TimeInForceString
        {
            get
            {
                if (_order == null)
                {
                    return null;
                }
                var order = _order as IFixOrder;
                return order != null ? OrderUtils.Convert(order.TimeInForce) : null;
            }
        }

        /// <summary>
        /// Takes the PartyID of the executing-trader party with a proprietary source and drops the
        /// last ';' and everything after it. For example, "ABC;12" becomes "ABC" and "A;B;C"
        /// becomes "A;B", while a value with no ';' is returned whole. IsInExecBrokers matches on
        /// this result.
        /// </summary>
        public string ExecBroker
        {
            get
            {
                var fix = _order as IFixOrder;
                if (fix == null)
                {
                    return null;
                }

                IParty sb = fix.GetParty(PartyRole.ExecutingTrader, PartyIDSource.ProprietaryCustomCode);
                if (sb != null)
                {
                    string ss = sb.PartyID;
                    int ix = ss.LastIndexOf(';');
                    return ix != -1 ? ss.Substring(0, ix) : ss;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns two percentages. When CashQty is at least 1e-10, both are executed cash over
        /// cash quantity; for example, 12500 of 50000 gives (25, 25). Otherwise the first is filled
        /// share over ordered share and the second adds open quantity; 400 of 1000 with 600 open
        /// gives (40, 100), or (40, 40) once the order is closed. An OrderQty of zero gives (0, 0).
        /// </summary>
        public tuple<float, float> Progress
        {
            get
            {
                var left = CashQty;
                if (left.HasValue && left.Value >= 0.0000000001)
                {
                    var val = ExecCashQty.GetValueOrDefault();
                    var pr = (float)val / (float)left.Value * 100;
                    return new tuple<float, float>(pr, pr);
                }

                var openQty = (float)OpenQty;
                var cumQty = (float)CumQty.GetValueOrDefault();
                var orderQty = (float)OrderQty.GetValueOrDefault(1);
                if (Math.Abs(orderQty) > 0.00001)
                {
                    return new tuple<float, float>(
                       cumQty / orderQty * 100,
                       (cumQty + openQty) / orderQty * 100);
                }

                return new tuple<float, float>(0, 0);
            }
        }

        public DateTime? SendReceiveTime
        {
            get
            {
                var order = _order as IFixOrder;
                return order == null ? null : (DateTime?)order.SendingTime;
            }
        }

        public DateTime? TransactTime
        {
            get
            {
                var order = _order as IFixOrder;
                return order == null ? null : (DateTime?)order.TransactTime;
            }
        }

        public DateTime? ExpireDateTime
        {
            get
            {
                var order = _order as IFixOrder;
                return order == null ? null : (DateTime?)order.ExpireTime;
            }
        }

        /// <summary>
        /// DateTime.MinValue counts as unset and becomes null.
        /// </summary>
        public DateTime? OrigTime
        {
            get
            {
                var order = _order as InterfaceServer.Core.Order;
                if (order == null)
                {
                    return null;
                }

                DateTime orig = order.OrigTime;

                return orig != DateTime.MinValue ? orig : (DateTime?)null;
            }
        }

        public double? LastQty
        {
            get
            {
                var order = _order as InterfaceServer.Core.Order;
                return order == null ? null : order.LastQty;
            }
        }

        public double? LastPx
        {
            get
            {
                var order = _order as InterfaceServer.Core.Order;
                return order == null ? null : order.LastPx;
            }
        }

        public int? MsgSeqNum
        {
            get
            {
                var fixOrder = _order as IFixOrder;
                return fixOrder == null ? null : (int?)fixOrder.MsgSeqNum;
            }
        }

        public string OrdStatus
        {
            get { return OrderUtils.Convert(_order.OrdStatus); }
        }

        /// <summary>
        /// A direct numeric cast, so each FIX status maps to the extended enum member that has the
        /// same underlying value.
        /// </summary>
        public InterfaceServer.Core.ExtendedOrdStatus OrdStatusValue
        {
            get { return (InterfaceServer.Core.ExtendedOrdStatus)_order.OrdStatus; }
        }

        /// <summary>
        /// The status text gets a parenthesised note only when the ExecType is Replaced or
        /// Rejected. For example, a replaced order shows its status followed by " (" plus the
        /// Replaced resource text plus ")".
        /// </summary>
        public virtual string Status
        {
            get
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(OrderUtils.Convert(_order.OrdStatus));

                var fixOrder = _order as IFixOrder;
                if (fixOrder != null)
                {
                    switch (fixOrder.ExecType)
                    {
                        case LorraLin.Fix.ExecType.Replaced:
                            sb.Append(" (" + Resources.OrdStatusReplaced + ")"); break;
                        case LorraLin.Fix.ExecType.Rejected:
                            sb.Append(" (" + Resources.OrdStatusRejected + ")"); break;
                    }
                }
                return sb.ToString();
            }
        }

        public virtual string ExecType
        {
            get
            {
                var order = _order as IFixOrder;
                return (order != null) ? OrderUtils.Convert(order.ExecType) : null;
            }
        }

        /// <summary>
        /// Orders that are not FIX orders get the fixed value (ExecType)255, as ExecTransType does
        /// with (ExecTransType)255.
        /// </summary>
        public virtual ExecType ExecTypeValue
        {
            get
            {
                var order = _order as IFixOrder;
                return (order != null) ? order.ExecType : (ExecType)255;
            }
        }

        public ExecTransType ExecTransType
        {
            get
            {
                var order = _order as IFixOrder;
                return (order != null) ? order.ExecTransType : (ExecTransType)255;
            }
        }

        /// <summary>
        /// Newlines become '/' so the text fits one grid line: "a\nb" reads as "a/b". A '\r' is
        /// kept. The setter stores the raw text.
        /// </summary>
        public string Text
        {
            get
            {
                if (_order.Text == null)
                {
                    return null;
                }
                var text = _order.Text;
                return text.Replace('\n', '/');
            }
            set { _order.Text = value; }
        }

        public string Memo
        {
            get
            {
                var order = _order as InterfaceServer.Core.Order;
                return order == null ? null : order.Memo;
            }
        }
        #endregion

        public string InternalStrRepresentation
        {
            get { return ToString(); }
        }

        /// <summary>
        /// Int32.MinValue is returned for any wrapper that is not an InterfaceServer.Core.Order.
        /// UiStrategy and StrategyAlgorithmValue treat that value as having no strategy.
        /// </summary>
        public int DsaStrategy
        {
            get
            {
                var order = _order as InterfaceServer.Core.Order;
                return order == null ? Int32.MinValue : order.FieldSet.GetIntOrMinValue(FieldTag.TargetStrategy);
            }
        }

        /// <summary>
        /// Both the missing-field marker and a conversion result of None map to UiStrategy.None.
        /// Any other algorithm is mapped through Utils.GetUiStrategy.
        /// </summary>
        public UiStrategy UiStrategy
        {
            get
            {
                int st = DsaStrategy;
                if (st == Int32.MinValue)
                {
                    return UiStrategy.None;
                }

                StrategyAlgorithm val = InterfaceServer.Core.Utils.ConvertTargetStrategyFromDsa(st);
                if (val == StrategyAlgorithm.None)
                {
                    return UiStrategy.None;
                }

                return LorraLin.Interface.Core.Utils.GetUiStrategy(val);
            }
        }

        public StrategyAlgorithm StrategyAlgorithmValue
        {
            get
            {
                int st = DsaStrategy;
                if (st == Int32.MinValue)
                {
                    return StrategyAlgorithm.None;
                }

                StrategyAlgorithm val = InterfaceServer.Core.Utils.ConvertTargetStrategyFromDsa(st);
                if (val == StrategyAlgorithm.None)
                {
                    return StrategyAlgorithm.None;
                }

                return val;
            }
        }

        /// <summary>
        /// Reads TargetStrategy without the Int32.MinValue check and relies on the converter
        /// returning None. A name that does not start with a digit gets the raw number appended;
        /// for example, "Name" with value 7 becomes "Name (7)". Orders that are not
        /// InterfaceServer.Core.Order give the empty string.
        /// </summary>
        public string StrategyName
        {
            get
            {
                var order = _order as InterfaceServer.Core.Order;
                if (order == null)
                {
                    return "";
                }

                int st = order.FieldSet.GetIntOrMinValue(FieldTag.TargetStrategy);
                StrategyAlgorithm val = InterfaceServer.Core.Utils.ConvertTargetStrategyFromDsa(st);
                if (val == StrategyAlgorithm.None)
                {
                    return "";
                }

                var valStr = LorraLin.Interface.Core.Utils.GetStrategyName(val);
                if (!string.IsNullOrEmpty(valStr) && !char.IsDigit(valStr[0]))
                {
                    valStr = valStr + " (" + st + ")";
                }

                return valStr;
            }
        }

        /// <summary>
        /// Built as the Order resource text, " #", the zero-trimmed OrderID, " - ", the symbol, a
        /// space, and the side text.
        /// </summary>
        public virtual string OrderDescription
        {
            get
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(Resources.Order + " #");
                sb.Append(OrderID);
                sb.Append(" - ");
                sb.Append(Symbol);
                sb.Append(" ");
                sb.Append(OrderUtils.Convert(SideValue));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Performs the same lookup as LongOrderID but without its per-instance cache.
        /// </summary>
        public static long GetOrderKey(IUiOrder order)
        {
#pragma warning disable 612
            using (Safe.LockInternal(DirOrdDataManager.OrderSyncRoot))
            {
                return DirOrdDataManager.GetLongOrderId(order.OrderID);
            }
#pragma warning restore 612
        }

        public static string GetOrderID(IUiOrder order)
        {
            return order.OrderID;
        }

        /// <summary>
        /// Chooses among three keys. A manually handled VirtualOrderItem is keyed by "VO " plus its
        /// Key. Any order with an OrderID uses LongOrderID. Otherwise the key comes from "ClId:"
        /// plus the ClOrdID. The last branch reads ClOrdID through a cast to UiOrder, so it relies
        /// on the order being a UiOrder.
        /// </summary>
        public static long GetOrderOrVoKey(IUiOrder order)
        {
            // A BI order's robot order has its BI order's OrderID, as the BI order's own client
            // order and its other robot orders have: it is kept under its own key.
            var voItem = order as VirtualOrderItem;
            if (voItem != null && voItem.HandlInst == IxnoZa.Structures.HandlInst.Manual)
                using (Safe.LockInternal(DirOrdDataManager.OrderSyncRoot))
                    return DirOrdDataManager.GetLongOrderId("VO " + voItem.Key);
            if (order.OrderID != null)
            {
                return order.LongOrderID;
            }

            var uiOrder = order as UiOrder;
            string clOrdId = "ClId:" + uiOrder.ClOrdID;
#pragma warning disable 612
            return DirOrdDataManager.GetLongOrderId(clOrdId);
#pragma warning restore 612
        }

        /// <summary>
        /// The base returns null, and subclasses may override it.
        /// </summary>
        public virtual OrderQtys GetOrderQtys()
        {
            return null;
        }

        /// <summary>
        /// False whenever there is no ExecBroker, whatever the set contains.
        /// </summary>
        public virtual bool IsInExecBrokers(LorraLin.Common.Containers.ISet<string> brokers)
        {
            string execBroker = ExecBroker;

            return execBroker != null &&
                brokers.Contains(execBroker);
        }

        /// <summary>
        /// Only calendar dates are compared. TransactTime takes precedence, and SendReceiveTime is
        /// consulted only when TransactTime is missing. A TransactTime outside the set therefore
        /// gives false even when the send time would have matched.
        /// </summary>
        public virtual bool IsInDates(LorraLin.Common.Containers.ISet<DateTime> dates)
        {
            if (TransactTime.HasValue)
            {
                if (dates.Contains(TransactTime.Value.Date))
                {
                    return true;
                }
            }
            else if (SendReceiveTime.HasValue)
            {
                if (dates.Contains(SendReceiveTime.Value.Date))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both bounds are exclusive, and either timestamp can qualify. Example: with minTime
        /// 09:00, a send time of exactly 09:00 fails, but a TransactTime of 09:01 still returns
        /// true.
        /// </summary>
        public virtual bool IsInTimeRange(DateTime minTime, DateTime maxTime)
        {
            if (SendReceiveTime.HasValue)
            {
                DateTime histTime = SendReceiveTime.Value;
                if (histTime > minTime && histTime < maxTime)
                {
                    return true;
                }
            }

            if (TransactTime.HasValue)
            {
                DateTime histTime = TransactTime.Value;
                if (histTime > minTime && histTime < maxTime)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Locks the wrapped order alone, or both orders together when a pending order is set. The
        /// result then reads "&lt;order&gt; pending: &lt;pending&gt;".
        /// </summary>
        public override string ToString()
        {
            string name;

            if (_pendingOrder == null)
            {
                using (Safe.LockInternal(_order))
                {
                    name = _order.ToString();
                }
            }
            else
            {
                using (Safe.LockMultiInternal(_order, _pendingOrder))
                {
                    name = _order + " pending: " + _pendingOrder;
                }
            }
            return name;
        }


        /// <summary>
        /// Created lazily, so null means no field has a colour.
        /// </summary>
        private ConcurrentDictionary<string, Color> _backColors;

        /// <summary>
        /// Transparent means clear. Clearing while no map exists returns false without allocating
        /// one. Creation is double-checked under OrderSyncRoot so concurrent callers share a single
        /// map. The return value reports change: a new field or a different colour gives true, the
        /// same colour gives false, and clearing gives whether the field was present.
        /// </summary>
        public bool SetBackColor(string fieldName, Color color)
        {
            if (_backColors == null)
            {
                if (color == Color.Transparent)
                {
                    return false;
                }

                using (Safe.Lock(DirOrdDataManager.OrderSyncRoot))
                {
                    if (_backColors == null)
                    {
                        _backColors = new ConcurrentDictionary<string, Color>();
                    }
                }
            }

            if (color == Color.Transparent)
            {
                return _backColors.TryRemove(fieldName, out var _);
            }

            bool changed = true;
            // changed starts true because adding a new key never calls the update delegate. The
            // delegate compares the stored colour with the new one.
            _backColors.AddOrUpdate(fieldName, color, (n, c) =>
            {
                changed = c != color;
                return color;
            });

            return changed;
        }

        /// <summary>
        /// The field is read once into a local, so the null check and the lookup see the same map.
        /// Transparent is returned for unknown fields, matching the clear marker used by
        /// SetBackColor.
        /// </summary>
        public Color GetBackColor(string fieldName)
        {
            var cs = _backColors;
            Color c;
            if (cs != null && cs.TryGetValue(fieldName, out c))
            {
                return c;
            }
            return Color.Transparent;
        }

        /// <summary>
        /// Returns null for a missing value and the value's default ToString text otherwise.
        /// </summary>
        private string PrintDouble(double? value)
        {
            return !value.HasValue ? null : value.Value.ToString();
        }
    }
}
