/*
 * Presents one leg or result line of a virtual (algorithmic) order as a UI grid row, through the
 * IUiOrder, IActionListProvider and IVisibleInControl contracts. Most order fields come from the
 * wrapped VirtualOrder (_vo) and the latest VirtualExecReport (_ve). FIX-only fields that an algo
 * order lacks return fixed empty or null values. The real child orders live in the _openOrders and
 * _sentOrders dictionaries; the quantity and price summaries below read them under SyncRoot. Gain
 * figures depend on the target strategy: directional strategies compare average price with VWAP,
 * and spread or multileg strategies use the execution differences and coefficients reported in
 * _ve.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Containers;
using LorraLin.Common.Interfaces;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using IOrder = LorraLin.InterfaceServer.Core.IOrder;
using OrdType = LorraLin.Fix.OrdType;

namespace LorraLin.Interface.Core
{
    internal partial class VirtualOrderItem : VirtualOrderOrCompositeItem, IVirtualOrderItem, IUiOrder, IVisibleInControl, IActionListProvider
    {
        #region Data

        /// <summary>
        /// Registry used to resolve shared services such as RobotAlgoControl when building the
        /// action list.
        /// </summary>
        private IRegistry _context;
        private IVirtualOrderItem _parent;
        private bool _invert;
        private UiStrategy _uiStrategy;

        private VirtualOrder _vo;
        private VirtualExecReport _ve, _statusChangedVe;
        private List<IVirtualOrderItem> _linkedUpdates;

        private DateTime _statusTime;
        private tuple<float, float> _progress;

        /// <summary>
        /// Nullable coefficients; null means the value is not known yet. The *NotInv variants keep
        /// the value before inversion is applied.
        /// </summary>
        private double? _selCoef,
            _revCoef,
            _selCoefNotInv,
            _revCoefNotInv,
            _coefMarket,
            _usedCoef,
            _execCoef;
        /// <summary>
        /// Each *Source string pairs with the coefficient of the same name and records where that
        /// value came from.
        /// </summary>
        private string _coefMarketSource, _selCoefSource, _coefRevertSource, _usedCoefSource, _execCoefSource;

        private string _secondaryErrorDescription;
        private bool _shortLeg, _overReplaced;

        private string _gainSufix;
        private string _cashQtyPrefix;

        private ISecurity _security;

        private HighlightInfo _highlightInfo;
        /// <summary>
        /// Real child orders keyed by their long id. The copy constructor shares these dictionaries
        /// by reference, so the copy and the original see the same orders.
        /// </summary>
        private Dictionary<long, RealOrderItem> _openOrders, _sentOrders;

        private double _cumQtyFromRos;
        private string _comparerSymbol;
        private Comparer _comparer;
        private VoRobotOrderAdapter _robotOrder;
        private string _parentOrderId;

        private VirtualOrderStatus _lastStatus;
        private int _numOmsSpans;
        private double _summedOmsSpan;
        private bool _roCalculationsValid;

        /// <summary>
        /// -1 marks a leg whose position in the virtual order's symbol list has not been assigned.
        /// </summary>
        private int _symbolIndex = -1;
        private bool _lastWasVo = true;
        private bool _showResultLine = true;
        private List<QtyHistory> _qtyHistory = new List<QtyHistory>();
        private DateTime _lastRealSendTime = DateTime.MinValue;
        private DateTime _lastRealExecTime = DateTime.MinValue;
        private decimal _localExecCoef = decimal.MinValue;
        private DateTime _lastOverrun = DateTime.MinValue;
        private DateTime _date = DateTime.MinValue;
        private double _placeOrderIndex = double.MinValue;
        private double _minOmsSpan = double.MaxValue;
        private double _maxOmsSpan = double.MinValue;
        private int _startSniperQty = int.MinValue;
        private double _startSniperPx = double.MinValue;
        /// <summary>
        /// Controls that currently show this row. The set is guarded by its own internal lock, not
        /// by SyncRoot.
        /// </summary>
        private readonly HashSet<Control> _visibleInControl = new HashSet<Control>();
        #endregion

        #region Constructors
        /// <summary>
        /// Creates empty child-order dictionaries and a linked-update list, so the collection
        /// properties never meet null on an instance built here.
        /// </summary>
        public VirtualOrderItem(IRegistry context)
        {
            _context = context;
            _openOrders = new Dictionary<long, RealOrderItem>();
            _sentOrders = new Dictionary<long, RealOrderItem>();
            _linkedUpdates = new List<IVirtualOrderItem>();
        }

        /// <summary>
        /// Copies the other item's state field by field. The lists and dictionaries (_qtyHistory,
        /// _openOrders, _sentOrders, _linkedUpdates) are shared by reference. Only _pastStatuses
        /// gets a new list, and only when the source has entries. Fields not assigned here keep
        /// their declared initial values.
        /// </summary>
        public VirtualOrderItem(VirtualOrderItem other)
            : base(other)
        {
            _context = other._context;
            _parent = other._parent;
            _symbolIndex = other._symbolIndex;
            _lastWasVo = other._lastWasVo;
            _invert = other._invert;
            _vo = other._vo;
            _ve = other._ve;
            _lastRealSendTime = other._lastRealSendTime;
            _lastRealExecTime = other._lastRealExecTime;
            _coefMarket = other._coefMarket;
            _coefMarketSource = other._coefMarketSource;
            _selCoef = other._selCoef;
            _selCoefNotInv = other._selCoefNotInv;
            _selCoefSource = other._selCoefSource;
            _revCoef = other._revCoef;
            _coefRevertSource = other._coefRevertSource;
            _usedCoef = other._usedCoef;
            _usedCoefSource = other._usedCoefSource;
            _execCoef = other._execCoef;
            _execCoefSource = other._execCoefSource;
            _lastStatus = other._lastStatus;
            _statusTime = other._statusTime;
            _secondaryErrorDescription = other._secondaryErrorDescription;
            _shortLeg = other._shortLeg;
            _overReplaced = other._overReplaced;
            _date = other._date;
            _showNumLegs = other._showNumLegs;
            _showShortLegs = other._showShortLegs;
            _highlightInfo = other._highlightInfo;
            _comparer = other._comparer;
            _comparerSymbol = other._comparerSymbol;
            _lastOverrun = other._lastOverrun;
            _placeOrderIndex = other._placeOrderIndex;
            _robotOrder = other._robotOrder;
            _numOmsSpans = other._numOmsSpans;
            _summedOmsSpan = other._summedOmsSpan;
            _maxOmsSpan = other._maxOmsSpan;
            _minOmsSpan = other._minOmsSpan;
            _parentOrderId = other._parentOrderId;
            _security = other._security;
            _statusChangedVe = other._statusChangedVe;
            _showResultLine = other._showResultLine;
            _cashQtyPrefix = other._cashQtyPrefix;
            _progress = other._progress;
            _qtyHistory = other._qtyHistory;
            if (other._pastStatuses.Count > 0) _pastStatuses = new List<PastStatus>(other._pastStatuses);
            _openOrders = other._openOrders;
            _sentOrders = other._sentOrders;
            _lastHops = other._lastHops;
            _linkedUpdates = other._linkedUpdates;
        }
        #endregion

        #region IOrder Implementation

        /// <summary>
        /// An algo row has no broker or pending order behind it, so both are always null.
        /// </summary>
        public LorraLin.Broker.IOrder BrokerOrder { get { return null;} }
        public IOrder PendingOrder { get { return null; } }
        /// <summary>
        /// Builds the display id. Single-symbol orders, or items with no virtual order yet, give
        /// "robot-origId", e.g. robot "ABC" and id 42 give "ABC-42". Multi-symbol orders append the
        /// 1-based leg number, e.g. SymbolIndex 1 gives "ABC-42.2". Without a robot id the prefix
        /// "R" is used, as in "R-42.2".
        /// </summary>
        string IUiOrder.OrderID
        {
            [DebuggerStepThrough]
            get {
                var robotId = RobotId;
                if (_vo == null || _vo.Symbols.Count <= 1)
                {
                    if (!string.IsNullOrEmpty(robotId))
                        return string.Format("{0}-{1}", robotId, OrigVirtualOrderIdValue);
                    return string.Format("R-{0}", OrigVirtualOrderIdValue);
                }
                if (!string.IsNullOrEmpty(robotId))
                    return string.Format("{0}-{1}.{2}", robotId, OrigVirtualOrderIdValue, SymbolIndex + 1);
                return string.Format("R-{0}.{1}", OrigVirtualOrderIdValue, SymbolIndex + 1);
            }
        }

        /// <summary>
        /// Maps the string OrderID to its numeric id while holding the execution-data lock, so the
        /// lookup does not race with updates to that data.
        /// </summary>
        public long LongOrderID
        {
            [DebuggerStepThrough]
            get {
                using (Safe.Lock(DirOrdDataManager.ExecutionDataSync.SyncRoot))
                    return DirOrdDataManager.GetLongOrderId(OrderID);
            }
        }
        public string AuthID {
            [DebuggerStepThrough]
            get {
                return _vo != null ? _vo.AuthID : null;
            }
        }

        public HandlInst HandlInst {
            [DebuggerStepThrough]
            get { var vo = VirtualOrder; return vo == null ? default(HandlInst) : vo.OrigHandlInst; }
        }
        /// <summary>
        /// The stored parent id is reported only for ManualOrderBestExecution orders; every other
        /// case reports this item's own OrderID. The setter stores the value no matter which case
        /// applies.
        /// </summary>
        public string ParentOrderID
        {
            [DebuggerStepThrough]
            get {
                if (VirtualOrder != null && VirtualOrder.OrigHandlInst == HandlInst.ManualOrderBestExecution)
                    return _parentOrderId;
                return OrderID;
            }
            set { _parentOrderId = value; }
        }

        public string PossibleOrderIds { 
            [DebuggerStepThrough] 
            get { return ""; } 
        }
        /// <summary>
        /// Null when there is no virtual order. Group orders expose every order id of the virtual
        /// order. Otherwise this yields a single element holding _parentOrderId, which may itself
        /// be null.
        /// </summary>
        public IEnumerable<string> ParentOrderIDs
        {
            [DebuggerStepThrough] 
            get { 
                if (_vo == null) return null;
                var ho = _vo.OrigHandlInst;
                if (ho == HandlInst.Group) return _vo.OrderIDs;
                return new SingleEnumerable<string>(_parentOrderId);
            }
        }

        public string ExecID
        {
            [DebuggerStepThrough]
            get { var ve = VirtualExecReport; return ve == null ? null : ve.ExecID; }
        }
        public string SecondaryExecID { [DebuggerStepThrough] get { return null; } }
        public string SystemExecID { [DebuggerStepThrough] get { return null; } [DebuggerStepThrough] set { } }

        /// <summary>
        /// Order type, time in force and exec type have no meaning for an algo row, so these
        /// members return defaults or empty strings.
        /// </summary>
        public OrdType OrdType{ 
            [DebuggerStepThrough] 
            get { return default(OrdType); }
        }
        public string OrdTypeString {
            [DebuggerStepThrough] 
            get { return ""; }
        }
        public string TimeInForceString {
            [DebuggerStepThrough] 
            get { return ""; }
        }
        string IUiOrder.Side {
            [DebuggerStepThrough] 
            get { return OrderSide; }
        }
        LorraLin.Fix.Side IUiOrder.SideValue { 
            [DebuggerStepThrough] 
            get { return OrderSideValue.ToLorralinFix(); }
        }

        public UiOrderCategory Category { [DebuggerStepThrough] get { return UiOrderCategory.AlgoOrder; } }
        public string CategoryString { [DebuggerStepThrough] get { return OrderUtils.Convert(Category); } }

        /// <summary>
        /// The setter deliberately ignores the value; the exchange always comes from ExchangeValue.
        /// </summary>
        public LorraLin.Fix.Exchange ExchangeCode
        {
            [DebuggerStepThrough] 
            get { return ExchangeValue.ToLorralinFix(); }
            set { }
        }
        string IUiOrder.ExecBroker { 
            [DebuggerStepThrough] 
            get { return TraderId; }
        }
        DateTime? IUiOrder.SendReceiveTime { 
            [DebuggerStepThrough] 
            get { var ve = VirtualExecReport; return ve == null ? default(DateTime?) : ve.SendingTime; }
        }
        DateTime? IUiOrder.TransactTime { 
            [DebuggerStepThrough] 
            get { return null; }
        }

        DateTime? IUiOrder.OrigTime { 
            [DebuggerStepThrough] 
            get { return null; }
        }
        DateTime? IUiOrder.ExpireDateTime { 
            [DebuggerStepThrough] 
            get { return null; }
        }

        public double? AvgPx { [DebuggerStepThrough] get { return ConfAveragePriceValue; } }
        /// <summary>
        /// A last price of 0 is treated as "no fill yet" and reported as null.
        /// </summary>
        public double? LastPx { 
            [DebuggerStepThrough] 
            get { var ve = _ve; if (ve != null && ve.LastPrice != 0) return ve.LastPrice; return null; }
        }
        double? IUiOrder.OrderQty { 
            [DebuggerStepThrough] 
            get { return OrderQtyValue; }
        }
        double IUiOrder.EstimatedCashQty
        {
            [DebuggerStepThrough]
            get { return double.NaN; }
        }
        /// <summary>
        /// OpenQty is derived from the child orders, so assigning it through the interface throws.
        /// </summary>
        double IUiOrder.OpenQty { 
            [DebuggerStepThrough] 
            get { return OpenQtyValue; }
            [DebuggerStepThrough] 
            set { throw new InvalidOperationException("Can't set IUiOrder.OpenQty on a VirtualOrderItem"); }
        }
        /// <summary>
        /// Null leaves and cumulative quantities are shown as 0 rather than blank.
        /// </summary>
        double? IUiOrder.LeavesQty { 
            [DebuggerStepThrough] 
            get { return LeavesQtyValue ?? 0; }
        }
        double? IUiOrder.CumQty { 
            [DebuggerStepThrough] 
            get { return ConfAccumQtyValue ?? 0; }
        }

        double? IUiOrder.LastQty { 
            [DebuggerStepThrough] 
            get { return LastOrderQty; }
        }

        string IUiOrder.OrdStatus {
            [DebuggerStepThrough]
            get { return Status; }
        }
        /// <summary>
        /// Maps the virtual status to the grid status. Working, PartiallyFilled, Filled and
        /// OverRunLeftOvers depend on the confirmed quantity: a Filled leg with null or 0
        /// accumulated quantity shows as New, and with any fill shows as PartiallyFilled. Completed
        /// is what maps to Filled. Statuses not listed map to Unknown.
        /// </summary>
        ExtendedOrdStatus IUiOrder.OrdStatusValue {
            [DebuggerStepThrough] 
            get {
                switch (StatusValue)
                {
                    case VirtualOrderStatus.Cancelled: return ExtendedOrdStatus.Canceled;
                    case VirtualOrderStatus.Completed: return ExtendedOrdStatus.Filled;
                    case VirtualOrderStatus.Working:
                    case VirtualOrderStatus.PartiallyFilled:
                    case VirtualOrderStatus.Filled:
                    case VirtualOrderStatus.OverRunLeftOvers:
                        var ce = ConfAccumQtyValue;
                        if (ce == null || ce == 0) return ExtendedOrdStatus.New;
                        return ExtendedOrdStatus.PartiallyFilled;
                    case VirtualOrderStatus.Replaced: return ExtendedOrdStatus.Replaced;
                    case VirtualOrderStatus.Suspended: return ExtendedOrdStatus.Suspended;
                    case VirtualOrderStatus.Rejected:
                    case VirtualOrderStatus.SecondaryRejected: return ExtendedOrdStatus.Rejected;
                    case VirtualOrderStatus.OverRunned: return ExtendedOrdStatus.PostTrade;
                    case VirtualOrderStatus.Received: return ExtendedOrdStatus.Received;
                    case VirtualOrderStatus.PendingCancel: return ExtendedOrdStatus.Cancel;
                    default: return ExtendedOrdStatus.Unknown;
                }
            }
        }

        string IUiOrder.Status {
            [DebuggerStepThrough] 
            get { return Status; }
        }
        string IUiOrder.ExecType
        {
            [DebuggerStepThrough] 
            get { return ""; }
        }
        public LorraLin.Fix.ExecType ExecTypeValue
        {
            [DebuggerStepThrough] 
            get { return Fix.ExecType.Unknown; }
        }
        LorraLin.Fix.ExecTransType IUiOrder.ExecTransType
        {
            [DebuggerStepThrough]
            get { return Fix.ExecTransType.Unknown; }
        }
        /// <summary>
        /// Joins the order's error text with the exec report's error text, with no separator. The
        /// report text is skipped when it equals what was already appended, so an error "X" on both
        /// gives "X", not "XX".
        /// </summary>
        string IUiOrder.Text
        {
            [DebuggerStepThrough] 
            get { 
                var sb = new StringBuilder();
                var vo = VirtualOrder;
                if (vo != null && !string.IsNullOrEmpty(vo.ErrorDescription)) sb.Append(vo.ErrorDescription);
                var ve = VirtualExecReport;
                if (ve != null && !string.IsNullOrEmpty(ve.ErrorDescription) && ve.ErrorDescription != sb.ToString()) 
                    sb.Append(ve.ErrorDescription);
                return sb.ToString();
            }
        }
        string IUiOrder.Memo
        {
            [DebuggerStepThrough] 
            get { return null; }
        }
        int? IUiOrder.MsgSeqNum { 
            [DebuggerStepThrough] 
            get { return null; }
        }
        bool IUiOrder.IsGroup {
            [DebuggerStepThrough] 
            get { return false; }
        }
        /// <summary>
        /// Replacement is refused only for OverRunned, Cancelled, Completed and SecondaryRejected;
        /// every other status, including Rejected, counts as replaceable.
        /// </summary>
        bool IUiOrder.IsReplaceable {
            [DebuggerStepThrough] 
            get {
                var s = StatusValue;
                return s != VirtualOrderStatus.OverRunned && s != VirtualOrderStatus.Cancelled
                    && s != VirtualOrderStatus.Completed && s != VirtualOrderStatus.SecondaryRejected;
            }
        }
        bool IUiOrder.IsOpen
        {
            [DebuggerStepThrough] 
            get { return OpenQtyValue != 0; }
        }
        /// <summary>
        /// Resolves the numeric account from the account number together with the symbol.
        /// </summary>
        int IUiOrder.ClientAccountId {
            [DebuggerStepThrough] 
            get {
                return DataManager.GetClientAccountIdByAccountNumber(ClientAccount, Symbol);
            }
        }
        bool IUiOrder.IsInExecBrokers(LorraLin.Common.Containers.ISet<string> brokers)
        {
            return brokers.Contains(TraderId);
        }
        bool IUiOrder.IsInDates(LorraLin.Common.Containers.ISet<DateTime> dates)
        {
            return dates.Contains(DateValue); 
        }
        /// <summary>
        /// Interval overlap test: true when the order's start..end span touches [minTime, maxTime].
        /// For example, 10:00-11:00 against 10:30-12:00 gives true. An item with no virtual order
        /// always passes the filter.
        /// </summary>
        bool IUiOrder.IsInTimeRange(DateTime minTime, DateTime maxTime) {
            var vo = VirtualOrder;
            if (vo == null) return true;
            return vo.StartTime <= maxTime && vo.Endtime >= minTime;
        }

        OrderQtys IUiOrder.GetOrderQtys()
        {
            return null;
        }

        /// <summary>
        /// Per-field colouring is not kept for algo rows; the call is logged and reported as not
        /// applied.
        /// </summary>
        public bool SetBackColor(string fieldName, Color color)
        {
            Log.Warning("Setting VirtualOrderItem.SetBackColor() is not supported.");
            return false;
        }

        public Color GetBackColor(string fieldName)
        {
            return Color.Transparent;
        }

        public string InternalStrRepresentation { get { return ToString(); } }
        #endregion
        #region IActionListProvider Implementation
        /// <summary>
        /// Builds the context menu in a fixed order: pause, resume, replace, cancel, hide, view
        /// sent orders. Pause is hidden when the order is Suspended and resume when it is Working;
        /// in any other status both are visible. Replace and cancel carry IncludeCountForMultiple,
        /// and hide is bound to the Delete key.
        /// </summary>
        [DebuggerStepThrough]
        IList<IAction> IActionListProvider.ListActions(object context)
        {
            var actions = new List<IAction>();
            var algoControl = _context.Get<RobotAlgoControl>();
            var pauseAct = new StaticAction("&Inativar", Resources.pause_button, algoControl.SuspendAction, OnSuspend);
            if (StatusValue == VirtualOrderStatus.Suspended) pauseAct.Visible = false;
            var resumeAct = new StaticAction("&Ativar", Resources.play_button, algoControl.ResumeAction, OnResume);
            if (StatusValue == VirtualOrderStatus.Working) resumeAct.Visible = false;
            var hideAct = new StaticAction("&Esconder", Resources.reciclebin, algoControl.HideAction, OnHide);
            hideAct.ShortcutKey = Keys.Delete;
            var viewAct = new StaticAction("&Vis. ordens", Resources.icon_search_trans, algoControl.ViewSentOrdersAction, OnViewSentOrders);

            actions.Add(pauseAct);
            actions.Add(resumeAct);

            var replaceAct = new StaticAction("&Alterar...", Resources.button_edit, algoControl.ReplaceAction, OnReplace, ActionProp.IncludeCountForMultiple);
            actions.Add(replaceAct);

            var cancelAct = new StaticAction("&Cancelar", Resources.stop_button, algoControl.CancelAction, OnCancel, ActionProp.IncludeCountForMultiple);
            actions.Add(cancelAct);

            actions.Add(hideAct);
            actions.Add(viewAct);
            return actions;
        }
        #endregion
        public bool IsVisibleInAnyControl
        {
            get {
                using (_visibleInControl.LockInternal())
                    return _visibleInControl.Count != 0;
            }
        }
        /// <summary>
        /// Returns whether the set actually changed. Adding a control that is already present, or
        /// removing one that is absent, returns false.
        /// </summary>
        public bool SetVisibleInControl(Control control, bool visible)
        {
            using (_visibleInControl.LockInternal())
            {
                if (visible)
                    return _visibleInControl.Add(control);
                return _visibleInControl.Remove(control);
            }
        }

        /// <summary>
        /// Returns the dictionary's live Values view without taking a lock, so enumerating it can
        /// overlap changes to the dictionary.
        /// </summary>
        public ICollection<RealOrderItem> OpenOrders
        {
            get { return _openOrders.Values; }
        }

        public ICollection<RealOrderItem> SentOrders
        {
            get { return _sentOrders.Values; }
        }

        /// <summary>
        /// Snapshots the manual open orders into a new list under SyncRoot, so callers can
        /// enumerate the result without holding the lock.
        /// </summary>
        public ICollection<RealOrderItem> ManualOpenOrders
        {
            get
            {
                var orders = new List<RealOrderItem>();
                using (Safe.LockInternal(SyncRoot))
                {
                    foreach (var o in OpenOrders)
                        if (o.Manual)
                            orders.Add(o);
                }
                return orders;
            }
        }

        /// <summary>
        /// Counts an order as executed only when its cumulative quantity exceeds 1e-05, so null and
        /// zero fills are left out.
        /// </summary>
        public ICollection<RealOrderItem> ExecutedOrders
        {
            get
            {
                var orders = new List<RealOrderItem>();
                using (Safe.Lock(SyncRoot))
                {
                    foreach (var o in SentOrders)
                        if (o.CumQty != null && o.CumQty.Value > 1e-05)
                            orders.Add(o);
                }
                return orders;
            }
        }

        /// <summary>
        /// Shows the open quantity with group separators, plus the alternate open quantity when it
        /// is non-zero. For example, 1500 and 200 give "1,500+200" in an English culture; 0 and 0
        /// give an empty string.
        /// </summary>
        public string OpenQty
        {
            get
            {
                int open, altOpen;
                GetOpenQty(out open, out altOpen);
                if (altOpen == 0)
                    return open == 0 ? "" : open.ToString("N0");
                return string.Format("{0:N0}+{1:N0}", open, altOpen);
            }
        }

        public int OpenQtyValue
        {
            get
            {
                int open, altOpen;
                GetOpenQty(out open, out altOpen);
                return open;
            }
        }

        /// <summary>
        /// Null means there are no open orders at all. 0 means open orders exist but none of them
        /// is manual.
        /// </summary>
        public int? ManualOpenQtyValue
        {
            get
            {
                using (Safe.Lock(SyncRoot))
                {
                    if (_openOrders.Count == 0)
                        return null;
                    var qty = 0;
                    foreach (var o in ManualOpenOrders)
                        qty += o.OpenQty;
                    return qty;
                }
            }
        }
        
        /// <summary>
        /// Formats buy-sell/mid from GetOpenPx, where NaN marks a missing side. The results are:
        /// nothing missing gives "b-s/m"; no sell gives "b/m"; no buy gives "/m" whatever the sell
        /// is; no mid gives "b-s" or "b"; no buy and no mid gives an empty string.
        /// </summary>
        public string OpenPrice
        {
            get
            {
                double buy, sell, mid;
                GetOpenPx(out buy, out sell, out mid);
                if (double.IsNaN(mid))
                {
                    if (double.IsNaN(buy))
                        return "";
                    if (!double.IsNaN(sell)) return Utils.PrintPrice(Symbol, buy) + "-" + Utils.PrintPrice(Symbol, sell);
                    return Utils.PrintPrice(Symbol, buy);
                }

                if (double.IsNaN(buy))
                    return "/" + Utils.PrintPrice(Symbol, mid);
                if (!double.IsNaN(sell)) return Utils.PrintPrice(Symbol, buy) + "-" + Utils.PrintPrice(Symbol, sell) + "/" + Utils.PrintPrice(Symbol, mid);
                return Utils.PrintPrice(Symbol, buy) + "/" + Utils.PrintPrice(Symbol, mid);
            }
        }
        
        /// <summary>
        /// Exposes only the buy side of the open price, turning NaN into null.
        /// </summary>
        public double? OpenPriceValue { 
            get {
                using (Safe.Lock(SyncRoot))
                {
                    double buy, sell, mid;
                    GetOpenPx(out buy, out sell, out mid);
                    if (!double.IsNaN(buy))
                        return buy;
                    return null;
                }
            }
        }
        /// <summary>
        /// Open orders count their full order quantity, and closed ones only what they filled; both
        /// are truncated to int. For example, an open order for 100 plus a cancelled one with 30
        /// filled gives 130.
        /// </summary>
        public int SentOrderQty
        {
            get
            {
                using (Safe.Lock(SyncRoot))
                {
                    var qty = 0;
                    var orders = SentOrders;
                    foreach (var o in orders)
                        if (o.IsOpen)
                            qty += (int)o.OrderQty;
                        else
                            qty += (int)(o.CumQty ?? 0d);
                    return qty;
                }
            }
        }
        
        /// <summary>
        /// Directional strategies show the monetary gain in "N" format followed by the suffix.
        /// Every other strategy shows the coefficient text from CoefOnMissLegTakeWithDif. GainValue
        /// resets _gainSufix before the suffix is tested here.
        /// </summary>
        public string Gain
        {
            get
            {
                if (_vo == null) return "";
                if (Utils.IsDirectional(_vo.TargetStrategy))
                {
                    var v = GainValue;
                    if (v != null)
                    {
                        var vs = v.Value.ToString("N");
                        if (!string.IsNullOrEmpty(_gainSufix))
                        {
                            if (!string.IsNullOrEmpty(vs))
                                vs = vs + " " + _gainSufix;
                            else
                                vs = _gainSufix;
                        }
                        return vs;
                    }
                    if (!string.IsNullOrEmpty(_gainSufix))
                        return _gainSufix;
                }
                else
                    return CoefOnMissLegTakeWithDif;
                return "";
            }
        }

        /// <summary>
        /// Directional: accumulated quantity times (average price - VWAP), with the sign flipped
        /// for buys so that a better-than-VWAP fill is positive. For example, selling 100 at 10.5
        /// against a VWAP of 10.0 gives 50, and buying at the same prices gives -50. Any missing
        /// input gives null.
        /// </summary>
        public double? GainValue
        {
            get
            {
                _gainSufix = null;
                double? v;
                if (_vo == null) return null;
                if (Utils.IsDirectional(_vo.TargetStrategy))
                {
                    var accQty = ConfAccumQtyValue;
                    var px = ConfAveragePriceValue;
                    var vwap = VwapPeriodValue;
                    if (accQty == null || px == null || vwap == null) return null;
                    var dif = px.Value - vwap.Value;
                    if (OrderSideValue == IxnoZa.Structures.OrderSide.Buy) dif = -dif;
                    return accQty.Value * dif;
                }
                // Non-directional: ExecDif2 minus ExecDif, where a null ExecDif counts as 0; the
                // result is negated when the coefficient is inverted. For example, 1.2 and 1.0
                // give 0.2, or -0.2 when inverted. BestLeg strategies report this only on the
                // result line.
                if (_ve != null)
                {
                    v = _ve.ExecDif2;
                    if (v != null)
                    {
                        v = _ve.ExecDif2;
                        var al = v.Value;
                        v = _ve.ExecDif;
                        var dif = al - (v ?? 0d);
                        if (InvertCoef) dif = -dif;
                        var st = _vo.TargetStrategy;
                        if(st == StrategyAlgorithm.BestLeg && !IsResultLine)
                        {
                            return null;  
                        }
                        return dif;
                    }
                }
                return null;
            }
        }

        public string PercGain
        {
            get
            {
                var percGain = PercGainValue;
                if (percGain.HasValue)
                    return Utils.PrintRealPrecision(percGain.Value, 1);
                return "";
            }
        }

        /// <summary>
        /// Expresses the gain as a percentage of a base. Directional strategies divide by the
        /// accumulated value, e.g. 50 over 1050 gives about 4.76. Spread and multileg strategies
        /// use the absolute selected coefficient, negated for Comparer.Less. Other strategies, or a
        /// zero base, give null.
        /// </summary>
        public double? PercGainValue
        {
            get
            {
                var gain = GainValue;
                if (_vo == null) return null;
                double coef;
                if (Utils.IsDirectional(_vo.TargetStrategy))
                    coef = AccValueValue ?? 0;
                else if (Utils.IsSpreadOrMultileg(_vo.TargetStrategy))
                {
                    var sm = _vo.SpreadMethod;
                    // OverfillLegs measures the exec ratio against the non-inverted market ratio
                    // instead of using the gain. With market 2.0 and exec 1.9, a normal leg gives
                    // (2.0-1.9)/2.0*100 = 5, and a return leg gives (1.9/2.0-1)*100 = -5.
                    if(sm == SpreadMethod.OverfillLegs)
                    {
                        var marketRel = SelCoefValueOnAllRowsNotInverted;
                        if (marketRel != null && _ve != null)
                        {
                            var e = _ve.ExecRatio;
                            if(e != null)
                            {
                                double percGain;
                                if (!IsReturnLeg)
                                    percGain = (marketRel.Value - e.Value) / marketRel.Value;
                                else
                                    percGain = (e.Value / marketRel.Value) - 1;
                                return percGain * 100;
                            }
                        }
                        return null;
                    }
                    coef = Math.Abs(SelCoefValue ?? 0);
                    if (_comparer == Comparer.Less)
                        coef = -coef;
                }
                else
                    return null;
                if (gain != null && coef != 0)
                    return gain / coef * 100;
                return null;
            }
        }

        /// <summary>
        /// Text of the form "executed (difference)". The executed value is ExecDif2 and the
        /// difference is ExecDif2 minus ExecDif, both printed with the user's configured
        /// coefficient precision. Inversion negates both numbers. BestLeg legs other than the
        /// result line give null, and so does a missing report or ExecDif2.
        /// </summary>
        public string CoefOnMissLegTakeWithDif
        {
            get
            {
                if (_ve != null)
                {
                    if (_ve.ExecDif2 != null)
                    {
                        var ep = Config.User.ExecCoefPxPrecision;
                        var al = _ve.ExecDif2.Value;
                        var dif = al - (_ve.ExecDif ?? 0);
                        if (InvertCoef)
                        {
                            dif = -dif;
                            al = -al;
                        }
                        var st = _vo.TargetStrategy;
                        if(st == StrategyAlgorithm.BestLeg && !IsResultLine)
                        {
                            return null;  
                        }
                        return al.ToString("N" + ep) + " (" + Utils.PrependPlusIfPositive(dif, ep) + ")";
                    }
                }
                return null;
            }
        }
    }
}
