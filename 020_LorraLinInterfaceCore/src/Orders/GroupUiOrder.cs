/*
 * Presents a group of child orders as a single order row: its quantities, prices and filter checks
 * come from the children rather than from the group's own broker order. Children are held in a
 * dictionary keyed by OrderID, and the properties and the add, lookup and remove methods all take
 * that dictionary's own lock. AvgPx and Price each try a factor-weighted calculation first and
 * fall back to a quantity-weighted one. The private helpers signal "no result" by returning
 * double.MinValue, which the properties turn into null. The Calc helpers read the dictionary
 * without locking, so they rely on being called from inside those locked getters.
 */
using System.Collections.Generic;
using LorraLin.Common.Containers;
using LorraLin.Logging;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using IxnoZa.Structures;
using LorraLin.Fix.Text;
using EFMsgs;
using LorraLin.Broker;
using LorraLin.Interface.Core.Feeding;


namespace LorraLin.Interface.Core.Orders
{
    internal class GroupUiOrder : UiOrder, IUiOrderParent
    {
        /// <summary>
        /// Backing value for OpenQty. It holds only what was last assigned and is not computed from
        /// the children.
        /// </summary>
        double _openQty;
       
        /// <summary>
        /// Child orders keyed by OrderID, so a child added twice with the same ID keeps one entry,
        /// the later one. The dictionary is also the lock object for access to the children.
        /// </summary>
        readonly Dictionary<string, IUiOrder> _childOrders = new Dictionary<string, IUiOrder>();

        public GroupUiOrder(LorraLin.InterfaceServer.Core.IOrder order)
            : base(order)
        {
            // Gives the lock a name and registers its ordering relative to
            // DataManager.VirtualOrders.SyncRoot with DebugLock.
            DebugLock.SetLockName(_childOrders, "GroupUiOrder._childOrders");
            DebugLock.SetLockOrder(DataManager.VirtualOrders.SyncRoot, _childOrders);
        }

        override public bool IsGroup
        {
            get
            {
                return true;
            }
        }

        public override UiOrderCategory Category
        {
            get
            {
                return UiOrderCategory.Group;
            }
        }

        override public double? AvgPx
        {
            get
            {
                using (Safe.Lock(_childOrders))
                {
                    if (_childOrders.Count == 0)
                        return null;

                    // The factor-weighted sum is used when every child with an AvgPx has a broker
                    // order and a GroupQtyFactor. Otherwise the CumQty-weighted average is tried,
                    // and if that also has nothing to weigh, the result is null.
                    var avgPx = CalcAvgPxWeightedByPriceFactor();
                    if (avgPx != double.MinValue)
                        return avgPx;
                    avgPx = CalcAvgPxWeightedByQtys();
                    if (avgPx != double.MinValue)
                        return avgPx;
                    return null;
                }
            }
        }

        override public double? Price
        {
            get
            {
                using (Safe.Lock(_childOrders))
                {
                    if (_childOrders.Count == 0)
                        return null;

                    // The factor-weighted limit price needs Price, OrderQty, a broker order and a
                    // GroupQtyFactor on every child. If any child lacks one, the OrderQty-weighted
                    // average over the children that have both Price and OrderQty is used instead.
                    var limitPx = CalcLimitPxWeightedByPriceFactor();
                    if (limitPx != double.MinValue)
                        return limitPx;
                    limitPx = CalcLimitPxWeightedByQtys();
                    if (limitPx != double.MinValue)
                        return limitPx;
                    return null;
                }
            }
        }

        public override double? OrderQty
        {
            get
            {
                // Children with no OrderQty add nothing, and an empty group reports 0 rather than
                // null.
                double qty = 0;
                using (Safe.Lock(_childOrders))
                {
                    foreach (var order in _childOrders.Values)
                    {
                        var oqty = order.OrderQty;
                        if (oqty.HasValue)
                            qty += oqty.Value;
                    }
                }
                return qty;
            }
        }

        public override double? CumQty
        {
            get
            {
                // Follows the same summing rule as OrderQty: null CumQty values are skipped and an
                // empty group yields 0.
                double cumQty = 0;
                using (Safe.Lock(_childOrders))
                {
                    foreach (var order in _childOrders.Values)
                    {
                        var cqty = order.CumQty;
                        if (cqty.HasValue)
                            cumQty += cqty.Value;
                    }
                }
                return cumQty;
            }
        }

