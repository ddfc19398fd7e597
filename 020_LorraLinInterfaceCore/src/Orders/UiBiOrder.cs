/*
 * Represents a BI parent order row and works out how much of its quantity is already assigned to
 * child orders, manual executions and robot orders. GetBiOrderQtys gathers those totals from
 * OrderUtils, DataManager and the server-side AssignedRobotQty. It derives the remaining quantity
 * two ways: once from the locally counted robot quantity and once from the server's figure.
 * UpdateAssignedQtyString takes the virtual, real and directory order locks, refreshes the robot
 * adapter list, and caches both a display string and a numeric total for AssignedQty and
 * AssignedQtyValue. The child and robot lists are plain lists, and each of the methods that adds
 * to them skips duplicates.
 */
using System.Collections.Generic;
using LorraLin.Broker;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Robot.Orders;
using System;
using System.Linq;
using System.Text;
using LorraLin.Fix.Text;
using EFMsgs;

namespace LorraLin.Interface.Core.Orders
{
    internal class UiBiOrder : UiOrder, IUiOrderParent
    {
        double _openQty;
        /// <summary>
        /// Display string cached by UpdateAssignedQtyString. It is null until first computed, and
        /// AssignedQty then reuses it until the next refresh.
        /// </summary>
        string _assignedQty = null;
        string _introducingFirm = null;
        /// <summary>
        /// Cached manual execution total, where NaN means not loaded. DirtyManualExecutionQty
        /// resets it so that the next GetBiOrderQtys fetches it again.
        /// </summary>
        double _manualExecutionQty = double.NaN;
        double _maxShow = double.NaN;
        /// <summary>
        /// Server-based assigned total from the last UpdateAssignedQtyString; it stays NaN until
        /// that has run once.
        /// </summary>
        double _assignedQtyValue = double.NaN;

        List<IUiOrder> _childOrders = new List<IUiOrder>();
        List<VoRobotOrderAdapter> _robotOrders = new List<VoRobotOrderAdapter>();

