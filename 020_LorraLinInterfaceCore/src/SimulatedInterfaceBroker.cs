/*
 * Simulates a broker inside the interface. Instead of sending orders out, it builds FIX execution
 * reports locally and feeds them back through the same FixReceiver that real replies use. New,
 * replace and cancel requests are each turned into a separate execution-report order by Copy, then
 * queued by RelayMessage. A 1.5-second timer drains the queue in OnSendTimer, so replies arrive
 * late and in the order they were queued. The queue list also serves as the lock shared by the
 * queuing and sending sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Timers;


using LorraLin.Logging;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Broker;
using LorraLin.Fix;
using LorraLin.ClientServer;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Orders;
using IOrder = LorraLin.Broker.IOrder;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Simulates broker in a local interface for testing purposes.
    /// </summary>
    public class SimulatedInterfaceBroker : InterfaceBroker
    {
        LorraLin.Common.Utils.IRegistry _context;

        // Used to generate order OrderIDs.
        static int _lastOrderId = 0;

        // Timer that sends requests with delay to be more near to reality.
        System.Timers.Timer _timer;
        /// <summary>
        /// Holds replies waiting for the timer. Every access happens under a lock on this list
        /// because the timer's Elapsed handler runs on a thread-pool thread.
        /// </summary>
        List<IMessage> _msgsToSend = new List<IMessage>();

        #region Constructor

        public SimulatedInterfaceBroker(IFixSender sender, FixReceiver receiver, IFixFactory factory, LorraLin.Common.Utils.IRegistry context)
            : base(sender, receiver, factory, context)
        {
            _context = context;
            // The interval is 1500 ms. The timer is started only when RelayMessage queues
            // something, and OnSendTimer stops it again.
            _timer = new System.Timers.Timer(1500);
            _timer.Elapsed += OnSendTimer;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Accepts a new order and answers it twice: first with a New or Rejected report, then with
        /// a copy marked as a Trade with its own ExecID. The caller's order is changed in place
        /// (ClOrdID when missing, SendingTime, TransactTime) and must be an IFixOrder. Returns the
        /// pending UI order registered before any reply is queued.
        /// </summary>
        public override IUiOrder SendNewOrder2(IOrder order)
        {
            // Sets ClOrdID if not defined.
            if (order.ClOrdID == null) {
                order.ClOrdID = GenerateClOrdId(order);
            }

            // The new OrderSingleMessage.
            IFixOrder fixOr = (IFixOrder)order;
            DateTime now = DateTime.UtcNow;
            fixOr.SendingTime = now;
            fixOr.TransactTime = now;

            // Showing order on UI (asynch)
            var uiOrder = DirOrdDataManager.AddPendingNewChildOrder(order, null);

            // Creating a new internal order based on the actual order and setting additional info.
            IExecutionReport execR = _factory.NewExecutionReport();
            // The report starts from the caller's fields, and Copy then re-encodes it, so later
            // edits to intOrder don't touch the caller's order.
            execR.CopyFields(fixOr, false);
            LorraLin.InterfaceServer.Core.IOrder intOrder = Copy(execR);
            IFixOrder newOrd = intOrder;
            // Each simulated order gets the next number from the shared static counter, e.g. "1"
            // for the first order this process creates.
            newOrd.OrderID = GenerateOrderID();

            _context.Get<IFeedbackChannel>().ForceLogMessage(Log.Level.Info, string.Format("Order created ({0}): {1}", intOrder.ReportType, intOrder));

            newOrd.Text = "Int sim ord";
            newOrd.ExecType = ExecType.New;
            newOrd.OrdStatus = OrdStatus.New;

            // A missing or empty Account overrides the New status set just above with Rejected.
            if (string.IsNullOrEmpty(order.Account)) {
                newOrd.Text = "Account not specified.";
                newOrd.OrdStatus = OrdStatus.Rejected;
                newOrd.ExecType = ExecType.Rejected;
            }

            // Only the first character is dropped, so "*B 123" becomes "B 123". Other IDs are left
            // as they are.
            if (intOrder.ParentOrderID != null && intOrder.ParentOrderID.StartsWith("*B ")) {
                intOrder.ParentOrderID = intOrder.ParentOrderID.Substring(1);
            }

            RelayMessage(newOrd);

            // A second, separate copy, so changing the report type and ExecID doesn't alter
            // newOrd, which is already queued.
            LorraLin.InterfaceServer.Core.IOrder execOrder = Copy(newOrd);
            IFixOrder execOrd = execOrder;

            execOrder.ReportType = ReportType.Trade;
            execOrd.ExecID = FrmOfflineSimulator.GenerateExecId();

            // Sending response.
            RelayMessage(execOrder);

            return uiOrder;
        }

        /// <summary>
        /// Runs the same simulation but returns the caller's order, now carrying its ClOrdID,
        /// rather than the UI order.
        /// </summary>
        public override IOrder SendNewOrder(IOrder order)
        {
            SendNewOrder2(order);
            return order;
        }

        /// <summary>
        /// Answers a replace request with one report. Copy sets Replaced when the request's MsgType
        /// is OrderCancelReplaceRequest.
        /// </summary>
        public override void ReplaceOrder(IOrder order)
        {
            IFixOrder fixOr = (IFixOrder)order;
            IOrderCancelReplaceRequest namsg = _factory.NewOrderCancelReplaceRequest();
            namsg.CopyFields(fixOr, true);

            LorraLin.InterfaceServer.Core.IOrder intOrder = Copy(namsg);
            _context.Get<IFeedbackChannel>().ForceLogMessage(Log.Level.Info, "Order replaced: " + intOrder);

            RelayMessage(intOrder);
        }

        public override void CancelOrder(IOrder order)
        {
            IFixOrder fixOr = (IFixOrder)order;
            IOrderCancelReplaceRequest namsg = _factory.NewOrderCancelReplaceRequest();
            namsg.CopyFields(fixOr, true);

            LorraLin.InterfaceServer.Core.IOrder intOrder = Copy(namsg);
            // The cancel is built from the same request type as a replace, so this line overwrites
            // the status Copy chose with Canceled.
            intOrder.OrdStatus = OrdStatus.Canceled;

            _context.Get<IFeedbackChannel>().ForceLogMessage(Log.Level.Info, "Order canceled: " + intOrder);

            RelayMessage(intOrder);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Generates an unique ID to be used as OrderID.
        /// </summary>
        /// <returns></returns>
        public static string GenerateOrderID()
        {
            // Atomic increment on a static field, so IDs keep rising across all instances and
            // concurrent callers get distinct values.
            return Interlocked.Increment(ref _lastOrderId).ToString();
        }

        /// <summary>
        /// Creates a new IOrder from IMessage.
        /// </summary>
        private LorraLin.InterfaceServer.Core.IOrder Copy(IMessage inOrder)
        {
            // Missing header fields are filled in on inOrder itself before encoding, so the
            // caller's message is changed too.
            if (inOrder.BeginString == null) {
                inOrder.BeginString = "FIX.4.4";
            }

            if (inOrder.MsgType == MsgType.Unknown) {
                inOrder.MsgType = MsgType.ExecutionReport;
            }

            if (inOrder.SendingTime == DateTime.MinValue) {
                inOrder.SendingTime = DateTime.Now.ToUniversalTime();
            }

            // Isolating object.
            var bytes = ClientManager.RobotClient.FixEncoder.ToBytes(inOrder);
            // Round-trips through the robot client's FIX encoder and decoder, so the result is
            // built from bytes rather than from inOrder's objects.
            var decMsg = LorraLin.Fix.Text.FieldSource.DecodeToMessage(bytes, 0, bytes.Length, ClientManager.RobotClient.FixFactory);

            LorraLin.InterfaceServer.Core.IOrder newOrder = (LorraLin.InterfaceServer.Core.IOrder)NewOrder();
            IFixOrder newOrd = newOrder;
            newOrd.CopyFields(decMsg, false);

            // Every copy starts as ReportType.New and an ExecutionReport stamped with local time.
            // Callers change these afterwards as needed.
            newOrder.ReportType = ReportType.New;

            newOrd.MsgType = MsgType.ExecutionReport;
            newOrd.TransactTime = DateTime.Now;

            // Uses the possibly defaulted inOrder.MsgType. A type that was Unknown became
            // ExecutionReport above, so it matches no case and the decoded OrdStatus stays in
            // place.
            switch (inOrder.MsgType) {
                case MsgType.NewOrderSingle:
                    newOrder.OrdStatus = OrdStatus.New;
                    break;
                case MsgType.OrderCancelReplaceRequest:
                    newOrder.OrdStatus = OrdStatus.Replaced;
                    break;
                case MsgType.OrderCancelReject:
                    newOrder.OrdStatus = OrdStatus.Canceled;
                    break;
            }

            return newOrder;
        }

        /// <summary>
        /// Queues msg and makes sure the timer is running. The message goes out on the next elapsed
        /// tick.
        /// </summary>
        private void RelayMessage(IMessage msg)
        {
            lock (_msgsToSend) {
                _msgsToSend.Add(msg);
                _timer.Start();
            }
        }

        private void OnSendTimer(object sender, ElapsedEventArgs e)
        {
            lock (_msgsToSend) {
                // Stopped first so the queue is drained once per tick. Messages queued later start
                // the timer again.
                _timer.Stop();

                // Sending messages in queue.
                foreach (IMessage msg in _msgsToSend) {
                    // Each message is handed to the receiver as if the FIX client had received it,
                    // in queue order.
                    _fixReceiver.RelayMessage(_fixClient, msg, null, 0, 0);
                }

                // Cleared under the same lock, so nothing can be queued between sending and
                // clearing and then lost.
                _msgsToSend.Clear();
            }
        }
        #endregion
    }
}
