/*
 * Shows one exchange order of a robot as a list row by merging its latest order message and its
 * latest execution report. The two setters record which message arrived last. Every property then
 * picks its value from the report, the order message or a fallback, and is computed on each read
 * with nothing cached. Optional overrides for average price, cumulative quantity, original id and
 * parent order id take precedence over the messages. The IUiOrder members adapt the same data to
 * the order grid, looking up the robot order, client and long order id through DataManager and
 * DirOrdDataManager on every read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Orders;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Row of an exchange (real) order in the robot order lists: the latest order message
	/// (RealOrder) and execution report (RealExecReport) of one real order. Status and ids come
	/// from whichever arrived last; quantities and prices from the report once there is one.
	/// AvgPx, CumQty and OrigRealOrderId may be set to override what the messages say. In the
	/// exchange order lists (IUiOrder) it is a child order of its robot order.
	/// </summary>
	internal class RealOrderItem : IRealOrderItem, IUiOrder
	{
		RealOrder _realOrder;
		RealExecReport _realExecReport;
		/// <summary>
		/// Starts true, so a row with neither message reads as an order-message row; only the
		/// RealExecReport setter clears it.
		/// </summary>
		bool _lastWasRo = true;
		/// <summary>
		/// The three nullable overrides below are unset while null; their properties then fall back
		/// to the messages.
		/// </summary>
		long? _origRealOrderId;
		double? _avgPx;
		double? _cumQty;
		/// <summary>
		/// Keyed so that adding a key again replaces its text; the SortedDictionary keeps
		/// WarningText in key order.
		/// </summary>
		readonly SortedDictionary<string, string> _warnings = new SortedDictionary<string, string>();
		/// <summary>
		/// Controls currently showing this row; every access locks on this set.
		/// </summary>
		readonly HashSet<Control> _visibleInControl = new HashSet<Control>();
		/// <summary>
		/// When non-null, ParentOrderID returns this instead of looking up the robot order.
		/// </summary>
		string _parentOrderId;

		public RealOrderItem()
		{
			ByExecIdItems = new List<RealOrderItem>();
		}

		/// <summary>
		/// Key of the rows listed by real order.
		/// </summary>
		public static long GetRealOrderIdKey(IRealOrderItem item)
		{
			return item.RealOrderId;
		}

		/// <summary>
		/// Key of the rows listed by execution.
		/// </summary>
		public static string GetExecIdKey(IRealOrderItem item)
		{
			// Every row without a report maps to the empty string, so all such rows share one key.
			return item.ExecId ?? string.Empty;
		}

		public RealOrder RealOrder
		{
			get { return _realOrder; }
			set
			{
				_realOrder = value;
				// Assigning either message, even null, marks it as the newer one for Status.
				_lastWasRo = true;
			}
		}

		public RealExecReport RealExecReport
		{
			get { return _realExecReport; }
			set
			{
				_realExecReport = value;
				_lastWasRo = false;
			}
		}

		/// <summary>
		/// Earlier rows of the same order, one per execution, newest first.
		/// </summary>
		public List<RealOrderItem> ByExecIdItems { get; private set; }

		public IRegistry Context { get; set; }
		public float? Coefficient { get; set; }
		public object UserData { get; set; }

		public bool LastWasRo
		{
			// Without a report the order message counts as newer whatever the flag says, which
			// lets Status read _realExecReport without a null check.
			get { return _lastWasRo || _realExecReport == null; }
		}

		public long RealOrderId
		{
			// The order message's id wins when both messages exist; 0 when neither is set.
			get { return _realOrder != null ? _realOrder.RealOrderID : _realExecReport != null ? _realExecReport.RealOrderID : 0; }
		}

		public long OrigRealOrderId
		{
			// Without an override this is the row's own id, e.g. 17 for real order 17.
			get { return _origRealOrderId ?? RealOrderId; }
			set { _origRealOrderId = value; }
		}

		public string RobotId
		{
			get { return _realOrder != null ? _realOrder.RobotID : _realExecReport != null ? _realExecReport.RobotID : null; }
		}

		public string FullRealOrderId
		{
			// A null RobotId concatenates as empty, so a row with no messages gives "-0".
			get { return RobotId + "-" + RealOrderId; }
		}

		public long VirtualOrderId
		{
			get { return _realOrder != null ? _realOrder.VirtualOrderID : _realExecReport != null ? _realExecReport.VirtualOrderID : 0; }
		}

		public long OrigVirtualOrderIdValue
		{
			// An OrigVirtualOrderID of 0 counts as not given and falls back to VirtualOrderId.
			get { return _realOrder != null && _realOrder.OrigVirtualOrderID != 0 ? _realOrder.OrigVirtualOrderID : VirtualOrderId; }
		}

		public string OrigVirtualOrderId
		{
			get { return OrigVirtualOrderIdValue.ToString(); }
		}

		public string SenderTargetCompID
		{
			get { return _realOrder == null ? null : _realOrder.SenderCompID + "/" + _realOrder.TargetCompID; }
		}

		public string TargetCompID
		{
			get { return _realOrder == null ? null : _realOrder.TargetCompID; }
		}

		public string ExecId
		{
			get { return _realExecReport == null ? null : _realExecReport.ExecID; }
		}

		public string ParentExecID
		{
			get { return _realExecReport == null ? null : _realExecReport.ParentExecID; }
		}

		public RealOrderStatus Status
		{
			get
			{
				// The newer message supplies the status; with only an order message its status is
				// used, and with neither, Unknown.
				if (LastWasRo)
					return _realOrder != null ? _realOrder.OrderStatus : RealOrderStatus.Unknown;
				return _realExecReport.OrderStatus;
			}
		}

		public string StatusString
		{
			get { return Utils.GetRoStatusName(Status); }
		}

		public bool IsOpen
		{
			get { return RealOrder.IsOpen(Status); }
		}

		public double PriceLimit
		{
			get
			{
				// The report's limit wins unless it is NaN, which marks it as not given; then the
				// order message's limit, or NaN when there is none.
				if (_realExecReport != null && !float.IsNaN(_realExecReport.PriceLimit))
					return _realExecReport.PriceLimit;
				return _realOrder == null ? double.NaN : _realOrder.PriceLimit;
			}
		}

		/// <summary>
		/// Price of the order (its limit).
		/// </summary>
		public double Price
		{
			get { return PriceLimit; }
		}

		public double LastPriceLimit
		{
			get { return _realOrder == null ? double.NaN : _realOrder.LastPriceLimit; }
		}

		public double? AvgPx
		{
			// The override wins even when the report has a value; setting it back to null restores
			// the report's average.
			get { return _avgPx ?? (_realExecReport == null ? (double?)null : _realExecReport.AvgPrice); }
			set { _avgPx = value; }
		}

		public decimal? ExactAvgPrice
		{
			get { return AvgPx.HasValue ? (decimal)AvgPx.Value : (decimal?)null; }
		}

		public double? CumQty
		{
			get { return _cumQty ?? (_realExecReport == null ? (double?)null : _realExecReport.CumQty); }
			set { _cumQty = value; }
		}

		public double? ExecCashQty
		{
			// Example: 300 filled at an average of 10.5 gives 3150; null when either value is
			// unknown.
			get { return CumQty.HasValue && AvgPx.HasValue ? CumQty.Value * AvgPx.Value : (double?)null; }
		}

		public long OrderQty
		{
			get { return _realOrder == null ? 0 : _realOrder.OrderQty; }
		}

		public long LastOrderQty
		{
			get { return _realOrder == null ? 0 : _realOrder.LastOrderQty; }
		}

		public int RemainingQty
		{
			// CumQty counts as 0 before any report, and the result is truncated to int. Example:
			// 1000 ordered, 250 filled gives 750.
			get { return (int)(OrderQty - (CumQty ?? 0)); }
		}

		/// <summary>
		/// Quantity still at the exchange: the remaining quantity of an open order, else 0.
		/// </summary>
		public int OpenQty
		{
			get { return IsOpen ? RemainingQty : 0; }
		}

		public OrderSide OrderSide
		{
			get { return _realOrder == null ? default(OrderSide) : _realOrder.OrderSide; }
		}

		public string Symbol
		{
			get { return _realOrder != null ? _realOrder.Symbol : _realExecReport != null ? _realExecReport.Stock : null; }
		}

		public IUiSecurity UiSecurity
		{
			// A null symbol short-circuits to null without a feed lookup; the property below does
			// the same but calls GetUiSecurityOrCreateNonRef.
			get { return Symbol == null ? null : FeedDataMngr.GetUiSecurity(Symbol); }
		}

		public IUiSecurity UiSecurityOrDefault
		{
			get { return Symbol == null ? null : FeedDataMngr.GetUiSecurityOrCreateNonRef(Symbol); }
		}

		/// <summary>
		/// User text of the robot order this order belongs to.
		/// </summary>
		public string UserText
		{
			get
			{
				// Looked up by VirtualOrderId on every read; an unknown robot order gives null.
				var voItem = DataManager.GetBaseVirtualOrderItemFor(VirtualOrderId);
				return voItem == null ? null : voItem.UserText;
			}
		}

		public UiStrategy UiStrategy
		{
			get
			{
				var voItem = DataManager.GetBaseVirtualOrderItemFor(VirtualOrderId);
				return voItem == null ? default(UiStrategy) : voItem.UiStrategy;
			}
		}

		public string TimeInForceString
		{
			get { return _realOrder == null ? null : _realOrder.TimeinForce.ToString(); }
		}

		public bool Manual
		{
			get { return _realOrder != null && _realOrder.Manual; }
		}

		public string CrossId
		{
			get { return _realOrder == null ? null : _realOrder.CrossID; }
		}

		public string OrderId
		{
			get
			{
				// An empty OrderID on the report is skipped in favour of the order message's.
				if (_realExecReport != null && !string.IsNullOrEmpty(_realExecReport.OrderID))
					return _realExecReport.OrderID;
				return _realOrder == null ? null : _realOrder.OrderID;
			}
		}

		/// <summary>
		/// The robot numbers its exchange orders by their real order id.
		/// </summary>
		public string ClOrdId
		{
			get { return RealOrderId.ToString(); }
		}

		public string OrigClOrdId
		{
			get { return _realOrder == null ? null : _realOrder.OrigClOrdID; }
		}

		public string SecurityID
		{
			get { return _realOrder == null ? null : _realOrder.SecurityID; }
		}

		public string ClientAccount
		{
			get { return _realOrder == null ? null : _realOrder.ClientAccount; }
		}

		public long MaxShow
		{
			get { return _realOrder == null ? 0 : _realOrder.MaxShow; }
		}

		public long Position
		{
			get { return _realOrder == null ? 0 : _realOrder.Position; }
		}

		public Exchange Exchange
		{
			get { return _realOrder == null ? Exchange.Unknown : _realOrder.Exchange; }
		}

		public OrderReason OrderReason
		{
			get { return _realOrder == null ? default(OrderReason) : _realOrder.OrderReason; }
		}

		public string OrderReasonString
		{
			get { return OrderReason.ToString(); }
		}

		public string TraderID
		{
			get { return _realOrder == null ? null : _realOrder.TraderID; }
		}

		public string AcessorCode
		{
			get { return _realOrder == null ? null : _realOrder.AccessorCode; }
		}

		public DateTime? SendTime
		{
			get { return _realExecReport == null ? (DateTime?)null : _realExecReport.SendingTime; }
		}

		public DateTime? TransactTime
		{
			get
			{
				if (_realExecReport != null)
					return _realExecReport.TransactionTime;
				return _realOrder == null ? (DateTime?)null : _realOrder.TransactionTime;
			}
		}

		public DateTime? Date
		{
			get { return TransactTime.HasValue ? TransactTime.Value.Date : (DateTime?)null; }
		}

		public double? OmsSpan
		{
			get { return _realExecReport == null ? (double?)null : _realExecReport.OmsSpan.TotalMilliseconds; }
		}

		public double? OmsSpan2
		{
			get { return _realExecReport == null ? (double?)null : _realExecReport.OmsSpan2.TotalMilliseconds; }
		}

		public string RoPrint
		{
			get { return _realOrder == null ? null : _realOrder.ToString(); }
		}

		public string RePrint
		{
			get { return _realExecReport == null ? null : _realExecReport.ToString(); }
		}

		public int SymbolIndex
		{
			get { return _realOrder == null ? 0 : _realOrder.SymbolIndex; }
		}

		/// <summary>
		/// "Side qty symbol @ price".
		/// </summary>
		public string ShortDesc
		{
			get { return string.Format("{0} {1} {2} @ {3}", OrderSide, OrderQty, Symbol, PriceLimit); }
		}

		public string WarningText
		{
			// The texts are joined one per line in key order; the result is null, not empty, when
			// there are none.
			get { return _warnings.Count == 0 ? null : string.Join(Environment.NewLine, _warnings.Values.ToArray()); }
		}

		public void AddWarningText(string key, string text)
		{
			// Indexer assignment adds or replaces, so a repeated key never adds a second line.
			_warnings[key] = text;
		}

		public void RemoveWarningText(string key)
		{
			_warnings.Remove(key);
		}

		#region IUiOrder
		/// <summary>
		/// A robot's exchange order has no broker or pending order row of its own.
		/// </summary>
		public LorraLin.Broker.IOrder BrokerOrder
		{
			get { return null; }
		}

		public InterfaceServer.Core.IOrder PendingOrder
		{
			get { return null; }
		}

		string IUiOrder.OrderID
		{
			// Falls back to the robot-qualified id while the exchange order id is still null.
			get { return OrderId ?? FullRealOrderId; }
		}

		public long LongOrderID
		{
			get
			{
				// The lookup runs while holding the ExecutionDataSync lock and uses the IUiOrder
				// OrderID above, which may be the FullRealOrderId fallback.
				using (Safe.Lock(DirOrdDataManager.ExecutionDataSync.SyncRoot))
					return DirOrdDataManager.GetLongOrderId(((IUiOrder)this).OrderID);
			}
		}

		public string PossibleOrderIds
		{
			get { return ""; }
		}

		public string ClOrdID
		{
			get { return ClOrdId; }
		}

		/// <summary>
		/// The order of the robot order's parent (the BI order it executes), unless set.
		/// </summary>
		public string ParentOrderID
		{
			get
			{
				// The set value wins; otherwise the robot order is looked up on every read, giving
				// null when it is unknown.
				if (_parentOrderId != null)
					return _parentOrderId;
				var vo = DataManager.GetVirtualOrder(VirtualOrderId);
				return vo == null ? null : vo.OrderID;
			}
			set { _parentOrderId = value; }
		}

		public IEnumerable<string> ParentOrderIDs
		{
			get { return new LorraLin.Common.Containers.SingleEnumerable<string>(ParentOrderID); }
		}

		public string ExecID
		{
			get { return ExecId; }
		}

		public string SecondaryExecID
		{
			get { return null; }
		}

		public string SystemExecID
		{
			get { return null; }
		}

		string IUiOrder.Side
		{
			get { return OrderSide.ToString(); }
		}

		LorraLin.Fix.Side IUiOrder.SideValue
		{
			get
			{
				// Any side other than Buy and Sell maps to Undisclosed.
				switch (OrderSide)
				{
					case OrderSide.Buy: return LorraLin.Fix.Side.Buy;
					case OrderSide.Sell: return LorraLin.Fix.Side.Sell;
					default: return LorraLin.Fix.Side.Undisclosed;
				}
			}
		}

		public LorraLin.Fix.Exchange ExchangeCode
		{
			get { return Utils.ToLorralinFix(Exchange); }
		}

		public StrategyAlgorithm StrategyAlgorithmValue
		{
			get
			{
				var vo = DataManager.GetVirtualOrder(VirtualOrderId);
				return vo == null ? default(StrategyAlgorithm) : vo.TargetStrategy;
			}
		}

		public UiOrderCategory Category
		{
			get { return UiOrderCategory.ChildOrder; }
		}

		public string CategoryString
		{
			get { return OrderUtils.Convert(Category); }
		}

		int IUiOrder.ClientAccountId
		{
			get { return DataManager.GetClientAccountIdByAccountNumber(ClientAccount, Symbol); }
		}

		public string ClientName
		{
			get
			{
				var client = DataManager.GetClientByAccountNumber(ClientAccount, Symbol);
				return client == null ? null : client.Name;
			}
		}

		public ITradingClient Client
		{
			get { return DataManager.GetOrCreateClientByAccountNumber(ClientAccount, Symbol); }
		}

		string IUiOrder.ExecBroker
		{
			get { return TraderID; }
		}

		LorraLin.Fix.OrdType IUiOrder.OrdType
		{
			get { return default(LorraLin.Fix.OrdType); }
		}

		public string OrdTypeString
		{
			get { return _realOrder == null ? "" : _realOrder.OrdType.ToString(); }
		}

		/// <summary>
		/// Percent of the order quantity filled, and of the quantity the order was sent with (as
		/// the robot orders give it).
		/// </summary>
		public tuple<float, float> Progress
		{
			get
			{
				float qty = OrderQty;
				// Example: 200 ordered and 50 filled gives 25; an order quantity of 0 gives 0
				// instead of dividing by zero. Both tuple members get the same value.
				float done = qty == 0 ? 0f : (float)((CumQty ?? 0) / qty * 100);
				return new tuple<float, float>(done, done);
			}
		}

		DateTime? IUiOrder.SendReceiveTime
		{
			get { return SendTime; }
		}

		DateTime? IUiOrder.ExpireDateTime
		{
			get { return null; }
		}

		DateTime? IUiOrder.OrigTime
		{
			get { return null; }
		}

		double? IUiOrder.Price
		{
			// A NaN limit becomes null here, while PriceZeroAsNaN below turns a 0 limit into NaN.
			get { return double.IsNaN(PriceLimit) ? (double?)null : PriceLimit; }
		}

		public double PriceZeroAsNaN
		{
			get { return PriceLimit == 0 ? double.NaN : PriceLimit; }
		}

		double IUiOrder.EstimatedCashQty
		{
			// Limit times ordered quantity, e.g. 20.5 × 100 = 2050; NaN when there is no limit.
			get { return double.IsNaN(PriceLimit) ? double.NaN : PriceLimit * OrderQty; }
		}

		public double? LastPx
		{
			// A last price of 0 is treated as no fill price and gives null.
			get { return _realExecReport == null || _realExecReport.LastPrice == 0 ? (double?)null : _realExecReport.LastPrice; }
		}

		double? IUiOrder.OrderQty
		{
			get { return OrderQty; }
		}

		double IUiOrder.OpenQty
		{
			get { return OpenQty; }
			// The open quantity is derived, so it cannot be written.
			set { throw new InvalidOperationException("Can't set IUiOrder.OpenQty on a RealOrderItem"); }
		}

		double? IUiOrder.LeavesQty
		{
			// Unlike OpenQty, this is not zeroed for closed orders.
			get { return RemainingQty; }
		}

		double? IUiOrder.LastQty
		{
			get { return _realExecReport == null ? (double?)null : _realExecReport.LastQty; }
		}

		string IUiOrder.OrdStatus
		{
			get { return StatusString; }
		}

		ExtendedOrdStatus IUiOrder.OrdStatusValue
		{
			get { return Utils.ToLorralinFix(Status); }
		}

		string IUiOrder.Status
		{
			get { return StatusString; }
		}

		string IUiOrder.ExecType
		{
			get { return ""; }
		}

		public LorraLin.Fix.ExecType ExecTypeValue
		{
			get { return LorraLin.Fix.ExecType.Unknown; }
		}

		LorraLin.Fix.ExecTransType IUiOrder.ExecTransType
		{
			get { return LorraLin.Fix.ExecTransType.Unknown; }
		}

		string IUiOrder.Text
		{
			get { return _realExecReport == null ? null : _realExecReport.RejectReason; }
		}

		string IUiOrder.Memo
		{
			get { return null; }
		}

		int? IUiOrder.MsgSeqNum
		{
			get { return null; }
		}

		bool IUiOrder.IsGroup
		{
			get { return false; }
		}

		bool IUiOrder.IsReplaceable
		{
			// Only open orders count as replaceable.
			get { return IsOpen; }
		}

		public string StrategyName
		{
			get { return Utils.GetStrategyName(UiStrategy); }
		}

		bool IUiOrder.IsInExecBrokers(LorraLin.Common.Containers.ISet<string> brokers)
		{
			return TraderID != null && brokers.Contains(TraderID);
		}

		bool IUiOrder.IsInDates(LorraLin.Common.Containers.ISet<DateTime> dates)
		{
			// A row with no transaction time matches no date set.
			return Date.HasValue && dates.Contains(Date.Value);
		}

		bool IUiOrder.IsInTimeRange(DateTime minTime, DateTime maxTime)
		{
			DateTime? t = TransactTime;
			// A row with no time passes every range; both bounds are inclusive.
			return !t.HasValue || (t.Value >= minTime && t.Value <= maxTime);
		}

		/// <summary>
		/// Back colours cannot be set on this row type.
		/// </summary>
		public bool SetBackColor(string fieldName, Color color)
		{
			return false;
		}

		public Color GetBackColor(string fieldName)
		{
			return Color.Transparent;
		}

		OrderQtys IUiOrder.GetOrderQtys()
		{
			return null;
		}

		public string InternalStrRepresentation
		{
			get { return RoPrint + " " + RePrint; }
		}

		public string OrderDescription
		{
			get { return ShortDesc; }
		}

		public bool IsVisibleInAnyControl
		{
			get
			{
				// Read under the same lock that SetVisibleInControl takes.
				lock (_visibleInControl)
					return _visibleInControl.Count != 0;
			}
		}

		public bool SetVisibleInControl(Control control, bool visible)
		{
			// Returns whether the set changed: false when adding a control already listed or
			// removing one that is not listed.
			lock (_visibleInControl)
				return visible ? _visibleInControl.Add(control) : _visibleInControl.Remove(control);
		}
		#endregion
	}
}
