using System;
using System.Collections.Generic;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Row of an exchange (real) order in the robot order lists: the latest order message
	/// (RealOrder) and execution report (RealExecReport) of one real order. Status and ids come
	/// from whichever arrived last; quantities and prices from the report once there is one.
	/// AvgPx, CumQty and OrigRealOrderId may be set to override what the messages say.
	/// </summary>
	internal class RealOrderItem : IRealOrderItem
	{
		RealOrder _realOrder;
		RealExecReport _realExecReport;
		bool _lastWasRo = true;
		long? _origRealOrderId;
		double? _avgPx;
		double? _cumQty;
		readonly SortedDictionary<string, string> _warnings = new SortedDictionary<string, string>();

		public RealOrderItem()
		{
			ByExecIdItems = new List<RealOrderItem>();
		}

		/// <summary>
		/// Key of the rows listed by real order.
		/// </summary>
		public static long GetRealOrderIdKey(RealOrderItem item)
		{
			return item.RealOrderId;
		}

		/// <summary>
		/// Key of the rows listed by execution.
		/// </summary>
		public static string GetExecIdKey(RealOrderItem item)
		{
			return item.ExecId ?? string.Empty;
		}

		public RealOrder RealOrder
		{
			get { return _realOrder; }
			set
			{
				_realOrder = value;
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
			get { return _lastWasRo || _realExecReport == null; }
		}

		public long RealOrderId
		{
			get { return _realOrder != null ? _realOrder.RealOrderID : _realExecReport != null ? _realExecReport.RealOrderID : 0; }
		}

		public long OrigRealOrderId
		{
			get { return _origRealOrderId ?? RealOrderId; }
			set { _origRealOrderId = value; }
		}

		public string RobotId
		{
			get { return _realOrder != null ? _realOrder.RobotID : _realExecReport != null ? _realExecReport.RobotID : null; }
		}

		public string FullRealOrderId
		{
			get { return RobotId + "-" + RealOrderId; }
		}

		public long VirtualOrderId
		{
			get { return _realOrder != null ? _realOrder.VirtualOrderID : _realExecReport != null ? _realExecReport.VirtualOrderID : 0; }
		}

		public long OrigVirtualOrderIdValue
		{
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
			get { return _warnings.Count == 0 ? null : string.Join(Environment.NewLine, _warnings.Values.ToArray()); }
		}

		public void AddWarningText(string key, string text)
		{
			_warnings[key] = text;
		}

		public void RemoveWarningText(string key)
		{
			_warnings.Remove(key);
		}
	}
}