        /// <summary>
        /// Scans every entry in ChildOrderSync and keeps the GroupTotalQty from the entry with
        /// the latest SendReceiveTime. Returns decimal.MinValue when no entry has a value. Entries
        /// without a SendReceiveTime count as DateTime.MinValue, and because the comparison is
        /// strict they never win.
        /// </summary>
        public decimal GroupTotalQty
        {
            get
            {
                decimal gtq = decimal.MinValue;
                var time = System.DateTime.MinValue;
                // Takes the directory order sync root rather than the children's lock, because it
                // reads the shared ChildOrderSync list. The variable ctime holds a quantity, and
                // decimal.MinValue marks an entry with no value.
                using (Safe.Lock(DirOrdDataManager.OrderSyncRoot))
                {
                    foreach (var io in DirOrdDataManager.ChildOrderSync.Data)
                    {
                        var bo = (LorraLin.InterfaceServer.Core.IOrder)io.BrokerOrder;
                        var ctime = bo.GroupTotalQty;
                        var commitTime = io.SendReceiveTime ?? System.DateTime.MinValue;
                        if (ctime != decimal.MinValue)
                        {
                            if (commitTime > time)
                            {
                                gtq = ctime;
                                time = commitTime;
                            }
                        }
                    }
                }
                return gtq;
            }
        }

        public override double OpenQty
        {
            get
            {
                return _openQty;
            }
            set
            {
                _openQty = value;
            }
        }

        /// <summary>
        /// The group's quantity is its children's, so none of it remains to assign (0, 0).
        /// </summary>
        public override OrderQtys GetOrderQtys()
        {
            return new OrderQtys();
        }

