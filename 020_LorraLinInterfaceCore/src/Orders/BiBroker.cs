/*
 * Routes each new order for one BI order either into a robot (virtual) order or straight to a
 * wrapped broker. SendNewOrder first tries the preferred virtual order item. Unless the BI order
 * is manually filled, it then tries the incomplete virtual order with the largest remaining
 * quantity among those sharing the BI order's id, and sends a manual real-order message through
 * Server. With no such item, it asks the user to confirm any quantity above the locally remaining
 * amount before passing the order on. BiOrder and Server must be assigned before sending.
 */
using System;
using System.Collections.Generic;
using LorraLin.Broker;
using LorraLin.InterfaceServer.Core;
using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using IxnoZa.Structures;
using EFMsgs;
using System.Windows.Forms;
using LorraLin.Interface.Core.Properties;
using LorraLin.Common.UI;
using LorraLin.Logging;
using IOrder = LorraLin.Broker.IOrder;

namespace LorraLin.Interface.Core.Orders
{
    class BiBroker : IBroker
    {
        IServer _server;
        IBroker _refBroker;
        IFixOrder _biOrder;

        /// <summary>
        /// When set, this item is tried first on every SendNewOrder, before the manual-fill check
        /// and the quantity search.
        /// </summary>
        VirtualOrderItem _preferedVoItem;

        public BiBroker(IBroker refBroker)
        {
            _refBroker = refBroker;
        }

        public IFixOrder BiOrder
        {
            get { return _biOrder; }
            set { _biOrder = value; }
        }

        public IServer Server
        {
            get { return _server; }
            set { _server = value; }
        }

        internal VirtualOrderItem PreferedVoItem
        {
            get { return _preferedVoItem; }
            set { _preferedVoItem = value; }
        }

        IEnumerable<VirtualOrderItem> VoItems
        {
            get
            {
                var bOrderId = _biOrder.OrderID;

                var myVrtOrders = new List<VirtualOrderItem>();
                // Items are copied into a list while the lock is held, so callers iterate the
                // snapshot without holding the lock.
                using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
                {
                    foreach (var voItem in DataManager.GetAllBaseVirtualOrderItems())
                        if ((voItem.OrderID == bOrderId))
                            myVrtOrders.Add(voItem);
                }
                return myVrtOrders;
            }
        }

        #region IBroker Members

        public IOrder NewOrder()
        {
            return _refBroker.NewOrder();
        }

        public IOrder SendNewOrder(IOrder order)
        {
            var biOrder = (InterfaceServer.Core.IOrder)(order);
            var uiBiOrder = _biOrder.UserData as UiBiOrder;
            var prefVoItem = PreferedVoItem;

            if (prefVoItem != null)
            {
                // TrySend hands back the order it was given after sending, so reaching the log
                // means the real-order message went out.
                var prefOrder = TrySend(prefVoItem, order);
                if(prefOrder != null)
                {
                    Log.Info("BiBroker - Order sent over prefered Robot Order #{0} to execute BI Order #{1}", prefVoItem.FullVirtualOrderId, _biOrder.OrderID);
                    return prefOrder;
                }
            }

            if(!biOrder.IsBiManualFill)
            {
                var biOrderQtys = uiBiOrder.GetBiOrderQtys();

                var myVrtOrders = VoItems;

                // Starting at double.MinValue makes the first incomplete item win even with zero
                // or negative remaining quantity. Later items replace it only when strictly
                // larger, so ties keep the earlier one. Example: A has 100 ordered and 40
                // confirmed, leaving 60; B has 50 ordered and a null confirmed quantity, leaving
                // 50; A is chosen.
                double maxQty = double.MinValue;
                VirtualOrderItem maxVo = null;

                foreach (var vrtOrder in myVrtOrders)
                {
                    if (vrtOrder.IsComplete)
                        continue;

                    var confAccumQty = ((int?)vrtOrder.ConfAccumQtyValue).GetValueOrDefault(0);
                    var voRemainQty = (vrtOrder.OrderQtyValue - confAccumQty); // use fact that we can already compute remain qty using conf qtys
                    if (voRemainQty > maxQty)
                    {
                        maxQty = voRemainQty;
                        maxVo = vrtOrder;
                    }
                }

                // find max remaining virtual qty
                
                if (maxVo != null)
                {
                    var prefOrder = TrySend(maxVo, order);
                    if (prefOrder != null)
                    {
                        Log.Info("BiBroker - Order sent over Robot Order #{0} to execute BI Order #{1}", maxVo.FullVirtualOrderId, _biOrder.OrderID);
                        return prefOrder;
                    }

                }
                else
                {
                    // Any answer other than Yes returns null, so the wrapped broker never receives
                    // the order. Yes, or a quantity within the remaining amount, falls through to
                    // a direct send.
                    if(order.OrderQty.GetValueOrDefault(0) > biOrderQtys.RemainingQtyUsingLocalTotalQtys)
                    {
                        var dr = MessageBox.Show(FrmMain.Instance, string.Format(Resources.SentOrderExceedsAvailableQty, order.OrderQty, biOrderQtys.RemainingQtyUsingLocalTotalQtys), FrmMain.Instance.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                        if (dr != DialogResult.Yes)
                            return null;
                    }
                }
            }

            // Reached for manually filled BI orders, or when no virtual item accepted the order
            // and the quantity check passed.
            var retOrder = _refBroker.SendNewOrder(order);
            Log.Info("BiBroker - Order sent directly to OMS to execute BI Order: {0}", _biOrder);
            return retOrder;
        }

        public void ReplaceOrder(IOrder order)
        {
            _refBroker.ReplaceOrder(order);
        }

        public void CancelOrder(IOrder order)
        {
            _refBroker.CancelOrder(order);
        }

        #endregion

        IOrder TrySend(VirtualOrderItem voItem, IOrder order)
        {
            // The real order is tied to the virtual order's original id and robot and marked
            // manual. Adding 0.5 before the truncating cast rounds positive quantities: 2.6
            // becomes 3 and 2.4 becomes 2.
            var rOrder = new RealOrder()
            {
                VirtualOrderID = voItem.OrigVirtualOrderIdValue.Value,
                RobotID = voItem.RobotId,

                Symbol = order.Symbol,
                OrderQty = (long)(order.OrderQty.Value + 0.5 /* to round to nearest integer value, since fractional parts are not allowed */),
                Manual = true,
                OrderStatus = RealOrderStatus.STATUS_NEW,
                OrderSide = Utils.ToEfFix(order.Side),
                TraderID = Config.User.TraderId,

            };
            var biOrder = (IFixOrder)(order);
            // Math.Round rounds halves to even by default, so 2.5 gives 2 and 3.5 gives 4, unlike
            // the +0.5 rounding used for OrderQty.
            if(order.MaxShow.HasValue)
                rOrder.MaxShow = (long)(int)Math.Round(order.MaxShow.Value);

            if (order.Price.HasValue)
                rOrder.PriceLimit = (float)order.Price.Value;

            _server.Send(new EFRealOrderMsg(rOrder));

            // The caller gets back its own order object, not the RealOrder that was sent.
            return order;
        }

        /// <summary>
        /// Treats a as less only when it is below b by more than 1e-5. For example, a = 1.0 and b =
        /// 1.000005 gives false.
        /// </summary>
        bool IsQtyLess(double a, double b) => (a < (b - 1e-5));
    }
}
