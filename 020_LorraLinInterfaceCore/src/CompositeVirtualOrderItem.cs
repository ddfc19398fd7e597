/*
 * Presents a group of child order items as a single order item by answering each IVirtualOrderItem
 * member from the children held in the inherited _orders list. Many string members join the child
 * values with Concat or collapse matching values with ConcatIfDifferent, while id, time and
 * strategy members read their value through the base helpers ValueOfFirst or StringValueOfFirst.
 * Most boolean flags are true when any child's flag is, and the numeric members sum the children,
 * weight them or take a minimum. AddOrUpdateOrder inserts children in SymbolIndex order, and
 * UpdateOrder and Remove match children by SymbolIndex rather than by reference. The composite
 * reports the fixed SymbolIndex -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Composite row whose own state is only the visibility flag; every other value is computed on
    /// each read from the current children, so nothing here is cached or has to be refreshed when a
    /// child changes.
    /// </summary>
    internal class CompositeVirtualOrderItem : CompositeVirtualOrderItemBase, IVirtualOrderItem
    {
        /// <summary>
        /// Kept on the composite itself rather than derived from the children, so hiding the group
        /// does not touch any child; both copying constructors carry it over.
        /// </summary>
        private bool _visible = true;
        
        public CompositeVirtualOrderItem()
        {

        }
        
        /// <summary>
        /// Copies the other composite through the base constructor, then points every child in
        /// _orders at this instance as its Parent. Without that loop the copied children would
        /// still report the source composite as their parent.
        /// </summary>
        public CompositeVirtualOrderItem(CompositeVirtualOrderItem other)
            : base(other)
        {
            _visible = other._visible;
            // The foreach declares VirtualOrderItem, so each child is cast; any child of another
            // IVirtualOrderItem type, such as a nested composite, throws InvalidCastException
            // here.
            foreach (VirtualOrderItem child in _orders)
            {
                child.Parent = this;
            }
        }

        /// <summary>
        /// Copies like the previous constructor and can also swap in a fresh child: when
        /// hasToUpdate is true, the child whose SymbolIndex equals voItem.SymbolIndex is replaced
        /// by voItem. When hasToUpdate is false, voItem is never read, because &amp;&amp;
        /// short-circuits, so null may be passed.
        /// </summary>
        public CompositeVirtualOrderItem(CompositeVirtualOrderItem other, VirtualOrderItem voItem, bool hasToUpdate)
            : base(other)
        {
            _visible = other._visible;
            for (int i = 0; i < _orders.Count; i++)
            {
                ((VirtualOrderItem)_orders[i]).Parent = this;
                // Parent is assigned before the swap, so the loop leaves voItem's own Parent as it
                // was. Only the slot at index i is replaced; if several children share voItem's
                // SymbolIndex, each of them is replaced.
                if (hasToUpdate && _orders[i].SymbolIndex == voItem.SymbolIndex)
                    _orders[i] = voItem;
            }
        }

        #region IVirtualOrderItem Members

        /************** COMPOSITE BEGIN ****************/
        #region COMPOSITE

        public VirtualOrder VirtualOrder
        {
            get
            {                
                // Reads the children through StaticList and returns null for an empty group before
                // touching index 0.
                IList<IVirtualOrderItem> list = _orders.StaticList;
                if (list.Count == 0)
                    return null;
                return list[0].VirtualOrder;
            }
        }

        public VirtualExecReport VirtualExecReport
        {
            get { return null; }
        }

        #endregion
        /************** COMPOSITE END ****************/

        public ICollection<RealOrderItem> ManualOpenOrders
        {
            // Gathers the manual open orders of every child into a new list on each read. Adding
            // to the returned list does not change any child.
            get
            {
                List<RealOrderItem> manualOpenOrders = new List<RealOrderItem>();
                foreach (IVirtualOrderItem order in _orders)
                    manualOpenOrders.AddRange(order.ManualOpenOrders);
                return manualOpenOrders;
            }
        }

        /// <summary>
        /// combination of record identificator and index within LSI, RSI.. symbol list
        /// </summary>
        public tuple<long, int> Key
        {
            // With no children the key is (-1, -1), because SymbolIndex is always -1 for a
            // composite. Otherwise the first element is the first child's record id.
            get { 
                IList<IVirtualOrderItem> list=_orders.StaticList;
                long id;
                if (list.Count == 0)
                    return new tuple<long, int>(-1, SymbolIndex);
                // Requires the first child to be a VirtualOrderItem with a non-null
                // VirtualOrderIdValue. A different child type fails the cast, and a null id makes
                // .Value throw InvalidOperationException.
                long? nullableId = ((VirtualOrderItem)list[0]).VirtualOrderIdValue;
                id = nullableId.Value;
                return new tuple<long, int>(id, SymbolIndex);
            }

        }

        public double PlaceOrderIndex
        {
            get { return ValueOfFirst<double>(delegate(IVirtualOrderItem item) { return item.PlaceOrderIndex; }); }
        }

        public IRobotOrder RobotOrder
        {
            get { return ValueOfFirst<IRobotOrder>(delegate(IVirtualOrderItem item) { return item.RobotOrder; }); }
        }

        public string RobotId
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem voItem) { return voItem.RobotId; }); }
        }

        public string VirtualOrderId
        {
            // Prefers the first child's original id as text. For example, an
            // OrigVirtualOrderIdValue of 42 yields "42". Only when that id is null, or the group
            // is empty, does it fall back to ValueOfFirst over VirtualOrderId.
            get
            {
                IList<IVirtualOrderItem> list = _orders.StaticList;
                if (list.Count != 0)
                {
                    long? id = list[0].OrigVirtualOrderIdValue;
                    if (id.HasValue)
                        return id.Value.ToString();
                }
                return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.VirtualOrderId; });
            }
        }

        public long? VirtualOrderIdValue
        {
            get { return ValueOfFirst<long?>(delegate(IVirtualOrderItem item) { return item.VirtualOrderIdValue; }); }
        }

        public string FullVirtualOrderId
        {
            get { return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.FullVirtualOrderId; }); }
        }

        public long? OrigVirtualOrderIdValue
        {
            get { return ValueOfFirst<long?>(delegate(IVirtualOrderItem item) { return item.OrigVirtualOrderIdValue; }); }
        }

        public bool HasSymbol(string symbol)
        {
            foreach (IVirtualOrderItem child in _orders)
            {
                if (child.HasSymbol(symbol))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Joins every child's symbol with "/" through Concat, so a two-leg group gives both
        /// symbols in child order. IsResultLine compares against this joined text.
        /// </summary>
        public string Symbol
        {
            get
            {
                return Concat(delegate(IVirtualOrderItem item) { return item.Symbol; });
            }
        }
        
        /// <summary>
        /// Returns the first leg's symbol, or null when there is none. The quantity counterparts
        /// below return "" instead of null.
        /// </summary>
        public string Symbol0
        {
            get 
            {
                if (_orders.Count > 0)
                    return _orders[0].Symbol;
                return null; 
            }
        }

       /// <summary>
       /// Second leg's symbol, or null when the group has fewer than two children.
       /// </summary>
       public string Symbol1
        {
            get
            {
                if (_orders.Count > 1)
                    return _orders[1].Symbol;
                return null;
            }
        }

        /// <summary>
        /// Distinct child symbols. Duplicate symbols across legs appear once, and HashSet gives no
        /// guarantee that they come back in leg order.
        /// </summary>
        public IEnumerable<string> Symbols
        {
            get
            {
                HashSet<string> result = new HashSet<string>(_orders.Count);
                foreach(IVirtualOrderItem item in _orders)
                {
                    result.Add(item.Symbol);
                }
                return result;
            }
        }

        /// <summary>
        /// Counts children, not distinct symbols, so two legs on the same symbol give 2 here but
        /// one entry in Symbols.
        /// </summary>
        public int SymbolsCount
        {
            get 
            {
                return _orders.Count; 
            }
        }

        public int SymbolIndex
        {
            get { return CompSymbolIndex; }
        }

        /// <summary>
        /// Shared marker value -1 that identifies composite rows, for example in the second part of
        /// Key.
        /// </summary>
        public static int CompSymbolIndex
        {
            get { return -1; }
        }

        public HandlInst HandlInst
        {
            get { return ValueOfFirst<HandlInst>(delegate(IVirtualOrderItem voItem) { return voItem.HandlInst; }); }
        }

        public string OrderID
        {
            get { return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.OrderID; }); }
        }

        public string ClOrdID
        {
            get { return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.ClOrdID; }); }
        }

        public string OrigClOrdID
        {
            get { return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.OrigClOrdID; }); }
        }

        public string AuthID
        {
            get { return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.AuthID; }); }
        }

        public string OrderSide
        {
            get
            {
                return Concat(delegate(IVirtualOrderItem item) { return item.OrderSide; });
            }
        }

        public IxnoZa.Structures.OrderSide OrderSideValue
        {
            get
            {
                // Reports a side only when every child agrees. For example, Buy and Buy give Buy,
                // while Buy and Sell give default(OrderSide), which is also what an empty group
                // returns.
                IList<IVirtualOrderItem> list = _orders.StaticList;
                if (list.Count == 0)
                    return default(IxnoZa.Structures.OrderSide);
                IxnoZa.Structures.OrderSide side = list[0].OrderSideValue;
                for (int i = 1; i < list.Count; i++)
                {
                    if (list[i].OrderSideValue != side)
                        return default(IxnoZa.Structures.OrderSide);
                }
                return side;
            }
        }

        /// <summary>
        /// Side of the first leg alone, with no agreement check, and default(OrderSide) for an
        /// empty group.
        /// </summary>
        public IxnoZa.Structures.OrderSide OrderSide0Value
        {
            get
            {
                IList<IVirtualOrderItem> list = _orders.StaticList;
                if (list.Count == 0)
                    return default(IxnoZa.Structures.OrderSide);
                return list[0].OrderSideValue;
            }
        }

        public string OrderDesc
        {
            get
            {
                return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.OrderDesc; });
            }
        }

        public int? Speed
        {
            get { return ValueOfFirst<int?>(delegate(IVirtualOrderItem item) { return item.Speed; }); }
        }

        public string NrSent
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.NrSent; }); }
        }

        public string NrExecuted
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.NrExecuted; }); }
        }

        public string NrRejected
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.NrRejected; }); }
        }

        public string NrCanceled
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.NrCanceled; }); }
        }

        public string NrReplaced
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.NrReplaced; }); }
        }

        public string NrOverrun
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.NrOverrun; }); }
        }

        public string OrderQty
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.OrderQty; }); }
        }

        /// <summary>
        /// Quantity text of the first leg, or "" when there is none.
        /// </summary>
        public string OrderQty0
        {
            get 
            {
                if (_orders.Count > 0)
                    return _orders[0].OrderQty;
                return "";
            } 
        }

        public string OrderQty1
        {
            get
            {
                if (_orders.Count > 1)
                    return _orders[1].OrderQty;
                return "";
            }
        }

        /// <summary>
        /// No aggregate is computed: the composite reports 0 whatever its children hold. The other
        /// fixed 0 and null members below follow the same pattern.
        /// </summary>
        public long OrderQtyValue
        {
            get { return 0; }
        }

        public string LeavesQty
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.LeavesQty; }); }
        }

        public int? ConfAccumQtyValue
        {
            get
            {
                return null;
            }
        }

        public string OpenQty
        {
            // Joins with " / " and then strips any trailing spaces and slashes. For example, "100
            // / " becomes "100". A slash that ends the last child's own text is stripped as well.
            get { return Concat(delegate(IVirtualOrderItem item) { return item.OpenQty; }, " / ").TrimEnd(' ','/'); }
        }

        public string BestCounterOffer
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.BestCounterOffer; }); }
        }

        /// <summary>
        /// Adds up the children's manual open quantities and skips nulls. For example, 5, null and
        /// 7 give 12. An empty group yields 0, not null.
        /// </summary>
        public int? ManualOpenQtyValue
        {
            get
            {
                int result = 0;
                foreach (IVirtualOrderItem child in _orders)
                {
                    int? qty = child.ManualOpenQtyValue;
                    if (qty.HasValue)
                        result += qty.Value;
                }
                return result;
            }
        }

        public string OpenPrice
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.OpenPrice; }, " / ").TrimEnd(' ', '/'); }
        }

        public string FinancialLim
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.FinancialLim; }); }
        }

        public string ConfQtyAndTotalOrderQty
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.ConfQtyAndTotalOrderQty; }, "; "); }
        }

        public string MarketAccumQty
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.MarketAccumQty; }); }
        }

        public string LMarketAccumQty
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.LMarketAccumQty; }); }
        }

        public string MarketIgnoredQty
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.MarketIgnoredQty; }); }
        }

        public string MarketParticipation
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.MarketParticipation; }); }
        }

        public float? MarketParticipationValue
        {
            get { return null; }
        }

        /// <summary>
        /// Builds one block per child from the base Orders collection. Each block is a header line
        /// with the 1-based leg number, symbol and side abbreviation, followed by that child's own
        /// tooltip text.
        /// </summary>
        public string QtyHistoryTooltip
        {
            get 
            {
                StringBuilder sb = new StringBuilder();
                foreach (IVirtualOrderItem child in Orders)
                {
                    // Starts each later block on a new line, so blocks are separated without a
                    // leading line break before the first one.
                    if (sb.Length > 0)
                        sb.AppendLine();
                    // SymbolIndex + 1 turns the zero-based leg index into the number shown. For
                    // example, index 0 is shown as #1.
                    sb.AppendFormat("#{0} {1} - {2}", child.SymbolIndex + 1, child.Symbol, Utils.GetSideAbreviation(child.OrderSideValue));
                    sb.AppendLine();
                    sb.Append(child.QtyHistoryTooltip);
                }
                return sb.ToString();
            }
        }

       public string StrategyName
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.StrategyName; }); }
        }

        public string StrategyParams
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.StrategyParams; }); }
        }

        public IxnoZa.Structures.StrategyAlgorithm? StrategyValue
        {
            get { return ValueOfFirst<StrategyAlgorithm?>(delegate(IVirtualOrderItem item) { return item.StrategyValue; }); }
        }

        /// <summary>
        /// Indexes the first child directly instead of going through a helper, so it relies on the
        /// group having at least one child.
        /// </summary>
        public UiStrategy UiStrategy
        {
            get { return _orders[0].UiStrategy; }
        }

        public string StrategyParamsTooltip
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.StrategyParamsTooltip; }); }
        }

        public string StrategyOnly
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.StrategyOnly; }); }
        }

        public string MarketCoef
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.MarketCoef; }); }
        }

        public string MarketCoefSource
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.MarketCoefSource; }); }
        }

        public string ExecCoef
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.ExecCoef; }); }
        }
        
        public string ExecCoefSource
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.ExecCoefSource; }); }
        }

        public string SelCoef
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.SelCoef; }); }
        }

        public string SelCoefSource
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.SelCoefSource; }); }
        }

        public string UsedCoef
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.UsedCoef; }); }
        }

        public string UsedCoefSource
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.UsedCoefSource; }); }
        }

        public string StopSendCoef
        {
            get { return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.StopSendCoef; }); }
        }

        public string StopTriggerCoef
        {
            get { return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.StopTriggerCoef; }); }
        }

        public string ClientName
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.ClientName; }); }
        }

        public string ClientAccount
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.ClientAccount; }); }
        }

        public string ClientNameTooltip
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.ClientNameTooltip; }); }
        }

        public string ClientAccountTooltip
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.ClientAccountTooltip; }); }
        }

        /// <summary>
        /// Starts from the first child's client and merges each later child's client into the
        /// running result in leg order. An empty group returns null.
        /// </summary>
        public ITradingClient TradingClient
        {
            get 
            { 
                IList<IVirtualOrderItem> list = _orders.StaticList;
                if (list.Count == 0)
                    return null;
                ITradingClient result = list[0].TradingClient;
                // Each Merge result replaces the accumulator, so the final value depends on every
                // child and on the order of the legs.
                for (int i = 1; i < list.Count; i++)
                    result = result.Merge(list[i].TradingClient);
                return result; 
            }
        }

        public string AcessorCode
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.AcessorCode; }); }
        }

        public string Issuer
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.Issuer; }); }
        }

        /// <summary>
        /// Lazily yields child client names, skipping a value only when it equals the value of the
        /// leg just before it; see EnumerateIfDifferent.
        /// </summary>
        public IEnumerable<string> ClientNames
        {
            get { return EnumerateIfDifferent(delegate(IVirtualOrderItem item) { return item.ClientName; }); }
        }

        public IEnumerable<string> ClientAccounts
        {
            get { return EnumerateIfDifferent(delegate(IVirtualOrderItem item) { return item.ClientAccount; }); }
        }

        public IEnumerable<string> TraderIds
        {
            get { return EnumerateIfDifferent(delegate(IVirtualOrderItem item) { return item.TraderId; }); }
        }

        public string OnBehalfOfTraderId
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.OnBehalfOfTraderId; }); }
        }

        public string OrigTraderId
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.OrigTraderId; }); }
        }

        public string AccValue
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.AccValue; }); }
        }

        public double? AccValueValue
        {
            get { return null; }
        }

        public TimeSpan StartTime
        {
            get { return ValueOfFirst<TimeSpan>(delegate(IVirtualOrderItem item) { return item.StartTime; }); }
        }

        public DateTime StartTimeDate
        {
            get { return ValueOfFirst<DateTime>(delegate(IVirtualOrderItem item) { return item.StartTimeDate; }); }
        }

        public string SuspendTime
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.SuspendTime; }); }
        }

        public string Date
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.Date; }); }
        }

        public DateTime DateValue
        {
            get { return ValueOfFirst<DateTime>(delegate(IVirtualOrderItem item) { return item.DateValue; }); }
        }

        public DateTime EndDayTime
        {
            get { return ValueOfFirst<DateTime>(delegate(IVirtualOrderItem item) { return item.EndDayTime; }); }
        }

        public DateTime EndDate
        {
            get { return ValueOfFirst<DateTime>(delegate(IVirtualOrderItem item) { return item.EndDate; }); }
        }

        public DateTime EndDateTime
        {
            get { return ValueOfFirst<DateTime>(delegate(IVirtualOrderItem item) { return item.EndDateTime; }); }
        }

        public DateTime StartDate
        {
            get { return ValueOfFirst<DateTime>(delegate(IVirtualOrderItem item) { return item.StartDate; }); }
        }

        public TimeSpan EndTime
        {
            get { return ValueOfFirst<TimeSpan>(delegate(IVirtualOrderItem item) { return item.EndTime; }); }
        }

        public DateTime EndTimeValue
        {
            get { return ValueOfFirst<DateTime>(delegate(IVirtualOrderItem item) { return item.EndTimeValue; }); }
        }

        public string LastRealSendTime
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.LastRealSendTime; }); }
        }

        public string LastRealExecTime
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.LastRealExecTime; }); }
        }

        public string VwapDay
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.VwapDay; }); }
        }

        public string VwapPeriod
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.VwapPeriod; }); }
        }

        public string ConfAveragePrice
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.ConfAveragePrice; }); }
        }

        public double? ConfAveragePriceValue
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the minimum of each progress component across the children, starting from (100,
        /// 100). For example, (40, 70) and (60, 50) give (40, 50).
        /// </summary>
        public tuple<float, float> Progress
        {
            get 
            {
                IList<IVirtualOrderItem> list = _orders.StaticList;
                // An empty group has no progress and returns null.
                if (list.Count == 0)
                    return null;
                tuple<float, float> result = new tuple<float, float>(100, 100);
                foreach (IVirtualOrderItem item in list)
                {
                    tuple<float, float> itemProgress = item.Progress;
                    // A single child without progress makes the whole group report null rather
                    // than a partial minimum.
                    if (itemProgress == null)
                        return null;
                    // The two components are reduced independently, so the result pair may not
                    // match any single child.
                    result.First = Math.Min(result.First, itemProgress.First);
                    result.Second = Math.Min(result.Second, itemProgress.Second);
                }
                return result;
            }
        }

        public string ConfAccumQty
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.ConfAccumQty; }); }
        }

        public string ConfAccumQty0
        {
            get 
            {
                if (_orders.Count > 0)
                    return _orders[0].ConfAccumQty;
                return "";
            }
        }

        public string ConfAccumQty1
        {
            get
            {
                if (_orders.Count > 1)
                    return _orders[1].ConfAccumQty;
                return "";
            }
        }

        public string Status
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem item) { return item.Status; }); }
        }

        /// <summary>
        /// Returns the earliest child status time. DateTime.MaxValue works as the start value for
        /// the search.
        /// </summary>
        public DateTime StatusTime
        {
            get
            {
                DateTime result = DateTime.MaxValue;
                foreach (IVirtualOrderItem item in _orders)
                {
                    DateTime itemValue = item.StatusTime;
                    if (itemValue < result)
                        result = itemValue;
                }
                // If no child moved the value below MaxValue, as happens with an empty group or
                // when every child reports MaxValue, the group reports DateTime.MinValue instead.
                if (result != DateTime.MaxValue)
                    return result;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// True only when the joined Symbol text equals RESULT_SYMBOL. With several children the
        /// joined text must match as a whole.
        /// </summary>
        public bool IsResultLine
        {
            get { return VirtualOrderItem.RESULT_SYMBOL == Symbol; }
        }

        public bool HasStatusMessage
        {
            get { return _orders.Any(delegate(IVirtualOrderItem o) { return o.HasStatusMessage; }); }
        }

        public bool HasNonTradingState
        {
            get { return _orders.Any(delegate(IVirtualOrderItem o) { return o.HasNonTradingState; }); }
        }

        /// <summary>
        /// Reads through ValueOfFirst, but the setter writes the same status into every child so
        /// the legs stay in step.
        /// </summary>
        public VirtualOrderStatus StatusValue
        {
            get
            {
                return ValueOfFirst<VirtualOrderStatus>(delegate(IVirtualOrderItem item) { return item.StatusValue; });
            }
            set
            {
                foreach (IVirtualOrderItem item in _orders)
                    item.StatusValue = value;
            }
        }

        public VirtualOrderStatus Status2Value
        {
            get { return ValueOfFirst<VirtualOrderStatus>(delegate(IVirtualOrderItem item) { return item.Status2Value; }); }
        }

       public string NetResultPeriod
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.NetResultPeriod; }); }
        }

        public string NetResultDay
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.NetResultDay; }); }
        }

        public string NetResultLastMarket
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.NetResultLastMarket; }); }
        }

        public string DiffPeriod
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.DiffPeriod; }); }
        }

        public string DiffDay
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.DiffDay; }); }
        }

        public string ExecDelta
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.ExecDelta; }); }
        }

        public string MarketDelta
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.MarketDelta; }); }
        }

        public string ExecVega
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.ExecVega; }); }
        }

        public string MarketVega
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.MarketVega; }); }
        }

        public string InputPrice
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.InputPrice; }); }
        }

        public string MarketDif
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.MarketDif; }); }
        }

        /// <summary>
        /// Plain flag backed by _visible; see the field.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public bool ShortLeg
        {
            get { return _orders.Any(delegate(IVirtualOrderItem item) { return item.ShortLeg; }); }
        }

       public bool OutofPxLimit
        {
            get 
            { 
                foreach(IVirtualOrderItem item in _orders)
                {
                    if (item.OutofPxLimit)
                        return true;
                }
                return false;
            }
        }

        public bool RecentOverrun
        {
            get { return _orders.StaticList.Any(delegate(IVirtualOrderItem o) { return o.RecentOverrun; }); }
        }

        public int ShortLegQtyValue
        {
            get { return 0; }
        }

        public double ShortLegLimitPriceValue
        {
            get { return 0; }
        }

        public string Priority
        {
            get { return ValueOfFirst<string>(delegate(IVirtualOrderItem item) { return item.Priority; }); }
        }

        public string Exchange
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.Exchange; }); }
        }

        public string VoPrint
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.VoPrint; }); }
        }

        public string VePrint
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.VePrint; }); }
        }

       public string Gain
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.Gain; }); }
        }

        public string PercGain
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.PercGain; }); }
        }

        /// <summary>
        /// Smallest percentage gain among the children's nullable values.
        /// </summary>
        public double? PercGainValue
        {
            get { return _orders.Min(delegate(IVirtualOrderItem o) { return o.PercGainValue; }); }
        }

        public string CoefOnMissLegTake
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.CoefOnMissLegTake; }); }
        }

        public string CoefOnMissLegPxInc
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.CoefOnMissLegPxInc; }); }
        }

        public bool HasOpenManualOrders
        {
            get { return _orders.Any(delegate(IVirtualOrderItem item) { return item.HasOpenManualOrders; }); }
        }

        public string SendingTime
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.SendingTime; }); }
        }

        public string LatencyInfo
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.LatencyInfo; }); }
        }

        public string UserText
        {
            get { return ConcatIfDifferent(delegate(IVirtualOrderItem item) { return item.UserText; }); }
        }

        public bool ShowShortLegs
        {
            get { return _orders.Any(delegate(IVirtualOrderItem o) { return o.ShowShortLegs; }); }
        }

        /// <summary>
        /// Sums the children's short quantities. double.MinValue works as a "no value" marker and
        /// is skipped, so it never drags the total down.
        /// </summary>
        public double ShortQty
        {
            get
            {
                double result = 0;
                foreach (IVirtualOrderItem order in _orders)
                {
                    double shortQty = order.ShortQty;
                    if (shortQty != double.MinValue)
                        result += order.ShortQty;
                }
                return result;
            }
        }

        /// <summary>
        /// Quantity-weighted average of the children's short prices, skipping children whose
        /// quantity is the double.MinValue marker. For example, 100 at 10 and 300 at 12 give (1000
        /// + 3600) / 400 = 11.5.
        /// </summary>
        public double ShortPx
        {
            get
            {
                double result = 0;
                double resultQty = 0;
                foreach (IVirtualOrderItem order in _orders)
                {
                    double qty = order.ShortQty;
                    if (qty != double.MinValue)
                    {
                        result += order.ShortPx * qty;
                        resultQty += qty;
                    }
                }
                // The small threshold guards the division. A total of zero or less, including a
                // negative total, returns 0 rather than dividing.
                if (resultQty > 0.00001)
                    return result / resultQty;
                return 0;
            }
        }

        public int? VwapInterval
        {
            get { return ValueOfFirst<int?>(delegate(IVirtualOrderItem i) { return i.VwapInterval; }); }
        }

        public string EnteringFirm
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem v) { return v.EnteringFirm; }); }
        }

        public string EnteringFirmName
        {
            get { return StringValueOfFirst(delegate(IVirtualOrderItem v) { return v.EnteringFirmName; }); }
        }

        /// <summary>
        /// The composite has no span of its own and always reports null here.
        /// </summary>
        public string OmsSpan
        {
            get { return null; }
        }

        public double? OmsSpanUnformatted
        {
            get { return null; }
        }

        public string PriceLimit
        {
            get { return Concat(delegate(IVirtualOrderItem item) { return item.PriceLimit; }); }
        }

        public string StartSniperQty
        {
            get 
            { return Concat(delegate(IVirtualOrderItem voItem) { return voItem.StartSniperQty; }); }
        }

        public string StartSniperPx
        {
            get
            { return Concat(delegate(IVirtualOrderItem voItem) { return voItem.StartSniperPx; }); }
        }

        /// <summary>
        /// Taken from a single value through ValueOfFirst, not merged across children.
        /// </summary>
        public HashSet<string> SortedSymbols
        {
            get
            {
                return ValueOfFirst<HashSet<string>>(delegate(IVirtualOrderItem item) { return item.SortedSymbols; });
            }
        }

        public IList<IxnoZa.Structures.OrderSide> SortedSides
        {
            get
            {
                return ValueOfFirst<IList<IxnoZa.Structures.OrderSide>>(delegate(IVirtualOrderItem item) { return item.SortedSides; });
            }
        }

        #endregion

        #region LOCAL

        /// <summary>
        /// Matches if either the primary or the secondary status equals the requested one. Both
        /// come from the base helper over the children.
        /// </summary>
        public bool HasStatus(VirtualOrderStatus status)
        {
            return StatusValue == status || Status2Value == status;
        }

        /// <summary>
        /// True as soon as any child matches the account and exchange pair; false for an empty
        /// group.
        /// </summary>
        public bool HasAccountPart(string account, IxnoZa.Structures.Exchange exchange)
        {
            foreach(IVirtualOrderItem item in _orders)
            {
                if (item.HasAccountPart(account, exchange))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when any child reports one of the given sides; false for an empty group.
        /// </summary>
        public bool HasOrderSides(ICollection<IxnoZa.Structures.OrderSide> list)
        {
            foreach(IVirtualOrderItem item in _orders)
            {
                if (item.HasOrderSides(list))
                    return true;
            }
            return false;
        }        

        /// <summary>
        /// Replaces an existing child with the same SymbolIndex; otherwise inserts the new child so
        /// that SymbolIndex order is kept.
        /// </summary>
        public void AddOrUpdateOrder(IVirtualOrderItem item)
        {
            bool order = UpdateOrder(item);
            if (!order)
            {
                for (int i = 0; i < _orders.Count; i++)
                {
                    // Inserts before the first child with a larger index. For example, with
                    // children at indices 0 and 2, adding index 1 places it at position 1. This
                    // keeps ascending order only if the list is already sorted.
                    if (_orders[i].SymbolIndex > item.SymbolIndex)
                    {
                        _orders.Insert(i, item);
                        return;
                    }
                }
                // No child has a larger index, or the list is empty, so the new child goes at the
                // end.
                _orders.Add(item);
            }
        }

        /// <summary>
        /// Replaces only the first child whose SymbolIndex matches and reports whether a match was
        /// found. The incoming item is stored as given, and its Parent is not set here.
        /// </summary>
        public bool UpdateOrder(IVirtualOrderItem item)
        {
            for (int i = 0; i < _orders.Count; i++)
            {
                if (_orders[i].SymbolIndex == item.SymbolIndex)
                {
                    _orders[i] = item;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes by SymbolIndex rather than by reference, so any child on the same leg index is
        /// removed even if it is a different instance. Only the first match is removed.
        /// </summary>
        public override bool Remove(IVirtualOrderItem item)
        {
            for (int i = 0; i < _orders.Count; i++)
            {
                if (_orders[i].SymbolIndex == item.SymbolIndex)
                {
                    _orders.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Flattens the group into its leaf VirtualOrderItem children by recursing into nested
        /// composites, keeping leg order. Children of any other IVirtualOrderItem type are left
        /// out.
        /// </summary>
        public IList<VirtualOrderItem> GetBaseChildItems()
        {
            List<VirtualOrderItem> result = new List<VirtualOrderItem>(_orders.Count);
            foreach (IVirtualOrderItem item in _orders)
            {
                VirtualOrderItem voItem = item as VirtualOrderItem;
                if (voItem != null)
                {
                    result.Add(voItem);
                }
                else
                {
                    CompositeVirtualOrderItem compItem = item as CompositeVirtualOrderItem;
                    if (compItem != null)
                    {
                        result.AddRange(compItem.GetBaseChildItems());
                    }
                }
            }
            return result;
        }

        #endregion



        /// <summary>
        /// The description text serves as the display string, so it follows whatever ValueOfFirst
        /// yields for OrderDesc.
        /// </summary>
        public override string ToString()
        {
            return OrderDesc;
        }

        #region OTHER HELPERS

        /// <summary>
        /// Default separator "/" for the joined column values.
        /// </summary>
        string Concat(RetDeleg<string, IVirtualOrderItem> del)
        {
            return Concat(del, "/");
        }

        /// <summary>
        /// Appends one value per child in leg order to a SeparatorStringBuilder, which handles the
        /// separators.
        /// </summary>
        string Concat(RetDeleg<string, IVirtualOrderItem> del, string separator)
        {
            SeparatorStringBuilder result = new SeparatorStringBuilder(separator);
            foreach (IVirtualOrderItem order in _orders)
            {
                result.Append(del.Invoke(order));
            }
            return result.ToString();
        }

        /// <summary>
        /// Removes empty elements, if there is no more left, return ""
        /// If all remaining elements are equal, returns that value
        /// Otherwise concatenates the rest and returns result
        /// </summary>
        string ConcatIfDifferent(RetDeleg<string, IVirtualOrderItem> del)
        {
            // Uses "/" as the separator.
            return ConcatIfDifferent(del, "/");
        }

        string ConcatIfDifferent(RetDeleg<string, IVirtualOrderItem> del, string separator)
        {
            // An empty group yields "" before any delegate is invoked.
            if (_orders.Count == 0)
                return "";
            IList<IVirtualOrderItem> list = _orders.StaticList;
            string[] strings = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                IVirtualOrderItem item = list[i];
                strings[i] = del.Invoke(item);
            }
            // Nulls and empty strings are dropped before comparing. For example, "1.5", "" and
            // "1.5" leave two equal entries.
            string[] distX = strings.Where(s=>!string.IsNullOrEmpty(s)).ToArray();
            bool same = false;
            if (distX.Length == 0)
                return "";
            // The local same is set as soon as a remaining entry differs from the first; if it
            // stays false, the single shared value is returned alone.
            for (int i = 1; i < distX.Length; i++)
            {
                if (distX[i] != distX[0])
                {
                    same = true;
                    break;
                }
            }
            if (!same)
                return distX[0];

            // Values that differ are all kept, including repeats. For example, "a", "b" and "a"
            // give "a/b/a".
            System.Text.StringBuilder result = new StringBuilder();
            for (int i = 0; i < distX.Length; i++)
            {
                if (i != 0)
                    result.Append(separator);
                result.Append(distX[i]);
            }
            return result.ToString();
        }

        /// <summary>
        /// Runs lazily, so _orders is read when the caller enumerates the result rather than when
        /// the property is read. Only consecutive repeats are skipped. For example, A, A, B, A
        /// yields A, B, A.
        /// </summary>
        IEnumerable<string> EnumerateIfDifferent(RetDeleg<string, IVirtualOrderItem> del)
        {
            // The sentinel starts as the "previous" value so that the first child's value is
            // always yielded, including a null value.
            const string HARD_TO_HAVE_A_COINCIDENCE_GUARDIAN_STRING = "HARD_TO_HAVE_A_COINCIDENCE_GUARDIAN_STRING";
            string s = HARD_TO_HAVE_A_COINCIDENCE_GUARDIAN_STRING;
            foreach (IVirtualOrderItem item in _orders)
            {
                string test = del.Invoke(item);
                // Compares only with the last yielded value, not with every earlier one, which is
                // why a value that comes back after a different one is yielded again.
                if (test != s)
                {
                    s = test;
                    yield return s;
                }
            }
        }

        #endregion
    }
}
