/*
 * Decides whether an order row is shown by testing it against a set of DictionaryFilterItem lists,
 * one per field. Each list is built with this filter as its container, so a change to any list can
 * call NotifyFilterUpdated, which raises FilterUpdated. Filter runs its checks in a fixed order
 * and rejects on the first one that fails: the always-visible set, the order id, the parent ids,
 * then field by field down to the date and time range. The lists are exposed internally so the UI
 * can edit them in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorraLin.Broker;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Orders;

namespace LorraLin.Interface.Core.Orders
{
    internal class OrderFilter : LorraLin.Common.UI.IDataFilter<IUiOrder>, IFilterItemContainer
    {
        /// <summary>
        /// The hidden ids work the other way from the other lists: a LongOrderID found here rejects
        /// the row.
        /// </summary>
        DictionaryFilterItem<long> _hiddenOrderIds;
        DictionaryFilterItem<string> _visibleOrderIds;
        DictionaryFilterItem<string> _visibleParentOrderIds;
        DictionaryFilterItem<string> _symbols;
        DictionaryFilterItem<string> _categories;
        DictionaryFilterItem<string> _accounts;
        DictionaryFilterItem<string> _brokers;
        DictionaryFilterItem<IxnoZa.Structures.StrategyAlgorithm> _strategies;
        DictionaryFilterItem<OrdStatus> _ordStatus;
        DictionaryFilterItem<ExecType> _execTypes;
        DictionaryFilterItem<HandlInst> _handlInst;
        DictionaryFilterItem<OrdType> _ordType;
        DictionaryFilterItem<Side> _side;
        DictionaryFilterItem<Exchange> _exchanges;
        DictionaryFilterItem<double> _price;
        DictionaryFilterItem<double> _orderQty;
        DictionaryFilterItem<DateTime> _dates;
        DictionaryFilterItem<DateTime> _startTime;
        DictionaryFilterItem<DateTime> _endTime;
        /// <summary>
        /// When true, a virtual item whose origin HandlInst is Manual is checked by its own OrderID
        /// against the visible parent ids, and the ParentOrderIDs test is skipped for it.
        /// </summary>
        bool _filterOnlyLegIndexParentOrderIds = true;

        /// <summary>
        /// Orders in this set pass Filter before any other check.
        /// </summary>
        HashSet<IUiOrder> _alwaysVisibleOrders = new HashSet<IUiOrder>();

        public OrderFilter()
        {
            _hiddenOrderIds = new DictionaryFilterItem<long>(this);
            _hiddenOrderIds.Clear();

            _visibleOrderIds = new DictionaryFilterItem<string>(this);
            _visibleParentOrderIds = new DictionaryFilterItem<string>(this);
            _symbols = new DictionaryFilterItem<string>(this);
            _categories = new DictionaryFilterItem<string>(this);
            _accounts = new DictionaryFilterItem<string>(this);
            _brokers = new DictionaryFilterItem<string>(this);
            _strategies = new DictionaryFilterItem<IxnoZa.Structures.StrategyAlgorithm>(this);
            _ordStatus = new DictionaryFilterItem<OrdStatus>(this);
            _execTypes = new DictionaryFilterItem<ExecType>(this);
            _handlInst = new DictionaryFilterItem<HandlInst>(this);
            _ordType = new DictionaryFilterItem<OrdType>(this);
            _side = new DictionaryFilterItem<Side>(this);
            _exchanges = new DictionaryFilterItem<Exchange>(this);
            _price = new DictionaryFilterItem<double>(this);
            _orderQty = new DictionaryFilterItem<double>(this);
            _startTime = new DictionaryFilterItem<DateTime>(this);
            _endTime = new DictionaryFilterItem<DateTime>(this);
            _dates = new DictionaryFilterItem<DateTime>(this);
        }

        /// <summary>
        /// Raised by NotifyFilterUpdated, which the filter items can reach because each was built
        /// with this filter as its container.
        /// </summary>
        public event Deleg<object> FilterUpdated;

        /// <summary>
        /// Example: a row whose OrderID is visible, whose ParentOrderIDs include a visible id and
        /// whose fields all match passes. The same row with an empty ParentOrderIDs list fails,
        /// because Any over an empty list is false.
        /// </summary>
        public bool Filter(IUiOrder item)
        {
            if (_alwaysVisibleOrders.Contains(item))
                return true;

            // check OrderID
            if (!_visibleOrderIds.IsSet(item.OrderID))
                return false;

            bool acceptedChild = false;
            // some LegIndex entries are children orders, and their ParentOrderIds is unimportant,
            // so check if we'll filter only LegIndex entries
            if (_filterOnlyLegIndexParentOrderIds)
            {
                // A row counts as a manual child only if it is a VirtualOrderItem with a
                // VirtualOrder whose OrigHandlInst is Manual.
                var child = item as VirtualOrderItem;
                // is it child order?
                if (child != null && child.VirtualOrder != null && child.VirtualOrder.OrigHandlInst == IxnoZa.Structures.HandlInst.Manual)
                {
                    if (!_visibleParentOrderIds.IsSet(child.OrderID))
                        return false;

                    acceptedChild = true;
                }
            }

            // Check parent orders
            if (!acceptedChild && !item.ParentOrderIDs.Any(orderId => IsVisibleParentOrderId(orderId)))
                return false;

            // BrokerOrder may be null. The HandlInst, OrdType and today's-order checks below apply
            // only when it is present.
            var order = item.BrokerOrder;

            // Check Symbol
            if (_hiddenOrderIds.IsSet(item.LongOrderID))
                return false;
            if (!_symbols.IsSet(item.Symbol))
                return false;

            // Check Category
            if (!_categories.IsSet(item.CategoryString))
                return false;

            // Check Account
            if (!_accounts.IsSet(item.ClientAccount))
                return false;
                
            //Check Broker
            if (!_brokers.IsSetAll && !item.IsInExecBrokers(_brokers))
                return false;

            // Check Strategies
            if (!_strategies.IsSet(item.StrategyAlgorithmValue))
                return false;

            // Check Status
            if (!_ordStatus.IsSet((OrdStatus)item.OrdStatusValue))
                return false;

            // Check ExecTypes
            if (!_execTypes.IsSet(item.ExecTypeValue))
                return false;

            // Check HandlInst
            if (order != null && !_handlInst.IsSet(order.HandlInst))
                return false;

            // Check OrdType
            if (order != null && !_ordType.IsSet(order.OrdType))
                return false;

            // Check Side
            if (!_side.IsSet(item.SideValue))
                return false;

            // Check Exchanges
            if (!_exchanges.IsSet(item.ExchangeCode))
                return false;

            // Check Price
            if (item.Price != null)
            {
                if (!_price.IsSet(item.Price.Value))
                    return false;
            }
            else if (!_price.IsSetAll && !_price.IsSet(double.MinValue))
                return false;

            // Check OrderQty
            if (item.OrderQty != null)
            {
                if (!_orderQty.IsSet(item.OrderQty.Value))
                    return false;
            }
            else if (!_orderQty.IsSet(double.MinValue))
                return false;


            // Check Dates
            if (!item.IsInDates(_dates))
            {
                if (_dates.Contains(DateTime.Today) && order != null && !order.IsTodayOrder)
                {
                    var parent = DirOrdDataManager.GetParentOrder(item.OrderID);
                    if (parent == null || !parent.BrokerOrder.IsTodayOrder)
                        return false;
                }
            }

            // The range applies when either bound is limited, and only the first value of each
            // list is used. Example: start 09:00 with end left at "all" gives the range 09:00 to
            // DateTime.MaxValue.
            if (!_startTime.IsSetAll || !_endTime.IsSetAll)
            {

                DateTime startTime = DateTime.MinValue;
                DateTime endTime = DateTime.MaxValue;


                if (_startTime.Count >= 1)
                    startTime = _startTime.Values.First();

                if (_endTime.Count >= 1)
                    endTime = _endTime.Values.First();

                // Check start/end
                if (!item.IsInTimeRange(startTime, endTime))
                    return false;
            }
            // else user selected "All Time" so just bypass time filter
            

            return true;
        }

        /// <summary>
        /// Explicit implementation, so only callers holding the container interface can raise
        /// FilterUpdated this way.
        /// </summary>
        void IFilterItemContainer.NotifyFilterUpdated()
        {
            if (FilterUpdated != null)
                FilterUpdated(this);
        }

        /// <summary>
        /// Read-only accessors: the lists are edited in place, and each list object stays the same
        /// for the filter's lifetime.
        /// </summary>
        internal DictionaryFilterItem<long> HiddenOrderIds { get { return _hiddenOrderIds; } }

        internal DictionaryFilterItem<string> VisibleOrderIds { get { return _visibleOrderIds; } }

        internal DictionaryFilterItem<string> VisibleParentOrderIds { get { return _visibleParentOrderIds; } }

        internal DictionaryFilterItem<string> Symbols { get { return _symbols; } }

        internal DictionaryFilterItem<string> Categories { get { return _categories; } }

        internal DictionaryFilterItem<string> Accounts { get { return _accounts; } }

        internal DictionaryFilterItem<string> Brokers { get { return _brokers; } }

        internal DictionaryFilterItem<IxnoZa.Structures.StrategyAlgorithm> Strategies { get { return _strategies; } }

        internal DictionaryFilterItem<OrdStatus> OrdStatus { get { return _ordStatus; } }

        internal DictionaryFilterItem<ExecType> ExecTypes { get { return _execTypes; } }

        internal DictionaryFilterItem<HandlInst> HandlInst { get { return _handlInst; } }

        internal DictionaryFilterItem<DateTime> Dates { get { return _dates; } }

        internal DictionaryFilterItem<OrdType> OrdType { get { return _ordType; } }

        internal DictionaryFilterItem<Side> Side { get { return _side; } }

        internal DictionaryFilterItem<double> Price { get { return _price; } }

        internal DictionaryFilterItem<Exchange> Exchanges { get { return _exchanges; } }

        internal DictionaryFilterItem<double> OrderQty { get { return _orderQty; } }

        internal DictionaryFilterItem<DateTime> StartTime { get { return _startTime; } }

        internal DictionaryFilterItem<DateTime> EndTime { get { return _endTime; } }

        /// <summary>
        /// Mutable public set. Adding an order here makes it pass Filter whatever the other lists
        /// hold.
        /// </summary>
        public HashSet<IUiOrder> AlwaysVisibleOrders { get { return _alwaysVisibleOrders; } }

        public bool FilterOnlyLegIndexParentOrderIds { get { return _filterOnlyLegIndexParentOrderIds; } set { _filterOnlyLegIndexParentOrderIds = value; } }

        /// <summary>
        /// Used by the parent-id check in Filter.
        /// </summary>
        bool IsVisibleParentOrderId(string orderId) => _visibleParentOrderIds.IsSet(orderId);
    }
}
