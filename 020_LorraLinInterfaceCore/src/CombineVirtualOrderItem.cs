/*
 * Presents a group of virtual order items as one combined row that also carries a
 * CombineRobotOrder. Quantities and counters are summed over the items, and open, short-leg and
 * confirmed prices are averaged with each item's quantity as its weight. Identifiers are joined
 * into one combined id, and most other fields are read from the first item through ValueOfFirst or
 * from all items through UniqueStringValues. Items are read through _orders.StaticList, but Speed
 * locks _orders and UpdateOrder indexes it directly. Several members return a fixed empty string,
 * null, zero or false.
 */
using IxnoZa.Structures;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Text;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Several lambdas below cast items to VirtualOrderItem, so those properties throw
	/// InvalidCastException if any item they reach is another IVirtualOrderItem implementation.
	/// </summary>
	internal class CombineVirtualOrderItem : CompositeVirtualOrderItemBase, IVirtualOrderItem
	{
		public CombineVirtualOrderItem()
		{
		}
		/// <summary>
		/// The base copy runs first, so _orders already holds the copied items when the loop points
		/// each item's Parent at the new combined object.
		/// </summary>
		public CombineVirtualOrderItem(CombineVirtualOrderItem other) : base(other)
		{
			CombRobotOrder = other.CombRobotOrder;
			foreach (IVirtualOrderItem voItem in _orders)
				((VirtualOrderItem)voItem).Parent = this;
		}

		/// <summary>
		/// Returns an empty string when the summed open quantity is zero or negative; otherwise it
		/// is formatted with group separators, e.g. 1500 gives "1,500" under an English culture.
		/// </summary>
		public string OpenQty { get { int x = SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).OpenQtyValue); return x > 0 ? x.ToString("N0") : ""; } }
		public int? ManualOpenQtyValue { get { return SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).ManualOpenQtyValue ?? 0); } }
		public string OpenPrice
		{
			get
			{
				int cumQty = 0;
				// cumQty is captured by the lambda and grows as each item is visited, so it must
				// be read only after the sum returns. An item with a null price adds 0 to the
				// numerator, but its quantity still counts in cumQty.
				double x = SumBaseVoItemValues(voItem => { var openQty = ((VirtualOrderItem)voItem).OpenQtyValue; cumQty += openQty; return openQty * ((VirtualOrderItem)voItem).OpenPriceValue ?? 0; });
				// Quantity-weighted average: 100 at 10 and 300 at 12 give (1000 + 3600) / 400 =
				// 11.5, printed through Utils.PrintPrice for the first item's Symbol.
				return cumQty == 0 ? "" : Utils.PrintPrice(Symbol, x / cumQty);
			}
		}
		public bool ShortLeg { get { return AnyTrueValue(item => item.ShortLeg); } }
		public int ShortLegQtyValue { get { return SumBaseVoItemValues(item => item.ShortLegQtyValue); } }
		public double ShortLegLimitPriceValue
		{
			get
			{
				int qtySum = 0;
				// Same weighting as OpenPrice, using short-leg quantities: qtySum fills inside the
				// lambda and becomes the divisor.
				double x = SumBaseVoItemValues(item => { var qty = item.ShortLegQtyValue; qtySum += qty; return qty * item.ShortLegLimitPriceValue; });
				return x / qtySum;
			}
		}
		public string OrderQty { get { return OrderQtyValue.ToString("N0"); } }
		public string OrderQty0 { get { return SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).OrderQty0Value).ToString("N0"); } }
		public string OrderQty1 { get { return SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).OrderQty1Value).ToString("N0"); } }
		/// <summary>
		/// An item reporting long.MinValue contributes 0, so it does not drag the total far
		/// negative.
		/// </summary>
		public long OrderQtyValue { get { return SumLongValues(voItem => { var oQ = voItem.OrderQtyValue; return oQ == long.MinValue ? 0 : oQ; }); } }
		public int? ConfAccumQtyValue { get { return SumIntValues(voItem => voItem.ConfAccumQtyValue ?? 0); } }
		public string ConfAccumQty { get { var qty = ConfAccumQtyValue; return qty == null ? "" : qty.Value.ToString("N0"); } }
		/// <summary>
		/// Only one of the two per-symbol columns shows the confirmed total, chosen by the first
		/// item's SymbolIndex; any other index leaves both empty.
		/// </summary>
		public string ConfAccumQty0 { get { return SymbolIndex == 0 ? ConfAccumQty : ""; } }
		public string ConfAccumQty1 { get { return SymbolIndex == 1 ? ConfAccumQty : ""; } }
		/// <summary>
		/// Null leaves count as 0, and a zero total is shown as an empty string rather than "0".
		/// </summary>
		public string LeavesQty { get { long x = SumLongBaseValues(voItem => ((VirtualOrderItem)voItem).LeavesQtyValue ?? 0); return x == 0 ? "" : x.ToString("N0"); } }
		public tuple<long, int> Key { get { return ValueOfFirst(voItem => voItem.Key); } }
		public double PlaceOrderIndex
		{
			get
			{
				return ValueOfFirst(voItem => voItem.PlaceOrderIndex);
			}
		}
		public IRobotOrder RobotOrder { get { return ValueOfFirst(voItem => voItem.RobotOrder); } }
		/// <summary>
		/// Backs _robotOrder. The default constructor leaves it null, and ExecCoef and
		/// ResetRoCalculations dereference it, so it must be assigned before either is used.
		/// </summary>
		internal CombineRobotOrder CombRobotOrder { get { return _robotOrder; } set { _robotOrder = value; } }
		public string RobotId { get { return ValueOfFirst(voItem => voItem.RobotId); } }
		public string VirtualOrderId
		{
			get
			{
				var stat = _orders.StaticList;
				if (stat.Count == 0)
					return "";
				// The capacity is only an initial size for the builder; it does not limit the
				// result.
				StringBuilder builder = new StringBuilder(4 * _orders.Count);
				builder.Append(StringValueOfFirst(voItem => voItem.VirtualOrderId));
				for (int i = 1; i < stat.Count; i++)
				{
					var voItem = stat[i];
					// Items from the same robot as the first item add only their original id, and
					// others also add their robot id. A missing original id prints as -1. Example:
					// first id "12", then same-robot original 15, then robot R2 original 7, gives
					// "12+15+R2-7".
					if (stat[i].RobotId == stat[0].RobotId)
						builder.Append("+" + voItem.OrigVirtualOrderIdValue.GetValueOrDefault(-1).ToString());
					else
						builder.Append("+" + voItem.RobotId + "-" + voItem.OrigVirtualOrderIdValue.GetValueOrDefault(-1).ToString());
				}
				return builder.ToString();
			}
		}
		public HandlInst HandlInst { get { return ValueOfFirst(voItem => voItem.HandlInst); } }
		public long? VirtualOrderIdValue { get { return ValueOfFirst(voItem => voItem.VirtualOrderIdValue); } }
		public long? OrigVirtualOrderIdValue { get { return ValueOfFirst(voItem => voItem.OrigVirtualOrderIdValue); } }
		public string FullVirtualOrderId
		{
			get
			{
				IList<IVirtualOrderItem> stat = _orders.StaticList;
				int count = stat.Count;
				if (count == 0)
					return "";
				bool sameRobots = true;
				String robotId = stat[0].RobotId;
				// String != compares by value, so the loop finds whether every item has the same
				// RobotId text as the first item.
				for (int i = 1; i < count; i++) if (stat[i].RobotId != robotId)
					{
						sameRobots = false;
						break;
					}
				// When every item shares one robot, the robot id is written once in front: "R1-12
				// + 13 + 14".
				if (sameRobots)
				{
					StringBuilder builder = new StringBuilder(count * 4 + 3);
					builder.Append(robotId);
					builder.Append('-');
					builder.Append(stat[0].VirtualOrderId);
					for (int i = 1; i < count; i++)
					{
						builder.Append(" + ");
						builder.Append(stat[i].VirtualOrderId);
					}
					return builder.ToString();
				}


				// With mixed robots, each item's own FullVirtualOrderId is used, joined by " + ".
				StringBuilder builder2 = new StringBuilder(count * 7);
				builder2.Append(stat[0].FullVirtualOrderId);
				for (int i = 1; i < count; i++)
				{
					builder2.Append(" + ");
					builder2.Append(stat[i].FullVirtualOrderId);
				}
				return builder2.ToString();
			}
		}
		public VirtualOrder VirtualOrder { get { return ValueOfFirst(voItem => voItem.VirtualOrder); } }
		public string VoPrint { get { return ValueOfFirst(voItem => voItem.VoPrint); } }
		public string VePrint { get { return ValueOfFirst(voItem => voItem.VePrint); } }
		public string OrderDesc { get { return StringValueOfFirst(voItem => voItem.OrderDesc); } }
		public string Symbol { get { return ValueOfFirst(voItem => voItem.Symbol); } }
		public string Symbol0 { get { return ValueOfFirst(voItem => voItem.Symbol0); } }
		public string Symbol1 { get { return ValueOfFirst(voItem => voItem.Symbol1); } }
		public IEnumerable<string> Symbols { get { return ValueOfFirst(voItem => voItem.Symbols); } }
		public int SymbolsCount { get { return 0; } }
		public int SymbolIndex { get { return ValueOfFirst(voItem => voItem.SymbolIndex); } }
		public string OrderID { get { return StringValueOfFirst(voItem => voItem.OrderID); } }
		public string AuthID { get { return StringValueOfFirst(voItem => voItem.AuthID); } }
		public string ClOrdID { get { return StringValueOfFirst(voItem => voItem.ClOrdID); } }
		public string OrigClOrdID { get { return StringValueOfFirst(voItem => voItem.OrigClOrdID); } }
		public string OrderSide { get { return StringValueOfFirst(voItem => voItem.OrderSide); } }
		public OrderSide OrderSideValue { get { return ValueOfFirst(voItem => voItem.OrderSideValue); } }
		public OrderSide OrderSide0Value { get { return ValueOfFirst(voItem => voItem.OrderSide0Value); } }
		public int? Speed
		{
			get
			{
				// Holds the lock on _orders while enumerating it and returns the first speed that
				// is neither null nor 0; null when no item has one.
				lock (_orders)
					foreach (var order in _orders)
					{
						var speed = order.Speed;
						if (speed != null && speed != 0)
							return speed;
					}
				return null;
			}
		}
		/// <summary>
		/// Each counter treats a null as 0 and is always formatted, so an all-null group shows "0"
		/// rather than an empty string.
		/// </summary>
		public string NrSent { get { return SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).NrSentValue ?? 0).ToString("N0"); } }
		public string NrExecuted { get { return SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).NrExecutedValue ?? 0).ToString("N0"); } }
		public string NrRejected { get { return SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).NrRejectedValue ?? 0).ToString("N0"); } }
		public string NrCanceled { get { return SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).NrCanceledValue ?? 0).ToString("N0"); } }
		public string NrReplaced { get { return SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).NrReplacedValue ?? 0).ToString("N0"); } }
		public string NrOverrun { get { return SumBaseVoItemValues(voItem => ((VirtualOrderItem)voItem).NrOverrunValue ?? 0).ToString("N0"); } }
		public string BestCounterOffer { get { return ValueOfFirst(item => item.BestCounterOffer); } }
		public string FinancialLim { get { return ValueOfFirst(item => item.FinancialLim); } }
		/// <summary>
		/// Unlike OrderQtyValue, the order sum here does not map long.MinValue to 0, and neither
		/// number is formatted with separators.
		/// </summary>
		public string ConfQtyAndTotalOrderQty { get { var confQ = SumIntValues(voItem => voItem.ConfAccumQtyValue ?? 0); var orderQ = SumLongValues(voItem => voItem.OrderQtyValue); return string.Format("{0} / {1}", confQ, orderQ); } }
		public string MarketAccumQty { get { return ""; } }
		public string LMarketAccumQty { get { return ""; } }
		public string MarketIgnoredQty { get { return ""; } }
		public string MarketParticipation { get { return ""; } }
		public float? MarketParticipationValue { get { return null; } }
		public string QtyHistoryTooltip { get { return ""; } }
		public string StrategyName { get { return ValueOfFirst(item => item.StrategyName); } }
		public string StrategyParams { get { return ValueOfFirst(item => item.StrategyParams); } }
		public string StrategyOnly { get { return ValueOfFirst(item => item.StrategyOnly); } }
		public string StrategyParamsTooltip { get { return ValueOfFirst(item => item.StrategyParamsTooltip); } }
		public StrategyAlgorithm? StrategyValue { get { return ValueOfFirst(item => item.StrategyValue); } }
		public UiStrategy UiStrategy { get { return ValueOfFirst(item => item.UiStrategy); } }
		public string MarketCoef { get { return ValueOfFirst(item => item.MarketCoef); } }
		public string MarketCoefSource { get { return ValueOfFirst(item => item.MarketCoefSource); } }
		/// <summary>
		/// Taken from the combined robot order rather than from the items, so it throws
		/// NullReferenceException while CombRobotOrder is unset.
		/// </summary>
		public string ExecCoef { get { var coef = _robotOrder.StratCoefficientExec; return coef; } }
		public string ExecCoefSource { get { return ValueOfFirst(item => item.ExecCoefSource); } }
		/// <summary>
		/// These fields are joined with " + " by UniqueStringValues instead of being taken from the
		/// first item.
		/// </summary>
		public string SelCoef { get { return UniqueStringValues(item => item.SelCoef, " + "); } }
		public string SelCoefSource { get { return UniqueStringValues(item => item.SelCoefSource, " + "); } }
		public string UsedCoef { get { return ValueOfFirst(item => item.UsedCoef); } }
		public string UsedCoefSource { get { return ValueOfFirst(item => item.UsedCoefSource); } }
		public string StopSendCoef { get { return ValueOfFirst(item => item.StopSendCoef); } }
		public string StopTriggerCoef { get { return ValueOfFirst(item => item.StopTriggerCoef); } }
		public string ClientName { get { return UniqueStringValues(item => item.ClientName, " + "); } }
		public string ClientAccount { get { return UniqueStringValues(item => item.ClientAccount, " + "); } }
		public string ClientNameTooltip { get { return UniqueStringValues(item => item.ClientNameTooltip, " + "); } }
		public string ClientAccountTooltip { get { return UniqueStringValues(item => item.ClientAccountTooltip, " + "); } }
		public ITradingClient TradingClient { get { return ValueOfFirst(item => item.TradingClient); } }
		public string AcessorCode { get { return UniqueStringValues(item => item.AcessorCode, " + "); } }
		public string Issuer { get { return UniqueStringValues(item => item.Issuer, " + "); } }
		public ICollection<RealOrderItem> ManualOpenOrders
		{
			get
			{
				// Builds a new list on every read, appending each item's manual open orders in
				// item order, so changing the result does not change the items.
				List<RealOrderItem> list = new List<RealOrderItem>();
				var staticList = _orders.StaticList;
				foreach (var vo in staticList)
					list.AddRange(vo.ManualOpenOrders);
				return list;
			}
		}
		public IEnumerable<string> ClientNames { get { return new HashSet<string>(); } }	// not implemented
		public IEnumerable<string> ClientAccounts { get { return new HashSet<string>(); } }
		public IEnumerable<string> TraderIds { get { return new HashSet<string>(); } }
		public string OnBehalfOfTraderId { get { return ""; } }
		public string OrigTraderId { get { return ""; } }
		public string AccValue { get { return ""; } }
		public double? AccValueValue { get { return null; } }
		public TimeSpan StartTime { get { return ValueOfFirst(item => item.StartTime); } }
		public DateTime StartTimeDate { get { return ValueOfFirst(item => item.StartTimeDate); } }
		public string SuspendTime { get { return UniqueStringValues(item => item.SuspendTime, " + "); } }
		public string Date { get { return UniqueStringValues(item => item.Date, " + "); } }
		public DateTime DateValue { get { return ValueOfFirst(item => item.DateValue); } }
		public DateTime EndTimeValue { get { return ValueOfFirst(item => item.EndTimeValue); } }
		public DateTime EndDate { get { return ValueOfFirst(item => item.EndDate); } }
		public DateTime EndDateTime { get { return ValueOfFirst(item => item.EndDateTime); } }
		public DateTime StartDate { get { return ValueOfFirst(item => item.StartDate); } }
		public TimeSpan EndTime { get { return ValueOfFirst(item => item.EndTime); } }
		public DateTime EndDayTime { get { return ValueOfFirst(item => item.EndDayTime); } }
		public string LastRealSendTime { get { return ""; } }
		public string LastRealExecTime { get { return ""; } }
		public string VwapDay { get { return ""; } }
		public string VwapPeriod { get { return ""; } }
		/// <summary>
		/// The number of decimals comes from Config.User.ConfAveragePricePrecision; a precision of
		/// 2 gives the format "N2". A null average prints as an empty string.
		/// </summary>
		public string ConfAveragePrice { get { var avgPx = ConfAveragePriceValue; int prec = Config.User.ConfAveragePricePrecision; return avgPx != null ? avgPx.Value.ToString("N" + prec) : ""; } }
		public double? ConfAveragePriceValue
		{
			get
			{
				double cumQty = 0;
				double avgPx = 0;
				var stat = _orders.StaticList;
				foreach (IVirtualOrderItem voItem in stat)
				{
					var ord1CumQty = voItem.ConfAccumQtyValue ?? 0;
					// Items with no confirmed quantity are skipped, so they add nothing to either
					// the weight or the price sum.
					if (ord1CumQty < 0.00001)
						continue;
					cumQty += ord1CumQty;
					// An item with confirmed quantity but a null average price still counts its
					// quantity, adding 0 to the price sum.
					avgPx += ord1CumQty * (voItem.ConfAveragePriceValue ?? 0);
				}
				// Returns null when nothing is confirmed. Otherwise it gives the weighted mean:
				// 200 at 50 and 100 at 53 give (10000 + 5300) / 300 = 51.
				if (cumQty < 0.00001)
					return null;
				return avgPx / cumQty;
			}
		}
		public tuple<float, float> Progress
		{
			get
			{
				// The cast to float comes before the division, so it is not integer division: 250
				// confirmed of 1000 ordered gives 25. Both tuple members hold the same value.
				var progress = (float)(ConfAccumQtyValue ?? 0) / OrderQtyValue * 100;
				return new tuple<float, float>(progress, progress);
			}
		}
		public string Status { get { return ValueOfFirst(item => item.Status); } }
		public DateTime StatusTime { get { return DateTime.MinValue; } }
		/// <summary>
		/// Uses the first item's Symbol, so the group is a result line exactly when ValueOfFirst
		/// returns RESULT_SYMBOL for it.
		/// </summary>
		public bool IsResultLine { get { return VirtualOrderItem.RESULT_SYMBOL == Symbol; } }
		public bool HasStatusMessage { get { return false; } }
		public bool HasNonTradingState { get { return false; } }
		public VirtualOrderStatus StatusValue
		{
			get { return ValueOfFirst(item => item.StatusValue); }
			// Only the first item in the static list receives the new status, which is also what
			// the getter reads back. An empty group is logged and left unchanged.
			set
			{
				var stat = _orders.StaticList;
				if (stat.Count != 0)
					stat[0].StatusValue = value;
				else
					Log.Error("CombineVirtualOrderItem.Status.set can't set when _orders list is empty");
			}
		}
		public VirtualOrderStatus Status2Value { get { return VirtualOrderStatus.Active; } }
		public string NetResultPeriod { get { return ""; } }
		public string NetResultDay { get { return ""; } }
		public string NetResultLastMarket { get { return ""; } }
		public string DiffPeriod { get { return ""; } }
		public string DiffDay { get { return ""; } }
		public string ExecDelta { get { return ""; } }
		public string MarketDelta { get { return ""; } }
		public string ExecVega { get { return ""; } }
		public string MarketVega { get { return ""; } }
		public string InputPrice { get { return ""; } }
		public string MarketDif { get { return ""; } }
		public bool Visible
		{
			get
			{
				var stat = _orders.StaticList;
				// An empty group counts as visible; otherwise the first item decides.
				return stat.Count == 0 || stat[0].Visible;
			}
		}
		public bool RecentOverrun { get { return false; } }
		public bool OutofPxLimit { get { return false; } }
		public string Priority { get { return ""; } }
		public string Exchange { get { return ""; } }
		public string SendingTime
		{
			get
			{
				return "";
			}
		}
		public string LatencyInfo { get { return ""; } }
		public bool ShowShortLegs { get { return false; } }
		public double ShortQty { get { return 0; } }
		public double ShortPx { get { return 0; } }
		public string PriceLimit { get { return ValueOfFirst(item => item.PriceLimit); } }
		public string EnteringFirm { get { return ValueOfFirst(item => item.EnteringFirm); } }
		public string EnteringFirmName { get { return ValueOfFirst(item => item.EnteringFirmName); } }
		public string OmsSpan { get { return ""; } }
		public double? OmsSpanUnformatted { get { return null; } }
		public string StartSniperQty { get { return ""; } }
		public string StartSniperPx { get { return ""; } }
		public string Gain { get { return ""; } }
		public string PercGain { get { return ""; } }
		public double? PercGainValue { get { return null; } }
		public string CoefOnMissLegTake { get { return UniqueStringValues(item => item.CoefOnMissLegTake, " + "); } }
		public string CoefOnMissLegPxInc { get { return UniqueStringValues(item => item.CoefOnMissLegPxInc, " + "); } }
		public int? VwapInterval { get { return null; } }
		public bool HasOpenManualOrders { get { return ValueOfFirst(item => item.HasOpenManualOrders); } }
		public HashSet<string> SortedSymbols { get { return ValueOfFirst(item => item.SortedSymbols); } }
		public IList<OrderSide> SortedSides { get { return ValueOfFirst(item => item.SortedSides); } }
		public string UserText { get { return ValueOfFirst(item => item.UserText); } }
		public bool HasStatus(VirtualOrderStatus status)
		{
			// Because Status2Value is always Active, this returns true for Active whatever the
			// first item's status is.
			return (StatusValue == status || Status2Value == status);
		}
		public bool UpdateOrder(IVirtualOrderItem item)
		{
			// Matches by VirtualOrderIdValue with null read as 0, so two items without ids match
			// each other. Only the first match is replaced, and false means the item was not
			// found.
			for (int i = 0; i < _orders.Count; i++)
				if (_orders[i].VirtualOrderIdValue.GetValueOrDefault() == item.VirtualOrderIdValue.GetValueOrDefault())
				{
					_orders[i] = item;
					return true;
				}
			return false;
		}
		/// <summary>
		/// These checks reach the items only through ValueOfFirst.
		/// </summary>
		public bool HasSymbol(string symbol) { return ValueOfFirst(item => item.HasSymbol(symbol)); }
		public bool HasAccountPart(string account, Exchange exchange) { return ValueOfFirst(item => item.HasAccountPart(account, exchange)); }
		public bool HasOrderSides(ICollection<OrderSide> list) { return ValueOfFirst(item => item.HasOrderSides(list)); }

		public override void ResetRoCalculations()
		{
			// The base reset runs before the combined robot order's reset, and the second call
			// requires CombRobotOrder to be set.
			base.ResetRoCalculations();
			_robotOrder.ResetRoCalculations();
		}
		public override string ToString()
		{
  			// Prefixes the combined id, e.g. "#R1-12 + 13" for two items from one robot.
  			return "#" + FullVirtualOrderId;
		}

		private CombineRobotOrder _robotOrder;
	}
}
