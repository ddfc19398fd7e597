/*
 * Broker that stamps and records orders before they go out over FIX. A new order is copied into a
 * freshly built InterfaceServer order. That copy gets an exchange derived from the symbol if none
 * is set, a ClOrdID and timestamps, and is registered as a pending child in DirOrdDataManager
 * before base.SendNewOrder sends it. Replace and cancel first record a pending child entry the
 * same way, then send RobotBrokerOrder instances through the registry's RobotBroker and all other
 * orders through the base broker.
 */
using LorraLin.Broker;
using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core;
using LorraLin.Logging;
using System;
using IxnoZa.Structures;
using IOrder = LorraLin.Broker.IOrder;

namespace LorraLin.Interface.Core.Orders
{
    public class InterfaceBroker : LorraLin.Broker.Broker
    {
        IRegistry _context;

        public InterfaceBroker(FixClient client, IRegistry context)
            : base(client)
        {
            _context = context;
        }

        public InterfaceBroker(IFixSender sender, LorraLin.Fix.FixReceiver receiver, IFixFactory factory, IRegistry context)
            : base(sender, receiver, factory)
        {
            _context = context;
        }

        /// <summary>
        /// The status comes from the robot client's FIX connection, not from the client or sender
        /// given to the constructor.
        /// </summary>
        public override ConnectionStatus Status
        {
            get
            {
                return ClientManager.RobotClient.EfFixClient.Status;
            }
        }

        /// <summary>
        /// Each new order starts with the current UTC transact time and the SubmitToEabs report
        /// type, on a field set built from the base class's _indexMapper.
        /// </summary>
        public override LorraLin.Broker.IOrder NewOrder()
        {
            var order = new LorraLin.InterfaceServer.Core.Order(new DefaultMappedFieldSet(_indexMapper));
            order.TransactTime = DateTime.UtcNow;
            order.ReportType = LorraLin.InterfaceServer.Core.ReportType.SubmitToEabs;
            return order;
        }

        public virtual IUiOrder SendNewOrder2(LorraLin.Broker.IOrder order)
        {
            IFixOrder iFixOrder = (IFixOrder)order;
            // if order.SecurityExchangeString is not set the IFixOrder, try to fill it based on the symbol.
            if (iFixOrder.SecurityExchangeString == null)
            {
                if (order.Symbol != null)
                {
                    var info = (StockInfo)DataManager.GetInfo(order.Symbol);
                    if (info != null)
                    {
                        if (info.Exchange != IxnoZa.Structures.Exchange.BMF)
                            iFixOrder.SecurityExchangeString = "XBSP";
                        else
                            iFixOrder.SecurityExchangeString = "XBMF";
                    }
                }

                Log.Trace("InterfaceBroker filling order.SecurityExchangeString={0}", iFixOrder.SecurityExchangeString);
            }

            // The fields are copied into a fresh order, so the object that is sent is never the
            // caller's instance.
            var iOrder = (LorraLin.InterfaceServer.Core.IOrder)NewOrder();
            IFixOrder order2 = iOrder;
            order2.CopyFields(iFixOrder, false);

            // A ClOrdID the caller already supplied is kept.
            if (iOrder.ClOrdID == null)
                iOrder.ClOrdID = GenerateClOrdId(iOrder);

            // Sending and transact time share one instant.
            var now = DateTime.UtcNow;
            iOrder.SendingTime = now;
            iOrder.TransactTime = now;

            // only add entries in UI for orders that aren't manual fill
            IUiOrder uiOrder = null;
            // Manual-fill orders get no UI entry, so this method returns null for them. For other
            // orders the pending entry is added before the send.
            if (!iOrder.IsBiManualFill)
            {
                uiOrder = DirOrdDataManager.AddPendingNewChildOrder(iOrder, "b");
            }

            base.SendNewOrder(iOrder);
            return uiOrder;
        }

        /// <summary>
        /// Returns the UI entry's BrokerOrder when there is one. Otherwise, as for manual fills, it
        /// returns the caller's original order, not the copy that was sent.
        /// </summary>
        public override LorraLin.Broker.IOrder SendNewOrder(LorraLin.Broker.IOrder order)
        {
            var uiOrder = SendNewOrder2(order);

            if (uiOrder != null && uiOrder.BrokerOrder != null)
                return uiOrder.BrokerOrder;

            return order;
        }

        /// <summary>
        /// A pending replace is recorded only for InterfaceServer orders that are not manual fills.
        /// The replace itself is routed by the order's runtime type.
        /// </summary>
        public override void ReplaceOrder(LorraLin.Broker.IOrder order)
        {
            var iOrder = order as LorraLin.InterfaceServer.Core.IOrder;
            if (iOrder != null && !iOrder.IsBiManualFill)
            {
                DirOrdDataManager.AddPendingReplaceChildOrder(iOrder);
            }

            var realOrder = order as RobotBrokerOrder;
            if (realOrder != null)
            {
                var broker = _context.Get<RobotBroker>();
                broker.ReplaceOrder(order);
            }
            else
            {
                base.ReplaceOrder(order);
            }
        }

        /// <summary>
        /// Mirrors ReplaceOrder: a pending cancel is recorded first, then the cancel is routed by
        /// the order's runtime type.
        /// </summary>
        public override void CancelOrder(LorraLin.Broker.IOrder order)
        {
            var iOrder = order as LorraLin.InterfaceServer.Core.IOrder;
            if (iOrder != null && !iOrder.IsBiManualFill)
            {
                DirOrdDataManager.AddPendingCancelChildOrder(iOrder);
            }

            var realOrder = order as RobotBrokerOrder;
            if (realOrder != null)
            {
                var broker = _context.Get<RobotBroker>();
                broker.CancelOrder(order);
            }
            else
            {
                base.CancelOrder(order);
            }
        }
    }
}