        public UiBiOrder(LorraLin.InterfaceServer.Core.IOrder order) : base(order)
        {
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

        public override string OrderDescription
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" BI #");
                sb.Append(OrderID);
                sb.Append(" - ");
                sb.Append(Symbol);
                sb.Append(" ");
                sb.Append(OrderUtils.Convert(SideValue));
                return sb.ToString();
            }
        }

        public string AssignedQty
        {
            get
            {
                // The string is computed on first use only. Remarks from the server order, when
                // present, are appended in parentheses on every read and are not cached.
                var value = _assignedQty;
                if (value == null)
                    value = UpdateAssignedQtyString();

                var order = _order as InterfaceServer.Core.Order;
                if (order != null)
                {
                    var remarks = order.AssignedQtyRemarks;
                    if (!string.IsNullOrEmpty(remarks))
                        value += " (" + order.AssignedQtyRemarks + ")";
                }
                return value;
            }
        }

        public double AssignedQtyValue
        {
            get
            {
                return _assignedQtyValue;
            }
        }

        public string IntroducingFirm
        {
            get
            {
                return _introducingFirm;
            }
            set
            {
                _introducingFirm = value;
            }
        }

        public double MaxShow
        {
            get
            {
                return _maxShow;
            }
            set
            {
                _maxShow = value;
            }
        }

        public ICollection<IUiOrder> ChildOrders
        {
            get
            {
                // Returns the internal list itself rather than a copy, so callers share the same
                // instance and see later additions.
                return _childOrders;
            }
        }

        public List<VoRobotOrderAdapter> RobotOrders
        {
            get
            {
                return _robotOrders;
            }
        }

        public override string Status
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                var order = (IFixOrder)_order;
                // Pending approval gets a fixed literal label, and every other status goes through
                // OrderUtils.Convert.
                if (order.OrdStatus == LorraLin.Fix.OrdStatus.PendingApproval)
                    sb.Append("Aprovação pend.");
                else
                    sb.Append(OrderUtils.Convert(order.OrdStatus));
                return sb.ToString();
            }
        }

        public override OrderQtys GetOrderQtys()
        {
            return GetBiOrderQtys();
        }

        /// <summary>
        /// Extends the base remaining quantities with the totals they were derived from, so that
        /// callers can show the breakdown.
        /// </summary>
        internal class BiOrderQtys : OrderQtys
        {
            public double BiOpenQty;
            public double ChildTotalQty;
            public long RobotTotalQtyLocal;
            public long RobotTotalQty;
            public int RobotCumQty;
            public double ManualExecTotalQty;

            public string GetRobotAssignedQtyDebugString(UiBiOrder order, bool lineBreaks)
            {
                string s = lineBreaks ? Environment.NewLine : "  ";

                var bo = (InterfaceServer.Core.IOrder)order.BrokerOrder;
                // When lineBreaks is set, the server figure goes on its own line; otherwise two
                // spaces separate it. RobotTotalQtyLocal is shown under the AlgoTotalQty label.
                return
                    string.Format("qty = ChildTotalQty({0}) + ManualExecTotalQty({1}) + AlgoTotalQty({2})" +
                    s + "Server's AssignedRobotQty={3}",
                    ChildTotalQty, ManualExecTotalQty, RobotTotalQtyLocal, bo.AssignedRobotQty);
            }
        }

        internal class BiOrderCashQtys
        {
            public string Error = null;
            public double RobotTotalCashQtyLocal = double.NaN;
            public double RemainingUsingLocalTotalCashQtys = double.NaN;
        }

        public UiBiOrder.BiOrderQtys GetBiOrderQtys()
        {

            var bo = (InterfaceServer.Core.IOrder)BrokerOrder;
            var results = new UiBiOrder.BiOrderQtys();
            var parentOrderId = bo.OrderID;

            results.ChildTotalQty = OrderUtils.GetChildOrderTotalQtyForParentOrderId(parentOrderId);

            var manualExecTotalQty = _manualExecutionQty;
            if (double.IsNaN(manualExecTotalQty))
            {
                manualExecTotalQty = OrderUtils.GetManualExecutionQtyForParentOrderId(parentOrderId);
                _manualExecutionQty = manualExecTotalQty;
            }
            results.ManualExecTotalQty = manualExecTotalQty;

            // Open quantity of the parent itself, with a missing OrderQty or CumQty counted as 0.
            results.BiOpenQty = (bo.OrderQty??0) - (bo.CumQty??0);
            DataManager.GetRobotOrderQtysForParentOrderId(parentOrderId, out results.RobotCumQty, out results.RobotTotalQtyLocal);

            var robotOrderTotalQtyAssigned = bo.AssignedRobotQty;
            // A NaN AssignedRobotQty means the server has given no figure, so the local robot
            // total stands in. Otherwise the server value is truncated to an integer, so 250.7
            // becomes 250.
            if (double.IsNaN(robotOrderTotalQtyAssigned))
            {
                results.RobotTotalQty = results.RobotTotalQtyLocal;
            }
            else
            {
                results.RobotTotalQty = (int)robotOrderTotalQtyAssigned;
            }

            var bioQty = (bo.OrderQty??0);
            // Example: OrderQty 1000, ChildTotalQty 300 and ManualExecTotalQty 100 leave 600
            // unassigned. With a local robot total of 200 and a server robot total of 250, the
            // remaining values are 400 and 350. Math.Round rounds halves to even, and both results
            // are clamped to 0 when the order is over-assigned.
            var quantityUnassignedLocal = (long)Math.Round(bioQty - results.ChildTotalQty - results.ManualExecTotalQty);
            results.RemainingQtyUsingLocalTotalQtys = quantityUnassignedLocal - results.RobotTotalQtyLocal;
            results.RemainingQtyUsingServerTotalQtys = quantityUnassignedLocal - results.RobotTotalQty;
            if (results.RemainingQtyUsingLocalTotalQtys < 0)
                results.RemainingQtyUsingLocalTotalQtys = 0;
            if (results.RemainingQtyUsingServerTotalQtys < 0)
                results.RemainingQtyUsingServerTotalQtys = 0;

            // The quantity of an executor scheduled for this order is added to RobotTotalQtyLocal
            // only after the remaining values are computed. It therefore shows in the robot total
            // but does not reduce the remaining quantities.
            var schedule = DirOrdDataManager.BiExecutorScheduler.GetSchedule(this);
            if (schedule != null)
            {
                var executor = schedule.Executor as VoBiOrderExecutor;
                if (executor != null)
                {
                    var justCommittedQuantity = executor.QuickOrder.VirtualOrder.OrderQty;
                    results.RobotTotalQtyLocal += justCommittedQuantity;
                }
            }
            return results;
        }

        public UiBiOrder.BiOrderCashQtys GetBiOrderCashQtys()
        {
            var results = new UiBiOrder.BiOrderCashQtys();
            var bo = (InterfaceServer.Core.IOrder)BrokerOrder;
            var parentOrderId = bo.OrderID;

            // A non-empty error returns at once, leaving RemainingUsingLocalTotalCashQtys as NaN.
            string error = DataManager.GetRobotOrderCashQtysForParentOrderId(parentOrderId, out results.RobotTotalCashQtyLocal);
            if (!string.IsNullOrEmpty(error))
            {
                results.Error = error;
                return results;
            }

            var cashQty = this.CashQty??0;

            // The result is not clamped: CashQty 50,000 against 20,000 of robot cash leaves
            // 30,000, and more robot cash than CashQty gives a negative value.
            results.RemainingUsingLocalTotalCashQtys = cashQty - results.RobotTotalCashQtyLocal;
            return results;
        }

        public string UpdateAssignedQtyString()
        {
            // Holds all three roots for the whole refresh, so the totals and the virtual order
            // scan read one consistent state.
            using (LorraLin.Common.Utils.Safe.LockMulti(
                DataManager.VirtualOrders.SyncRoot,
                DataManager.RealOrders.SyncRoot,
                DirOrdDataManager.OrderSyncRoot))
            {
                var assignment = GetBiOrderQtys();

                // Adds the robot adapters of this order's virtual orders that are not yet in the
                // list, matching on virtual order ID.
                foreach (var voItem in DataManager.BaseVirtualOrders.Data)
                {
                    if (voItem.ParentOrderID != OrderID)
                        continue;
                    if (voItem.RobotOrderAdapter == null)
                        continue;
                    if (!_robotOrders.Any(r => r.VirtualOrderId == voItem.VirtualOrderIdValue))
                        _robotOrders.Add(voItem.RobotOrderAdapter);
                }

                var totalAssigned = assignment.ChildTotalQty + assignment.ManualExecTotalQty + assignment.RobotTotalQty;
                _assignedQtyValue = totalAssigned;

                // When the server robot total is below the local one, both figures are shown. For
                // example, child 300, manual 100, server robot 200 and local robot 250 give "600
                // (Local: 650)". N0 formatting follows the current culture's group separator.
                if (assignment.RobotTotalQty >= assignment.RobotTotalQtyLocal)
                    _assignedQty = totalAssigned.ToString("N0");
                else
                {
                    var realTotalAssigned = assignment.ChildTotalQty + assignment.ManualExecTotalQty + assignment.RobotTotalQtyLocal;
                    _assignedQty = string.Format("{0:N0} (Local: {1:N0})", totalAssigned, realTotalAssigned);
                }

                return _assignedQty;
            }
        }

        public override bool IsInDates(LorraLin.Common.Containers.ISet<System.DateTime> dates)
        {
            // TransactTime takes precedence, and SendReceiveTime is checked only when TransactTime
            // is absent. An order with neither matches no date.
            if (TransactTime.HasValue)
            {
                if (dates.Contains(TransactTime.Value.Date))
                    return true;
            }
            else if (SendReceiveTime.HasValue)
            {
                if (dates.Contains(SendReceiveTime.Value.Date))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A child already in the list (each of its reports comes here) is not added again.
        /// </summary>
        public void AddChildOrder(IUiOrder order)
        {
            if (!_childOrders.Contains(order))
                _childOrders.Add(order);
        }

        public void DirtyManualExecutionQty()
        {
            _manualExecutionQty = double.NaN;
        }

        public override string ToString()
        {
            return "BI: " + base.ToString();
        }

        internal void UpdateRobotOrders(VoRobotOrderAdapter rbo)
        {
            // Robot orders are unique by VirtualOrderId, so a second adapter for the same ID is
            // ignored.
            if (_robotOrders.Any(r => r.VirtualOrderId == rbo.VirtualOrderId))
                return;

            _robotOrders.Add(rbo);
        }

        internal void RemoveRobotOrders(VoRobotOrderAdapter rbo)
        {
            // Removes the first entry with the same VirtualOrderId; an unknown ID leaves the list
            // unchanged.
            for (int i = 0; i < _robotOrders.Count; ++i)
            {
                if (_robotOrders[i].VirtualOrderId != rbo.VirtualOrderId)
                    continue;

                _robotOrders.RemoveAt(i);
                return;
            }
        }
    }
}