        /// <summary>
        /// Returns a snapshot of the child orders taken under the dictionary's lock, so it does not
        /// reflect later adds and removes.
        /// </summary>
        public System.Collections.Generic.ICollection<IUiOrder> ChildOrders
        {
            get
            {
                using (Safe.Lock(_childOrders))
                {
                    return new List<IUiOrder>(_childOrders.Values);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any child matches, and an empty group matches nothing. IsInDates
        /// and IsInTimeRange below follow the same any-child rule.
        /// </summary>
        override public bool IsInExecBrokers(LorraLin.Common.Containers.ISet<string> brokers)
        {
            using (Safe.Lock(_childOrders))
            {
                if (_childOrders.Count == 0)
                    return false;

                foreach (IUiOrder childOrder in _childOrders.Values)
                {
                    if (childOrder.IsInExecBrokers(brokers))
                        return true;
                }

                return false;
            }
        }

        override public bool IsInDates(LorraLin.Common.Containers.ISet<System.DateTime> dates)
        {
            using (Safe.Lock(_childOrders))
            {
                if (_childOrders.Count == 0)
                    return false;

                foreach (IUiOrder childOrder in _childOrders.Values)
                {
                    if (childOrder.IsInDates(dates))
                        return true;
                }
                return false;
            }
        }

        public override bool IsInTimeRange(System.DateTime minTime, System.DateTime maxTime)
        {
            using (Safe.Lock(_childOrders))
            {
                if (_childOrders.Count == 0)
                    return false;

                foreach (IUiOrder childOrder in _childOrders.Values)
                {
                    if (childOrder.IsInTimeRange(minTime, maxTime))
                        return true;
                }
                return false;
            }
        }

        public void AddChildOrder(IUiOrder order)
        {
            // An order without an OrderID cannot be a dictionary key, so it is logged and dropped.
            if (order.OrderID == null)
            {
                Log.Error("Can't add Grouped Order child with null OrderID: [{0}]", order);
                return;
            }
            using (Safe.Lock(_childOrders))
            {
                _childOrders[order.OrderID] = order;
            }
        }

        public bool HasChildOrder(IUiOrder order)
        {
            using (Safe.Lock(_childOrders))
            {
                // Matches by OrderID only, so a different instance with the same ID also counts as
                // present.
                return _childOrders.ContainsKey(order.OrderID);
            }
        }

        internal void RemoveChildOder(IUiOrder uiOrder)
        {
            using (Safe.Lock(_childOrders))
            {
                // Removing an ID that is not present leaves the dictionary unchanged.
                _childOrders.Remove(uiOrder.OrderID);
            }
        }

        internal int NumChildOrders()
        {
            return _childOrders.Count;
        }

        /// <summary>
        /// Sums AvgPx × GroupQtyFactor over the children that have an AvgPx; for example, AvgPx 10
        /// with factor 0.5 and AvgPx 20 with factor 0.5 give 15. A child with an AvgPx but no
        /// broker order or no factor aborts the whole sum. If no child has an AvgPx, the result is
        /// also double.MinValue.
        /// </summary>
        private double CalcAvgPxWeightedByPriceFactor()
        {
            bool isSet = false;
            double totalAvgPx = 0;
            foreach (IUiOrder order in _childOrders.Values)
            {
                var avgPx = order.AvgPx;
                if (avgPx != null)
                {
                    isSet = true;
                    var parentOrder = order.BrokerOrder;
                    if (parentOrder == null)
                        return double.MinValue;
                    var brokerOrder = (InterfaceServer.Core.IOrder)parentOrder;
                    var priceFactor = brokerOrder.GroupQtyFactor;
                    if (priceFactor == double.MinValue)
                        return double.MinValue;
                    totalAvgPx += avgPx.Value * priceFactor;
                }
            }
            if (isSet)
                return totalAvgPx;
            return double.MinValue;
        }

        /// <summary>
        /// Computes the CumQty-weighted mean of the children's AvgPx: 10 on 100 and 20 on 300 give
        /// (1000 + 6000) / 400 = 17.5. Children without an AvgPx are skipped, a child with an AvgPx
        /// but no CumQty aborts, and a zero total CumQty yields double.MinValue.
        /// </summary>
        private double CalcAvgPxWeightedByQtys()
        {
            double totalQty = 0;
            double totalAvgPxWeighted = 0;
            foreach (IUiOrder order in _childOrders.Values)
            {
                var avgPx = order.AvgPx;
                var cumQty = order.CumQty;
                if (avgPx != null)
                {
                    if (cumQty == null)
                        return double.MinValue;
                    totalAvgPxWeighted += avgPx.Value * cumQty.Value;
                    totalQty += cumQty.Value;
                }
            }
            if (totalQty != 0)
                return totalAvgPxWeighted / totalQty;
            return double.MinValue;
        }

        /// <summary>
        /// Groups children by security code, preferring the integral symbol from FeedDataMngr when
        /// one exists. It takes each group's OrderQty-weighted mean of Price × GroupQtyFactor and
        /// adds the group means together. Example: one code at 10 × 1 for 100 and 12 × 1 for 300
        /// gives 4600 / 400 = 11.5; a second code at 5 × -1 for 200 adds -5, so the result is 6.5.
        /// </summary>
        private double CalcLimitPxWeightedByPriceFactor()
        {
            bool isSet = false;
            double totalWeightedLimitPx = 0;

            var priceBySecurityCodes = new Dictionary<string, QtyPricePair>();

            foreach (IUiOrder order in _childOrders.Values)
            {
                var price = order.Price;
                var qty = order.OrderQty;
                if (price == null || qty == null)
                    return double.MinValue;
                isSet = true;
                if (order.BrokerOrder == null)
                    return double.MinValue;
                var brokerOrder = (InterfaceServer.Core.IOrder)order.BrokerOrder;
                var priceFactor = brokerOrder.GroupQtyFactor;
                if (priceFactor == double.MinValue)
                    return double.MinValue;

                var securityCode = order.Symbol;
                var integralSymbol = FeedDataMngr.GetIntegralSymbol(securityCode);
                if (integralSymbol != null)
                    securityCode = integralSymbol;

                var qtyPricePair = Collections.GetOrCreate(priceBySecurityCodes, securityCode);
                // Price accumulates price × factor × qty here, a weighted sum that only becomes a
                // price after the division by Qty below.
                qtyPricePair.Price += price.Value * priceFactor * qty.Value;
                qtyPricePair.Qty += qty.Value;
            }

            foreach (var qtyPricePair in priceBySecurityCodes.Values)
            {
                totalWeightedLimitPx += qtyPricePair.Price / qtyPricePair.Qty;
            }

            if (isSet)
                return totalWeightedLimitPx;
            return double.MinValue;
        }

        /// <summary>
        /// Per-security accumulator for the limit-price calculation. It starts with zero quantity
        /// and a zero weighted sum.
        /// </summary>
        private class QtyPricePair
        {
            public double Qty;
            public double Price;

            public QtyPricePair()
            {
                Qty = 0;
                Price = 0;
            }

            public QtyPricePair(double qty, double price)
            {
                Qty = qty;
                Price = price;
            }
        }

        /// <summary>
        /// Computes the OrderQty-weighted mean of the children's limit prices, skipping children
        /// without a Price or OrderQty. A zero total quantity yields double.MinValue.
        /// </summary>
        private double CalcLimitPxWeightedByQtys()
        {
            double totalQty = 0;
            double totalLimitPxWeighted = 0;
            foreach (IUiOrder order in _childOrders.Values)
            {
                var price = order.Price;
                var oqty = order.OrderQty;
                if (price != null && oqty != null)
                {
                    totalLimitPxWeighted += price.Value * oqty.Value;
                    totalQty += oqty.Value;
                }
            }
            if (totalQty != 0)
                return totalLimitPxWeighted / totalQty;
            return double.MinValue;
        }
    }
}
