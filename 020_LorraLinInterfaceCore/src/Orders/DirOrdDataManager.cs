/*
 * Keeps the client's tables of direct orders and executions, and the IDs that key them. Parent
 * orders (BI orders and the group and basket parents), child orders, a merged child/virtual-order
 * view and executions each live in a CompositeDataSync keyed by a long, which comes from the
 * string order or exec ID through GetLongOrderId or GetLongExecId. Broker reports enter at
 * OnExecutionReport, which dispatches on ReportType to OnBiOrder, OnBiOrderReplace, OnChildOrder
 * or OnExecution. Child updates attach the order to a group or basket parent through CheckGroup
 * and queue parent recalculations, which a background thread applies in UpdateParentOrder. Init
 * has to run before any report arrives, because every handler reads the registry it stores.
 * History requests are numbered and tracked so that each incoming report can advance a progress
 * callback.
 */
using HandlInst = IxnoZa.Structures.HandlInst;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Broker;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders
{
    /// <summary>
    /// Base for a Direct Ordes system
    /// </summary>
    public static class DirOrdDataManager
    {

        /// <summary>
        /// The two recalculations the background parent queue can run; each queued tuple pairs a
        /// parent's long ID with one of them.
        /// </summary>
        private enum ParentOrderUpdate { AssignedQty, OpenQty };

        /// <summary>
        /// Raised by OnBiOrder for each BI report it processes, while it holds the virtual-order,
        /// real-order and parent locks. A stale report that is ignored does not raise it.
        /// </summary>
        internal static event Deleg<UiBiOrder> BiOrderUpdated;

        /// <summary>
        /// Raised at the end of OnChildOrder, inside its locks, but only when ReceivingInitialState
        /// is false and sounds are not muted. The bulk restatement after a login therefore does not
        /// reach listeners.
        /// </summary>
        public static event Deleg<IUiOrder> ChildOrderUpdated;

        /// <summary>A replace or cancel of the order the server refused (35=9), after the order took the reject's status.</summary>
        public static event Deleg<IUiOrder, IOrderCancelReject> ChildOrderCancelRejected;

        /// <summary>
        /// Holds BI orders, the "G n" group parents and the basket parents. Its SyncRoot is
        /// OrderSyncRoot, which the constructor passes to the other three syncs.
        /// </summary>
        private static CompositeDataSync<long, IUiOrder> _parentOrderSync;
        /// <summary>
        /// Child orders keyed by UiOrder.GetOrderKey. Updates pushed here are also forwarded into
        /// the merged view through the adapter that the static constructor adds.
        /// </summary>
        private static CompositeDataSync<long, IUiOrder> _childOrderSync;
        /// <summary>
        /// Merged view fed from three sources: child orders, visible BI/DSA virtual orders, and
        /// real orders that are grandchildren of an algorithmic virtual order.
        /// </summary>
        private static CompositeDataSync<long, IUiOrder> _childOrderOrVoDataSync;
        /// <summary>
        /// Executions keyed by UiExec.GetExecKey. A busted execution stays in the table and is
        /// flagged with IsCanceled rather than removed.
        /// </summary>
        private static CompositeDataSync<long, IUiOrder> _executionDataSync;
        /// <summary>
        /// Maps order ID strings that do not parse as Int64 to synthetic negative longs. Numeric
        /// IDs are parsed by GetExsitingLongOrderId and are not stored here. Reset leaves this map
        /// intact.
        /// </summary>
        private static Dictionary<string, long> _orderIdStrings = new Dictionary<string, long>();
        /// <summary>
        /// The exec-ID counterpart of _orderIdStrings, used by GetLongExecId and
        /// GetExsitingLongExecId. OnExecution removes an entry when a report with a real ExecID
        /// replaces a row keyed by its system ID.
        /// </summary>
        private static Dictionary<string, long> _execIdStrings = new Dictionary<string, long>();
        /// <summary>
        /// Set by Init. Handlers, request senders and popups resolve the broker, server, format
        /// provider and forms through it.
        /// </summary>
        private static IRegistry _context = null;
        /// <summary>
        /// Created on first use by GetParentQueue, whose consumer thread runs UpdateParentOrder.
        /// Reset clears the queued items but keeps the queue.
        /// </summary>
        private static ProducerConsumerQueue<tuple<long, ParentOrderUpdate>> _parentOrderUpdateQueue = null;
        /// <summary>
        /// Filled from user config by Load or through the BiExecutors setter. OnStrategyValue does
        /// nothing while it is null or empty.
        /// </summary>
        private static List<BiFilterExecutor> _biExecutors = null;
        /// <summary>
        /// Applied to each BI order in OnBiOrder and in RefreshAllBiOrderUpdaters. It holds the
        /// shared symbol/side color updater while that updater exists.
        /// </summary>
        private static RareWriteList<IUiOrderUpdater> _biOrderUpdaters = new RareWriteList<IUiOrderUpdater>();
        /// <summary>
        /// Shared updater created by GetOrCreateCompositeSymbolSideColorUpdater.
        /// CheckRemoveCompositeSymbolSideColorUpdater drops it once its inner list is empty.
        /// </summary>
        private static CompositeColorUpdater _compositeSymbolSideColorUpdater = null;
        /// <summary>
        /// Created in Init. A pending replace or pending cancel of a BI order calls CancelSchedule
        /// on it.
        /// </summary>
        private static BiExecutorScheduler _biExecutorScheduler;

        /// <summary>
        /// Refreshes MarketPrice on every BI parent from the last strategy value for its symbol,
        /// under the parent lock. A BI order is counted in the logged total only when its price was
        /// NaN or moved by more than 1e-10. The new price is assigned either way. Example: 10.50 to
        /// 10.50 is assigned but not counted; NaN to 10.50 is counted. Symbols without a value, or
        /// whose last price is NaN, are left alone.
        /// </summary>
        internal static void UpdateBiOrdersWithStrategyValues()
        {
            int updCnt = 0;
            lock (ParentOrderSync.SyncRoot)
            {
                foreach (var o in ParentOrderSync.Data)
                {
                    var biO = o as UiBiOrder;
                    if (biO != null)
                    {
                        var lastValue = StrategyValueManager.Instance.GetLastStrategyValue(o.Symbol);
                        if (lastValue != null)
                        {
                            double price = Utils.GetLastPriceDouble(lastValue);
                            if (!double.IsNaN(price))
                            {
                                if (double.IsNaN(biO.MarketPrice) || Math.Abs(price - biO.MarketPrice) > 1e-10)
                                {
                                    updCnt++;
                                }
                                biO.MarketPrice = price;
                            }
                        }
                    }
                }
            }
            Log.Info("BI Orders price updated for {0} orders", updCnt);
        }

        internal static RareWriteList<IUiOrderUpdater> BiOrderUpdaters
        {
            get { return _biOrderUpdaters; }
        }

        /// <summary>
        /// The setter does not raise HasBiExecutorsChanged. Callers follow it with
        /// NotifyHasBiExecutorsChanged when listeners must learn of the new list.
        /// </summary>
        internal static List<BiFilterExecutor> BiExecutors
        {
            get { return _biExecutors; }
            set
            {
                _biExecutors = value;
            }
        }

        internal static BiExecutorScheduler BiExecutorScheduler
        {
            get { return _biExecutorScheduler; }
        }

        /// <summary>
        /// Raised by NotifyHasBiExecutorsChanged with the current executor list, which can be null.
        /// </summary>
        internal static event Action<List<BiFilterExecutor>> HasBiExecutorsChanged;

        /// <summary>
        /// The lock that guards parent-order state and the group map. CheckGroup, GetParentQueue,
        /// the lookups and the BI updater code lock on it.
        /// </summary>
        public static object OrderSyncRoot { get { return ParentOrderSync.SyncRoot; } }

        public static CompositeDataSync<long, IUiOrder> ParentOrderSync { get { return _parentOrderSync; } }

        public static CompositeDataSync<long, IUiOrder> ChildOrderSync { get { return _childOrderSync; } }

        public static CompositeDataSync<long, IUiOrder> ChildOrderOrVoDataSync { get { return _childOrderOrVoDataSync; } }

        public static CompositeDataSync<long, IUiOrder> ExecutionDataSync { get { return _executionDataSync; } }

        /// <summary>
        /// Counter for artificial exec IDs of the form "inc n". OnExecution uses it when a report
        /// has no ExecID, no SystemExecID and no MsgSeqNum.
        /// </summary>
        private static int _incrementalExecId;
        /// <summary>
        /// Request numbers start at 1. The counter is incremented under the _pendingMassStatusReqs
        /// lock, so two Send calls cannot get the same ID.
        /// </summary>
        private static int _nextMassStatusReqID;
        /// <summary>
        /// Request progress keyed by the ID string written into the outgoing request.
        /// OnExecutionReport finds the entry by the MassStatusReqID that comes back on each report.
        /// </summary>
        private static Dictionary<string, PendingMassStatusReq> _pendingMassStatusReqs = new Dictionary<string, PendingMassStatusReq>();
        /// <summary>
        /// Locally sent child orders waiting for their first server report, keyed by ClOrdID. Only
        /// AddPendingNewChildOrder adds entries. OnChildOrder removes an entry when the real report
        /// replaces the placeholder.
        /// </summary>
        private static Dictionary<string, Broker.IOrder> _pendingChildOrders = new Dictionary<string, Broker.IOrder>();

        /// <summary>
        /// One group parent per (Symbol, ClientAccount) pair, created by CheckGroup for children
        /// that have no parent or a "G " parent.
        /// </summary>
        private static Dictionary<tuple<string, string>, UiOrder> _groupParentOrders = new Dictionary<tuple<string, string>, UiOrder>();

        /// <summary>
        /// Order IDs, with leading zeros trimmed, whose executions were already requested. A
        /// repeated request for them sends nothing until Reset clears the set.
        /// </summary>
        private static DictionarySet<string> _requestedExecutionsForOrderIds = new DictionarySet<string>();
        /// <summary>
        /// Order IDs, trimmed the same way, whose DSA messages were already requested;
        /// RequestDsaMessages skips them.
        /// </summary>
        private static HashSet<string> _requestedDsaMessagesForOrderIds = new HashSet<string>();
        /// <summary>
        /// Parent order IDs, trimmed the same way, whose child fills were already requested;
        /// RequestChildOrders skips them.
        /// </summary>
        private static DictionarySet<string> _requestedChildForParentOrderIds = new DictionarySet<string>();

        /// <summary>
        /// Most recent UiExec per OrderID as strings, overwritten by each execution OnExecution
        /// processes for that order.
        /// </summary>
        private static Dictionary<string, UiExec> _lastExecutionByOrderId = new Dictionary<string, UiExec>();

        /// <summary>
        /// Number for the next "G n" group parent. It starts at 1 and is not reset by Reset.
        /// </summary>
        private static int _nextGroupOrderID = 1;

        /// <summary>
        /// SystemExecIdPrefix starts the exec IDs built from SystemExecID. LocalOrderIdPrefix
        /// starts the order IDs that GenerateInterfaceOrderId assigns to locally created orders.
        /// </summary>
        public const string SystemExecIdPrefix = "s ";
        public const string ManualFillExecIdPrefix = "man ";
        public const string LocalOrderIdPrefix = "Int ";

        /// <summary>
        /// Incremented atomically by GenerateInterfaceOrderId, so the first local ID is "Int 1".
        /// </summary>
        private static int _lastInterfaceOrderID = 0;

        /// <summary>
        /// Decremented atomically, so synthetic IDs come out as -1, -2 and so on, apart from
        /// exchange IDs that parse as positive numbers.
        /// </summary>
        private static long _lastUniqueOrderId = 0;
        private static long _lastUniqueExecId = 0;

        /// <summary>
        /// Returns a copy taken under the pending lock, so callers can enumerate it while reports
        /// keep arriving.
        /// </summary>
        public static ICollection<Broker.IOrder> PendingChildOrders
        {
            get { lock (_pendingChildOrders) return new List<Broker.IOrder>(_pendingChildOrders.Values); }
        }

        /// <summary>
        /// The field initializers run before this body, so _tradeBustExecutions and
        /// _pendingChildOrders already exist when their lock names are set. The three dependent
        /// syncs get the parent sync's SyncRoot at construction.
        /// </summary>
        static DirOrdDataManager()
        {
            _parentOrderSync = new CompositeDataSync<long, IUiOrder>(UiOrder.GetOrderKey);
            _childOrderSync = new CompositeDataSync<long, IUiOrder>(UiOrder.GetOrderKey, _parentOrderSync.SyncRoot);
            _executionDataSync = new CompositeDataSync<long, IUiOrder>(UiExec.GetExecKey, _parentOrderSync.SyncRoot);
            _childOrderOrVoDataSync = new CompositeDataSync<long, IUiOrder>(UiOrder.GetOrderOrVoKey, _parentOrderSync.SyncRoot);
            DebugLock.SetLockName(OrderSyncRoot, "DirOrdDataManager.OrderSyncRoot");
            DebugLock.SetLockName(_childOrderSync.SyncRoot, "DirOrdDataManager.ChildOrderSync.SyncRoot");
            DebugLock.SetLockName(_childOrderOrVoDataSync.SyncRoot, "DirOrdDataManager.ChildOrderOrVoDataSync.SyncRoot");
            DebugLock.SetLockName(_executionDataSync.SyncRoot, "DirOrdDataManager.ExecutionDataSync.SyncRoot");
            DebugLock.SetLockName(_tradeBustExecutions, "DirOrdDataManager.TradeBustExecutions.SyncRoot");
            DebugLock.SetLockName(_pendingChildOrders, "DirOrdDataManager._pendingChildOrders");
            // Every child order pushed into _childOrderSync is also forwarded into the
            // combined child/virtual-order view, unless ConvertIfNoRobotChildOrderPresent returns
            // null.
            _childOrderSync.AddSync(new AdapterDataSync<IUiOrder, IUiOrder>(_childOrderOrVoDataSync, ConvertIfNoRobotChildOrderPresent));
            // Declares, for DebugLock, the order in which these sync roots are to be nested. The
            // multi-lock calls in this class list them in a matching order.
            DebugLock.SetLockOrder(
                DataManager.VirtualOrders.SyncRoot,
                DataManager.VisibleVirtualOrders.SyncRoot,
                _childOrderSync.SyncRoot,
                _childOrderOrVoDataSync.SyncRoot,
                _parentOrderSync.SyncRoot,
                _executionDataSync.SyncRoot);
            // Visible virtual orders reach the merged view only through ConvertIfBiChildOrDsa,
            // which lets algorithmic and manual orders that already have an OrderID pass.
            DataManager.VisibleVirtualOrders.AddSync(new AdapterDataSync<IVirtualOrderItem, IUiOrder>(_childOrderOrVoDataSync, ConvertIfBiChildOrDsa));
            // Real orders reach the merged view only through ConvertIfBiGrandchild. As a side
            // effect, each one that passes queues an open-quantity recalculation of its
            // algorithmic parent.
            DataManager.RealOrders.AddSync(new AdapterDataSync<IRealOrderItem, IUiOrder>(_childOrderOrVoDataSync, ConvertIfBiGrandchild));
        }

        /// <summary>
        /// A child without an OrderID is dropped. If the merged view already holds a RealOrderItem
        /// under the same long key, the server's real order stays and the child copy is not
        /// forwarded.
        /// </summary>
        private static IUiOrder ConvertIfNoRobotChildOrderPresent(IUiOrder order)
        {
            if (order.OrderID == null)
                return null;
            IUiOrder existing = _childOrderOrVoDataSync.Get(order.LongOrderID);
            //if we had received a child order from the server, use that
            if (existing is RealOrderItem)
                return null;
            return order;
        }

        /// <summary>
        /// Passes an item when its virtual order exists, was handled as Algorithmic or Manual, and
        /// has an OrderID. Anything else returns null and stays out of the merged view.
        /// </summary>
        private static IUiOrder ConvertIfBiChildOrDsa(IVirtualOrderItem item)
        {
            VirtualOrder vOrder = item.VirtualOrder;
            if (vOrder != null)
            {
                if (vOrder.OrigHandlInst == HandlInst.Algorithmic || vOrder.OrigHandlInst == HandlInst.Manual)
                {
                    //Don't show orders without an order ID.
                    if (vOrder.OrderID != null)
                    {
                        return item as IUiOrder;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Passes a real order whose virtual order is algorithmic and whose own ID and
        /// virtual-order ID are both set. The string overload of ScheduleUpdateOpenQty interns the
        /// virtual order's ID if it is new.
        /// </summary>
        private static IUiOrder ConvertIfBiGrandchild(IRealOrderItem item)
        {
            var vOrder = DataManager.GetVirtualOrder(item.VirtualOrderId);
            if (vOrder != null && vOrder.OrigHandlInst == HandlInst.Algorithmic && vOrder.OrderID != null && item.OrderId != null)
            {
                var realOrder = item as RealOrderItem;
                ScheduleUpdateOpenQty(vOrder.OrderID);
                return realOrder;
            }
            return null;
        }

        /// <summary>
        /// Stores the registry and subscribes to execution reports, cancel rejects, robot-client
        /// connects and strategy values. It also creates the executor scheduler, so it must run
        /// before reports arrive and before any BI replace is handled.
        /// </summary>
        public static void Init(IRegistry context)
        {
            _context = context;
            var interfaceBroker = _context.Get<InterfaceBroker>();
            interfaceBroker.Execution += OnExecutionReport;
            interfaceBroker.CancelReject += OnCancelReject;
            _biExecutorScheduler = new BiExecutorScheduler();
            ClientManager.RobotClient.Connected += OnConnected;
            StrategyValueManager.Instance.StrategyValue += OnStrategyValue;
        }

        /// <summary>
        /// Takes every table's lock at once, so no handler sees a half-cleared state. The
        /// string-to-long ID maps, the group counter and the local ID counters are kept, so an ID
        /// seen before a reset maps to the same long afterwards.
        /// </summary>
        public static void Reset()
        {
            using (Safe.LockMulti(_childOrderSync.SyncRoot, _childOrderOrVoDataSync.SyncRoot, _parentOrderSync.SyncRoot, _executionDataSync.SyncRoot, _pendingMassStatusReqs, _lastExecutionByOrderId, _requestedChildForParentOrderIds, _requestedExecutionsForOrderIds, _pendingChildOrders, _requestedDsaMessagesForOrderIds))
            {
                _parentOrderSync.Clear();
                _childOrderSync.Clear();
                _childOrderOrVoDataSync.Clear();
                _executionDataSync.Clear();
                _lastExecutionByOrderId.Clear();
                _pendingMassStatusReqs.Clear();
                _requestedChildForParentOrderIds.Clear();
                _requestedExecutionsForOrderIds.Clear();
                _pendingChildOrders.Clear();
                _groupParentOrders.Clear();
                _requestedDsaMessagesForOrderIds.Clear();
                if (_parentOrderUpdateQueue != null)
                {
                    _parentOrderUpdateQueue.Clear();
                }
            }
        }

        /// <summary>
        /// Starts true and is set true again by OnConnected. While it is true, OnChildOrder raises
        /// no sounds or ChildOrderUpdated, and CheckShowPopup shows nothing. Something outside this
        /// class must set it to false.
        /// </summary>
        public static bool ReceivingInitialState
        {
            get { return _receivingInitialState; }
            set
            {
                _receivingInitialState = value;
            }
        }
        private static bool _receivingInitialState = true;

        /// <summary>
        /// Keeps the current executor list when the config has none.
        /// </summary>
        public static void Load()
        {
            var executors = Config.User.BiFilterExecutors;
            if (executors != null)
                _biExecutors = executors;
        }

        public static void NotifyHasBiExecutorsChanged()
        {
            var t = HasBiExecutorsChanged;
            if (t != null)
                t(_biExecutors);
        }

        /// <summary>
        /// Returns early when there is no updater or it still has inner updaters. The removal
        /// itself runs under OrderSyncRoot, taking out the instance read at the top.
        /// </summary>
        internal static void CheckRemoveCompositeSymbolSideColorUpdater()
        {
            var updater = _compositeSymbolSideColorUpdater;
            if (updater == null || updater.Updaters.Count > 0)
                return;
            lock (OrderSyncRoot)
            {
                _biOrderUpdaters.Remove(updater);
                _compositeSymbolSideColorUpdater = null;
            }
        }

        public static void DoNothing()
        {
        }

        /// <summary>
        /// Both casts throw InvalidCastException if the broker order does not implement the
        /// interface-server and FIX order interfaces. BI, BIReplace and Child reports go to
        /// AssignConfirmedOrder after they are handled; Execution and FixAlgo reports do not.
        /// Mass-status progress is counted after dispatch for every report type.
        /// </summary>
        public static void OnExecutionReport(Broker.Broker sender, Broker.IOrder order, IExecutionReport report)
        {
            InterfaceServer.Core.IOrder invOrder = (InterfaceServer.Core.IOrder)order;
            var fixOrder = (IFixOrder)order;
            ReportType rType = invOrder.ReportType;
            var brk = _context.Get<IBroker>() as Broker.Broker;
            switch (rType)
            {
                case ReportType.BI:
                    {
                        OnBiOrder(invOrder);
                        brk.AssignConfirmedOrder(order);
                        break;
                    }
                case ReportType.BIReplace:
                    {
                        OnBiOrderReplace(invOrder);
                        brk.AssignConfirmedOrder(order);
                        break;
                    }
                case ReportType.Child:
                    {
                        OnChildOrder(invOrder);
                        brk.AssignConfirmedOrder(order);
                        break;
                    }
                case ReportType.Execution:
                    {
                        OnExecution(invOrder);
                        break;
                    }
                case ReportType.FixAlgo:
                    {
                        OnFixAlgoOrder(invOrder);
                        break;
                    }
                default:
                    {
                        // An unknown ReportType is logged. The report still counts toward a
                        // pending history request below.
                        Log.Error("Tipo inválido de ReportType na ordem recebida: " + rType + ": " + report);
                        break;
                    }
            }
            // Counts the report toward its history request. The total comes from TotNumReports
            // when present. Example: a request answered by five reports calls back (1,5), (2,5)
            // and so on up to (5,5). A report with an unknown request ID is logged and ignored.
            if (fixOrder.MassStatusReqID != null)
            {
                lock (_pendingMassStatusReqs)
                {
                    PendingMassStatusReq reqInfo;
                    if (!_pendingMassStatusReqs.TryGetValue(fixOrder.MassStatusReqID, out reqInfo))
                    {
                        Log.Error("Pending Order Status Request not found: ID={0} Date={1}", fixOrder.MassStatusReqID, fixOrder.TransactTime.Date);
                        return;
                    }
                    else
                    {
                        if (fixOrder.TotNumReports != null)
                            reqInfo.TotalOrders = (int)fixOrder.TotNumReports;
                        reqInfo.IncReceivedOrders();
                    }
                }
            }
        }

        /// <summary>
        /// A replace or cancel the server refused: the refusal is logged and the order leaves its
        /// pending status for the one the reject gives (the order's last), as a report would set it.
        /// ChildOrderCancelRejected is raised first: the FIX order server's client gets its refusal
        /// (35=9, with that status) before the order's update, which is no pending report of it.
        /// </summary>
        private static void OnCancelReject(Broker.Broker sender, IOrderCancelReject reject)
        {
            Log.Error("Pedido de {0} da ordem #{1} recusado: {2}", reject.CxlRejResponseTo == CxlRejResponseTo.OrderCancelRequest ? "cancelamento" : "alteração", reject.OrderID, reject.Text);
            // An ID never seen before gives long.MinValue and no row. Such a reject is only
            // logged.
            long id = GetExsitingLongOrderId(reject.OrderID);
            var uiOrder = id == long.MinValue ? null : _childOrderSync.Get(id) as UiOrder;
            if (uiOrder == null)
                return;
            // The reject's status is written into the stored broker order itself. OnChildOrder
            // therefore receives that same object and skips CopyFrom.
            uiOrder.BrokerOrder.OrdStatus = reject.OrdStatus;
            var t = ChildOrderCancelRejected;
            if (t != null)
                t(uiOrder, reject);
            OnChildOrder(uiOrder.BrokerOrder);
        }

        /// <summary>
        /// Replaces the progress callback of a request that is still pending. An unknown or already
        /// cleared ID is ignored.
        /// </summary>
        public static void RegisterMassStatusReqUpdateCallback(string reqId, Deleg<int, int> callback)
        {
            PendingMassStatusReq reqInfo;
            if (_pendingMassStatusReqs.TryGetValue(reqId, out reqInfo))
            {
                reqInfo.Callback = callback;
            }
        }

        /// <summary>
        /// Only "OrderHistReq" messages are accepted; anything else returns null. The new request
        /// number is written into "reqId" and registered before the message goes out. The returned
        /// ID string can be passed to RegisterMassStatusReqUpdateCallback.
        /// </summary>
        public static string Send(StructuredTextNessage msg, Deleg<int, int> callback)
        {
            if (msg.MsgNode.Name != "OrderHistReq")
            {
                Log.Error("Not an OrderHistReq message: " + msg);
                return null;
            }
            int id;
            string idStr;
            PendingMassStatusReq reqInfo;
            lock (_pendingMassStatusReqs)
            {
                id = (_nextMassStatusReqID = _nextMassStatusReqID + 1);
                idStr = id.ToString();
                msg.MsgNode.Set("reqId", idStr);
                reqInfo = new PendingMassStatusReq(idStr);
                _pendingMassStatusReqs.Add(idStr, reqInfo);
                reqInfo.Callback = callback;
            }
            var server = _context.Get<IServer>();
            server.Send(msg);
            return idStr;
        }

        /// <summary>
        /// FIX form of Send: the request number goes into MassStatusReqID, which the server echoes
        /// on each report, and OnExecutionReport counts those reports against it.
        /// </summary>
        public static string Send(LorraLin.InterfaceServer.Core.IOrderMassStatusRequest msg, Deleg<int, int> callback)
        {
            int id;
            string idStr;
            PendingMassStatusReq reqInfo;
            lock (_pendingMassStatusReqs)
            {
                id = (_nextMassStatusReqID = _nextMassStatusReqID + 1);
                idStr = id.ToString();
                msg.MassStatusReqID = idStr;
                reqInfo = new PendingMassStatusReq(idStr);
                _pendingMassStatusReqs.Add(idStr, reqInfo);
                reqInfo.Callback = callback;
            }
            var server = _context.Get<IServer>();
            server.Send(msg);
            return idStr;
        }

        /// <summary>
        /// Builds a ';'-separated list of parent IDs not requested before, trimming leading zeros
        /// first. Example: "00123", "123" and "456" send "123;456". It returns null when nothing
        /// new remains. IDs are marked as requested before sending, so they are not asked for again
        /// even if the send does not go through. Binary mode, or a server at revision v25203, gets
        /// the structured message; otherwise the FIX mass-status request is used.
        /// </summary>
        public static string RequestChildOrders(IEnumerable<string> parentOrderIds, Deleg<int, int> callback)
        {
            var orderIdsString = new StringBuilder();
            lock (_requestedChildForParentOrderIds)
            {
                foreach (string _origOrderId in parentOrderIds)
                {
                    //Remove leading zeros (syterm may not recognize them
                    string orderId = _origOrderId.TrimStart('0');
                    if (!_requestedChildForParentOrderIds.Contains(orderId))
                    {
                        _requestedChildForParentOrderIds.Set(orderId);
                        if (orderIdsString.Length != 0)
                            orderIdsString.Append(';');
                        orderIdsString.Append(orderId);
                    }
                }
            }
            if (orderIdsString.Length == 0)
            {
                return null;
            }
            if (ClientManager.RobotClient.BinaryMode || ClientManager.RobotClient.IsInVersion(LorraLin.InterfaceServer.Core.Version.Revisions.v25203))
            {
                var msg = new StructuredTextNessage();
                msg.MsgNode.Name = "OrderHistReq";
                msg.MsgNode.Set("parentOrderIds", orderIdsString.ToString());
                msg.MsgNode.SetEnum("type", EmsMassStatusReqType.ParentOrderFills);
                return Send(msg, callback);
            }
            else
            {
                var msg2 = ClientManager.RobotClient.FixFactory.NewEmsOrderMassStatusRequest();
                msg2.EmsMassStatusReqType = EmsMassStatusReqType.ParentOrderFills;
                msg2.ParentOrderID = orderIdsString.ToString();
                return Send(msg2, callback);
            }
        }

        /// <summary>
        /// Same selection and trimming as RequestChildOrders, applied to execution history of the
        /// given order IDs. The request type is Executions, and the list goes into "orderIds" or
        /// the FIX OrderID.
        /// </summary>
        public static string RequestExecutions(IEnumerable<string> orderIds, Deleg<int, int> callback)
        {
            var orderIdsString = new StringBuilder();
            lock (_requestedExecutionsForOrderIds)
            {
                foreach (string _origOrderId in orderIds)
                {
                    //Remove leading zeros (syterm may not recognize them
                    string orderId = _origOrderId.TrimStart('0');
                    if (!_requestedExecutionsForOrderIds.Contains(orderId))
                    {
                        _requestedExecutionsForOrderIds.Set(orderId);
                        if (orderIdsString.Length != 0)
                            orderIdsString.Append(';');
                        orderIdsString.Append(orderId);
                    }
                }
            }
            if (orderIdsString.Length == 0)
            {
                return null;
            }
            if (ClientManager.RobotClient.BinaryMode || ClientManager.RobotClient.IsInVersion(LorraLin.InterfaceServer.Core.Version.Revisions.v25203))
            {
                var msg = new StructuredTextNessage();
                msg.MsgNode.Name = "OrderHistReq";
                msg.MsgNode.Set("orderIds", orderIdsString.ToString());
                msg.MsgNode.SetEnum("type", EmsMassStatusReqType.Executions);
                return Send(msg, callback);
            }
            else
            {
                var msg2 = ClientManager.RobotClient.FixFactory.NewEmsOrderMassStatusRequest();
                msg2.EmsMassStatusReqType = EmsMassStatusReqType.Executions;
                msg2.OrderID = orderIdsString.ToString();
                Log.Trace("DirOrdDataManager.RequestExecutions( {0} )", msg2.OrderID);
                return Send(msg2, callback);
            }
        }

        /// <summary>
        /// Looks up the ID exactly as given, while stored IDs have their leading zeros trimmed.
        /// "0123" therefore returns false even after "0123" was requested.
        /// </summary>
        public static bool IsRequestedExecutionsForOrderId(string orderId)
        {
            lock (_requestedExecutionsForOrderIds)
            {
                return _requestedExecutionsForOrderIds.Contains(orderId);
            }
        }

        /// <summary>
        /// Same selection and trimming for DSA messages. Here the binary-mode test reads the
        /// registry's server client instead of ClientManager.RobotClient.
        /// </summary>
        public static string RequestDsaMessages(IEnumerable<string> orderIds, Deleg<int, int> callback)
        {
            var orderIdsString = new StringBuilder();
            lock (_requestedDsaMessagesForOrderIds)
            {
                foreach (string _origOrderId in orderIds)
                {
                    //Remove leading zeros (syterm may not recognize them
                    string orderId = _origOrderId.TrimStart('0');
                    if (!_requestedDsaMessagesForOrderIds.Contains(orderId))
                    {
                        _requestedDsaMessagesForOrderIds.Add(orderId);
                        if (orderIdsString.Length != 0)
                            orderIdsString.Append(';');
                        orderIdsString.Append(orderId);
                    }
                }
            }
            if (orderIdsString.Length == 0)
            {
                return null;
            }
            string _orderIds = orderIdsString.ToString();
            Log.Trace("DirOrdDataManager.RequestDsaMessages( {0} )", orderIds);
            var server = _context.Get<IServer>();
            if (server.Client.BinaryMode || ClientManager.RobotClient.IsInVersion(LorraLin.InterfaceServer.Core.Version.Revisions.v25203))
            {
                var msg = new StructuredTextNessage();
                msg.MsgNode.Name = "OrderHistReq";
                msg.MsgNode.Set("orderIds", _orderIds);
                msg.MsgNode.SetEnum("type", EmsMassStatusReqType.DsaMessage);
                return Send(msg, callback);
            }
            else
            {
                var msg2 = ClientManager.RobotClient.FixFactory.NewEmsOrderMassStatusRequest();
                msg2.EmsMassStatusReqType = EmsMassStatusReqType.DsaMessages;
                msg2.OrderID = orderIdsString.ToString();
                return Send(msg2, callback);
            }
        }

        internal static void SetRecentSymbol(string symbol)
        {
            Config.User.RecentSymbols = Utils.InsertAtBeginningRemovingDuplicates(Config.User.RecentSymbols, symbol, 10);
        }

        /// <summary>
        /// Central path for child order state: server reports, local pending-new, replace and
        /// cancel placeholders, local rejects and cancel rejects all pass through here. It runs
        /// under the position, child, merged, parent and pending locks. It returns the row now held
        /// in the child sync. Position listeners are notified only after those locks are released.
        /// </summary>
        public static IUiOrder OnChildOrder(Broker.IOrder brkOrder)
        {
            IUiOrder uiOrder = null;
            bool notifyPositionChanged = false;
            using (Safe.LockMulti(DataManager.RealOrderMapper.Data.SyncRoot, _childOrderSync.SyncRoot, _childOrderOrVoDataSync.SyncRoot, _parentOrderSync.SyncRoot, _pendingChildOrders))
            {
                // The first report for a ClOrdID that was shown locally as pending (also a pending
                // new one, as the server restates it after a login) replaces the placeholder, which
                // itself comes here first. The placeholder, keyed by its locally generated ID, is
                // removed from the list and from its group; its open quantity is the one the
                // order's is compared with below, so the group drops what it no longer has open.
                // A cancel's report carries its own ClOrdID, the placeholder's in OrigClOrdID.
                double prevOpenQty = 0;
                // An update in PendingReplace status never clears a pending entry, so a replace
                // placeholder does not take the place of the order it changes.
                if (brkOrder.OrdStatus != OrdStatus.PendingReplace && brkOrder.ClOrdID != null)
                {
                    Broker.IOrder pendingOrder;
                    string clOrdId = brkOrder.ClOrdID;
                    var fixReport = brkOrder as IFixOrder;
                    // OrigClOrdID is consulted only when the report's own ClOrdID is not pending,
                    // which covers a cancel that names the placeholder as its original.
                    if (!_pendingChildOrders.ContainsKey(clOrdId) && fixReport != null && fixReport.OrigClOrdID != null)
                        clOrdId = fixReport.OrigClOrdID;
                    // The placeholder's own first pass finds itself in the pending map and keeps
                    // its entry. Only a different object carrying the same ClOrdID replaces it.
                    if (_pendingChildOrders.TryGetValue(clOrdId, out pendingOrder) && pendingOrder != brkOrder)
                    {
                        _pendingChildOrders.Remove(clOrdId);
                        // The placeholder's ID was interned by AddPendingNewChildOrder, so this
                        // finds its existing key rather than making a new one.
                        long id = GetLongOrderId(pendingOrder.OrderID);
                        IUiOrder pendingUiOrder = _childOrderSync.Get(id);
                        _childOrderSync.Remove(id);
                        RemoveFromGroup(pendingUiOrder);
                        prevOpenQty = pendingUiOrder.OpenQty;
                    }
                }
                double prevCumQty = 0;
                double prevAvgPx = 0;
                IUiOrder prevOrder = uiOrder;
                // A report with no OrderID, or one whose ID has no row, creates a new row.
                // GetLongOrderId interns an unknown non-numeric ID here, so the row gets a
                // synthetic negative key.
                if (brkOrder.OrderID == null || !_childOrderSync.Dictionary.TryGetValue(GetLongOrderId(brkOrder.OrderID), out uiOrder))
                {
                    // In log analysis mode an order without an exchange ID gets "log_an_" plus its
                    // ClOrdID, so it can still be keyed and shown.
                    if (Config.Application.LogAnalysisMode && brkOrder.OrderID == null)
                        brkOrder.OrderID = "log_an_" + brkOrder.ClOrdID;
                    uiOrder = new UiOrder(brkOrder);
                    CheckGroup(uiOrder);
                }
                else
                {
                    // The previous open, cumulative and average values are captured before
                    // CopyFrom so the position and parent updates below can compare old against
                    // new. New orders compare against 0. The pending paths and a cancel reject pass
                    // the order's own BrokerOrder, its status already changed: its previous open
                    // quantity is not known (NaN), so its group's is recalculated.
                    prevOpenQty = uiOrder.BrokerOrder != brkOrder ? uiOrder.OpenQty : double.NaN;
                    var prevParentOrderId = uiOrder.ParentOrderID;
                    prevCumQty = uiOrder.CumQty ?? 0;
                    prevAvgPx = uiOrder.AvgPx ?? 0;
                    InterfaceServer.Core.IOrder oldBrokerOrder = uiOrder.BrokerOrder as InterfaceServer.Core.IOrder;
                    if (uiOrder.BrokerOrder != brkOrder)
                        uiOrder.BrokerOrder.CopyFrom(brkOrder);
                    // A child that was previously under a BI parent loses that ParentOrderID.
                    // CheckGroup then places it again from scratch.
                    if (oldBrokerOrder != null && !string.IsNullOrEmpty(oldBrokerOrder.BiParentOrderID))
                        uiOrder.ParentOrderID = null;
                    CheckGroup(uiOrder);
                    // When CheckGroup changed the parent, the child leaves the previous parent's
                    // list and is added to the new parent, provided that parent is a parent-type
                    // row.
                    if (uiOrder.ParentOrderID != prevParentOrderId)
                    {
                        RemoveFromGroup(prevParentOrderId, uiOrder);
                        if (uiOrder.ParentOrderID != null)
                        {
                            var  pOrder = GetParentOrder(uiOrder.ParentOrderID) as IUiOrderParent;
                            if (pOrder != null)
                            {
                                pOrder.AddChildOrder(uiOrder);
                            }
                        }
                    }
                    // Once the order has left PendingReplace, the pending replacement shown beside
                    // it is cleared.
                    if (uiOrder.OrdStatusValue != ExtendedOrdStatus.PendingReplace)
                    {
                        var lightUiOrder = uiOrder as UiOrder;
                        if (lightUiOrder != null)
                            lightUiOrder.PendingOrder = null;
                    }
                }
                if (uiOrder != null)
                {
                    // Links the broker object to its UI row, so later code that holds the broker
                    // order can reach the row.
                    brkOrder.UserData = uiOrder;
                    _childOrderSync.AddOrUpdate(uiOrder);
                    // The parent's open quantity is recalculated only when this child's open
                    // quantity changed. A new child with any open quantity always triggers it.
                    // A BI parent's assigned quantity is recalculated on each report: the first one,
                    // replacing the pending row, keeps its open quantity but is the first to count.
                    if (uiOrder.ParentOrderID != null && uiOrder.OpenQty != prevOpenQty)
                    {
                        ScheduleUpdateOpenQty(uiOrder.ParentOrderID);
                    }
                    if (uiOrder.ParentOrderID != null)
                        ScheduleUpdateAssignedQty(uiOrder.ParentOrderID);
                    // Position changes only for today's orders. The previous cumulative quantity
                    // and average price are passed so Position can account for the change.
                    // Example: 200 at 10.0 becoming 300 at 10.2 is given both pairs.
                    if (brkOrder.IsTodayOrder)
                    {
                        lock (DataManager.RealOrderMapper.Data.SyncRoot)
                        {
                            Position pos = DataManager.RealOrderMapper.Position;
                            if (pos != null)
                                notifyPositionChanged = pos.UpdatePositionAndTotal(uiOrder.Symbol, uiOrder.ExchangeCode, uiOrder.OrderID, uiOrder.SideValue, uiOrder.CumQty ?? 0, uiOrder.AvgPx ?? 0, prevCumQty, prevAvgPx);
                        }
                    }
                    if (!ReceivingInitialState && !Config.Application.MuteAllSounds)
                    {
                        // The order counts as another user's when ExecBroker is set and differs
                        // from the trader ID, ignoring case. An empty ExecBroker counts as the
                        // user's own.
                        bool isOtherUser = !string.IsNullOrEmpty(uiOrder.ExecBroker) && string.Compare(uiOrder.ExecBroker, Config.User.TraderId, true) != 0;
                        // Fires only when the cumulative quantity rose. Example: 200 to 300 of 500
                        // appends "300/500". A null CumQty makes the comparison false, so no
                        // execution event fires.
                        if (uiOrder.CumQty > prevCumQty)
                        {
                            string line1 = string.Format(Resources.ExchangeOrderX0OfSideX1OfX2Executed, "#" + uiOrder.OrderID, uiOrder.Side, uiOrder.Symbol);
                            line1 += " " + string.Format("{0}/{1}", uiOrder.CumQty, uiOrder.OrderQty);
                            var args = new EventManager.Args(line1);
                            if (!isOtherUser)
                            {
                                EventManager.ActivateEventTag(@"ExchangeOrder/Any/Executed", args);
                            }
                            else
                            {
                                EventManager.ActivateEventTag(@"ExchangeOrder/OtherUsers/Any/Executed", args);
                            }
                            // The side-specific tag fires after the generic executed tag. Sides
                            // other than Buy and Sell get only the generic one.
                            switch (uiOrder.SideValue)
                            {
                                case Side.Buy:
                                    if (!Config.Application.MuteAllSounds)
                                    {
                                        if (!isOtherUser)
                                        {
                                            EventManager.ActivateEventTag(@"ExchangeOrder/Buy/Executed", args);
                                        }
                                        else
                                        {
                                            EventManager.ActivateEventTag(@"ExchangeOrder/OtherUsers/Buy/Executed", args);
                                        }
                                    }
                                    break;
                                case Side.Sell:
                                    if (!Config.Application.MuteAllSounds)
                                    {
                                        if (!isOtherUser)
                                        {
                                            EventManager.ActivateEventTag(@"ExchangeOrder/Sell/Executed", args);
                                        }
                                        else
                                        {
                                            EventManager.ActivateEventTag(@"ExchangeOrder/OtherUsers/Sell/Executed", args);
                                        }
                                    }
                                    break;
                            }
                        }
                        // The rejected event depends only on the current status being Rejected and
                        // on prevOrder.
                        if (uiOrder.OrdStatusValue == ExtendedOrdStatus.Rejected)
                        {
                            if (prevOrder == null || prevOrder.OrdStatusValue != ExtendedOrdStatus.Rejected)
                            {
                                if (!Config.Application.MuteAllSounds)
                                {
                                    var args = new EventManager.Args(Resources.ExchangeOrder + " #" + uiOrder.OrderID + ": " + OrderUtils.Convert(uiOrder.OrdStatusValue));
                                    if (!isOtherUser)
                                    {
                                        EventManager.ActivateEventTag(@"ExchangeOrder/Rejected", args);
                                    }
                                    else
                                    {
                                        EventManager.ActivateEventTag(@"ExchangeOrder/Rejected", args);
                                    }
                                }
                            }
                        }
                        var t = ChildOrderUpdated;
                        if (t != null)
                            t(uiOrder);
                    }
                }
                else
                {
                    var fixOrder = (IFixOrder)brkOrder;
                    Log.CriticalError("Invalid Child Order. Can't display it {0}: {1} - {2}", fixOrder.ExecType, brkOrder.Text, brkOrder);
                }
            }
            // Raised outside the locks, so listeners that take other locks do not nest inside the
            // order locks. It happens only when UpdatePositionAndTotal reported a change.
            if (notifyPositionChanged)
            {
                Position pos = DataManager.RealOrderMapper.Position;
                if (pos != null)
                    pos.NotifyPositionUpdated(uiOrder.Symbol, uiOrder.ExchangeCode);
            }
            return uiOrder;
        }

        /// <summary>
        /// Maps the ID of a busted execution to the TradeCancel execution that busted it. A fill
        /// that arrives after its own bust is marked canceled from this map.
        /// </summary>
        private static Dictionary<string, IUiOrder> _tradeBustExecutions = new Dictionary<string, IUiOrder>();
        /// <summary>
        /// Single window for executions without an OrderID, created again only after it has been
        /// disposed.
        /// </summary>
        private static FrmUnmatchedExecutions _frmUnmatchedExecutions = null;

        /// <summary>
        /// Picks an exec ID first. ExecID is used when present. Otherwise the SystemExecID,
        /// rewritten with the prefix and the order ID, is used. Otherwise "seq " plus MsgSeqNum,
        /// and as a last resort "inc " plus the counter. When both ExecID and SystemExecID are
        /// present, a row stored earlier under the rewritten system ID is removed, so the same fill
        /// does not appear twice.
        /// </summary>
        public static void OnExecution(InterfaceServer.Core.IOrder brkOrder)
        {
            var fixOrder = (IFixOrder)brkOrder;
            UiExec uiExec;
            IUiOrder uiExecCom;
            string execId;
            lock (ExecutionDataSync.SyncRoot)
            {
                execId = fixOrder.ExecID;
                if (brkOrder.SystemExecID != null)
                {
                    brkOrder.SystemExecID = SystemExecIdPrefix + "s " + brkOrder.SystemExecID + "-" + brkOrder.OrderID;
                    if (execId != null)
                    {
                        long existingId = GetExsitingLongExecId(brkOrder.SystemExecID);
                        if (existingId != long.MinValue)
                        {
                            _executionDataSync.Remove(existingId);
                            _execIdStrings.Remove(brkOrder.SystemExecID);
                        }
                    }
                    else
                    {
                        execId = brkOrder.SystemExecID;
                    }
                }
                if (string.IsNullOrEmpty(execId))
                {
                    if (fixOrder.MsgSeqNum != null)
                    {
                        execId = "seq " + fixOrder.MsgSeqNum;
                    }
                    else
                    {
                        execId = "inc " + (_incrementalExecId = _incrementalExecId + 1);
                    }
                    Log.CriticalError("Execution for OrderID={0} has no ExecID. Created an artificial one: '{1}'. SystemExecID={2}, Symbol={3}.", brkOrder.OrderID, execId, brkOrder.SystemExecID, brkOrder.Symbol);
                }
                long id = GetExsitingLongExecId(execId);
                // Creates a row when the exec ID maps to no key or no stored execution; otherwise
                // it copies the new fields into the stored one. GetExsitingLongExecId interns
                // nothing, so new string IDs fall into the create branch.
                if (id == long.MinValue || !_executionDataSync.Dictionary.TryGetValue(id, out uiExecCom))
                {
                    uiExec = new UiExec(brkOrder);
                    uiExecCom = uiExec;
                    uiExec.ExecID = execId;
                    if (fixOrder.ExecType != ExecType.TradeCancel)
                    {
                        // The busted-ID lookup uses the report's raw ExecID, which is the key a
                        // TradeCancel records through SecondaryExecID.
                        var bustedExec = Collections.Get(_tradeBustExecutions, fixOrder.ExecID);
                        if (bustedExec != null)
                        {
                            uiExec.IsCanceled = true;
                        }
                    }
                }
                else
                {
                    uiExec = (UiExec)uiExecCom;
                    var trB = (InterfaceServer.Core.IOrder)uiExec.BrokerOrder;
                    trB.CopyFields(brkOrder, false);
                    uiExec.ExecID = execId;
                }
                ((Broker.IOrder)brkOrder).UserData = uiExecCom;
                // A TradeCancel names the busted fill in SecondaryExecID. The bust is recorded
                // first, even when the fill is not known yet. A known fill is flagged as canceled
                // and pushed again. The BI parent under the same order ID has its manual quantity
                // dirtied, and its assigned quantity is queued for recalculation.
                if (fixOrder.ExecType == ExecType.TradeCancel)
                {
                    //Trade cancel had a ParentExecutionId pointing to the original execution to be removed
                    if (fixOrder.SecondaryExecID != null)
                    {
                        _tradeBustExecutions[fixOrder.SecondaryExecID] = uiExec;
                        //Cancel execution
                        long oldId = GetExsitingLongExecId(fixOrder.SecondaryExecID);
                        if (oldId != long.MinValue)
                        {
                            UiExec oldExec = _executionDataSync.Get(oldId) as UiExec;
                            if (oldExec != null)
                            {
                                oldExec.IsCanceled = true;
                                _executionDataSync.AddOrUpdate(oldExec);
                                //When an execution is busted, the parent order may not receive an execution at the
                                //same time nor update its cumqty. The parent cumqty will therefore still be the value
                                //corresponding to the last valid execution.
                                //It is therefore necessary to dirty the ManualExecutionQty so it gets recalculated
                                long parentId = GetExsitingLongOrderId(brkOrder.OrderID);
                                if (parentId != long.MinValue)
                                {
                                    var pOrder = _parentOrderSync.Get(parentId);
                                    if (pOrder != null)
                                    {
                                        var bpOrder = pOrder as UiBiOrder;
                                        if (bpOrder != null)
                                            bpOrder.DirtyManualExecutionQty();
                                    }
                                }
                                ScheduleUpdateAssignedQty(brkOrder.OrderID);
                            }
                        }
                    }
                    else
                    {
                        Log.Error("TradeCancel #{0} for order #{1} Execution has no ParentExecutionId/SecondaryExecID indicating the referenced execution.", execId, brkOrder.OrderID);
                    }
                }
                // The TradeCancel itself is also stored as an execution row.
                _executionDataSync.AddOrUpdate(uiExecCom);
            }
            // uiExec is set on both the create and the update path, so the map always points at
            // the row just processed.
            if (!string.IsNullOrEmpty(uiExecCom.OrderID))
            {
                lock (_lastExecutionByOrderId)
                {
                    _lastExecutionByOrderId[uiExecCom.OrderID] = uiExec;
                }
            }
            // The child order is pushed again so views showing fill-dependent values refresh. A
            // manual trade, or a fill with no text (an assigned drop-copy trade), dirties its
            // parent's cached manual quantity, also when the parent's own client order is listed
            // as a child under the same ID.
            if (!string.IsNullOrEmpty(brkOrder.OrderID))
            {
                lock (OrderSyncRoot)
                {
                    var oId = GetExsitingLongOrderId(brkOrder.OrderID);
                    if (oId != long.MinValue)
                    {
                        var order = _childOrderSync.Get(oId);
                        if (order != null)
                        {
                            _childOrderSync.AddOrUpdate(order);
                        }
                        if (OrderUtils.IsManualTrade(brkOrder) || brkOrder.Text == null)
                        {
                            // oId may be executing a mkt child, in which case we still have to dirty the parent ManualExecutionQty, so it can be recalculated.
                            var parent = _parentOrderSync.Get(oId);
                            if (parent != null)
                            {
                                UiBiOrder biParent = parent as UiBiOrder;
                                if (biParent != null)
                                    biParent.DirtyManualExecutionQty();
                            }
                        }
                    }
                }
            }
            // A fill without an OrderID cannot be matched to an order. The unmatched-executions
            // window is shown through BeginInvoke on the main form's UI thread.
            if (string.IsNullOrEmpty(brkOrder.OrderID))
            {
                if (_frmUnmatchedExecutions == null || _frmUnmatchedExecutions.IsDisposed)
                {
                    _frmUnmatchedExecutions = new FrmUnmatchedExecutions(_context);
                }
                _frmUnmatchedExecutions.StartPosition = FormStartPosition.CenterScreen;
                FrmMain.Instance.BeginInvoke(new DelegVoid(_frmUnmatchedExecutions.Show));
            }
        }

        /// <summary>
        /// long.MinValue, the marker for an unknown ID, is dropped and nothing is queued.
        /// </summary>
        public static void ScheduleUpdateAssignedQty(long orderId)
        {
            if (orderId == long.MinValue)
                return;
            GetParentQueue().Enqueue(tuple.Make(orderId, ParentOrderUpdate.AssignedQty));
        }

        /// <summary>
        /// Resolves with GetExsitingLongOrderId, so an ID that was never seen queues nothing.
        /// </summary>
        public static void ScheduleUpdateAssignedQty(string orderId)
        {
            ScheduleUpdateAssignedQty(GetExsitingLongOrderId(orderId));
        }

        public static void ScheduleUpdateOpenQty(long orderId)
        {
            if (orderId == long.MinValue)
                return;
            GetParentQueue().Enqueue(tuple.Make(orderId, ParentOrderUpdate.OpenQty));
        }

        /// <summary>
        /// Unlike the assigned-quantity overload, this one resolves with GetLongOrderId. An unseen
        /// string is interned and queued, and the update later finds no parent and does nothing.
        /// </summary>
        public static void ScheduleUpdateOpenQty(string orderId)
        {
            ScheduleUpdateOpenQty(GetLongOrderId(orderId));
        }

        /// <summary>
        /// Creates the queue lazily with double-checked locking on OrderSyncRoot, so only one queue
        /// and one consumer thread are started. Callers on any thread can enqueue without calling
        /// Init first.
        /// </summary>
        private static ProducerConsumerQueue<tuple<long, ParentOrderUpdate>> GetParentQueue()
        {
            var q = _parentOrderUpdateQueue;
            if (q != null)
                return q;
            lock (OrderSyncRoot)
            {
                if (_parentOrderUpdateQueue == null)
                {
                    var filter = new ItemExistsFilter<tuple<long, ParentOrderUpdate>>();
                    _parentOrderUpdateQueue = new ProducerConsumerQueue<tuple<long, ParentOrderUpdate>>(ProducerConsumerQueue.ConsumeMethod.LastOne, "ParentOrder Update");
                    _parentOrderUpdateQueue.Filter = filter;
                    _parentOrderUpdateQueue.QueueSizeWarning = 100;
                    _parentOrderUpdateQueue.QueueDelayWarning = 100000000L;
                    _parentOrderUpdateQueue.StartThreadAndKeepDequeueing("ParentOrder Update", UpdateParentOrder);
                }
                return _parentOrderUpdateQueue;
            }
        }

        /// <summary>
        /// Runs on the queue thread. An assigned-quantity update applies only to a UiBiOrder that
        /// still exists, and the parent is pushed only when the recomputed text differs from the
        /// old one.
        /// </summary>
        private static void UpdateParentOrder(object sender, tuple<long, ParentOrderUpdate> t)
        {
            switch (t.Second)
            {
                case ParentOrderUpdate.AssignedQty:
                    var oldOrder = _parentOrderSync.Get(t.First);
                    if (oldOrder == null)
                        return;
                    var oldOrder2 = oldOrder as UiBiOrder;
                    if (oldOrder2 == null)
                        return;
                    //Added a trace message with the changed value for instrumentation purposes
                    string oldAssignedQty = oldOrder2.AssignedQty;
                    string newAssignedQty = oldOrder2.UpdateAssignedQtyString();
                    if (!string.Equals(newAssignedQty, oldAssignedQty))
                    {
                        Log.Trace("BI Order #{0} AssignedQty updated to '{1}' from '{2}'.", oldOrder.OrderID, newAssignedQty, oldAssignedQty);
                        _parentOrderSync.AddOrUpdate(oldOrder2);
                    }
                    break;
                case ParentOrderUpdate.OpenQty:
                    UpdateOpenQty(t.First);
                    break;
            }
        }

        /// <summary>
        /// Sums OpenQty of the children that are open and whose ParentOrderID matches this parent.
        /// A parent-type row uses its own child list; other rows scan every child order. Example:
        /// open children of 100 and 50 and one filled child give 150. The parent is pushed only on
        /// a change, after the locks are released.
        /// </summary>
        private static void UpdateOpenQty(IUiOrder parentOrder)
        {
            bool changed = false;
            using (Safe.LockMulti(OrderSyncRoot, parentOrder))
            {
                double newOpenQty = 0;
                var orderParent = parentOrder as IUiOrderParent;
                IEnumerable<IUiOrder> children;
                if (orderParent != null)
                {
                    children = orderParent.ChildOrders;
                }
                else
                {
                    children = _childOrderSync.Data;
                }
                foreach (IUiOrder order in children)
                {
                    if (order.ParentOrderID == parentOrder.OrderID && order.IsOpen)
                    {
                        newOpenQty += order.OpenQty;
                    }
                }
                if (parentOrder.OpenQty != newOpenQty)
                {
                    parentOrder.OpenQty = newOpenQty;
                    changed = true;
                }
            }
            if (changed)
                _parentOrderSync.AddOrUpdate(parentOrder);
        }

        /// <summary>
        /// A parent that has gone, for example after Reset, is ignored.
        /// </summary>
        private static void UpdateOpenQty(long parentOrderId)
        {
            var parentOrder = _parentOrderSync.Get(parentOrderId);
            if (parentOrder != null)
                UpdateOpenQty(parentOrder);
        }

        /// <summary>
        /// Does nothing with the report. A FixAlgo report still counts toward mass-status progress
        /// in OnExecutionReport.
        /// </summary>
        public static void OnFixAlgoOrder(InterfaceServer.Core.IOrder brkOrder)
        {
        }

        /// <summary>
        /// A child with no parent, or a "G " parent, is filed under the group for its (Symbol,
        /// ClientAccount), and a new "G n" parent is created when needed. Example: the first order
        /// for symbol X and account A creates "G 1"; later orders with the same pair join it. Any
        /// other parent ID is treated as a basket: an existing parent row is reused, and otherwise
        /// one is created for IDs starting with "B " or "*B ".
        /// </summary>
        public static void CheckGroup(IUiOrder uiOrder)
        {
            var broker = _context.Get<InterfaceBroker>();
            var oldParentOrderId = uiOrder.ParentOrderID;
            if (oldParentOrderId == null || oldParentOrderId.StartsWith("G "))
            {
                lock (OrderSyncRoot)
                {
                    var key = new tuple<string, string>(uiOrder.Symbol, uiOrder.ClientAccount);
                    UiOrder pOrder;
                    if (!_groupParentOrders.TryGetValue(key, out pOrder))
                    {
                        //create a new pasent order
                        pOrder = new GroupUiOrder((InterfaceServer.Core.IOrder)broker.NewOrder());
                        pOrder.BrokerOrder.OrderID = "G " + (_nextGroupOrderID);
                        pOrder.BrokerOrder.Symbol = uiOrder.Symbol;
                        pOrder.BrokerOrder.Account = uiOrder.ClientAccount;
                        _nextGroupOrderID++;
                        _parentOrderSync.AddOrUpdate(pOrder);
                        _groupParentOrders.Add(key, pOrder);
                    }
                    // The child's ParentOrderID is overwritten with the group ID, so a later
                    // CheckGroup finds the same group again.
                    uiOrder.ParentOrderID = pOrder.OrderID;
                    var grOrder = pOrder as GroupUiOrder;
                    grOrder.AddChildOrder(uiOrder);
                    _parentOrderSync.AddOrUpdate(pOrder);
                }
            }
            else
            {
                //Basket order processing
                lock (OrderSyncRoot)
                {
                    IUiOrder pOrder = null;
                    long parentId = GetExsitingLongOrderId(oldParentOrderId);
                    if (parentId != long.MinValue)
                    {
                        pOrder = _parentOrderSync.Get(parentId);
                    }
                    //New Parent Order
                    if (pOrder == null)
                    {
                        InterfaceServer.Core.IOrder parentOrder = (InterfaceServer.Core.IOrder)broker.NewOrder();
                        parentOrder.OrderID = oldParentOrderId;
                        if (oldParentOrderId.StartsWith("B ") || oldParentOrderId.StartsWith("*B "))
                        {
                            pOrder = new BasketUiOrder(parentOrder);
                            //if OrderID = "B 3", we want to find the integer, whicj is 3
                            int bOrderId;
                            // Substring(2) keeps "3" from "B 3" and " 3" from "*B 3";
                            // Int32.TryParse accepts the leading space, so both yield 3.
                            // BasketSender.LastBasketOrderId is raised to at least that number.
                            if (Int32.TryParse(oldParentOrderId.Substring(2), out bOrderId))
                            {
                                //Avoid conflict of id if we receive basket messages
                                if (BasketSender.LastBasketOrderId < bOrderId)
                                    BasketSender.LastBasketOrderId = bOrderId;
                            }
                            else
                                Log.Warning("Could not parse int part of ParentOrderID in order (OrderID={0} ParentOrderID={1})", uiOrder.OrderID, oldParentOrderId);
                        }
                        else
                        {
                            // A parent ID that is neither a group nor a basket and has no row
                            // leaves the child without a parent row.
                            return;
                        }
                    }
                    var grOrder = pOrder as IUiOrderParent;
                    if (grOrder != null)
                    {
                        grOrder.AddChildOrder(uiOrder);
                    }
                    _parentOrderSync.AddOrUpdate(pOrder);
                }
            }
        }

        /// <summary>
        /// A child without a parent is left alone. Otherwise it is removed from its current parent.
        /// </summary>
        private static void RemoveFromGroup(IUiOrder uiOrder)
        {
            var groupId = uiOrder.ParentOrderID;
            if (groupId == null)
                return;
            RemoveFromGroup(groupId, uiOrder);
        }

        /// <summary>
        /// A BI parent drops the child from its list. A group parent drops it too, and its row is
        /// removed once it has no children left. The (symbol, account) entry stays in the group
        /// map, so a later child with the same pair reuses the same "G n" ID and CheckGroup adds
        /// the row back.
        /// </summary>
        private static void RemoveFromGroup(string groupId, IUiOrder uiOrder)
        {
            long pId = GetExsitingLongOrderId(groupId);
            if (pId == long.MinValue)
                return;
            var pOrder = _parentOrderSync.Get(pId);
            var groupOrder = pOrder as GroupUiOrder;
            if (pOrder is UiBiOrder)
                ((UiBiOrder)pOrder).ChildOrders.Remove(uiOrder);
            if (groupOrder != null)
            {
                groupOrder.RemoveChildOder(uiOrder);
                if (groupOrder.NumChildOrders() == 0)
                {
                    lock (OrderSyncRoot)
                    {
                        _parentOrderSync.Remove(pOrder.LongOrderID);
                    }
                }
            }
        }

        /// <summary>
        /// Both nulls throw NullReferenceException. An order without an OrderID gets "Int n" plus
        /// the suffix. It is marked PendingNew and registered under its ClOrdID, and its ID is
        /// interned before the row is shown. The first server report carrying that ClOrdID, or
        /// naming it in OrigClOrdID, replaces this row in OnChildOrder.
        /// </summary>
        public static IUiOrder AddPendingNewChildOrder(Broker.IOrder order, string orderIdSufix)
        {
            if (order == null)
                throw new NullReferenceException("Passed order in DirOrdDataManager.AddPendingChildOrder() can't be null.");
            if (order.ClOrdID == null)
                throw new NullReferenceException("Passed order.ClOrdID in DirOrdDataManager.AddPendingChildOrder() can't be null.");
            if (order.OrderID == null)
            {
                order.OrderID = GenerateInterfaceOrderId() + orderIdSufix;
            }
            order.OrdStatus = OrdStatus.PendingNew;
            lock (_pendingChildOrders)
            {
                _pendingChildOrders[order.ClOrdID] = order;
                // Called for its side effect: the local ID gets its synthetic long now, so the
                // placeholder can be found and removed later.
                GetLongOrderId(order.OrderID);
            }
            return OnChildOrder(order);
        }

        public static IUiOrder AddPendingReplaceChildOrder(InterfaceServer.Core.IOrder pendOrder)
        {
            return AddPendingChildOrder(pendOrder, OrdStatus.PendingReplace, ExecType.PendingReplace);
        }

        public static IUiOrder AddPendingCancelChildOrder(InterfaceServer.Core.IOrder pendOrder)
        {
            return AddPendingChildOrder(pendOrder, OrdStatus.PendingCancel, ExecType.PendingCancel);
        }

        /// <summary>
        /// Marks an existing child row as pending. The broker order's ExecType and OrdStatus
        /// change, and the requested order is kept as PendingOrder. OnChildOrder then reprocesses
        /// the row's own broker order. The result is null when the ID is missing or unknown, or the
        /// row is not a UiOrder.
        /// </summary>
        private static IUiOrder AddPendingChildOrder(InterfaceServer.Core.IOrder pendOrder, OrdStatus ordStatus, ExecType execType)
        {
            if (pendOrder.OrderID == null)
                return null;
            long id = GetExsitingLongOrderId(pendOrder.OrderID);
            if (id == long.MinValue)
                return null;
            var uiOrder = _childOrderSync.Get(id);
            if (uiOrder == null)
            {
                Log.Warning("Could not find existing order to add PendingReplace child order with OrderID='{0}'.", pendOrder.OrderID);
                return null;
            }
            var lightUiOrder = uiOrder as UiOrder;
            if (lightUiOrder == null)
            {
                Log.Warning("Could not cast existing order to add PendingReplace child order with OrderID='{0}'.", pendOrder.OrderID);
                return null;
            }
            var fixOrder = lightUiOrder.BrokerOrder as IFixOrder;
            if (fixOrder != null)
                fixOrder.ExecType = execType;
            lightUiOrder.PendingOrder = pendOrder;
            lightUiOrder.BrokerOrder.OrdStatus = ordStatus;
            OnChildOrder(lightUiOrder.BrokerOrder);
            return uiOrder;
        }

        /// <summary>
        /// Shows an order refused locally, under a fresh "Int n" ID. A missing TransactTime is set
        /// to the current UTC time. The cast throws if the order is not an interface-server order.
        /// </summary>
        public static void AddRejectedChildOrder(Broker.IOrder order)
        {
            InterfaceServer.Core.IOrder brkOrder = (InterfaceServer.Core.IOrder)order;
            brkOrder.OrderID = GenerateInterfaceOrderId();
            brkOrder.OrdStatus = OrdStatus.Rejected;
            if (brkOrder.TransactTime == DateTime.MinValue)
                brkOrder.TransactTime = DateTime.UtcNow;
            OnChildOrder(brkOrder);
        }

        /// <summary>
        /// True for IDs from GenerateInterfaceOrderId. A null OrderID throws.
        /// </summary>
        public static bool IsInterfaceOrder(IUiOrder order)
        {
            return order.OrderID.StartsWith(LocalOrderIdPrefix);
        }

        /// <summary>
        /// Resolves without interning, so an unseen ID returns null instead of creating a key.
        /// </summary>
        public static IUiOrder GetOrder(Broker.IOrder order)
        {
            lock (OrderSyncRoot)
            {
                long id = GetExsitingLongOrderId(order.OrderID);
                if (id == long.MinValue)
                    return null;
                return _childOrderSync.Get(id);
            }
        }

        public static IUiOrder GetOrderByOrderId(string orderId)
        {
            lock (OrderSyncRoot)
            {
                long id = GetExsitingLongOrderId(orderId);
                if (id == long.MinValue)
                    return null;
                return _childOrderSync.Get(id);
            }
        }

        /// <summary>
        /// Linear scan of the child rows. It matches either the ClOrdID or an OrderID of the form
        /// "ClOrdID:" plus the value, and returns the first hit in dictionary order.
        /// </summary>
        public static IUiOrder GetOrderByClOrdId(string clOrdId)
        {
            string intOrderId = "ClOrdID:" + clOrdId;
            lock (OrderSyncRoot)
            {
                foreach (var px in _childOrderSync.Dictionary)
                {
                    if (clOrdId == px.Value.ClOrdID)
                        return px.Value;
                    if (intOrderId == px.Value.OrderID)
                        return px.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for an order with no recorded execution.
        /// </summary>
        public static UiExec GetLastExecForOrderId(string orderId)
        {
            UiExec exec;
            return _lastExecutionByOrderId.TryGetValue(orderId, out exec) ? exec : null; 
        }

        /// <summary>
        /// Interlocked makes concurrent callers get distinct numbers: "Int 1", "Int 2" and so on.
        /// </summary>
        public static string GenerateInterfaceOrderId()
        {
            int newId = Interlocked.Increment(ref _lastInterfaceOrderID);
            return LocalOrderIdPrefix + newId;
        }


        internal static CompositeColorUpdater GetCompositeSymbolSideColorUpdater()
        {
            return _compositeSymbolSideColorUpdater;
        }

        /// <summary>
        /// The field is read again under the lock, so two callers racing here register only one
        /// updater.
        /// </summary>
        internal static CompositeColorUpdater GetOrCreateCompositeSymbolSideColorUpdater()
        {
            var result = _compositeSymbolSideColorUpdater;
            if (result != null)
                return result;
            lock (OrderSyncRoot)
            {
                //may have changed before lock
                if (_compositeSymbolSideColorUpdater != null)
                    return _compositeSymbolSideColorUpdater;
                result = new CompositeColorUpdater("Symbol", "Side");
                _compositeSymbolSideColorUpdater = result;
                _biOrderUpdaters.Add(result);
                return result;
            }
        }

        /// <summary>
        /// Every updater runs on each BI order, because |= does not short-circuit. Orders that some
        /// updater changed are pushed after the scan, so the sync is not modified while it is being
        /// enumerated.
        /// </summary>
        internal static void RefreshAllBiOrderUpdaters()
        {
            lock (OrderSyncRoot)
            {
                if (_biOrderUpdaters.Count == 0)
                    return;
                var orders = new List<IUiOrder>();
                foreach (var o in ParentOrderSync.Data)
                {
                    if (o is UiBiOrder)
                    {
                        bool changed = false;
                        foreach (var bou in _biOrderUpdaters)
                        {
                            changed |= bou.OnUpdate(o);
                        }
                        if (changed)
                        {
                            orders.Add(o);
                        }
                    }
                }
                foreach (var o in orders)
                {
                    _parentOrderSync.AddOrUpdate(o);
                }
            }
        }

        /// <summary>
        /// Merges a BI order report under the virtual-order, real-order and parent locks. A known
        /// order takes the new fields and queues an assigned-quantity update. A new order is
        /// created with MaxShow and its introducing firm, added, and queued for both open and
        /// assigned quantity. Listeners and updaters run after that. showPopup set to true means
        /// ShowPopup is not called.
        /// </summary>
        private static void OnBiOrder(InterfaceServer.Core.IOrder brkOrder)
        {
            using (Safe.LockMulti(DataManager.VirtualOrders.SyncRoot, DataManager.RealOrders.SyncRoot, OrderSyncRoot))
            {
                bool showPopup = false;
                if (brkOrder.ExtExecType == ExtendedExecType.BiOrderOpenInterest)
                {
                    showPopup = true;
                }
                IUiOrder uiOrder;
                UiBiOrder biOrder;
                UiOrder lightOrder;
                if (_parentOrderSync.Dictionary.TryGetValue(GetLongOrderId(brkOrder), out uiOrder))
                {
                    biOrder = (UiBiOrder)uiOrder;
                    lock (uiOrder)
                    {
                        // A report for an earlier day cannot overwrite an order already marked as
                        // today's. The return leaves the method with no event and no update.
                        if (uiOrder.BrokerOrder.IsTodayOrder && !((Broker.IOrder)brkOrder).IsTodayOrder)
                        {
                            return;
                        }
                        var brData = brkOrder;
                        lightOrder = (UiOrder)uiOrder;
                        ((InterfaceServer.Core.IOrder)uiOrder.BrokerOrder).CopyFields(brData, false);
                        // A report without a price clears the stored price, so a market order no
                        // longer shows the previous limit.
                        if (brkOrder.Price == null)
                            uiOrder.BrokerOrder.Price = null;
                        ScheduleUpdateAssignedQty(uiOrder.LongOrderID);
                    }
                }
                else
                {
                    biOrder = new UiBiOrder(brkOrder);
                    lightOrder = biOrder;
                    uiOrder = biOrder;
                    biOrder.MaxShow = brkOrder.FieldSet.GetDouble(FieldTag.MaxShow) ?? Double.NaN;
                    var parties = brkOrder.FieldSet.GetGroup(FieldTag.NoPartyIDs);
                    if (parties != null)
                    {
                        foreach (var party in parties.Items)
                        {
                            // When several parties carry the IntroducingFirm role, the last one
                            // read wins.
                            var role = party.FieldSet.GetIntEnum<PartyRole>(FieldTag.PartyRole, PartyRole.None);
                            if (role == PartyRole.IntroducingFirm)
                            {
                                biOrder.IntroducingFirm = party.FieldSet.GetString(FieldTag.PartyID);
                            }
                        }
                    }
                    _parentOrderSync.AddOrUpdate(uiOrder);
                    ScheduleUpdateOpenQty(biOrder.LongOrderID);
                    ScheduleUpdateAssignedQty(uiOrder.LongOrderID);
                }
                var t = BiOrderUpdated;
                if (t != null)
                    t(biOrder);
                ((Broker.IOrder)brkOrder).UserData = uiOrder;
                foreach (var bou in _biOrderUpdaters)
                {
                    bou.OnUpdate(uiOrder);
                }

                // For BI reports, a pending cancel stops any scheduled executor run. A popup is
                // shown only for PendingCancel, PendingNew and PendingReplace statuses, and not
                // for open-interest reports.
                if (brkOrder.IsBI)
                {
                    switch (brkOrder.OrdStatus)
                    {
                        case OrdStatus.PendingCancel:
                            OnBiOrderPendingCancel(biOrder);
                            break;
                        case OrdStatus.PendingNew:
                            break;
                        case OrdStatus.PendingReplace:
                            break;
                        default:
                            showPopup = true;
                            break;
                    }
                    if (!showPopup)
                        ShowPopup(biOrder);
                }
                // The shown replacement is kept only while a BI order is in PendingReplace.
                if (!brkOrder.IsBI || brkOrder.OrdStatus != OrdStatus.PendingReplace)
                {
                    lightOrder.PendingOrder = null;
                }
                _parentOrderSync.AddOrUpdate(biOrder);
            }
        }

        /// <summary>
        /// Records a requested change to a BI order as its PendingOrder without altering the order
        /// itself. It cancels the scheduled executor run and raises the pending-replace event,
        /// whose click handler highlights the order. An ID found only among child orders is ignored
        /// quietly. An ID found in neither table is logged.
        /// </summary>
        private static void OnBiOrderReplace(InterfaceServer.Core.IOrder brkOrder)
        {
            using (Safe.LockMulti(OrderSyncRoot))
            {
                long id = GetExsitingLongOrderId(brkOrder.OrderID);
                if (id == long.MinValue)
                    return;
                IUiOrder uiOrder;
                if (!_parentOrderSync.Dictionary.TryGetValue(id, out uiOrder))
                {
                    if (!_childOrderSync.Dictionary.TryGetValue(id, out uiOrder))
                    {
                        Log.Error("Pedido de '{0}' inválido. Ordem original (#{1}) não foi encontrada. O pedido foi ignorado.", OrderUtils.Convert(brkOrder.OrdStatus), brkOrder.OrderID);
                    }
                    return;
                }
                else
                {
                    if (uiOrder.PendingOrder != null)
                    {
                        Log.Warning("BI - Ordem pendente já existente para odem (#{0})", brkOrder.OrderID);
                    }
                    UiBiOrder biOrder = (UiBiOrder)uiOrder;
                    biOrder.PendingOrder = brkOrder;
                    ((Broker.IOrder)brkOrder).UserData = uiOrder;
                    _biExecutorScheduler.CancelSchedule(biOrder);
                    var eventArgs = new EventManager.Args(GetShortDescription(uiOrder), HighlightBiOrderAndShowDetails, uiOrder);
                    SoundSetting settings = EventManager.OnBI_PendingReplaceOrderReceived(eventArgs);
                    CheckShowPopup(settings, biOrder);
                }
            }
        }

        private static void OnBiOrderPendingCancel(UiBiOrder biOrder)
        {
            _biExecutorScheduler.CancelSchedule(biOrder);
        }

        /// <summary>
        /// Picks the event for the order's status: a pending replace raises none and still reaches
        /// CheckShowPopup. Exceptions are logged so a failing popup does not break report handling.
        /// </summary>
        private static void ShowPopup(UiBiOrder biOrder)
        {
            try
            {
                var eventArgs = new EventManager.Args(GetShortDescription(biOrder), HighlightBiOrderAndShowDetails, biOrder);
                SoundSetting settings = null;
                switch (biOrder.OrdStatusValue)
                {
                    case ExtendedOrdStatus.PendingCancel:
                        settings = EventManager.OnBI_PendingCancelOrderReceived(eventArgs);
                        break;
                    case ExtendedOrdStatus.PendingReplace:
                        break;
                    default:
                        settings = EventManager.OnBI_PendingNewOrderReceived(eventArgs);
                        break;
                }
                CheckShowPopup(settings, biOrder);
            }
            catch (Exception ex)
            {
                Log.Exception("Error showing BI Popup", ex);
            }
        }

        /// <summary>
        /// The details window opens only when the user enabled BI popups and the initial state
        /// after login has been received.
        /// </summary>
        private static void CheckShowPopup(SoundSetting settings, UiBiOrder biOrder)
        {
            if (!Config.User.ShowBiPopUp)
                return;
            if (ReceivingInitialState)
                return;

            var formInfo = _context.Get<BiOrderControl>();
            formInfo.ShowBiOrderDetails(biOrder, true, FormStartPosition.CenterParent);
        }

        /// <summary>
        /// Builds the one-line text used in BI events. A pending change shows old-&gt;new for
        /// quantity and price. Example: 1000 with a pending 1500 shows both values formatted with
        /// N0 under the current culture, joined by "-&gt;". The side comes from the pending order
        /// when it has one. A known client shows as name and account.
        /// </summary>
        private static string GetShortDescription(IUiOrder uiOrder)
        {
            var strBuilder = new StringBuilder();
            IFormatProvider formatProvider = _context.Get<IFormatProvider>();
            var brkOrder = uiOrder.BrokerOrder;
            var pendOrder = uiOrder.PendingOrder;
            if (pendOrder == null)
            {
                switch (brkOrder.OrdStatus)
                {
                    case OrdStatus.PendingNew:
                        strBuilder.Append("Nova");
                        break;
                    case OrdStatus.PendingReplace:
                        strBuilder.Append("Subst de");
                        break;
                    case OrdStatus.PendingCancel:
                        strBuilder.Append("Cancelamento de");
                        break;
                    default:
                        strBuilder.Append(brkOrder.OrdStatus + " de");
                        break;
                }
            }
            else
            {
                strBuilder.Append("Subst de");
            }

            string side = OrderUtils.Convert(brkOrder.Side);
            if (pendOrder != null && pendOrder.Side != Side.None)
                side = OrderUtils.Convert(pendOrder.Side);

            double qty = brkOrder.OrderQty ?? 0;
            string orderQty = qty.ToString("N0");
            if (pendOrder != null && pendOrder.OrderQty != null)
                orderQty = String.Format("{0}->{1}", orderQty, pendOrder.OrderQty.Value.ToString("N0"));

            string accountCode = null;
            var user = DataManager.GetClientByAccountNumber(brkOrder.Account, brkOrder.Symbol);
            if (user != null)
            {
                accountCode = user.Name + " (" + brkOrder.Account + ")";
            }
            else
            {
                accountCode = brkOrder.Account;
            }
            string price = null;

            if (brkOrder.Price != null)
                price = Utils.PrintPrice(brkOrder.Symbol, brkOrder.Price.Value, formatProvider);
            if (pendOrder != null && pendOrder.Price != null)
                price = String.Format("{0}->{1}", price, Utils.PrintPrice(brkOrder.Symbol, pendOrder.Price.Value, formatProvider));

            strBuilder.Append(" Ordem BI: ");
            strBuilder.Append(side);
            strBuilder.Append(" de ");
            strBuilder.Append(orderQty);
            strBuilder.Append(" de ");
            strBuilder.Append(brkOrder.Symbol);
            strBuilder.Append(" p/ ");
            strBuilder.Append(accountCode);
            if (price != null)
                strBuilder.Append(" a " + price);
            
            return strBuilder.ToString();
        }

        /// <summary>
        /// Runs only while executors are configured, taking the executor lock and then the parent
        /// lock. It sets MarketPrice on each BI order whose symbol matches the incoming value.
        /// </summary>
        private static void OnStrategyValue(EFFixClient sender, EFStrategyValuesMsg msg)
        {
            if (_biExecutors == null)
                return;
            StrategyValue lastValue = msg.strategyValue;
            lock (_biExecutors)
            {
                if (_biExecutors.Count == 0)
                    return;
                lock (ParentOrderSync.SyncRoot)
                {
                    foreach (var order in ParentOrderSync.Data)
                    {
                        if (order.Symbol == lastValue.securitySymbol)
                        {
                            var biO = order as UiBiOrder;
                            if (biO != null)
                                biO.MarketPrice = Utils.GetLastPriceDouble(lastValue);
                        }
                    }
                }
            }
        }

        private static void HighlightBiOrderAndShowDetails(object userData)
        {
            HighlightBiOrderAndShowDetails((UiBiOrder)userData);
        }

        /// <summary>
        /// Invoked from an event's click. It removes that order's feedback messages, hides the
        /// channel when none remain, selects the order's row and opens its details.
        /// </summary>
        private static void HighlightBiOrderAndShowDetails(UiBiOrder biOrder)
        {
            IFeedbackChannel fb = _context.Get<IFeedbackChannel>();
            fb.RemoveByUserData(biOrder);
            if (fb.MsgCount == 0)
            {
                fb.HideFeedback();
            }

            SelectAndShowBiOrder(biOrder, false);
            var formInfo = _context.Get<BiOrderControl>();
            formInfo.ShowBiOrderDetails(biOrder, false, FormStartPosition.CenterScreen);
        }

        /// <summary>
        /// Uses the first order list window whose parent list contains the order. It expands that
        /// list, selects the row, restores the hosting form if minimized and activates it. With
        /// showError, a warning is shown when no window holds the row.
        /// </summary>
        private static void SelectAndShowBiOrder(UiOrder uiOrder, bool showError)
        {
            foreach (var w in WindowManager.Windows)
            {
                var frm = w as FrmOrderList;
                if (frm != null)
                {
                    ListDataSync2<long, IUiOrder> folder = frm.ParentOrdersSync;
                    var rowIdx = folder.GetIndex(uiOrder.LongOrderID, true);
                    if (rowIdx != -1)
                    {
                        frm.ParentOrdersExpanded = true;
                        frm.ParentOrders.SelectAndShowRow(rowIdx);
                        var topForm = frm.TopLevel ? (Form)frm : FrmMain.Instance;
                        if (topForm.WindowState == FormWindowState.Minimized)
                            topForm.WindowState = FormWindowState.Normal;
                        topForm.Activate();
                        return;
                    }
                }
            }
            if (showError)
            {
                MessageBox.Show(FrmMain.Instance, "Por favor. Para usar esta função, mantenha uma janela aberta com a lista de ordens." +
                        "É importante que os filtros desta janela não impeçam a exibição desta ordem.", "Janela não encontrada", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// A new connection restates every order, so popups, sounds and ChildOrderUpdated are held
        /// back again.
        /// </summary>
        private static void OnConnected()
        {
            _receivingInitialState = true;
        }

        /// <summary>
        /// Numeric IDs map to their own value. A string already seen returns its stored long. A new
        /// one gets the next negative number. Example: "123" gives 123; the first "Int 4" gives -1
        /// on every call; a later "G 1" gives -2.
        /// </summary>
        public static long GetLongOrderId(string uniqueId)
        {
            var result = GetExsitingLongOrderId(uniqueId);
            if (result != long.MinValue)
                return result;
            result = Interlocked.Decrement(ref _lastUniqueOrderId);
            _orderIdStrings[uniqueId] = result;
            return result;
        }

        /// <summary>
        /// A null ID, or one never interned, returns long.MinValue, which the callers treat as "no
        /// such order".
        /// </summary>
        public static long GetExsitingLongOrderId(string orderId)
        {
            long result;
            if (orderId != null && Int64.TryParse(orderId, out result))
            {
                return result;
            }
            else if (orderId != null && _orderIdStrings.TryGetValue(orderId, out result))
                return result;
            return long.MinValue;
        }

        private static long GetLongOrderId(InterfaceServer.Core.IOrder order)
        {
            return GetLongOrderId(order.OrderID);
        }

        /// <summary>
        /// Removes a string ID from the order map and reports whether it was there.
        /// </summary>
        private static bool RemoveLongOrderId(string id)
        {
            bool result = _orderIdStrings.Remove(id);
            return result;
        }

        /// <summary>
        /// Same scheme as GetLongOrderId, with a separate map and counter for exec IDs.
        /// </summary>
        public static long GetLongExecId(string uniqueId)
        {
            var result = GetExsitingLongExecId(uniqueId);
            if (result != long.MinValue)
                return result;
            result = Interlocked.Decrement(ref _lastUniqueExecId);
            _execIdStrings[uniqueId] = result;
            return result;
        }

        /// <summary>
        /// Returns long.MinValue when the string is neither numeric nor interned. A null ID falls
        /// through to the map lookup.
        /// </summary>
        public static long GetExsitingLongExecId(string uniqueId)
        {
            long result;
            if (uniqueId != null && Int64.TryParse(uniqueId, out result))
            {
                return result;
            }
            else
                return Collections.Get(_execIdStrings, uniqueId, long.MinValue);
        }

        /// <summary>
        /// Looks only in the parent table; the string is not interned.
        /// </summary>
        internal static IUiOrder GetParentOrder(string orderId)
        {
            lock (OrderSyncRoot)
            {
                long id = GetExsitingLongOrderId(orderId);
                if (id == long.MinValue)
                    return null;
                return _parentOrderSync.Get(id);
            }
        }

        /// <summary>
        /// Looks only in the child table; the string is not interned.
        /// </summary>
        internal static IUiOrder GetChildOrder(string orderId)
        {
            lock (OrderSyncRoot)
            {
                long id = GetExsitingLongOrderId(orderId);
                if (id == long.MinValue)
                    return null;
                return _childOrderSync.Get(id);
            }
        }

        /// <summary>
        /// Progress of one history request. TotalOrders stays 0 until a report carries
        /// TotNumReports. Entries stay in the pending map until Reset.
        /// </summary>
        private class PendingMassStatusReq
        {
            public string Id;

            public PendingMassStatusReq(string id)
            {
                this.Id = id;
            }

            public int ReceivedOrders = 0;
            public int TotalOrders = 0;
            public Deleg<int, int> Callback = null;

            /// <summary>
            /// Called under the pending-requests lock for each report, and passes the received and
            /// expected counts to the callback.
            /// </summary>
            public void IncReceivedOrders()
            {
                ReceivedOrders++;
                var cb = Callback;
                if (cb != null)
                    cb(ReceivedOrders, TotalOrders);
            }
        }
    }
}
